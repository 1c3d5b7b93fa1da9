/*
 * Binds a time data series to an interpolator, so GetValue(DateTime) can serve as a Func of time.
 * The interpolator turns the time into an interval and fraction, and the ITimeData extension
 * clamps at the ends or blends two steps, always for element 0.
 */
using System;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class TimeDataValueGetter
    {
        readonly ResultDataTimeInterpolator _interpolator;
        readonly ITimeData _timeData;


        public TimeDataValueGetter(ResultDataTimeInterpolator interpolator, ITimeData timeData)
        {
            _interpolator = interpolator;
            _timeData = timeData;
        }

        public double GetValue(DateTime time)
        {
            int interval;
            double fraction;
            
            interval = _interpolator.GetInterval(time, out fraction);

            return _timeData.GetValue(interval, fraction, 0);
        }
    }
}
