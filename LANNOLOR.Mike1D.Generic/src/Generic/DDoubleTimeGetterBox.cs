/*
 * Wraps a time-dependent delegate as an IDoubleTimeGetter, passing the requested time to it on
 * every GetValue call.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
    public class DDoubleTimeGetterBox : IDoubleTimeGetter
    {
        private readonly Func<DateTime, double> _timeGetter;

        public DDoubleTimeGetterBox(Func<DateTime, double> timeGetter)
        {
            _timeGetter = timeGetter;
        }

        public double GetValue(DateTime time)
        {
            return _timeGetter(time);
        }
    }
}
