using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Searching, interpolation and checks on tables of values
  /// </summary>
  public static class MathUtil
  {
    /// <summary>
    /// Indexed, sorted data that can be searched by <see cref="GetInterval(double, IDataForSearching, out double, int)"/>
    /// </summary>
    public interface IDataForSearching
    {
      int Count { get; }
      double this[int index] { get; }
    }

    private class ListForSearching : IDataForSearching
    {
      private readonly IReadOnlyList<double> _list;
      public ListForSearching(IReadOnlyList<double> list) { _list = list; }
      public int Count => _list.Count;
      public double this[int index] => _list[index];
    }

    /// <summary>
    /// Find the interval of increasing <paramref name="data"/> that contains <paramref name="x"/>.
    /// Returns the index of the point ending the interval, and the fraction of the interval
    /// where x is: x = data[i-1] + fraction*(data[i]-data[i-1]). 
    /// A value on a point counts as the end of the interval before it (fraction 1), except the first
    /// point, which gives index 1 and fraction 0. Before the first point 0 is returned (fraction 0),
    /// after the last point the number of points (fraction 1).
    /// The search starts at <paramref name="startIndex"/> when that is a valid index, which is
    /// faster when x is close to the last x searched for.
    /// </summary>
    public static int GetInterval(double x, IDataForSearching data, out double fraction, int startIndex = -1)
    {
      int n = data.Count;
      if (n == 0 || x < data[0])
      {
        fraction = 0;
        return 0;
      }
      if (x > data[n - 1])
      {
        fraction = 1;
        return n;
      }
      if (n == 1)
      {
        fraction = 1;
        return 1;
      }

      int index;
      if (startIndex >= 1 && startIndex < n && data[startIndex - 1] <= x)
      {
        // Walk forward from the hint
        index = startIndex;
        while (index < n - 1 && data[index] < x)
          index++;
      }
      else
      {
        // Binary search of the first point larger than or equal to x, starting at index 1
        int low = 1;
        int high = n - 1;
        while (low < high)
        {
          int mid = (low + high) >> 1;
          if (data[mid] < x)
            low = mid + 1;
          else
            high = mid;
        }
        index = low;
      }

      double d0 = data[index - 1];
      double d1 = data[index];
      fraction = d1 == d0 ? 1 : (x - d0) / (d1 - d0);
      return index;
    }

    /// <summary>
    /// Find the interval of increasing <paramref name="data"/> that contains <paramref name="x"/>,
    /// see <see cref="GetInterval(double, IDataForSearching, out double, int)"/>
    /// </summary>
    public static int GetInterval(double x, IReadOnlyList<double> data, out double fraction, int startIndex = -1)
    {
      return GetInterval(x, new ListForSearching(data), out fraction, startIndex);
    }

    /// <summary>
    /// Find the interval of increasing <paramref name="times"/> that contains <paramref name="time"/>,
    /// see <see cref="GetInterval(double, IDataForSearching, out double, int)"/>
    /// </summary>
    public static int GetInterval(DateTime time, IReadOnlyList<DateTime> times, out double fraction, int startIndex = -1)
    {
      return GetInterval(time.Ticks, new DateTimesForSearching(times), out fraction, startIndex);
    }

    private class DateTimesForSearching : IDataForSearching
    {
      private readonly IReadOnlyList<DateTime> _list;
      public DateTimesForSearching(IReadOnlyList<DateTime> list) { _list = list; }
      public int Count => _list.Count;
      public double this[int index] => _list[index].Ticks;
    }

    /// <summary>
    /// Linear interpolation in a table of increasing <paramref name="xs"/> and the values <paramref name="ys"/>.
    /// Outside the table the value is extrapolated as given by <paramref name="extrapolation"/>.
    /// </summary>
    public static double Interp(double x, IList<double> xs, IList<double> ys, ExtrapolationTypes extrapolation)
    {
      int n = CheckTable(xs, ys);
      if (n == 1)
        return ys[0];

      int index;
      if (x < xs[0])
        index = 1;
      else if (x > xs[n - 1])
        index = n - 1;
      else
      {
        index = GetInterval(x, new IListForSearching(xs), out double fraction);
        return ys[index - 1] + fraction * (ys[index] - ys[index - 1]);
      }

      switch (extrapolation)
      {
        case ExtrapolationTypes.Linear:
          return ys[index - 1] + (x - xs[index - 1]) * (ys[index] - ys[index - 1]) / (xs[index] - xs[index - 1]);
        case ExtrapolationTypes.NotAllowed:
          throw new ArgumentOutOfRangeException(nameof(x), LANNOLOR_Mike1D_Generic.GE_EXP_ArgumentForInterpolationOutsideValidInterval);
        default:
          return x < xs[0] ? ys[0] : ys[n - 1];
      }
    }

    /// <summary>
    /// The derivative dy/dx of the piecewise linear table of increasing <paramref name="xs"/> and the values <paramref name="ys"/>,
    /// at <paramref name="x"/>. Outside the table the derivative follows the extrapolation:
    /// zero for a constant value, the slope of the end interval for linear extrapolation.
    /// </summary>
    public static double Derivative(double x, IList<double> xs, IList<double> ys, ExtrapolationTypes extrapolation)
    {
      int n = CheckTable(xs, ys);
      if (n < 2)
        throw new ArgumentException(LANNOLOR_Mike1D_Generic.GE_EXP_NoDerivationWhenVectorLengthLessThanTwo);

      int index;
      if (x < xs[0] || x > xs[n - 1])
      {
        switch (extrapolation)
        {
          case ExtrapolationTypes.Linear:
            index = x < xs[0] ? 1 : n - 1;
            break;
          case ExtrapolationTypes.NotAllowed:
            throw new ArgumentOutOfRangeException(nameof(x), LANNOLOR_Mike1D_Generic.GE_EXP_ArgumentForDerivativeOutsideValidInterval);
          default:
            return 0;
        }
      }
      else
        index = Math.Max(1, GetInterval(x, new IListForSearching(xs), out double _));

      return (ys[index] - ys[index - 1]) / (xs[index] - xs[index - 1]);
    }

    /// <summary>
    /// Derivatives dy/dx at each point of the table: one-sided at the end points, central at inner points.
    /// </summary>
    public static double[] Derivatives(IList<double> xs, IList<double> ys)
    {
      int n = CheckTable(xs, ys);
      if (n < 2)
        throw new ArgumentException(LANNOLOR_Mike1D_Generic.GE_EXP_NoDerivationWhenVectorLengthLessThanTwo);
      var result = new double[n];
      result[0] = (ys[1] - ys[0]) / (xs[1] - xs[0]);
      for (int i = 1; i < n - 1; i++)
        result[i] = (ys[i + 1] - ys[i - 1]) / (xs[i + 1] - xs[i - 1]);
      result[n - 1] = (ys[n - 1] - ys[n - 2]) / (xs[n - 1] - xs[n - 2]);
      return result;
    }

    private static int CheckTable(IList<double> xs, IList<double> ys)
    {
      if (xs.Count != ys.Count)
        throw new ArgumentException(LANNOLOR_Mike1D_Generic.GE_EXP_NoInterpolationInVectorsWithDifferentLength);
      if (xs.Count == 0)
        throw new ArgumentException(LANNOLOR_Mike1D_Generic.GE_EXP_NoInterpolationInEmptyVectors);
      return xs.Count;
    }

    private class IListForSearching : IDataForSearching
    {
      private readonly IList<double> _list;
      public IListForSearching(IList<double> list) { _list = list; }
      public int Count => _list.Count;
      public double this[int index] => _list[index];
    }

    /// <summary>
    /// The value limited to the range [min, max]
    /// </summary>
    public static double Limit(double value, double min, double max)
    {
      if (value < min)
        return min;
      if (value > max)
        return max;
      return value;
    }

    /// <summary>
    /// True if the values are strictly increasing
    /// </summary>
    public static bool StrictlyMonoton(IList<double> values)
    {
      for (int i = 1; i < values.Count; i++)
        if (!(values[i] > values[i - 1]))
          return false;
      return true;
    }

    /// <summary>
    /// True if each value is larger than or equal to the one before
    /// </summary>
    public static bool MonotonicallyIncreasingOrConstant(IList<double> values)
    {
      for (int i = 1; i < values.Count; i++)
        if (!(values[i] >= values[i - 1]))
          return false;
      return true;
    }

    /// <summary>
    /// True if all values from index <paramref name="startIndex"/> on are larger than zero
    /// </summary>
    public static bool AllPositive(IList<double> values, int startIndex)
    {
      for (int i = startIndex; i < values.Count; i++)
        if (!(values[i] > 0))
          return false;
      return true;
    }

    /// <summary>
    /// <paramref name="numerator"/> divided by <paramref name="denominator"/>, or zero if the denominator is zero
    /// </summary>
    public static double DivOrZero(double numerator, double denominator)
    {
      return denominator == 0 ? 0 : numerator / denominator;
    }
  }
}
