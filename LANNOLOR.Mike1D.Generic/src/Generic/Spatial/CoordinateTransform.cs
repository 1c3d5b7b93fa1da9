using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Mike1D.Generic.Spatial
{
    /// <summary>
    /// Purpose of this class is to transform a set of coordinates from a global coordinate system to a local coordinate system
    /// and vice versa.
    /// 
    /// The local coordinate system transformation includes a translation and a rotation.
    /// 
    /// The two coordinate systems are
    /// the global coordinate system with coordinates (x,y)
    /// the local coordinate system with coordinates (u,v)
    /// </summary>
    public static class CoordinateTransform
    {
        /// <summary>
        /// u is the offset from origin along the axis vector, and v is the offset along that vector
        /// turned 90 degrees counterclockwise. Z and M pass through. The vector must have unit
        /// length, or u and v come out scaled. Example: origin (10,0), axis (0,1) and coord (10,5)
        /// give (5,0).
        /// </summary>
        public static Coordinate ConvertToLocalSystem(Coordinate origin, Vector xAxisUnitVector, ICoordinate coord)
        {
            //First translate origin to (0, 0)
            var dx = coord.X - origin.X;
            var dy = coord.Y - origin.Y;

            //Then rotate
            var local1 = xAxisUnitVector.X * dx + xAxisUnitVector.Y * dy;
            var local2 = xAxisUnitVector.X * dy - xAxisUnitVector.Y * dx;

            return Coordinate.CreateXYZM(local1, local2, coord.Z, coord.M);
        }


        /// <summary>
        /// Inverse of ConvertToLocalSystem for a unit axis vector. Rotation comes first because
        /// local coordinates are relative to the origin. With the example above, (5,0) maps back to
        /// (10,5).
        /// </summary>
        public static Coordinate ConvertFromLocalSystem(Coordinate origin, Vector xAxisUnitVector, ICoordinate coord)
        {
            //First rotate
            var rot1 = xAxisUnitVector.X * coord.X - xAxisUnitVector.Y * coord.Y;
            var rot2 = xAxisUnitVector.Y * coord.X + xAxisUnitVector.X * coord.Y;

            //And then translate origin to x, y
            var x = rot1 + origin.X;
            var y = rot2 + origin.Y;

            return Coordinate.CreateXYZM(x, y, coord.Z, coord.M);
        }


        /// <summary>
        /// The result is a new list in input order, with one entry per input coordinate.
        /// </summary>
        public static void ConvertToLocalSystem(Coordinate origin, Vector xAxisUnitVector, IList<Coordinate> coords, out List<Coordinate> localCoords)
        {
            localCoords = new List<Coordinate>(coords.Count);

            for (int c = 0; c < coords.Count; c++)
            {
                localCoords.Add(ConvertToLocalSystem(origin, xAxisUnitVector, coords[c]));
            }
        }


        public static  void ConvertFromLocalSystem(Coordinate origin, Vector xAxisUnitVector, IList<Coordinate> localCoords, out List<Coordinate> coords)
        {
            coords = new List<Coordinate>(localCoords.Count);

            for (int c = 0; c < localCoords.Count; c++)
            {
                coords.Add(ConvertFromLocalSystem(origin, xAxisUnitVector, localCoords[c]));
            }
        }
    }
}
