/*
 * Static entry points for building time axes and item data; each method forwards its arguments
 * unchanged to TsTime or TsItemDataDouble and returns the result.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    public class TsFactory
    {

        public static ITsTime CreateEqCalendarAxis(DateTime startTime, double timestepInSeconds, int numberOfTimesteps)
        {
            return TsTime.CreateEqCalendarAxis(startTime, timestepInSeconds, numberOfTimesteps);
        }

        public static ITsTime CreateEqRelativeAxis(double timestepInSeconds, int numberOfTimesteps, double secondsInOneTimeUnit)
        {
            return TsTime.CreateEqTimeAxis(timestepInSeconds, numberOfTimesteps, secondsInOneTimeUnit);
        }
        /// <summary>
        /// Unlike the other axis builders, this one returns the concrete TsTime.
        /// </summary>
        public static TsTime CreateNonEqCalendarAxis(IList<DateTime> times)
        {
            return TsTime.CreateNonEqCalendarAxis(times);
        }

        public static ITsTime CreateNonEqRelativeAxis(IList<double> relativeTimes, double secondsInOneTimeUnit)
        {
            return TsTime.CreateNonEqTimeAxis(relativeTimes, secondsInOneTimeUnit);
        }

        public static TsItemDataDouble CreateItemData(TsItemValueType valueType, ITsTime time, IList<double> values)
        {
            return TsItemDataDouble.Create(valueType, time, values);
        }
    }
}
