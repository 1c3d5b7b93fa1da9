using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using LANNOLOR.Mike1D.Generic;

using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// List of cross section points. Consecutive x values may be repeated if two vertical segments should be build
    /// into the cross section.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7A7910CE-FFE0-49AA-AD26-8B501BD8A2EC")]
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class CrossSectionPointList : IList<ICrossSectionPoint>, ICloneable, IExtensibleDataObject
    {
        /// <summary>
        /// This is the only serialized field, so owners and the ordering flag must be rebuilt after
        /// loading.
        /// </summary>
        [DataMember(Name = "ListOfPoints")]
        List<ICrossSectionPoint> _lstPoints = new List<ICrossSectionPoint>();
        /// <summary>
        /// The flag is true only after Prepare finds no decrease in X, and every add or insert
        /// clears it so lookups fall back to a linear scan.
        /// </summary>
        bool _xIncreasing;

        /// <summary>
        /// Gets the list of <see cref="ICrossSectionPoint"/>s in this instance.
        /// </summary>
        public List<ICrossSectionPoint> LstPoints => _lstPoints;

        /// <summary>
        /// Must be called once after all points were added. Prepares points to be evaluated.
        /// </summary>
        public void Prepare()
        {
            // Equal neighbouring X values still count as increasing, so vertical segments keep the
            // fast binary-search path.
            _xIncreasing = true;
            for (var i = 0; i < _lstPoints.Count - 1; i++)
            {
                if (_lstPoints[i].X > _lstPoints[i + 1].X)
                {
                    // One decrease is enough to rule out binary search, so the scan can stop at
                    // the first decrease.
                    _xIncreasing = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Max value of x.
        /// </summary>
        public double GetXMax()
        {
            // An empty list returns 1e-30, the same tiny value used as the default coordinate, and
            // not an error.
            if (_lstPoints.Count == 0)
            {
                return 1e-30;
            }
            var dMax = double.MinValue;
            foreach (var pPoint in _lstPoints)
            {
                if (pPoint.X > dMax)
                {
                    dMax = pPoint.X;
                }
            }
            return dMax;
        }

        /// <summary>
        /// Min value of x.
        /// </summary>
        public double GetXMin()
        {
            // An empty list returns 1e-30 here as well, so with no points GetXMax minus GetXMin is
            // 0.
            if (_lstPoints.Count == 0)
            {
                return 1e-30;
            }
            var dMin = double.MaxValue;
            foreach (var pPoint in _lstPoints)
            {
                if (pPoint.X < dMin)
                {
                    dMin = pPoint.X;
                }
            }
            return dMin;
        }

        /// <summary>
        /// Find the point where x coordinate is closest to <paramref name="x"/>.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public int[] FindPointIndeces(double x)
        {
            // With zero tolerance only exact matches of X are returned, so a computed x that
            // differs by rounding finds nothing.
            return FindPointIndeces(x, 0);
        }

        /// <summary>
        /// Finds the point where x coordinate is closest to <paramref name="x"/>.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="xTolerance"></param>
        /// <returns></returns>
        public int[] FindPointIndeces(double x, double xTolerance)
        {
            // Every match is returned in list order, so repeated X values from a vertical segment
            // give more than one index.
            var count = _lstPoints.Count;
            var lstFound = new List<int>(count);
            for (var i = 0; i < count; i++)
            {
                if (Math.Abs(this[i].X - x) <= xTolerance)
                {
                    lstFound.Add(i);
                }
            }
            return lstFound.ToArray();
        }

        /// <summary>
        /// Calculated the local bottom levele, dZ, at the tranversal position <paramref name="x"/>.
        /// </summary>
        /// <param name="x"></param>
        public double CalculateLocalBottomLevel(double x)
        {
            // The binary search is valid only while Prepare has set the flag and no edit has
            // happened since.
            if (_xIncreasing)
            {
                var index = _lstPoints.BinarySearch(p => p.X, x);
                if (index >= 0)
                {
                    return _lstPoints[index].Z;
                }

                // When no exact match is found, the complement of a negative result is the
                // insertion point. For example, with X values 0, 2, 5 and x = 3, j is 2 and the
                // result is interpolated between X = 2 and X = 5.
                var j = ~index;
                if (0 < j && j < _lstPoints.Count)
                {
                    // On a vertical segment the slope has no value, so the two levels are averaged
                    // instead.
                    if (_lstPoints[j - 1].X == _lstPoints[j].X)
                    {
                        return 0.5 * (_lstPoints[j - 1].Z + _lstPoints[j].Z);
                    }
                    // The weight is the fraction of the way from the left X to the right X. For x
                    // = 3 between X = 2 (Z = 10) and X = 5 (Z = 4), w is 1/3 and the result is 8.
                    var w = (x - _lstPoints[j - 1].X) / (_lstPoints[j].X - _lstPoints[j - 1].X);
                    return (1.0 - w) * _lstPoints[j - 1].Z + w * _lstPoints[j].Z;
                }
                // Up to 0.001 beyond either end is accepted as the end point, so rounding at the
                // edges does not throw.
                if (j == 0 && _lstPoints[0].X - x < .001)
                {
                    return _lstPoints[0].Z;
                }
                if (j == _lstPoints.Count && x - _lstPoints[_lstPoints.Count - 1].X < .001)
                {
                    return _lstPoints[_lstPoints.Count - 1].Z;
                }
            }
            else
            {
                // A product of distances that is zero or below means x lies between the two X
                // values in either direction, which allows for unordered data.
                for (var i = 0; i < Count - 1; i++)
                {
                    if ((x - _lstPoints[i].X) * (x - _lstPoints[i + 1].X) <= 0)
                    {
                        if (_lstPoints[i].X == _lstPoints[i + 1].X)
                        {
                            return 0.5 * (_lstPoints[i].Z + _lstPoints[i + 1].Z);
                        }
                        var w = (x - _lstPoints[i].X) / (_lstPoints[i + 1].X - _lstPoints[i].X);
                        return (1.0 - w) * _lstPoints[i].Z + w * _lstPoints[i + 1].Z;
                    }
                }
                // The ends are accepted within 0.001 on either side. An empty list, though, fails
                // at this index before the range exception below is reached.
                if (Math.Abs(_lstPoints[0].X - x) < .001)
                {
                    return _lstPoints[0].Z;
                }
                if (Math.Abs(x - _lstPoints[_lstPoints.Count - 1].X) < .001)
                {
                    return _lstPoints[_lstPoints.Count - 1].Z;
                }
            }

            // Reached when x lies outside all points by more than the 0.001 tolerance.
            throw new ArgumentOutOfRangeException(nameof(x), "Cross section x coordinate is outside range of raw data points");
        }

        /// <summary>
        /// Find the index of a point based on x coordinates.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="bNonUnique"></param>
        /// <returns></returns>
        public int FindPointIndex(double x, out bool bNonUnique)
        {
            return FindPointIndex(x, 0, out bNonUnique);
        }

        /// <summary>
        /// Find the index of a point based on x coordinates.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="xTolerance"></param>
        /// <param name="bNonUnique"></param>
        /// <returns></returns>
        public int FindPointIndex(double x, double xTolerance, out bool bNonUnique)
        {
            // Scans from the left and stops at the second match, so the index returned is always
            // the first match.
            var count = _lstPoints.Count;
            var nFoundIndex = -1;
            bNonUnique = false;
            for (var i = 0; i < count; i++)
            {
                if (Math.Abs(this[i].X - x) <= xTolerance)
                {
                    if (nFoundIndex == -1)
                        nFoundIndex = i;
                    else
                    {
                        // bNonUnique reports that more than one point lies within tolerance, for
                        // example at a vertical segment.
                        bNonUnique = true;
                        break;
                    }
                }
            }
            return nFoundIndex;
        }

        /// <summary>
        /// Promised member. Returns a deep copy of this instance.
        /// </summary>
        /// <returns></returns>
        public CrossSectionPointList Clone()
        {
            // Adding through Add sets the owner of each copy to the new list, replacing the owner
            // copied by the point's own Clone.
            var pPointCopy = new CrossSectionPointList();
            foreach (var pPoint in _lstPoints)
            {
                pPointCopy.Add((CrossSectionPoint)(pPoint.Clone()));
            }
            // Add clears the ordering flag, so Prepare must run again here for the copy to keep
            // fast lookups.
            pPointCopy.Prepare();
            return pPointCopy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Promised member. Copies the list of points to a typed array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="selector"></param>
        /// <returns></returns>
        public T[] ToArray<T>(Func<ICrossSectionPoint, T> selector)
        {
            // The result has one element per point, in list order.
            var lstReturn = new T[Count];
            for (var i = 0; i < Count; i++)
            {
                lstReturn[i] = selector(this[i]);
            }
            return lstReturn;
        }

        #region IList<ICrossSectionPoint> Members

        /// <summary>
        /// Promised member. Gets the number of points in this instance.
        /// </summary>
        /// <value></value>
        public int Count => _lstPoints.Count;

        /// <summary>
        /// Promised member. Gets a value indicating whether editing is allowed. Always returns False.
        /// </summary>
        /// <value></value>
        public bool IsReadOnly => false;

        /// <summary>
        /// Promised member. Clear the list of points.
        /// </summary>
        public void Clear()
        {
            _lstPoints.Clear();
        }

        /// <summary>
        /// Promised member. Copies the points to an array.
        /// </summary>
        public void CopyTo(ICrossSectionPoint[] array, int arrayIndex)
        {
            _lstPoints.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Promised member. Gets or sets the ICrossSectionPoint at a certain
        /// position.
        /// </summary>
        public ICrossSectionPoint this[int index]
        {
            get { return GetPointAt(index); }
            set { ReplacePointAt(index, value); }
        }

        /// <summary>
        /// Promised member. Determines whether the point is contained in the list.
        /// </summary>
        public bool Contains(ICrossSectionPoint point)
        {
            return _lstPoints.Contains(point);
        }

        /// <summary>
        /// Promised member. Gets the index of a point or -1 if the point does not
        /// exist.
        /// </summary>
        public int IndexOf(ICrossSectionPoint point)
        {
            return _lstPoints.IndexOf(point);
        }

        /// <summary>
        /// Promised member. Adds a point at the end of the list of Points.
        /// </summary>
        /// <param name="pPoint">Point to add</param>
        public void Add(ICrossSectionPoint pPoint)
        {
            // Ownership is set before the point is stored, so the point's Index resolves to this
            // list.
            pPoint.Owner = this;
            _lstPoints.Add(pPoint);
            // Any addition may break the X ordering, so the flag is cleared until the next
            // Prepare.
            _xIncreasing = false;
        }

        /// <summary>
        /// Promised member. Adds a collection of points at the end of the list.
        /// </summary>
        /// <param name="pPoints"></param>
        public void AddRange(IEnumerable<ICrossSectionPoint> pPoints)
        {
            foreach (var pPoint in pPoints)
            {
                // Null entries are skipped here, while Add with a null point fails when it sets
                // the owner.
                if (pPoint != null)
                {
                    pPoint.Owner = this;
                    _lstPoints.Add(pPoint);
                }
            }
            _xIncreasing = false;
        }

        /// <summary>
        /// Promised member. Insert a point at a certain position.
        /// </summary>
        public void Insert(int index, ICrossSectionPoint pPoint)
        {
            // An index equal to Count is rejected, so appending must go through Add.
            if ((index < 0) || (index >= _lstPoints.Count))
                throw new ArgumentOutOfRangeException(nameof(index));

            pPoint.Owner = this;
            _lstPoints.Insert(index, pPoint);
            _xIncreasing = false;
        }

        /// <summary>
        /// Promised member. Insert the points at a certain position.
        /// </summary>
        public void InsertRange(int index, ICrossSectionPoint[] pPoints)
        {
            if ((index < 0) || (index >= _lstPoints.Count))
                throw new ArgumentOutOfRangeException(nameof(index));

            // The owner is set on every point before any of them is inserted.
            foreach (var pPoint in pPoints)
                pPoint.Owner = this;

            _lstPoints.InsertRange(index, pPoints);
            _xIncreasing = false;
        }

        /// <summary>
        /// Promised member. Remove a range of points.
        /// </summary>
        public void RemoveRange(int startIndex, int count)
        {
            // The points are read before the removal, because the indexer no longer reaches them
            // afterwards.
            var mpoints = new ICrossSectionPoint[count];
            for (var i = 0; i < count; i++)
            {
                mpoints[i] = this[startIndex + i];
                // Removed points are released from this list, so their Index reads -1.
                mpoints[i].Owner = null;
            }

            _lstPoints.RemoveRange(startIndex, count);
        }

        /// <summary>
        /// Promised member. Remove a point at a certain position.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // The owner is cleared first, while the point can still be reached by its index.
            this[index].Owner = null;
            _lstPoints.RemoveAt(index);
        }

        /// <summary>
        /// Promised member. Remove a certain point.
        /// </summary>
        /// <param name="point"></param>
        public bool Remove(ICrossSectionPoint point)
        {
            // Equality here is List equality, so reference equality unless the point type
            // overrides Equals.
            var index = IndexOf(point);
            if (index < 0)
                return false;

            RemoveAt(index);
            return true;
        }
        #endregion

        /// <summary>
        /// Replaces the point at <paramref name="index"/> with <paramref name="newPoint"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newPoint"></param>
        void ReplacePointAt(int index, ICrossSectionPoint newPoint)
        {
            // The outgoing point loses its owner before the new point takes the slot, so only the
            // stored point reports this list.
            this[index].Owner = null;
            newPoint.Owner = this;
            _lstPoints[index] = newPoint;
            _xIncreasing = false;
        }

        /// <summary>
        /// Gets the point at <paramref name="index"/>. Returns Null if <paramref name="index"/> is -1.
        /// </summary>
        /// <param name="index"></param>
        ICrossSectionPoint GetPointAt(int index)
        {
            // -1 returns null instead of throwing, which matches the value a not-found search
            // gives.
            if (index == -1)
            {
                return null;
            }
            if (index > _lstPoints.Count - 1 || index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return _lstPoints[index];
        }

        #region IEnumerable<ICrossSectionPoint> Members

        /// <summary>
        /// Promised member. Returns an enumerator for the list of points.
        /// </summary>
        public IEnumerator<ICrossSectionPoint> GetEnumerator()
        {
            return _lstPoints.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Deserialization restores only the list contents, so owners are set again here. The
        /// ordering flag stays false until Prepare is called.
        /// </summary>
        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
            foreach (var pPoint in _lstPoints)
            {
                pPoint.Owner = this;
            }
        }

        /// <summary>
        /// Unknown data members read with this list are kept here so they are written again on
        /// save.
        /// </summary>
        private ExtensionDataObject _theData;
        /// <summary>
        /// Promised member. Sets or gets extra empty data store.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _theData; }
            set { _theData = value; }
        }
    }
}
