using System;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Plane geometry used by the cross section filters and point interpolation.
    /// </summary>
    internal static class ComputationalGeometry
    {
        /// <summary>
        /// Linear interpolation, fraction 0 gives <paramref name="value0"/> and 1 gives <paramref name="value1"/>.
        /// </summary>
        public static double LinInterp(double value0, double value1, double fraction)
        {
            return value0 + fraction * (value1 - value0);
        }

        /// <summary>
        /// True when the point lies inside or on the border of the axis aligned rectangle.
        /// </summary>
        public static bool PointIsInRectangle(double x, double y, double xmin, double ymin, double xmax, double ymax)
        {
            return x >= xmin && x <= xmax && y >= ymin && y <= ymax;
        }

        /// <summary>
        /// True when the line segment from (x1,y1) to (x2,y2) touches the axis aligned rectangle:
        /// either end point is inside, or the segment crosses one of the four sides.
        /// </summary>
        public static bool LineIntersectsRectangle(double x1, double y1, double x2, double y2, double xmin, double ymin, double xmax, double ymax)
        {
            if (PointIsInRectangle(x1, y1, xmin, ymin, xmax, ymax) || PointIsInRectangle(x2, y2, xmin, ymin, xmax, ymax))
                return true;

            return SegmentsIntersect(x1, y1, x2, y2, xmin, ymin, xmax, ymin)
                || SegmentsIntersect(x1, y1, x2, y2, xmax, ymin, xmax, ymax)
                || SegmentsIntersect(x1, y1, x2, y2, xmax, ymax, xmin, ymax)
                || SegmentsIntersect(x1, y1, x2, y2, xmin, ymax, xmin, ymin);
        }

        private static bool SegmentsIntersect(double ax, double ay, double bx, double by, double cx, double cy, double dx, double dy)
        {
            double d1 = Cross(cx, cy, dx, dy, ax, ay);
            double d2 = Cross(cx, cy, dx, dy, bx, by);
            double d3 = Cross(ax, ay, bx, by, cx, cy);
            double d4 = Cross(ax, ay, bx, by, dx, dy);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
                return true;
            // Collinear or touching cases: an end point lying on the other segment.
            return (d1 == 0 && OnSegment(cx, cy, dx, dy, ax, ay))
                || (d2 == 0 && OnSegment(cx, cy, dx, dy, bx, by))
                || (d3 == 0 && OnSegment(ax, ay, bx, by, cx, cy))
                || (d4 == 0 && OnSegment(ax, ay, bx, by, dx, dy));
        }

        private static double Cross(double ox, double oy, double px, double py, double qx, double qy)
        {
            return (px - ox) * (qy - oy) - (py - oy) * (qx - ox);
        }

        private static bool OnSegment(double px, double py, double qx, double qy, double x, double y)
        {
            return x >= Math.Min(px, qx) && x <= Math.Max(px, qx) && y >= Math.Min(py, qy) && y <= Math.Max(py, qy);
        }
    }
}
