/*
 * Data item whose values come from a caller-supplied function of time, evaluated at each Update
 * and stored as float.
 */
using System;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Not using the DataItemTimeData because of redundant timestamp storage.
    /// </summary>
    public class DataItemTimeSingleProxySource : DataItem
    {
        protected Func<DateTime, double> _source;

        /// <summary>
        /// Constructor (Results Manager edition)
        /// </summary>
        public DataItemTimeSingleProxySource() : base(false)
        {
        }

        public Func<DateTime, double> Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Keeps a single value: the first call adds it, later calls overwrite step 0.
        /// </summary>
        public override void Update(DateTime time)
        {
            if (TimeData.NumberOfTimeSteps == 0)
            {
                TimeData.Add((float) _source(time));
                return;
            }
            TimeData.SetValue(0, 0, (float) _source(time));
        }

        /// <summary>
        /// An index equal to the stored count appends and a lower one overwrites, so with 3 steps
        /// stored, index 3 appends and index 1 replaces.
        /// </summary>
        public override void Update(DateTime time, int timestepIndex)
        {
            if (TimeData.NumberOfTimeSteps == timestepIndex)
            {
                TimeData.Add((float) _source(time));
                return;
            }
            TimeData.SetValue(timestepIndex, 0, (float) _source(time));
        }
    }
}
