/*
 * Collects time-dependent delegates in Sources and evaluates them all at one time, giving one
 * value per delegate in list order.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    public class DDoubleTimeVectorGetterBox : IDoubleTimeVectorGetter
    {
        private readonly IList<Func<DateTime, double>> _sources = new List<Func<DateTime, double>>();
        public IList<Func<DateTime, double>> Sources => _sources;

        public double[] GetValues(DateTime time)
        {
            var res = new double[Sources.Count];
            GetValues(time, res);
            return res;
        }

        /// <summary>
        /// The array must hold at least Sources.Count elements; entries beyond that count are left
        /// unchanged.
        /// </summary>
        public void GetValues(DateTime time, double[] res)
        {
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i](time);
        }
    }
}
