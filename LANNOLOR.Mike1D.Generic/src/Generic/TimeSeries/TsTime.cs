/*
 * Describes a time axis that is calendar or relative, and equidistant or not. Equidistant axes
 * compute each time as start time plus index times Dt. Non-equidistant axes keep an array of
 * relative times in time units, which SecondsPerTimeUnit converts to seconds. GetInterval locates
 * a relative time within the axis. Factories set fields directly, and any field they leave out
 * keeps its default, such as one second per time unit.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
  public class TsTime : ITsTime
  {
    private TsTimeType _timeType;
    private DateTime _startTime;
    private DateTime _endTime;
    private double[] _relativeTimes;
    private double _timeSpanInSecs;
    private double _timeDt;
    private int _nTimes;

    public TsTimeType TimeType { get { return _timeType; } set { _timeType = value; } }

    public DateTime StartTime
    {
      get { return _startTime; }
      set
      {
        _startTime = value;
        if (_relativeTimes != null)
        {
          // Dividing by the seconds-to-relative factor turns the last relative time back into
          // seconds.
          _endTime = _startTime.AddSeconds(_relativeTimes[_relativeTimes.Length - 1]/_secondsToRelativeFactor);
        }
      }
    }

    public DateTime EndTime
    {
      get { return _endTime; }
    }

    /// <summary>
    /// Set only by the Create factories; zero for axes built any other way.
    /// </summary>
    public double TimeSpan { get { return _timeSpanInSecs; } }
    public double Dt { get { return _timeDt; } set { _timeDt = value; } }

    private double _secondsToRelativeFactor = 1.0;
    private double _secondsPerTimeUnit = 1.0;
    /// <summary>
    /// Search hint shared by successive calls of the two-argument GetInterval; starts at -1.
    /// </summary>
    private int _lastInterval = -1;

    internal TsTime() { }

    public TsTime(TsTimeType timeType, int count)
    {
      _timeType = timeType;
      _relativeTimes = new double[count];
      _nTimes = count;
    }

    public double RelativeTime(DateTime startTime, DateTime time)
    {
      // Example: with 3600 seconds per time unit, a time two hours after the start gives 7200 *
      // (1/3600) = 2.
      return time.Subtract(startTime).TotalSeconds*_secondsToRelativeFactor;
    }

    public double RelativeTime(DateTime time)
    {
      return time.Subtract(StartTime).TotalSeconds*_secondsToRelativeFactor;
    }

    public DateTime ToDateTime(double relativeTime)
    {
      return StartTime.AddSeconds(relativeTime*_secondsPerTimeUnit);
    }

    /// <summary>
    /// Null for axes built by the equidistant factories, which never allocate the array.
    /// </summary>
    public IList<double> RelativeTimes { get { return _relativeTimes; } }

    public DateTime DateTime(int timestepIndex)
    {
      if (this.IsEquidistantAxis())
      {
        // Dt is used directly as seconds here, without the seconds-per-unit scaling.
        return _startTime.AddSeconds(timestepIndex*_timeDt);
      }
      else
      {
        return _startTime.AddSeconds(_relativeTimes[timestepIndex]*_secondsPerTimeUnit);
      }
    }

    public bool IsCalendarAxis()
    {
      return _timeType == TsTimeType.Equidistant_Calendar ||
             _timeType == TsTimeType.Non_Equidistant_Calendar;
    }

    public bool IsEquidistantAxis()
    {
      return _timeType == TsTimeType.Equidistant_Calendar ||
             _timeType == TsTimeType.Equidistant_Relative;
    }

    public int NumberOfTimes { get { return _nTimes; } }
    public double SecondsPerTimeUnit { get { return _secondsPerTimeUnit; } }

    public int GetInterval(double relativeTime, out double fraction)
    {
      if (this.IsEquidistantAxis())
      {
        return GetEquidistantInterval(relativeTime, out fraction);
      }
      else
      {
        // The previous result is passed as hint and replaced by the new one; the three-argument
        // overload uses the caller's hint and leaves this field alone.
        _lastInterval = MathUtil.GetInterval(relativeTime, _relativeTimes, out fraction, _lastInterval);
        return _lastInterval;
      }
    }

    public int GetInterval(double relativeTime, out double fraction, int lastInterval)
    {
      if (this.IsEquidistantAxis())
      {
        return GetEquidistantInterval(relativeTime, out fraction);
      }
      else
      {
        return MathUtil.GetInterval(relativeTime, _relativeTimes, out fraction, lastInterval);
      }
    }

    private int GetEquidistantInterval(double time, out double fraction)
    {
      double idxDbl = time/_timeDt;

      int index = (int) idxDbl;

      // Example: Dt 60 and time 90 give 1.5, so index is 1 and fraction is 0.5, and interval 2 is
      // returned. Time 120 gives index 2 with fraction 0, which becomes fraction 1 of interval 2,
      // so an exact step time ends its interval. Time 0 returns interval 1 with fraction 0.
      fraction = idxDbl - index;

      if (fraction == 0.0 && index > 0)
      {
        fraction = 1.0;

        return index;
      }

      return index + 1;
    }

    public static bool IsCalendarAxis(TsTimeType timeType)
    {
      return timeType == TsTimeType.Equidistant_Calendar ||
             timeType == TsTimeType.Non_Equidistant_Calendar;
    }

    public static bool IsEquidistantAxis(TsTimeType timeType)
    {
      return timeType == TsTimeType.Equidistant_Calendar ||
             timeType == TsTimeType.Equidistant_Relative;
    }


    #region Factories

    internal static TsTime CreateEqCalendarAxis(DateTime startTime, double timestepInSeconds, int numberOfTimeSteps)
    {
      // Relative times stay null, so setting StartTime later leaves EndTime at its default.
      return new TsTime {_timeType = TsTimeType.Equidistant_Calendar,
                         _nTimes = numberOfTimeSteps, _timeDt = timestepInSeconds, _startTime = startTime};
    }

    public static TsTime CreateEqTimeAxis(double timestepInSeconds, int numberOfTimeSteps, double secondsPerTimeUnit)
    {
      TsTime timeAxis = new TsTime
                          {
                            _timeType = TsTimeType.Equidistant_Relative, 
                            _nTimes = numberOfTimeSteps, _timeDt = timestepInSeconds
                          };
      // The default DateTime serves as start, since a relative axis has no calendar origin.
      timeAxis._startTime = new DateTime();
      timeAxis._secondsToRelativeFactor = 1.0/secondsPerTimeUnit;
      timeAxis._secondsPerTimeUnit = secondsPerTimeUnit;
      return timeAxis;
    }

    public static TsTime CreateNonEqCalendarAxis(DateTime startTime, int numberOfTimeSteps)
    {
      return new TsTime
               {
                 _timeType = TsTimeType.Non_Equidistant_Calendar,
                 _startTime = startTime,
                 _relativeTimes = new double[numberOfTimeSteps],
                 _nTimes = numberOfTimeSteps
               };
    }

    public static TsTime CreateNonEqCalendarAxis(IList<DateTime> times)
    {
      TsTime timeObj = new TsTime {_timeType = TsTimeType.Non_Equidistant_Calendar};
      timeObj._nTimes = times.Count;
      // Requires at least one time; relative times are seconds from the first, e.g. 00:00, 00:30
      // and 02:00 give 0, 1800 and 7200.
      timeObj._startTime = times[0];
      timeObj._endTime = times[timeObj._nTimes - 1];

      timeObj._relativeTimes = new double[times.Count];
      for (int i = 0; i < times.Count; i++)
      {
        timeObj._relativeTimes[i] = times[i].Subtract(timeObj._startTime).TotalSeconds;
      }
      return timeObj;
    }

    internal static TsTime CreateNonEqTimeAxis(IList<double> relativeTimes, double secondsPerTimeUnit)
    {
      TsTime timeObj = new TsTime
      {
        _timeType = TsTimeType.Non_Equidistant_Relative,
        _secondsToRelativeFactor = 1.0 / secondsPerTimeUnit,
        _secondsPerTimeUnit = secondsPerTimeUnit,
        _relativeTimes = relativeTimes as double[]
      };
      // A double[] argument is kept without copying, so the axis shares it with the caller; other
      // lists are copied.
      if (timeObj._relativeTimes == null)
      {
        timeObj._relativeTimes = new double[relativeTimes.Count];
        for (int i = 0; i < relativeTimes.Count; i++)
        {
          timeObj._relativeTimes[i] = relativeTimes[i];
        }
      }

      timeObj._nTimes = timeObj._relativeTimes.Length;
      return timeObj;
    }

    internal static TsTime Create(TsTimeType timeType, DateTime startTime, DateTime endTime, double[] secs, double timeSpanInSeconds)
    {
      // The secs array is stored without copying, and seconds per time unit stays 1.0.
      return new TsTime
               {
                 _timeType = timeType,
                 _startTime = startTime,
                 _endTime = endTime,
                 _relativeTimes = secs,
                 _nTimes = secs.Length,
                 _timeSpanInSecs = timeSpanInSeconds
               };
    }

    public static TsTime Create(TsTimeType timeType, double[] secs, double timeSpanInSeconds)
    {
      return new TsTime
      {
        _timeType = timeType,
        _relativeTimes = secs,
        _nTimes = secs.Length,
        _timeSpanInSecs = timeSpanInSeconds
      };
    }

    #endregion

    public double GetTime(int index)
    {
      return _relativeTimes[index];
    }

  }
}
