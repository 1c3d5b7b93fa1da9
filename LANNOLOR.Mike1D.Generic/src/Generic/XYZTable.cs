/*
 * Holds a list of XYZ triples and answers linear lookups of Y and Z from X through cached arrays
 * sorted by X. Add and Sort mark the cache stale, and every lookup or array getter then rebuilds
 * it through Update. Update sorts the list and copies X, Y and Z into three parallel arrays.
 * AdjustX shifts every X so that the smallest one equals the given value, then rebuilds the cache
 * at once. The getters return the cached arrays themselves, and a later rebuild replaces them with
 * new arrays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// </summary>
    /// <example>
    ///     <code language="C#">
    /// XYZTable XYZT = new XYZTable();
    /// XYZT.Add(new XYZTriple(200, 20, 30));
    /// </code>
    /// </example>
    [ComVisible(true),
     GuidAttribute("3C216B62-FF5E-4003-8884-6BFE0DC1B2E8"),
     ClassInterface(ClassInterfaceType.AutoDual),
     DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XYZTable : IXYZTable
    {
        #region IXYZTriples Members

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double YFromX(double x)
        {
            if (!_updated)
                Update();
            // Outside the table's X range, nearest extrapolation is requested.
            return MathUtil.Interp(x, _xvalues, _yvalues, ExtrapolationTypes.Nearest);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double ZFromX(double x)
        {
            if (!_updated)
                Update();
            return MathUtil.Interp(x, _xvalues, _zvalues, ExtrapolationTypes.Nearest);
        }

        /// <summary>
        /// Rebuilds the three arrays from the list. An empty list gives three empty arrays.
        /// </summary>
        private void Update()
        {
            // Interpolation needs X in ascending order. For XYZTriple elements the sort is by X,
            // then Y, then Z.
            Sort();
            _xvalues = new double[_xyztriples.Count];
            _yvalues = new double[_xyztriples.Count];
            _zvalues = new double[_xyztriples.Count];
            for (var i = 0; i < _xyztriples.Count; i++)
            {
                _xvalues[i] = _xyztriples[i].X;
                _yvalues[i] = _xyztriples[i].Y;
                _zvalues[i] = _xyztriples[i].Z;
            }
            // The flag is set last, so the cache counts as fresh only after all three arrays are
            // filled.
            _updated = true;
        }

        private double[] _xvalues;
        private double[] _yvalues;
        private double[] _zvalues;
        /// <summary>
        /// This flag is not a data member, so a deserialized table starts stale and rebuilds on its
        /// first lookup.
        /// </summary>
        private bool _updated;

        /// <summary>
        /// XValues property
        /// </summary>
        public double[] XValues
        {
            get
            {
                if (!_updated)
                    Update();
                return _xvalues;
            }
        }

        /// <summary>
        /// YValues property
        /// </summary>
        public double[] YValues
        {
            get
            {
                if (!_updated)
                    Update();
                return _yvalues;
            }
        }
        /// <summary>
        /// ZValues property
        /// </summary>
        public double[] ZValues
        {
            get
            {
                if (!_updated)
                    Update();
                return _zvalues;
            }
        }

        #endregion

        /// <summary>
        /// Check if x-values are strictly increasing.
        /// </summary>
        /// <returns></returns>
        public IDiagnostics Validate()
        {
            var diagnostics = new Diagnostics("XYZTable");
            // Sorting marks the cache stale, so XValues is rebuilt from the sorted list. Repeated
            // X values fail the check; for example, X values 1, 2, 2 give an error.
            Sort();
            if (!MathUtil.StrictlyMonoton(XValues))
                diagnostics.Error("ST_ERR_LevelsNotMonotonicallyIncreasing");
            return diagnostics;
        }

        /// <summary>
        /// Clone the current data model
        /// </summary>
        /// <returns>The cloned data model</returns>
        public object Clone()
        {
            var clone = new XYZTable();
            // Each triple is copied, so the clone shares no triple objects with this table.
            foreach (IXYPair xyz in _xyztriples)
                clone.Add((XYZTriple)xyz.Clone());
            return clone;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>        
        public void Add(IXYZTriple obj)
        {
            _xyztriples.Add(obj);
            // A new triple may break the X order, so the arrays must be rebuilt before the next
            // lookup.
            _updated = false;
        }

        /// <summary>
        /// 
        /// </summary>        
        public void Sort()
        {
            _xyztriples.Sort();
            _updated = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="delta"></param>
        public void AdjustX(double delta)
        {
            // With no triples there is no first X to shift from.
            if (_xyztriples == null || _xyztriples.Count == 0) return; 
            Sort();
            // delta is used as the target first X, not as an offset. For example, X values 5, 7
            // and 10 with delta 2 give d = -3 and new X values 2, 4 and 7.
            var d = delta - _xyztriples[0].X;
            foreach (var f in _xyztriples)
            {
                f.X += d;
            }
            // X values were changed in place, so the arrays are rebuilt immediately.
            Update();
        }

        /// <summary>
        /// XYZTable empty constructor
        /// </summary>
        public XYZTable()
        {
        }

        /// <summary>
        /// The list is the serialized data; the three arrays are derived from it.
        /// </summary>
        [DataMember(Name = "XYZTriples")]
        List<IXYZTriple> _xyztriples = new List<IXYZTriple>();



    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
