/*
 * Represents a location as an ordered sequence of 2D coordinates together with a chainage, a
 * topology ID, a projection name and an info text, and supports weighting, ordering, equality,
 * hashing, cloning and text descriptions of it. The points live in one coordinate sequence,
 * created empty by the constructor and recreated empty by the Points getter if it was set to null.
 * Weight derives per-segment distance weights from those points and keeps the array in _weight for
 * later calls. CompareTo, Equals and GetHashCode each walk the points in order, so the order of
 * the points matters to all three.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.Generic
{
    [ComVisible(true)]
    [Guid("9F2FF4BC-1E78-4a92-9BC9-DF062157A21B")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class TwoDLocation : ITwoDLocation
    {
        private String _topoID;
        /// <summary>
        /// Cache for Weight; null means the weights have not been computed yet.
        /// </summary>
        private double[] _weight;
        private string _coordinateProjection;
        private string _info;
        /// <summary>
        /// Ordered polyline points; X and Y are read by the weighting, comparison and description
        /// code.
        /// </summary>
        private ICoordinateSequence _points;
        private double _chainage;

        public TwoDLocation()
        {
            _points = CoordinateList.Create(CoordinateType.Unknown);
            _weight = null;
        }

        public int NumberofPoints()
        {
            return _points.Count;
        }

        public ICoordinate Point(int index)
        {
            return _points[index];
        }

        /// <summary>
        /// Weight of each point in the new geometry
        /// </summary>
        public double[] Weight()
        {
            if (_weight == null)
            {
                //simple distance weighting
                double weightsum = 0;
                // One weight per segment between consecutive points, so the array has one entry
                // fewer than there are points.
                _weight = new double[_points.Count - 1];
                for (int i = 0; i < _points.Count - 1; i++)
                {
                    // Euclidean length of segment i. For example, the points (0,0), (3,4) and
                    // (3,10) give the lengths 5 and 6.
                    _weight[i] = Math.Sqrt(Math.Pow(_points[(i + 1)].X - _points[i].X, 2) + Math.Pow(_points[(i + 1)].Y - _points[i].Y, 2));
                    weightsum += _weight[i];
                }
                // Normalizes only when the total length is meaningfully positive, so the weights
                // then sum to 1 (5/11 and 6/11 in the example). If all points coincide, the raw
                // zero lengths are kept rather than divided by zero.
                if (weightsum > 1E-15)
                {
                    for (int i = 0; i < _points.Count - 1; i++)
                    {
                        _weight[i] = _weight[i] / weightsum;
                    }
                }
            }
            return _weight;
        }

        /// <summary>
        /// Get and set the TopoID-String.
        /// </summary>
        public String TopoID
        {
            get { return _topoID; }
            set { _topoID = value; }
        }

        /// <summary>
        /// Returns and sets the coordinate projection
        /// </summary>
        public string CoordinateProjection
        {
            get { return _coordinateProjection; }
            set { _coordinateProjection = value; }
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public ICoordinateSequence Points
        {
            get
            {
                if (_points == null)
                    _points = CoordinateList.Create(CoordinateType.Unknown);
                return _points;
            }
            set
            {
                _points = value;
            }
        }
        public int CompareTo(Object obj)
        {
            // The object overload compares exactly, with zero tolerance, and accepts only
            // TwoDLocation.
            if (obj is TwoDLocation)
                return CompareTo((ILocation)obj, 0.0);
            else
                throw new System.ArgumentException("Cannot compare TwoDLocation with other object types.");
        }

        public object Clone()
        {
            TwoDLocation loc = new TwoDLocation();
            loc._chainage = _chainage;
            loc._info = _info;
            loc._coordinateProjection = _coordinateProjection;
            loc._topoID = _topoID;
            // Deep-copies the points by cloning each coordinate, so changes to the clone's points
            // do not reach this instance. The clone starts with a null weight cache and computes
            // its own weights on demand.
            loc.Points = CoordinateList.Create(CoordinateType.Unknown, _points.Count);
            foreach (ICoordinate p in _points)
                loc.Points.Add(p.Clone());
            return loc;
        }

        /// <summary>
        /// Returns a description of the coordinate projection and the points
        /// </summary>
        public string Branch
        {
            get
            {
                StringBuilder sb = new StringBuilder("CoordinateProjection: " + _coordinateProjection + ", Points:(");
                for (int i = 0; i < _points.Count; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.Append("(");
                    // The "r" round-trip format with invariant culture writes each double so that
                    // it parses back to the same value under any locale. The result looks like
                    // "CoordinateProjection: P, Points:((1, 2), (3, 4))".
                    sb.Append(_points[i].X.ToString("r", System.Globalization.NumberFormatInfo.InvariantInfo));
                    sb.Append(", ");
                    sb.Append(_points[i].Y.ToString("r", System.Globalization.NumberFormatInfo.InvariantInfo));
                    sb.Append(")");
                }
                sb.Append(")");
                return sb.ToString();
            }
            set
            {
                throw new Mike1DException("The set branch method cannot be used for TvoDLocation");
            }
        }

        public double Chainage
        {
            get { return _chainage; }
            set { _chainage = value; }
        }

        public int CompareTo(ILocation other, double tolerance)
        {
            if (other is TwoDLocation)
            {
                TwoDLocation loc = other as TwoDLocation;
                // Locations with fewer points order first; the count difference itself is returned
                // as the sign.
                int res = _points.Count - loc.Points.Count;
                if (res != 0) return res;
                // With a non-zero tolerance, a coordinate difference counts only if its absolute
                // value reaches the tolerance. For example, with tolerance 0.01, an X difference
                // of 0.005 is ignored and Y is checked next; the first significant difference
                // decides the sign.
                if (tolerance != 0.0)
                {
                    for (int i = 0; i < loc.Points.Count; i++)
                    {
                        double diff = _points[i].X - loc.Points[i].X;
                        if (Math.Abs(diff) >= tolerance)
                            return Math.Sign(diff);
                        diff = _points[i].Y - loc.Points[i].Y;
                        if (Math.Abs(diff) >= tolerance)
                            return Math.Sign(diff);
                    }
                    return 0;
                }
                // With zero tolerance, X and then Y of each point are compared exactly using
                // double.CompareTo.
                for (int i = 0; i < loc.Points.Count; i++)
                {
                    res = _points[i].X.CompareTo(loc.Points[i].X);
                    if (res != 0) return res;
                    res = _points[i].Y.CompareTo(loc.Points[i].Y);
                    if (res != 0) return res;
                }
                return 0;
            }
            throw new Mike1DException("Different location types cannot be compared");
        }

        public bool IsNull()
        {
            return (this == null);
        }

        string ILocation.ID
        {
            get
            {
                return "Undefined";
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        public string ToStringInUserUnits()
        {
            // Joins the info text, the chainage in the current culture's format and the
            // projection, with no separators between them.
            return _info + _chainage.ToString() + _coordinateProjection;
        }

        public void FromString(string locationString)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as ILocation);
        }
        public override int GetHashCode()
        {
            // Order-sensitive polynomial hash over the point hashes with multiplier 7919, so the
            // same points in a different order usually hash differently.
            int hash = 0;
            for (int i = 0; i < _points.Count; i++)
            {
                hash *= 7919;
                hash += _points[i].GetHashCode();
            }
            return hash;
        }
        public bool Equals(ILocation other)
        {
            // Anything that is not a TwoDLocation, including null, is unequal. Otherwise the two
            // must have the same point count and pairwise equal points in the same order.
            TwoDLocation loc = other as TwoDLocation;
            if (loc == null)
                return false;
            if (_points.Count != loc.Points.Count)
                return false;
            for (int i = 0; i < _points.Count; i++)
            {
                if (!_points[i].Equals(loc.Points[i]))
                    return false;
            }
            return true;
        }
    }
}
