/*
 * Groups IDoubleGetSet sources into one vector that can be read and written whole or element by
 * element. Element i always maps to Sources[i], and ElementCount follows the list, so adding
 * sources grows the vector.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    public class DDoubleVectorGetSetBox : IDoubleVectorGetSet
    {
        private readonly IList<IDoubleGetSet> _sources = new List<IDoubleGetSet>();
        public IList<IDoubleGetSet> Sources => _sources;

        public int ElementCount => _sources.Count;

        public double[] GetValues()
        {
            var res = new double[Sources.Count];
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i].GetValue();
            return res;
        }

        public void GetValues(double[] res)
        {
            // A longer array is accepted here, and only its first Sources.Count entries are
            // overwritten.
            if (res.Length < Sources.Count) throw new ArgumentException("Length of array is too small", nameof(res));
            for (var i = 0; i < Sources.Count; i++) res[i] = Sources[i].GetValue();
        }

        /// <summary>
        /// The index is not checked here; an index outside Sources throws from the list itself.
        /// </summary>
        public double GetValue(int index)
        {
            return Sources[index].GetValue();
        }

        public void SetValues(double[] vals)
        {
            // Writes need an exact size match so each source gets exactly one value, and the check
            // runs before any setter, so a mismatch changes nothing.
            if (vals.Length != Sources.Count)
                throw new ArgumentException("Size mismatch. Input size " + vals.Length +
                                            " does not match Sources size " + Sources.Count);
            for (var i = 0; i < Sources.Count; i++) Sources[i].SetValue(vals[i]);
        }

        public void SetValue(int index, double val)
        {
            Sources[index].SetValue(val);
        }
    }
}
