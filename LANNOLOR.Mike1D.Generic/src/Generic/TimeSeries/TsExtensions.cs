/*
 * Extension methods that classify value types and find when an item's values next change from a
 * given time on. GetNextTransitionTime converts the time to the axis' relative time and checks
 * that it lies within the axis. It then walks forward from the interval containing that time while
 * the item keeps the same value, step or rate, and returns the time of the step where that stops.
 */
using System;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    public static class TsExtensions
    {
        public static bool IsAccumulated(this TsItemValueType itemValueType)
        {
            // Both accumulated forms count.
            return itemValueType == TsItemValueType.Accumulated || itemValueType == TsItemValueType.StepAccumulated;
        }

        public static DateTime GetNextTransitionTime(this TsItem item, DateTime dateTime)
        {
            // Needs the item's Collection to be set, since the axis comes from it.
            return item.GetNextTransitionTime(item.Collection.Time, dateTime);
        }

        public static DateTime GetNextTransitionTime(this TsItem item, TsTime time, DateTime dateTime)
        {
            double dateTimeRelative = time.RelativeTime(dateTime);
            int numberOfTimestep = time.RelativeTimes.Count;
            double secondsPerTimeUnit = time.SecondsPerTimeUnit;

            // Throws ArgumentException when the time is before the first or after the last time
            // step; the last time step itself is returned unchanged.
            if (dateTimeRelative < time.RelativeTimes[0] || dateTimeRelative > time.RelativeTimes[numberOfTimestep - 1])
            {
                throw new ArgumentException("Argument out of range");
            }

            if (dateTimeRelative.Equals(time.RelativeTimes[numberOfTimestep - 1]))
            {
                return dateTime;
            }

            double alpha;
            int interval = time.GetInterval(dateTimeRelative, out alpha);
            // If numberOfTimestep == 1 then interval == 0
            TsItemDataDouble data = item.Data;

            switch (item.ValueType)
            {
                case TsItemValueType.Instantaneous:
                {
                    double prevValue = data[interval - 1];
                    double value = data[interval];

                    // A time strictly inside a segment whose end values differ is already
                    // changing, so it is its own transition time; otherwise the scan returns the
                    // last step in a run of equal values.
                    if (alpha != 1.0 && value != prevValue)
                        return dateTime;

                    while (interval < numberOfTimestep - 1)
                    {
                        if (value != data[interval + 1])
                            break;
                        interval++;
                    }

                    return time.ToDateTime(time.RelativeTimes[interval]);
                }
                case TsItemValueType.BackwardStep:
                {
                    // Returns the last step in the run of values equal to the current interval's
                    // value.
                    double prevValue = data[interval];
                    while (interval < numberOfTimestep - 1)
                    {
                        if (prevValue != data[interval + 1])
                            break;
                        interval++;
                    }

                        return time.ToDateTime(time.RelativeTimes[interval]);
                }
                case TsItemValueType.ForwardStep:
                {
                    // Inside a segment, the step value is taken from the segment's start, so the
                    // scan starts one step back. It returns the first step whose value differs, or
                    // the last step.
                    if (alpha < 1.0)
                        interval--;
                    double lastValue = data[interval];
                    while (interval < numberOfTimestep - 1)
                    {
                        interval++;
                        if( lastValue != data[interval])
                            break;
                    }

                    return time.ToDateTime(time.RelativeTimes[interval]);
                }
                case TsItemValueType.Accumulated:
                {
                    double prevValue = data[interval - 1];
                    double value = data[interval];
                    double prevTime = time.RelativeTimes[interval - 1];
                    double relTime = time.RelativeTimes[interval];
                    // Rate per second over the current segment. The scan continues while each next
                    // segment's rate agrees with this first rate within a relative 1e-8. For
                    // example, with times 0, 1, 2, 3 s, values 0, 2, 4, 7 and interval 1, the
                    // rates are 2, 2, 3, so the scan stops at interval 2 and returns time 2.
                    double slopePrevious = (value - prevValue) / ((relTime - prevTime) * secondsPerTimeUnit);

                    while (interval < numberOfTimestep - 1)
                    {
                        double nextTime = time.RelativeTimes[interval + 1];
                        double nextValue = data[interval + 1];

                        double slopeNext = (nextValue - value) / ((nextTime - relTime) * secondsPerTimeUnit);

                        if (Math.Abs(slopePrevious - slopeNext) >
                            (Math.Abs(slopePrevious) + Math.Abs(slopeNext)) * 1.0E-8)
                            break;

                        interval ++;
                        relTime = nextTime;
                        value = nextValue;
                    }

                    return time.ToDateTime(time.RelativeTimes[interval]);
                }
                case TsItemValueType.StepAccumulated:
                {
                    double value = data[interval];
                    double prevTime = time.RelativeTimes[interval - 1];
                    double relTime = time.RelativeTimes[interval];
                    // Here each value is the amount over its own step, so the rate is the value
                    // divided by the step length in seconds; the same tolerance test decides where
                    // the rate changes.
                    double slopePrevious = value / ((relTime - prevTime) * secondsPerTimeUnit);
                    while (interval < numberOfTimestep - 1)
                    {
                        double nextTime = time.RelativeTimes[interval + 1];

                        double slopeNext = data[interval +1] / ((nextTime - relTime) * secondsPerTimeUnit);

                        if (Math.Abs(slopePrevious - slopeNext) >
                            (Math.Abs(slopePrevious) + Math.Abs(slopeNext)) * 1.0E-8)
                            break;

                        interval++;
                        relTime = nextTime;
                    }

                    return time.ToDateTime(time.RelativeTimes[interval]);
                }
            default:
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
