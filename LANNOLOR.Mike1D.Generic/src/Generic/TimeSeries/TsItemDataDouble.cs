using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
  /// <summary>
  /// The double values of a time series item, one value per time step of its time axis,
  /// with evaluation at any time according to the value type of the item:
  /// <list type="bullet">
  /// <item>Instantaneous and Accumulated: linear in between time steps.</item>
  /// <item>BackwardStep: the value at a time step holds in the interval before it.</item>
  /// <item>ForwardStep: the value at a time step holds in the interval after it.</item>
  /// <item>StepAccumulated: the value at a time step is the amount of the interval before it.</item>
  /// </list>
  /// Before the first and after the last time step the first and last value is used.
  /// Accumulated values of rates are integrated over time in seconds.
  /// </summary>
  public class TsItemDataDouble : ITsItemData<double>
  {
    private readonly TsItemValueType _valueType;
    private readonly ITsTime _time;
    private double[] _data;

    private TsItemDataDouble(TsItemValueType valueType, ITsTime time, double[] data)
    {
      _valueType = valueType;
      _time = time;
      _data = data;
    }

    /// <summary>
    /// Create item data of the given value type on the time axis, with a copy of the values.
    /// </summary>
    public static TsItemDataDouble Create(TsItemValueType valueType, ITsTime time, IList<double> values)
    {
      var data = new double[values.Count];
      values.CopyTo(data, 0);
      return new TsItemDataDouble(valueType, time, data);
    }

    /// <summary>
    /// Create empty item data for the item, with its value type and the time axis of its collection.
    /// </summary>
    public static TsItemDataDouble Create(TsItem item)
    {
      return new TsItemDataDouble(item.ValueType, item.Collection?.Time, new double[0]);
    }

    /// <summary>
    /// Value at time step index
    /// </summary>
    public double this[int timeStepIndex]
    {
      get { return _data[timeStepIndex]; }
      set { _data[timeStepIndex] = value; }
    }

    /// <summary>
    /// The values. Setting copies the values.
    /// </summary>
    public IList<double> Data
    {
      get { return _data; }
      set
      {
        _data = new double[value.Count];
        value.CopyTo(_data, 0);
      }
    }

    /// <summary>
    /// Value marking a missing value
    /// </summary>
    public double DeleteValue { get; set; }

    /// <summary>
    /// The values as an array. Setting converts the elements of any numeric array to double.
    /// </summary>
    public Array DataArray
    {
      get { return _data; }
      set
      {
        var doubles = value as double[];
        if (doubles == null)
        {
          doubles = new double[value.Length];
          for (int i = 0; i < value.Length; i++)
            doubles[i] = Convert.ToDouble(value.GetValue(i));
        }
        _data = doubles;
      }
    }

    public double GetData(int timeStepIndex)
    {
      return _data[timeStepIndex];
    }

    public double GetValue(DateTime time)
    {
      int lastInterval = -1;
      return GetValue(time, ref lastInterval);
    }

    public double GetValue(DateTime time, ref int lastInterval)
    {
      int n = _data.Length;
      if (n == 1)
        return _data[0];

      double fraction;
      int i = _time.GetInterval(_time.RelativeTime(time), out fraction, lastInterval);
      lastInterval = i;
      if (i <= 0)
        return _data[0];
      if (i >= n)
        return _data[n - 1];

      switch (_valueType)
      {
        case TsItemValueType.BackwardStep:
        case TsItemValueType.StepAccumulated:
          return fraction == 0 ? _data[i - 1] : _data[i];
        case TsItemValueType.ForwardStep:
          return fraction == 1 ? _data[i] : _data[i - 1];
        default:
          return _data[i - 1] + fraction * (_data[i] - _data[i - 1]);
      }
    }

    public double GetAccumulatedValue(DateTime start, DateTime end)
    {
      int lastInterval = -1;
      return GetAccumulatedValue(start, end, ref lastInterval);
    }

    public double GetAccumulatedValue(DateTime start, DateTime end, ref int lastInterval)
    {
      if (_valueType == TsItemValueType.Accumulated)
        return GetValue(end, ref lastInterval) - GetValue(start, ref lastInterval);

      double sum = 0;
      List<DateTime> points = BreakPoints(start, end);
      for (int k = 1; k < points.Count; k++)
      {
        DateTime a = points[k - 1];
        DateTime b = points[k];
        double seconds = (b - a).TotalSeconds;
        switch (_valueType)
        {
          case TsItemValueType.Instantaneous:
            sum += 0.5 * (GetValue(a, ref lastInterval) + GetValue(b, ref lastInterval)) * seconds;
            break;
          case TsItemValueType.BackwardStep:
            sum += GetValue(b, ref lastInterval) * seconds;
            break;
          case TsItemValueType.ForwardStep:
            sum += GetValue(a, ref lastInterval) * seconds;
            break;
          case TsItemValueType.StepAccumulated:
            sum += StepAmount(a, b);
            break;
        }
      }
      return sum;
    }

    /// <summary>
    /// The part of the amount of the interval holding [a, b] (within one interval) that falls in [a, b].
    /// </summary>
    private double StepAmount(DateTime a, DateTime b)
    {
      int n = _data.Length;
      DateTime mid = a.AddTicks((b - a).Ticks / 2);
      double fraction;
      int i = _time.GetInterval(_time.RelativeTime(mid), out fraction);
      if (i <= 0 || i >= n)
        return 0;
      double intervalSeconds = (_time.DateTime(i) - _time.DateTime(i - 1)).TotalSeconds;
      return _data[i] * (b - a).TotalSeconds / intervalSeconds;
    }

    public double GetMeanValue(DateTime start, DateTime end)
    {
      int lastInterval = -1;
      return GetMeanValue(start, end, ref lastInterval);
    }

    /// <summary>
    /// The accumulated value divided by the length of the period in seconds. A period of zero
    /// length gives the value at the start.
    /// </summary>
    public double GetMeanValue(DateTime start, DateTime end, ref int lastInterval)
    {
      double seconds = (end - start).TotalSeconds;
      if (seconds == 0)
        return GetValue(start, ref lastInterval);
      return GetAccumulatedValue(start, end, ref lastInterval) / seconds;
    }

    public double GetMaxValue(DateTime start, DateTime end)
    {
      int lastInterval = -1;
      return GetMaxValue(start, end, ref lastInterval);
    }

    public double GetMaxValue(DateTime start, DateTime end, ref int lastInterval)
    {
      double max = double.MinValue;
      foreach (DateTime time in BreakPoints(start, end))
        max = Math.Max(max, GetValue(time, ref lastInterval));
      return max;
    }

    public double GetMinValue(DateTime start, DateTime end)
    {
      int lastInterval = -1;
      return GetMinValue(start, end, ref lastInterval);
    }

    public double GetMinValue(DateTime start, DateTime end, ref int lastInterval)
    {
      double min = double.MaxValue;
      foreach (DateTime time in BreakPoints(start, end))
        min = Math.Min(min, GetValue(time, ref lastInterval));
      return min;
    }

    /// <summary>
    /// start, the time steps strictly in between start and end, and end.
    /// </summary>
    private List<DateTime> BreakPoints(DateTime start, DateTime end)
    {
      var points = new List<DateTime> { start };
      int n = _time.NumberOfTimes;
      for (int k = 0; k < n; k++)
      {
        DateTime t = _time.DateTime(k);
        if (t > start && t < end)
          points.Add(t);
      }
      if (end > start)
        points.Add(end);
      return points;
    }
  }
}
