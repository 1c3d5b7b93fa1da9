/*
 * Models the time axis of a dfs file in four forms: equidistant or not, and relative or calendar.
 * The base class keeps the time unit, start offset, step count and first step index, converts
 * relative times to and from seconds, and raises OnUpdate when a public setter changes a value.
 * SetValues, which the constructors use, assigns fields without raising the event. The step count
 * can otherwise change only through IncrementNumberOfTimeSteps, which the two non-equidistant axes
 * override so they also track the start offset and the time span.
 */
using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Base of the four time axes. Relative times are in <see cref="TimeUnit"/>.
    /// </summary>
    public abstract class DfsTemporalAxis : IDfsTemporalAxis
    {
        protected eumUnit _timeUnit;
        protected double _startTimeOffset;
        protected int _numberOfTimeSteps;
        protected int _firstTimeStepIndex;

        /// <summary>
        /// Raised when a value of the axis has been set, so that an owner can store the change.
        /// </summary>
        internal event Action<DfsTemporalAxis> OnUpdate;

        protected void Updated()
        {
            OnUpdate?.Invoke(this);
        }

        public abstract TimeAxisType TimeAxisType { get; }

        public eumUnit TimeUnit
        {
            get { return _timeUnit; }
            set
            {
                _timeUnit = value;
                Updated();
            }
        }

        public double StartTimeOffset
        {
            get { return _startTimeOffset; }
            set
            {
                _startTimeOffset = value;
                Updated();
            }
        }

        public int NumberOfTimeSteps
        {
            get { return _numberOfTimeSteps; }
        }

        public int FirstTimeStepIndex
        {
            get { return _firstTimeStepIndex; }
            set
            {
                _firstTimeStepIndex = value;
                Updated();
            }
        }

        /// <summary>
        /// Seconds and an undefined unit pass the value through unchanged; any other unit goes
        /// through EUMWrapper.eumConvertUnit into seconds.
        /// </summary>
        public double ToSeconds(double relativeTime)
        {
            if (_timeUnit == eumUnit.eumUsec || _timeUnit == eumUnit.eumUUnitUndefined)
            {
                return relativeTime;
            }
            double seconds;
            EUMWrapper.eumConvertUnit((int)_timeUnit, relativeTime, (int)eumUnit.eumUsec, out seconds);
            return seconds;
        }

        /// <summary>
        /// Inverse of ToSeconds, with the same shortcut for seconds and an undefined unit.
        /// </summary>
        public double ToRelativeTime(double relativeSeconds)
        {
            if (_timeUnit == eumUnit.eumUsec || _timeUnit == eumUnit.eumUUnitUndefined)
            {
                return relativeSeconds;
            }
            double time;
            EUMWrapper.eumConvertUnit((int)eumUnit.eumUsec, relativeSeconds, (int)_timeUnit, out time);
            return time;
        }

        /// <summary>
        /// Registers one more time step, written at the given relative time.
        /// </summary>
        internal virtual void IncrementNumberOfTimeSteps(double time)
        {
            // The equidistant axes use this version, where only the count changes.
            _numberOfTimeSteps++;
        }
    }

    public class DfsEqTimeAxis : DfsTemporalAxis, IDfsEqTimeAxis
    {
        private double _timeStep;

        public DfsEqTimeAxis(eumUnit timeUnit, double startTimeOffset, double timeStep, int numberOfTimeSteps, int firstTimeStepIndex)
        {
            SetValues(timeUnit, startTimeOffset, timeStep, numberOfTimeSteps, firstTimeStepIndex);
        }

        /// <summary>
        /// Assigns the fields directly, so no OnUpdate is raised.
        /// </summary>
        internal void SetValues(eumUnit timeUnit, double startTimeOffset, double timeStep, int numberOfTimeSteps, int firstTimeStepIndex)
        {
            _timeUnit = timeUnit;
            _startTimeOffset = startTimeOffset;
            _timeStep = timeStep;
            _numberOfTimeSteps = numberOfTimeSteps;
            _firstTimeStepIndex = firstTimeStepIndex;
        }

        public override TimeAxisType TimeAxisType { get { return TimeAxisType.TimeEquidistant; } }

        public double TimeStep
        {
            get { return _timeStep; }
            set
            {
                _timeStep = value;
                Updated();
            }
        }
    }

    public class DfsNonEqTimeAxis : DfsTemporalAxis, IDfsNonEqTimeAxis
    {
        private double _timeSpan;

        public DfsNonEqTimeAxis(eumUnit timeUnit, double startTimeOffset, int numberOfTimeSteps, double timeSpan, int firstTimeStepIndex)
        {
            // SetValues takes timeSpan before numberOfTimeSteps, the reverse of this constructor's
            // parameter order.
            SetValues(timeUnit, startTimeOffset, timeSpan, numberOfTimeSteps, firstTimeStepIndex);
        }

        internal void SetValues(eumUnit timeUnit, double startTimeOffset, double timeSpan, int numberOfTimeSteps, int firstTimeStepIndex)
        {
            _timeUnit = timeUnit;
            _startTimeOffset = startTimeOffset;
            _timeSpan = timeSpan;
            _numberOfTimeSteps = numberOfTimeSteps;
            _firstTimeStepIndex = firstTimeStepIndex;
        }

        public override TimeAxisType TimeAxisType { get { return TimeAxisType.TimeNonEquidistant; } }

        /// <summary>
        /// No setter; the span changes only through SetValues or IncrementNumberOfTimeSteps.
        /// </summary>
        public double TimeSpan
        {
            get { return _timeSpan; }
        }

        internal override void IncrementNumberOfTimeSteps(double time)
        {
            // The first step written sets the start offset, and the span is measured from it. For
            // example, steps at 10, 15 and 30 give offset 10, count 3 and span 20.
            if (_numberOfTimeSteps == 0)
            {
                _startTimeOffset = time;
            }
            _numberOfTimeSteps++;
            // The span runs from the start offset to the latest time; no event is raised here.
            _timeSpan = time - _startTimeOffset;
        }
    }

    public class DfsEqCalendarAxis : DfsTemporalAxis, IDfsEqCalendarAxis
    {
        private DateTime _startDateTime;
        private double _timeStep;

        public DfsEqCalendarAxis(eumUnit timeUnit, DateTime startDateTime, double startTimeOffset, double timeStep, int numberOfTimeSteps, int firstTimeStepIndex)
        {
            SetValues(startDateTime, timeUnit, startTimeOffset, timeStep, numberOfTimeSteps, firstTimeStepIndex);
        }

        /// <summary>
        /// Takes startDateTime first, unlike the constructor, which takes timeUnit first.
        /// </summary>
        internal void SetValues(DateTime startDateTime, eumUnit timeUnit, double startTimeOffset, double timeStep, int numberOfTimeSteps, int firstTimeStepIndex)
        {
            _startDateTime = startDateTime;
            _timeUnit = timeUnit;
            _startTimeOffset = startTimeOffset;
            _timeStep = timeStep;
            _numberOfTimeSteps = numberOfTimeSteps;
            _firstTimeStepIndex = firstTimeStepIndex;
        }

        public override TimeAxisType TimeAxisType { get { return TimeAxisType.CalendarEquidistant; } }

        public DateTime StartDateTime
        {
            get { return _startDateTime; }
            set
            {
                _startDateTime = value;
                Updated();
            }
        }

        public double TimeStep
        {
            get { return _timeStep; }
            set
            {
                _timeStep = value;
                Updated();
            }
        }
    }

    public class DfsNonEqCalendarAxis : DfsTemporalAxis, IDfsNonEqCalendarAxis
    {
        private DateTime _startDateTime;
        private double _timeSpan;

        public DfsNonEqCalendarAxis(eumUnit timeUnit, DateTime startDateTime, double startTimeOffset, int numberOfTimeSteps, double timeSpan, int firstTimeStepIndex)
        {
            SetValues(startDateTime, timeUnit, startTimeOffset, timeSpan, numberOfTimeSteps, firstTimeStepIndex);
        }

        internal void SetValues(DateTime startDateTime, eumUnit timeUnit, double startTimeOffset, double timeSpan, int numberOfTimeSteps, int firstTimeStepIndex)
        {
            _startDateTime = startDateTime;
            _timeUnit = timeUnit;
            _startTimeOffset = startTimeOffset;
            _timeSpan = timeSpan;
            _numberOfTimeSteps = numberOfTimeSteps;
            _firstTimeStepIndex = firstTimeStepIndex;
        }

        public override TimeAxisType TimeAxisType { get { return TimeAxisType.CalendarNonEquidistant; } }

        public DateTime StartDateTime
        {
            get { return _startDateTime; }
            set
            {
                _startDateTime = value;
                Updated();
            }
        }

        public double TimeSpan
        {
            get { return _timeSpan; }
        }

        /// <summary>
        /// Same tracking as DfsNonEqTimeAxis: the first step sets the offset, and the span runs
        /// from it to the latest time.
        /// </summary>
        internal override void IncrementNumberOfTimeSteps(double time)
        {
            if (_numberOfTimeSteps == 0)
            {
                _startTimeOffset = time;
            }
            _numberOfTimeSteps++;
            _timeSpan = time - _startTimeOffset;
        }
    }
}
