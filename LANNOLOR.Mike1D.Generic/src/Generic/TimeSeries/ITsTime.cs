using System.Collections.Generic;
using System;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>
    /// Items Time Info for time series data
    /// </summary>
    public interface ITsTime
    {
        /// <summary>
        /// Time axis type
        /// </summary>
        TsTimeType TimeType { get; }

        /// <summary>
        /// N time units since start date
        /// </summary>
        int NumberOfTimes { get; }

        /// <summary>
        /// Time unit is secont in all forms
        /// </summary>
        double SecondsPerTimeUnit { get; }

        /// <summary>
        /// Start time
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// End time
        /// </summary>
        DateTime EndTime { get; }

        /// <summary>
        /// Get the time units at a specific index. If calendar the time unit is relative to start time
        /// </summary>
        double GetTime(int index);

        /// <summary>
        /// Get relative time in time units at a specific time
        /// </summary>
        /// <param name="time">Time</param>
        /// <returns>Relative time</returns>
        /// <remarks>The time units are relative to the start time</remarks>
        double RelativeTime(DateTime time);

        /// <summary>
        /// All relative times in time units relative to the start time
        /// </summary>
        IList<double> RelativeTimes { get; }


        /// <summary>
        /// Get time at time index
        /// </summary>
        /// <param name="timestepIndex">Time index</param>
        /// <returns>Time at time index</returns>
        DateTime DateTime(int timestepIndex);

        /// <summary>
        /// Is the time axis a calendar axis
        /// </summary>
        bool IsCalendarAxis();

        /// <summary>
        /// Is the time axis a equidistant
        /// </summary>
        bool IsEquidistantAxis();

        /// <summary>
        /// Get interval
        /// </summary>
        int GetInterval(double relativeTime, out double fraction);

        /// <summary>
        /// Get interval
        /// </summary>
        int GetInterval(double time, out double fraction, int lastInterval);
    }
}
