/*
 * Two vector getters built from lists of delegates: one evaluates parameterless delegates, the
 * other evaluates delegates that take a fraction. Element i always comes from Sources[i], and
 * ElementCount follows the list, so adding sources grows the vector. The fraction getter's reads
 * without a fraction pass 1.0, while its overloads with a fraction pass the caller's value through
 * unchanged.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    [Serializable]
    public class DDoubleVectorGetterBox : IVectorGetter<double>
    {
        private readonly IList<Func<double>> _sources = new List<Func<double>>();
        public IList<Func<double>> Sources => _sources;

        public int ElementCount => _sources.Count;

        public double[] GetValues()
        {
            var res = new double[Sources.Count];
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i]();
            return res;
        }

        public void GetValues(double[] res)
        {
            // A longer array is accepted, and only its first Sources.Count entries are written.
            if (res.Length < Sources.Count) throw new ArgumentException("Length of array is too small", nameof(res));
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i]();
        }

        public double GetValue(int index)
        {
            // The index is not checked here; an index outside Sources throws from the list itself.
            return Sources[index]();
        }
    }

    public class DDoubleVectorFractionGetterBox : IVectorFractionGetter<double>
    {
        private readonly IList<Func<double, double>> _sources = new List<Func<double, double>>();
        public IList<Func<double, double>> Sources => _sources;

        public int ElementCount => _sources.Count;

        public double[] GetValues()
        {
            var res = new double[Sources.Count];
            // Fraction 1.0 is used for the plain reads, so GetValues() returns the same values as
            // GetValues(1.0).
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i](1.0);
            return res;
        }

        public void GetValues(double[] res)
        {
            // Same length rule as in DDoubleVectorGetterBox: the array may be longer, but not
            // shorter.
            if (res.Length < Sources.Count) throw new ArgumentException("Length of array is too small", nameof(res));
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i](1.0);
        }

        public double GetValue(int index)
        {
            return Sources[index](1.0);
        }

        public double[] GetValues(double fraction)
        {
            var res = new double[Sources.Count];
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i](fraction);
            return res;
        }

        /// <summary>
        /// The length check runs before any delegate is called, so a short array leaves the
        /// contents unchanged.
        /// </summary>
        public void GetValues(double[] res, double fraction)
        {
            if (res.Length < Sources.Count) throw new ArgumentException("Length of array is too small", nameof(res));
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i](fraction);
        }

        public double GetValue(int index, double fraction)
        {
            return Sources[index](fraction);
        }
    }
}
