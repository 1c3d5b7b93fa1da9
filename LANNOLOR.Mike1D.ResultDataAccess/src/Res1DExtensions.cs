/*
 * Extension helpers over result data: data item lookup by quantity, chainage and geometry queries
 * on reaches, bank coordinates from cross section widths, period membership and pruning of empty
 * data items. For bank coordinates, a real cross section at the grid point is used directly.
 * Failing that, the nearest real ones before and after it are turned into left and right widths
 * and interpolated linearly by chainage. RemoveUnusedDataItems walks nodes, reaches, catchments
 * and global data, then regenerates derived properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;
using static LANNOLOR.Mike1D.Generic.Quantity;
using LANNOLOR.Mike1D.Generic.Spatial;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public static class Res1DExtensions
    {
        /// <summary>
        /// Returns the first data item whose quantity the comparer deems equal, or null; a null
        /// comparer is replaced by FullComparer.
        /// </summary>
        public static IDataItem GetDataItem(this IRes1DDataSet dataSet, IQuantity quantity, IEqualityComparer<IQuantity> comparer)
        {
            if (comparer == null)
            {
                comparer = new FullComparer();
            }

            foreach (var item in dataSet.DataItems)
            {
                if (comparer.Equals(item.Quantity, quantity))
                {
                    return item;
                }
            }

            return null;
        }

        public static XYZLocationSpan LocationSpan(this IRes1DReach reach)
        {
            // The span is named after the reach and takes the reach's digitized points as
            // coordinates, not its grid points.
            return new XYZLocationSpan(reach.Name)
            {
                Coordinates = reach.DigiPoints.CastToList()
            };
        }

        /// <summary>
        /// Returns the same value as StartChainage.
        /// </summary>
        [Obsolete("Use StartChainage")]
        public static double StartChaiange(this IRes1DReach reach)
        {
            return reach.GridPoints[0].Chainage;
        }

        /// <summary>
        /// Grid points are taken as ordered by chainage, as GridpointSearch's binary search also
        /// requires, so the first and last give the reach's ends.
        /// </summary>
        public static double StartChainage(this IRes1DReach reach)
        {
            return reach.GridPoints[0].Chainage;
        }

        public static double EndChainage(this IRes1DReach reach)
        {
            return reach.GridPoints[reach.GridPoints.Count - 1].Chainage;
        }

        /// <summary>
        /// Binary search on chainage, so grid points must be sorted by increasing chainage for a
        /// correct result.
        /// </summary>
        public static int GridpointSearch(this IRes1DReach reach, double chainage)
        {
            return reach.GridPoints.BinarySearch(gp => gp.Chainage, chainage);
        }

        /// <summary>
        /// Builds a point with X, Y and Z and the chainage as the M value.
        /// </summary>
        public static Coordinate Coordinate(this IRes1DGridPoint gridPoint)
        {
            return Mike1D.Generic.Spatial.Geometry.Coordinate.CreateXYZM(gridPoint.X, gridPoint.Y, gridPoint.Z, gridPoint.Chainage);
        }

        /// <summary>
        /// Looks only at the first grid point; gives null unless it is an H grid point with a
        /// circular cross section.
        /// </summary>
        public static double? Diameter(this IRes1DReach reach)
        {
            var gp = reach.GridPoints[0] as IRes1DHGridPoint;
            if (gp?.CrossSection is IRes1DCircularCrossSection csc)
            {
                return csc.Diameter;
            }
            return null;
        }

        /// <summary>
        /// Sets leftCoords and rightCoords to the bank points across the reach at the given grid
        /// point, using the digitized direction at its chainage. Both are null when no usable
        /// widths can be found.
        /// </summary>
        public static void GetLeftRightCoordinates(this IRes1DReach reach, int gridpointIndex, out Coordinate leftCoords, out Coordinate rightCoords)
        {
            var gp = reach.GridPoints[gridpointIndex];
            var hgp = reach.GridPoints[gridpointIndex] as IRes1DHGridPoint;
            var direction = reach.DigiPoints.DirectionUnitVector(gp.Chainage);

                
            // Interpolated cross sections are treated like missing ones, here and in the outward
            // searches below.
            if (hgp != null && hgp.CrossSection != null && !(hgp.CrossSection is IRes1DInterpolatedCrossSection))
            {
                GetCrossSectionWidths(hgp.CrossSection, out var leftWidth, out var rightWidth);

                SpatialExtensions.CalculateLeftRightCoordinatesFromDistances(
                    hgp.Coordinate(),
                    direction,
                    leftWidth,
                    rightWidth,
                    out leftCoords,
                    out rightCoords);
            }
            else
            {
                IRes1DHGridPoint before = null;
                IRes1DHGridPoint after = null;

                // Searches outward for the nearest grid point on each side that has a real cross
                // section.
                for (var i = gridpointIndex - 1; i >= 0; i--)
                {
                    var hgpBefore = reach.GridPoints[i] as IRes1DHGridPoint;
                    if (hgpBefore != null && hgpBefore.CrossSection != null && !(hgpBefore.CrossSection is IRes1DInterpolatedCrossSection))
                    {
                        before = hgpBefore;
                        break;
                    }
                }

                for(var i = gridpointIndex +1; i < reach.GridPoints.Count; i++)
                {
                    var hgpAfter = reach.GridPoints[i] as IRes1DHGridPoint;
                    if (hgpAfter != null && hgpAfter.CrossSection != null && !(hgpAfter.CrossSection is IRes1DInterpolatedCrossSection))
                    {
                        after = hgpAfter;
                        break;
                    }
                }

                // Without a real cross section on both sides there is nothing to interpolate
                // between.
                if (before == null || after == null)
                {
                    leftCoords = null;
                    rightCoords = null;
                    return;
                }

                //Get cross section widths
                var found = GetCrossSectionWidths(before.CrossSection, out var widthLeftBefore, out var widthRightBefore);
                var foundAfter = GetCrossSectionWidths(after.CrossSection, out var widthLeftAfter, out var widthRightAfter);
                if (!found || !foundAfter)
                {
                    leftCoords = null;
                    rightCoords = null;
                    return;
                }

                //Interpolate widths
                var interp = (gp.Chainage - before.Chainage) / (after.Chainage - before.Chainage);
                // interp runs from 0 at the earlier cross section to 1 at the later one; e.g.
                // chainages 100 and 300 with the grid point at 150 give 0.25, so left widths 10
                // and 20 blend to 0.75*10 + 0.25*20 = 12.5.
                var widthLeft = (1 - interp) * widthLeftBefore + interp * widthLeftAfter;
                var widthRight = (1 - interp) * widthRightBefore + interp * widthRightAfter;

                SpatialExtensions.CalculateLeftRightCoordinatesFromDistances(gp.Coordinate(), direction, widthLeft, widthRight, out leftCoords, out rightCoords);
            }
        }

        /// <summary>
        /// Turns a cross section into distances from the center line to each bank; unhandled types
        /// give zero widths and false. Open sections with all three marker indices non-negative use
        /// X distances from the lowest point to each levee bank, e.g. X 0, 8 and 20 give 8 and 12.
        /// Other open sections and closed polygons use half the X span on both sides. Egg-shaped
        /// and circular sections use the full diameter, and rectangular ones the full width, on
        /// each side.
        /// </summary>
        private static bool GetCrossSectionWidths(IRes1DCrossSection crossSection, out double leftWidth, out double rightWidth)
        {
            if (crossSection is IRes1DOpenCrossSection crossSectionOpen)
            {
                if (crossSectionOpen.LeftLeveeBank >= 0 && crossSectionOpen.LowestPoint >= 0 &&
                    crossSectionOpen.RightLeveeBank >= 0)
                {
                    leftWidth = Math.Abs(crossSectionOpen.Points[crossSectionOpen.LeftLeveeBank].X - crossSectionOpen.Points[crossSectionOpen.LowestPoint].X);
                    rightWidth = Math.Abs(crossSectionOpen.Points[crossSectionOpen.LowestPoint].X - crossSectionOpen.Points[crossSectionOpen.RightLeveeBank].X);
                    return true;
                }

                leftWidth = GetWidthFromPoints(crossSectionOpen.Points);
                rightWidth = leftWidth;

                return true;
            }

            if (crossSection is IRes1DClosedPolygonCrossSection closedPolygonCrossSection)
            {
                leftWidth = GetWidthFromPoints(closedPolygonCrossSection.Points);
                rightWidth = leftWidth;
                return true;
            }

            if (crossSection is IRes1DEggshapedCrossSection eggshapedCrossSection)
            {
                leftWidth = eggshapedCrossSection.Diameter;
                rightWidth = leftWidth;
                return true;
            }

            if (crossSection is IRes1DCircularCrossSection circularCrossSection)
            {
                leftWidth = circularCrossSection.Diameter;
                rightWidth = leftWidth;
                return true;
            }
            
            if (crossSection is IRes1DRectangularCrossSection rectangularCrossSection)
            {
                leftWidth = rectangularCrossSection.Width;
                rightWidth = leftWidth;
                return true;
            }

            leftWidth = 0;
            rightWidth = 0;
            return false;
        }

        /// <summary>
        /// Half the X span of the points, e.g. X from -4 to 6 gives 5.
        /// </summary>
        private static double GetWidthFromPoints(IEnumerable<IRes1DCrossSectionPoint> csPoints)
        {
            var min = double.MaxValue;
            var max = double.MinValue;
            foreach (var pnt in csPoints)
            {
                if (pnt.X > max)
                {
                    max = pnt.X;
                }
                if (pnt.X < min)
                {
                    min = pnt.X;
                }
            }

            return 0.5*(max - min);
        }

        /// <summary>
        /// An empty period set places no limit, so every time is included; otherwise the time must
        /// fall in at least one period.
        /// </summary>
        public static bool Include(this IPeriods periods, DateTime datetime)
        {
            if (periods.Count == 0)
                return true;

            foreach (var period in periods)
            {
                if (period.Contains(datetime))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes data items without time data or with no time steps from each node, reach,
        /// catchment and the global data. It iterates backwards so RemoveAt does not shift items
        /// still to be checked, and skips null collections. Derived properties are regenerated last
        /// so they match the pruned items.
        /// </summary>
        public static void RemoveUnusedDataItems(this IResultData resultData)
        {
            if (resultData.Nodes != null)
            {
                foreach (var node in resultData.Nodes)
                {
                    if(node.DataItems != null)
                    for (var j = node.DataItems.Count - 1; j >= 0; j--)
                    {
                        var dataItem = node.DataItems[j];
                        if (dataItem.TimeData == null || dataItem.TimeData.NumberOfTimeSteps <= 0)
                        {
                            node.DataItems.RemoveAt(j);
                        }
                    }
                }
            }

            if (resultData.Reaches != null)
            {
                foreach (var reach in resultData.Reaches)
                {
                    if (reach.DataItems != null)
                    for (var j = reach.DataItems.Count - 1; j >= 0; j--)
                    {
                        var dataItem = reach.DataItems[j];
                        if (dataItem.TimeData == null || dataItem.TimeData.NumberOfTimeSteps <= 0)
                        {
                            reach.DataItems.RemoveAt(j);
                        }
                    }
                }
            }

            if (resultData.Catchments != null)
            {
                foreach (var catchment in resultData.Catchments)
                {
                    if (catchment.DataItems != null)
                    for (var j = catchment.DataItems.Count - 1; j >= 0; j--)
                    {
                        var dataItem = catchment.DataItems[j];
                        if (dataItem.TimeData == null || dataItem.TimeData.NumberOfTimeSteps <= 0)
                        {
                            catchment.DataItems.RemoveAt(j);
                        }
                    }
                }
            }

            if (resultData.GlobalData?.DataItems != null)
            {
                for (var j = resultData.GlobalData.DataItems.Count - 1; j >= 0; j--)
                {
                    var dataItem = resultData.GlobalData.DataItems[j];
                    if (dataItem.TimeData == null || dataItem.TimeData.NumberOfTimeSteps <= 0)
                    {
                        resultData.GlobalData.DataItems.RemoveAt(j);
                    }
                }
            }

            resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Checks whether the item has a user unit differing from the current unit. If so,
        /// eumquantity is replaced through ref by the same item with that user unit and true is
        /// returned; otherwise it stays unchanged and false is returned.
        /// </summary>
        internal static bool HasUserUnit(ref LANNOLOR.Generic.MikeZero.eumQuantity eumquantity)
        {
            var res = EUMWrapper.eumGetItemUserUnit(eumquantity.ItemInt, out var u);
            if (res) res = u != eumquantity.UnitInt;

            if (res)
            {
                eumquantity = new eumQuantity((eumItem)eumquantity.ItemInt, (eumUnit)u);
                return true;
            }

            return false;
        }
    }
}
