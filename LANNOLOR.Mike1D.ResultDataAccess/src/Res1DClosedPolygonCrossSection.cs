/*
 * Describes a closed cross section by a list of (X, Z) points. Height is the spread between the
 * lowest and highest Z, and MaximumWidth is the spread between the smallest and largest X. Both
 * are computed on each access by scanning every point. Points is created empty on first read, so
 * the getters never meet a null list but throw when no point exists.
 */
using System;
using System.Collections.Generic;
 using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("CBD4AEEB-E48A-496b-927B-E1BBC081BDAC")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Res1DClosedPolygonCrossSection : IRes1DClosedPolygonCrossSection
    {
        /// <summary>
        /// List of cross section points.
        /// </summary>
        private IRes1DCrossSectionPoints _points;


        #region INetworkCrossSection Members

        bool LANNOLOR.Mike1D.Generic.INetworkCrossSection.IsOpen
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IRes1DClosedPolygonCrossSection Members
        private string _id;
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        #endregion

        #region IRes1DClosedCrossSection Members

        /// <summary>
        /// Creates an empty list on first read; after setting null, the next read creates a new
        /// empty list.
        /// </summary>
        public IRes1DCrossSectionPoints Points
        {
            get
            {
                if (_points == null)
                {
                    _points = new Res1DCrossSectionPoints();
                }
                return _points;
            }
            set
            {
                _points = value;
            }
        }

        /// <summary>
        /// Example: points with Z 2, 5 and 3.5 give 5 - 2 = 3; a single point gives 0.
        /// </summary>
        public double Height
        {
            get
            {
                if (Points.Count == 0)
                {
                    throw new Exception("Polygon cross section has no cross section points.");
                }

                // These start values make the first point set both bounds.
                double minimum = double.MaxValue, maximum = double.MinValue;

                foreach (IRes1DCrossSectionPoint csp in Points)
                {
                    if (csp.Z < minimum)
                    {
                        minimum = csp.Z;
                    }

                    if (csp.Z > maximum)
                    {
                        maximum = csp.Z;
                    }
                }

                return maximum - minimum;
            }
        }

        /// <summary>
        /// Same scan over X, e.g. X values -1, 4 and 2 give 5; an empty list throws instead of
        /// returning a span.
        /// </summary>
        public double MaximumWidth
        {
            get
            {
                if (Points.Count == 0)
                {
                    throw new Exception("Polygon cross section has no cross section points.");
                }

                var minimum = double.MaxValue;
                var maximum = double.MinValue;

                foreach (var csp in Points)
                {
                    if (csp.X < minimum)
                    {
                        minimum = csp.X;
                    }

                    if (csp.X > maximum)
                    {
                        maximum = csp.X;
                    }
                }

                return maximum - minimum;
            }
        }

        #endregion
    }
}
