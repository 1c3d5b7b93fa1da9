namespace LANNOLOR.Mesh
{
    /// <summary>
    /// Bounding box of a node or query extent
    /// </summary>
    public class RectangleExtent
    {
        /// <summary>
        /// Construct a dummy bounding box
        /// </summary>
        public RectangleExtent()
        {
            // An inverted, empty box, with min at MaxValue and max at MinValue. The first Include
            // of a point or box sets all four bounds, and Contains and IntersectsWith are false
            // against it.
            XMin = double.MaxValue;
            XMax = double.MinValue;
            YMin = double.MaxValue;
            YMax = double.MinValue;
        }

        /// <summary>
        /// Construct a bounding box
        /// </summary>
        /// <param name="xmin"></param>
        /// <param name="xmax"></param>
        /// <param name="ymin"></param>
        /// <param name="ymax"></param>
        public RectangleExtent(double xmin, double xmax, double ymin, double ymax)
        {
            XMin = xmin;
            XMax = xmax;
            YMin = ymin;
            YMax = ymax;
        }

        /// <summary>
        /// Construct a bounding box from another box
        /// </summary>
        /// <param name="other"></param>
        public RectangleExtent(RectangleExtent other)
        {
            XMin = other.XMin;
            XMax = other.XMax;
            YMin = other.YMin;
            YMax = other.YMax;
        }
        /// <summary>
        /// The smallest X value
        /// </summary>
        public double XMin;
        /// <summary>
        /// The largest X value
        /// </summary>
        public double XMax;
        /// <summary>
        /// The smallest Y value
        /// </summary>
        public double YMin;
        /// <summary>
        /// The largest Y value
        /// </summary>
        public double YMax;

        /// <summary>
        /// Expand the size of the box from another box
        /// </summary>
        /// <param name="other"></param>
        public void Include(RectangleExtent other)
        {
            if (other.XMin < XMin)
            {
                XMin = other.XMin;
            }
            if (other.XMax > XMax)
            {
                XMax = other.XMax;
            }
            if (other.YMin < YMin)
            {
                YMin = other.YMin;
            }
            if (other.YMax > YMax)
            {
                YMax = other.YMax;
            }
        }

        /// <summary>
        /// Include a point to the box
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Include(double x, double y)
        {
            if (x < XMin)
            {
                XMin = x;
            }
            if (x > XMax)
            {
                XMax = x;
            }
            if (y < YMin)
            {
                YMin = y;
            }
            if (y > YMax)
            {
                YMax = y;
            }
        }

        /// <summary>
        /// If a point is in the box
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Contains(double x, double y)
        {
            // Bounds are inclusive on all sides, so points on the edge are contained.
            return XMin <= x && x <= XMax && YMin <= y && y <= YMax;
        }

        /// <summary>
        /// If a rectangle is fully contained in the box
        /// </summary>
        /// <param name="rectangleExtent"></param>
        /// <returns></returns>
        public bool Contains(RectangleExtent rectangleExtent)
        {
            return XMin <= rectangleExtent.XMin && XMax >= rectangleExtent.XMax && YMin <= rectangleExtent.YMin && YMax >= rectangleExtent.YMax;
        }
        /// <summary>
        /// If two boxes are intersect
        /// </summary>
        /// <param name="queryArea"></param>
        /// <returns></returns>
        public bool IntersectsWith(RectangleExtent queryArea)
        {
            // Inclusive overlap test: boxes that only share an edge or a corner count as
            // intersecting.
            return XMin <= queryArea.XMax && XMax >= queryArea.XMin && YMin <= queryArea.YMax && YMax >= queryArea.YMin;
        }

        /// <summary>
        /// override intersect method to be able to test against any query type
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual bool Intersects(IQuery item)
        {
            // A QueryExtent derives from RectangleExtent and takes this branch.
            RectangleExtent ext = item as RectangleExtent;
            if (ext != null)
            {
                return IntersectsWith(ext);
            }
            QueryPoint queryPoint = item as QueryPoint;
            // Unknown query types are never pruned, so every leaf is visited and the final choice
            // is left to QuaryCondition.
            if (queryPoint == null) return true;
            return Contains(queryPoint.X, queryPoint.Y);
        }
    }
}
