/*
 * Holds an ordered list of XY points that is serialized through a data contract, and computes the
 * bounding extents by scanning every point on each read of an extent property. Points are added
 * one at a time through AddPoint, or the whole list is replaced through Points.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Polygon
    {
        /// <summary>
        /// The private field, not the property, carries the data contract member named "Points".
        /// </summary>
        [DataMember(Name = "Points")]
        private List<XYPair> _points = new List<XYPair>();

        public List<XYPair> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        public double XMax
        {
            get
            {
                // Starting from double.MinValue makes an empty list return double.MinValue; for
                // points (1,5) and (3,2), XMax is 3.
                double retVal = double.MinValue;

                foreach (XYPair point in _points)
                {
                    if ( point.X > retVal)
                    {
                        retVal = point.X;
                    }
                }

                return retVal;
            }
        }

        public double XMin
        {
            get
            {
                // An empty list returns double.MaxValue, so XMin then exceeds XMax. Comparisons
                // with NaN are false, so NaN coordinates never win.
                double retVal = double.MaxValue;

                foreach (XYPair point in _points)
                {
                    if (point.X < retVal)
                    {
                        retVal = point.X;
                    }
                }

                return retVal;
            }
        }

        public double YMax
        {
            get
            {
                double retVal = double.MinValue;

                foreach (XYPair point in _points)
                {
                    if (point.Y > retVal)
                    {
                        retVal = point.Y;
                    }
                }

                return retVal;
            }
        }

        public double YMin
        {
            get
            {
                double retVal = double.MaxValue;

                foreach (XYPair point in _points)
                {
                    if (point.Y < retVal)
                    {
                        retVal = point.Y;
                    }
                }

                return retVal;
            }
        }

        public void AddPoint(double x, double y)
        {
            // Both overloads end in the same list append.
            AddPoint(new XYPair(x, y));
        }

        public void AddPoint(XYPair point)
        {
            // Duplicates are kept, and points stay in insertion order.
            _points.Add(point);
        }
    }
}
