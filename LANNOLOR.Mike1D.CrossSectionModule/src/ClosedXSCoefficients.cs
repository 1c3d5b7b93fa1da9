using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Level tables of the standard closed shapes, for unit diameter (or unit width and height),
    /// at relative levels 0, 0.01, 0.02, ...
    /// <list type="bullet">
    /// <item>CircularMU: circle of diameter 1, levels 0 to 1.</item>
    /// <item>EggShaped: egg of height 1 and width 2/3 (top arc radius r = 1/3, invert radius r/2,
    /// side arcs radius 3r), levels 0 to 1.</item>
    /// <item>OShaped: ellipse of width 1 and height 1.125, levels 0 to 1.13 so that the top
    /// (index 112.5) can be interpolated.</item>
    /// <item>RectangularM11: open-topped unit square: area fraction y, width 1, perimeter 1 + 2y;
    /// the users scale areas with width*height and radii with the real perimeter.</item>
    /// </list>
    /// </summary>
    internal static class ClosedXSCoefficients
    {
        private const double LevelDistance = 0.01;

        public static readonly ClosedXSPreprocessedData CircularMU =
            Build(101, 1.0, level => Processing.MeasureCircle(0.5, level, 1));

        public static readonly ClosedXSPreprocessedData EggShaped = BuildPolygon(101, 1.0, EggPolygon());

        public static readonly ClosedXSPreprocessedData OShaped = BuildPolygon(114, 1.125, EllipsePolygon(0.5, 0.5625));

        public static readonly ClosedXSPreprocessedData RectangularM11 = Build(101, 1.0, level =>
        {
            double y = Math.Max(0, Math.Min(1, level));
            return new Processing.LevelValues { Area = y, Width = 1, Perimeter = 1 + 2 * y };
        });

        private static ClosedXSPreprocessedData BuildPolygon(int numberOfLevels, double height, List<ICrossSectionPoint> polygon)
        {
            return Build(numberOfLevels, height, level => Processing.MeasureClosed(polygon, level, height));
        }

        private static ClosedXSPreprocessedData Build(int numberOfLevels, double height, Func<double, Processing.LevelValues> measure)
        {
            var data = new ClosedXSPreprocessedData
            {
                DistanceBetweenLevels = LevelDistance,
                NumberOfLevels = numberOfLevels,
                Areas = new double[numberOfLevels],
                StorageWidths = new double[numberOfLevels],
                Radii = new double[numberOfLevels],
                ResistanceFactors = new double[numberOfLevels],
                RelativeAR23 = new double[numberOfLevels],
            };
            var levels = new double[numberOfLevels];
            var full = measure(height);
            double fullAR23 = full.Area * Math.Pow(full.Area / full.Perimeter, 2.0 / 3.0);

            for (int i = 0; i < numberOfLevels; i++)
            {
                levels[i] = i * LevelDistance;
                var values = measure(levels[i]);
                data.Areas[i] = values.Area;
                data.StorageWidths[i] = values.Width;
                data.Radii[i] = values.Perimeter > 0 ? values.Area / values.Perimeter : 0;
                data.ResistanceFactors[i] = 1;
                data.RelativeAR23[i] = values.Area * Math.Pow(data.Radii[i], 2.0 / 3.0) / fullAR23;
            }
            data.RadiiDerivatives = MathUtil.Derivatives(levels, data.Radii);

            data.RelativeAR23CutOffLevel = height;
            for (int i = 1; i < numberOfLevels; i++)
            {
                if (data.RelativeAR23[i] >= 1)
                {
                    double fraction = (1 - data.RelativeAR23[i - 1]) / (data.RelativeAR23[i] - data.RelativeAR23[i - 1]);
                    data.RelativeAR23CutOffLevel = levels[i - 1] + fraction * LevelDistance;
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// Egg of height 1: invert arc radius r/2 centred at r/2, side arcs radius 3r centred at
        /// (-+2r, 2r), top arc radius r centred at 2r, with r = 1/3. Counter clockwise from the invert.
        /// </summary>
        private static List<ICrossSectionPoint> EggPolygon()
        {
            const double r = 1.0 / 3.0;
            const int steps = 400;
            double tangentAngle = Math.Atan2(-0.3, 0.4);
            var right = new List<(double X, double Z)>();
            AddArc(right, 0, 0.5 * r, 0.5 * r, -0.5 * Math.PI, tangentAngle, steps);
            AddArc(right, -2 * r, 2 * r, 3 * r, tangentAngle, 0, steps);
            AddArc(right, 0, 2 * r, r, 0, 0.5 * Math.PI, steps);

            var polygon = new List<ICrossSectionPoint>();
            foreach (var p in right)
                polygon.Add(new CrossSectionPoint(p.X, p.Z));
            for (int i = right.Count - 2; i > 0; i--)
                polygon.Add(new CrossSectionPoint(-right[i].X, right[i].Z));
            return polygon;
        }

        private static List<ICrossSectionPoint> EllipsePolygon(double halfWidth, double halfHeight)
        {
            const int steps = 2000;
            var polygon = new List<ICrossSectionPoint>();
            for (int i = 0; i < steps; i++)
            {
                double angle = -0.5 * Math.PI + 2 * Math.PI * i / steps;
                polygon.Add(new CrossSectionPoint(halfWidth * Math.Cos(angle), halfHeight + halfHeight * Math.Sin(angle)));
            }
            return polygon;
        }

        private static void AddArc(List<(double X, double Z)> points, double centerX, double centerZ, double radius, double fromAngle, double toAngle, int steps)
        {
            // The first point of an arc is the last point of the previous one.
            int start = points.Count == 0 ? 0 : 1;
            for (int i = start; i <= steps; i++)
            {
                double angle = fromAngle + (toAngle - fromAngle) * i / steps;
                points.Add((centerX + radius * Math.Cos(angle), centerZ + radius * Math.Sin(angle)));
            }
        }
    }
}
