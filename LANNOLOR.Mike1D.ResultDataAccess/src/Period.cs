using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// A period with start time and end time.
    /// </summary>
    [ComVisible(true)]
    [Guid("F29773D1-EF6A-4cd5-8506-FA24511EECEA")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Period: IPeriod
    {
        private DateTime _startTime;
        private DateTime _endTime;

        /// <summary>
        /// Start time of period.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        /// <summary>
        /// End time of period.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set 
            {
                _endTime = value;
            }
        }

        /// <summary>
        /// With no bounds given, the period spans every representable DateTime, so Contains returns
        /// true for any time.
        /// </summary>
        public Period()
        {
            _startTime = DateTime.MinValue;
            _endTime = DateTime.MaxValue;
        }

        /// <summary>
        /// No check that startTime is before endTime; if it is later, Contains returns false for
        /// every time.
        /// </summary>
        public Period(DateTime startTime, DateTime endTime)
        {
            _startTime = startTime;
            _endTime = endTime;
        }

        /// <summary>
        /// Determines whether a period contains the specified time.
        /// </summary>
        /// <param name="time">Time</param>
        /// <returns>True if time is in range of period; otherwise, false.</returns>
        public bool Contains(DateTime time)
        {
            // Both bounds are inclusive, so a time equal to the start or the end counts as inside.
            // DateTime comparison uses ticks only and ignores Kind.
            if (time.CompareTo(_startTime) >= 0 && time.CompareTo(_endTime) <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
