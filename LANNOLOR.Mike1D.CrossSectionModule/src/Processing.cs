using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Processes the geometry of a cross section into level tables: for every processing level the
    /// flow area, storage (surface) width, hydraulic radius and, for tabulated resistance, the
    /// resistance factor.
    /// <para>
    /// Open raw sections are the polyline between the levee bank markers, with vertical walls
    /// above the end points. Closed raw sections are the polygon through all points. Circular and
    /// rectangular sections are computed from their dimensions, bottom at level 0.
    /// </para>
    /// </summary>
    internal class Processing
    {
        /// <summary>
        /// Wetted quantities of the section at one level
        /// </summary>
        internal struct LevelValues
        {
            public double Area;
            public double Width;
            public double Perimeter;
            /// <summary>Sum of segment resistance times wetted segment length</summary>
            public double ResistancePerimeter;
            /// <summary>Integral of depth^(3/2) over the width, for the resistance radius</summary>
            public double DepthPow15Integral;
        }

        /// <summary>
        /// Calculates the processed data of <paramref name="xs"/> according to its processing level
        /// specifications and stores them in its processed arrays.
        /// </summary>
        public void CalculateProcessedData(XSBase xs, Diagnostics diagnostics)
        {
            Func<double, LevelValues> measure;
            double bottom, top;
            IEnumerable<double> pointLevels;
            bool resistanceRadius = false;
            var resistance = xs.FlowResistance.ResistanceValue;

            switch (xs)
            {
                case XSBaseRaw raw when raw.Points.Count >= 2:
                    var points = raw.IsOpen ? OpenPoints(raw) : raw.Points.ToList();
                    bottom = points.Min(p => p.Z);
                    top = points.Max(p => p.Z);
                    pointLevels = points.Select(p => p.Z);
                    if (raw.IsOpen)
                    {
                        measure = level => MeasureOpen(points, level);
                        resistanceRadius = raw.RadiusType == RadiusType.ResistanceRadius;
                    }
                    else
                        measure = level => MeasureClosed(points, level, top);
                    break;
                case XSCircular circular:
                    var radius = 0.5 * circular.Diameter;
                    bottom = 0;
                    top = circular.Diameter;
                    pointLevels = Enumerable.Empty<double>();
                    measure = level => MeasureCircle(radius, level, resistance);
                    break;
                case XSRectangular rectangular:
                    bottom = 0;
                    top = rectangular.RectangleHeight;
                    pointLevels = Enumerable.Empty<double>();
                    measure = level => MeasureRectangle(rectangular.RectangleWidth, rectangular.RectangleHeight, level, resistance);
                    break;
                default:
                    throw new Mike1DException("Cross section of type " + xs.GetType().Name + " with too little geometry can not be processed");
            }

            var levels = ProcessingLevels(xs.ProcessingLevelsSpecs, bottom, top, pointLevels);
            if (levels.Length < 2)
            {
                diagnostics.Error("XS_ERR_TooFewProcessedDataLevels");
                throw new Mike1DException("Too few processing levels for cross section " + xs.TopoID);
            }

            int n = levels.Length;
            xs.CreateAllProcessedArrays(n);
            var resistFactors = xs.ProcessedResistanceFactors;
            for (int i = 0; i < n; i++)
            {
                var values = measure(levels[i]);
                xs.ProcessedLevels[i] = levels[i];
                xs.ProcessedFlowAreas[i] = values.Area;
                xs.ProcessedStorageWidths[i] = values.Width;
                if (values.Area <= 0)
                    xs.ProcessedRadii[i] = 0;
                else if (resistanceRadius)
                    xs.ProcessedRadii[i] = Math.Pow(values.DepthPow15Integral / values.Area, 2);
                else
                    xs.ProcessedRadii[i] = values.Perimeter > 0 ? values.Area / values.Perimeter : 0;

                if (resistFactors != null)
                    resistFactors[i] = values.Perimeter > 0 ? values.ResistancePerimeter / values.Perimeter : double.NaN;
            }

            if (resistFactors != null)
            {
                // A dry level has no wetted perimeter; it takes the factor of the nearest wet level above.
                for (int i = n - 2; i >= 0; i--)
                    if (double.IsNaN(resistFactors[i]))
                        resistFactors[i] = resistFactors[i + 1];
                for (int i = 0; i < n; i++)
                    if (double.IsNaN(resistFactors[i]))
                        resistFactors[i] = resistance;
            }

            xs.Height = levels[n - 1] - levels[0];
        }

        /// <summary>
        /// Converts a Darcy-Weisbach equivalent sand roughness k to a Chezy number at the hydraulic
        /// radius R, using the rough turbulent Colebrook law: C = sqrt(8g) * 2 log10(14.8 R / k).
        /// A dry level (R not positive) gives 0.
        /// </summary>
        public static double ConvertDarcyWeisbachToChezy(double roughness, double hydraulicRadius)
        {
            if (hydraulicRadius <= 0)
                return 0;
            return Math.Sqrt(8 * 9.81) * 2 * Math.Log10(14.8 * hydraulicRadius / roughness);
        }

        /// <summary>
        /// The processing levels from the specifications. Limits not set (1e-30) are the bottom and
        /// top of the geometry. Automatic levels are the point levels inside the limits, with the
        /// largest gaps halved until there are NoOfLevels levels.
        /// </summary>
        private static double[] ProcessingLevels(ProcessingLevelsSpecs specs, double bottom, double top, IEnumerable<double> pointLevels)
        {
            double min = Util.IsDefined(specs.MinLevel) ? specs.MinLevel : bottom;
            double max = Util.IsDefined(specs.MaxLevel) ? specs.MaxLevel : top;

            if (specs.Option == ProcessingOption.UserDefinedLevels && specs.UserDefLevels != null && specs.UserDefLevels.Length > 0)
                return (double[])specs.UserDefLevels.Clone();

            int count = Math.Max(specs.NoOfLevels, 2);
            if (specs.Option == ProcessingOption.EquidistantLevels)
            {
                var levels = new double[count];
                for (int i = 0; i < count; i++)
                    levels[i] = min + i * (max - min) / (count - 1);
                levels[count - 1] = max;
                return levels;
            }

            var automatic = new SortedSet<double>(pointLevels.Where(z => z > min && z < max)) { min, max };
            var list = automatic.ToList();
            while (list.Count < count && max > min)
            {
                int widest = 1;
                for (int i = 2; i < list.Count; i++)
                    if (list[i] - list[i - 1] > list[widest] - list[widest - 1])
                        widest = i;
                list.Insert(widest, 0.5 * (list[widest - 1] + list[widest]));
            }
            return list.ToArray();
        }

        /// <summary>
        /// The points of an open section between its levee bank markers (all points when a marker
        /// is missing).
        /// </summary>
        private static List<ICrossSectionPoint> OpenPoints(XSBaseRaw raw)
        {
            int first = raw.LeftLeveeBank != null ? raw.LeftLeveeBank.Index : 0;
            int last = raw.RightLeveeBank != null ? raw.RightLeveeBank.Index : raw.Points.Count - 1;
            if (first < 0 || last <= first)
            {
                first = 0;
                last = raw.Points.Count - 1;
            }
            return raw.Points.Skip(first).Take(last - first + 1).ToList();
        }

        private static LevelValues MeasureOpen(List<ICrossSectionPoint> points, double level)
        {
            var v = new LevelValues();
            for (int i = 1; i < points.Count; i++)
            {
                var p0 = points[i - 1];
                var p1 = points[i];
                double y0 = level - p0.Z;
                double y1 = level - p1.Z;
                if (y0 < 0 && y1 < 0)
                    continue;

                double x0 = p0.X, x1 = p1.X;
                if (y0 < 0)
                {
                    x0 = x1 + (x0 - x1) * y1 / (y1 - y0);
                    y0 = 0;
                }
                else if (y1 < 0)
                {
                    x1 = x0 + (x1 - x0) * y0 / (y0 - y1);
                    y1 = 0;
                }

                double dx = Math.Abs(x1 - x0);
                double length = Math.Sqrt(dx * dx + (y1 - y0) * (y1 - y0));
                v.Width += dx;
                v.Area += 0.5 * (y0 + y1) * dx;
                v.Perimeter += length;
                // The resistance of the right-hand point applies to the whole segment.
                v.ResistancePerimeter += p1.DistributedResistance * length;
                v.DepthPow15Integral += Math.Abs(y1 - y0) < 1e-12
                    ? dx * Math.Pow(0.5 * (y0 + y1), 1.5)
                    : dx * (Math.Pow(y1, 2.5) - Math.Pow(y0, 2.5)) / (2.5 * (y1 - y0));
            }

            // Water above an end point stands against a vertical wall.
            AddWall(ref v, level - points[0].Z, points.Count > 1 ? points[1].DistributedResistance : points[0].DistributedResistance);
            AddWall(ref v, level - points[points.Count - 1].Z, points[points.Count - 1].DistributedResistance);
            return v;
        }

        private static void AddWall(ref LevelValues v, double depth, double resistance)
        {
            if (depth <= 0)
                return;
            v.Perimeter += depth;
            v.ResistancePerimeter += resistance * depth;
        }

        internal static LevelValues MeasureClosed(List<ICrossSectionPoint> points, double level, double top)
        {
            var v = new LevelValues();
            int n = points.Count;
            // The polygon is closed from the last point back to the first.
            var clipped = new List<(double X, double Z)>();
            var crossings = new List<double>();
            for (int i = 0; i < n; i++)
            {
                var p0 = points[i];
                var p1 = points[(i + 1) % n];
                bool in0 = p0.Z <= level, in1 = p1.Z <= level;

                if (in0)
                    clipped.Add((p0.X, p0.Z));
                if (in0 != in1)
                    clipped.Add((XAtLevel(p0, p1, level), level));

                // Wetted boundary: the part of the edge at or below the level.
                if (in0 || in1)
                {
                    double xa = p0.X, za = p0.Z, xb = p1.X, zb = p1.Z;
                    if (!in0) { xa = XAtLevel(p0, p1, level); za = level; }
                    if (!in1) { xb = XAtLevel(p0, p1, level); zb = level; }
                    double length = Math.Sqrt((xb - xa) * (xb - xa) + (zb - za) * (zb - za));
                    v.Perimeter += length;
                    v.ResistancePerimeter += p1.DistributedResistance * length;
                }

                // Surface width from the crossings of the water line with the edges; at the top
                // level the width is taken just below it, elsewhere just above.
                double lo = Math.Min(p0.Z, p1.Z), hi = Math.Max(p0.Z, p1.Z);
                bool crosses = level < top ? (lo <= level && level < hi) : (lo < level && level <= hi);
                if (crosses)
                    crossings.Add(XAtLevel(p0, p1, level));
            }

            double area = 0;
            for (int i = 0; i < clipped.Count; i++)
            {
                var a = clipped[i];
                var b = clipped[(i + 1) % clipped.Count];
                area += a.X * b.Z - b.X * a.Z;
            }
            v.Area = 0.5 * Math.Abs(area);

            crossings.Sort();
            for (int i = 1; i < crossings.Count; i += 2)
                v.Width += crossings[i] - crossings[i - 1];
            return v;
        }

        private static double XAtLevel(ICrossSectionPoint p0, ICrossSectionPoint p1, double level)
        {
            if (p1.Z == p0.Z)
                return p0.X;
            return p0.X + (p1.X - p0.X) * (level - p0.Z) / (p1.Z - p0.Z);
        }

        internal static LevelValues MeasureCircle(double radius, double level, double resistance)
        {
            double y = Math.Max(0, Math.Min(2 * radius, level));
            double theta = 2 * Math.Acos(Math.Max(-1, Math.Min(1, (radius - y) / radius)));
            var v = new LevelValues
            {
                Area = 0.5 * radius * radius * (theta - Math.Sin(theta)),
                Perimeter = radius * theta,
                Width = 2 * Math.Sqrt(Math.Max(0, y * (2 * radius - y))),
            };
            v.ResistancePerimeter = resistance * v.Perimeter;
            return v;
        }

        private static LevelValues MeasureRectangle(double width, double height, double level, double resistance)
        {
            double y = Math.Max(0, Math.Min(height, level));
            var v = new LevelValues
            {
                Area = width * y,
                Width = width,
                // A full rectangle is also wetted along its roof.
                Perimeter = width + 2 * y + (level >= height ? width : 0),
            };
            v.ResistancePerimeter = resistance * v.Perimeter;
            return v;
        }
    }
}
