/*
 * Derives points and widths from a CrossSectionPointList. GetIntermediatePoint places a new point
 * at a relative distance between two given points: it averages all points that sit exactly at that
 * x, copies a single exact match, or otherwise interpolates linearly on the segment that holds x.
 * GetDistanceBetween and GetRelativeTransversalPosition work from the list's x extent, read
 * through GetXMin and GetXMax.
 */
using System;

using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    static class CrossSectionPointUtilities
    {
        #region internals

        internal static double GetResistance(XSBaseRaw myXS, ICrossSectionPoint point, CrossSectionPointList list)
        {
            if (point.Index == 0)
            {
                if (list.Count > 1)
                {
                    return GetResistance(myXS, list[1], list);
                }

                // A lone point falls back to 1.0, the same value a new CrossSectionPoint starts
                // with as DistributedResistance.
                return 1.0;
            }

            throw new NotImplementedException("Get marker indices here");
        }

        internal static ICrossSectionPoint GetIntermediatePoint(XSBase owner, CrossSectionPointList list, ICrossSectionPoint pointLeft, ICrossSectionPoint pointRight, double transversalRelativeDistance, bool interpolateAlways)
        {
            // With one side missing, a clone of the other side is returned, so the caller gets its
            // own object; with both missing the result is null.
            if (pointLeft == null && pointRight == null) return null;
            if (pointLeft == null)
            {
                return (CrossSectionPoint)pointRight.Clone();
            }
            else if (pointRight == null)
            {
                return (CrossSectionPoint)pointLeft.Clone();
            }

            // Example: left X = 2, right X = 10 and a relative distance of 0.25 give x = 4.
            double x = pointLeft.X + transversalRelativeDistance * (pointRight.X - pointLeft.X);
            // The tolerance is 0, so only points with exactly this x match; several matches mean
            // repeated x values, as at a vertical segment.
            int[] arrIndex = list.FindPointIndeces(x);
            int count = arrIndex.Length;
            ICrossSectionPoint p;

            // Z and vegetation height are averaged over the matches, and resistance too when a raw
            // section uses distributed resistance; for example Z values 3 and 5 give 4. The zone
            // is taken from the last match.
            if (count > 1)
            {
                //average of multiple points
                double z = 0;
                double resistance = 0;
                double veg = 0;

                for (int i = 0; i < count; i++)
                {
                    z += list[arrIndex[i]].Z;
                    if (owner is XSBaseRaw && owner.FlowResistance.ResistanceDistribution == ResistanceDistribution.Distributed)
                    {
                        resistance += GetResistance((XSBaseRaw)owner, list[arrIndex[i]], list);
                    }
                    veg += list[arrIndex[i]].VegetationHeight;
                }
                p = new CrossSectionPoint(x, z / count);
                if (owner is XSBaseRaw && owner.FlowResistance.ResistanceDistribution == ResistanceDistribution.Distributed)
                {
                    p.DistributedResistance = resistance / count;
                }
                p.VegetationHeight = veg / count;
                p.Zone = list[arrIndex[count - 1]].Zone;

                return p;
            }

            // A single exact match is copied unless interpolateAlways asks for interpolation.
            if (count == 1 && !interpolateAlways)
            {
                p = (ICrossSectionPoint)list[arrIndex[0]].Clone();
                return p;
            }

            //do linear interpolation
            p = new CrossSectionPoint();
            p.X = x;

            // The loop walks the points between the two given points, so indexLeft ends at the
            // last point with X below x and indexRight at the first point with X at or above x.
            // Example: X values 2, 4, 6, 10 and x = 5 give the segment 4 to 6 and a fraction of
            // 0.5.
            int indexLeft = pointLeft.Index;
            int indexRight = pointRight.Index;
            for (int i = pointLeft.Index + 1; i < pointRight.Index; i++)
            {
                if (x > list[i].X)
                {
                    indexLeft = i;
                }
                else
                {
                    indexRight = i;
                    break;
                }
            }

            double fraction = (x - list[indexLeft].X) / (list[indexRight].X - list[indexLeft].X);

            p.Z = ComputationalGeometry.LinInterp(list[indexLeft].Z, list[indexRight].Z, fraction);
            // Zone and distributed resistance are not interpolated; they come from the right-hand
            // side.
            p.Zone = pointRight.Zone;
            if (owner is XSBaseRaw && owner.FlowResistance.ResistanceDistribution == ResistanceDistribution.Distributed)
            {
                p.DistributedResistance = list[indexRight].DistributedResistance;
            }
            p.VegetationHeight = ComputationalGeometry.LinInterp(list[indexLeft].VegetationHeight, list[indexRight].VegetationHeight, fraction);
            return p;
        }



        internal static ICrossSectionPoint[] GetPointsBetween(CrossSectionPointList list, int leftMarker, int rightMarker)
        {
            throw new NotImplementedException("GetMarker indices here");
        }

        internal static double GetDistanceBetween(CrossSectionPointList list, int leftMarker, int rightMarker)
        {
            if (list.Count == 0)
            {
                // An empty list has no extent, so the undefined value is returned.
                return Util.UndefinedDouble;
            }

            double xleft;
            // Marker -1 stands for the outer edge of the list, found by its smallest or largest x.
            if (leftMarker == -1)
            {
                xleft = list.GetXMin();
            }
            else
            {
                throw new NotImplementedException("Get marker indices here");
            }
            double xright;
            if (rightMarker == -1)
            {
                xright = list.GetXMax();
            }
            else
            {
                throw new NotImplementedException("Get marker indices here");
            }
            return xright - xleft;
        }

        internal static double GetRelativeTransversalPosition(CrossSectionPoint point, CrossSectionPointList owner)
        {
            if (owner == null)
            {
                throw new InvalidOperationException("Point is not part of a PointList");
            }

            double xmax = owner.GetXMax();
            double xmin = owner.GetXMin();
            // A list whose points all share one x gives 0 instead of dividing by zero; otherwise
            // xmin 0, xmax 20 and X 5 give 0.25.
            if (xmax == xmin)
            {
                return 0;
            }

            return (point.X - xmin) / (xmax - xmin);
        }

        internal static bool IsRightOf(ICrossSectionPoint point, int marker, CrossSectionPointList owner)
        {
            throw new NotImplementedException("Get marker indices here");
        }

        internal static bool IsLeftOf(ICrossSectionPoint point, int marker, CrossSectionPointList owner)
        {
            throw new NotImplementedException("Get marker indices here");
        }

        #endregion
    }
}
