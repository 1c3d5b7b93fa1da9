using System;

namespace LANNOLOR.Projections
{
    /// <summary>
    /// A local grid coordinate system (x,y) placed in a map projection. Its origin lies at a given
    /// position, and its y-axis is turned clockwise from north by the orientation (degrees).
    /// </summary>
    public class Cartography
    {
        private readonly MapProjection _mapProjection;
        /// <summary>
        /// Origin in projection coordinates
        /// </summary>
        private readonly double _eastOrigin, _northOrigin;
        /// <summary>
        /// Orientation in degrees, clockwise from projection north
        /// </summary>
        private readonly double _orientationProj;
        private readonly double _cos, _sin;
        private readonly double _lonOrigin, _latOrigin, _orientation;

        /// <summary>
        /// Creates a cartography with origin in geographical coordinates
        /// </summary>
        /// <param name="projectionString">Map projection string</param>
        /// <param name="lonOrigin">Longitude of origin</param>
        /// <param name="latOrigin">Latitude of origin</param>
        /// <param name="orientation">Orientation in degrees, clockwise from true north at the origin</param>
        /// <param name="validateProjectionString">Whether to check for a valid projection string</param>
        public Cartography(string projectionString, double lonOrigin, double latOrigin, double orientation, bool validateProjectionString)
        {
            _mapProjection = new MapProjection(projectionString, validateProjectionString);
            _lonOrigin = lonOrigin;
            _latOrigin = latOrigin;
            _orientation = orientation;
            _mapProjection.Geo2Proj(lonOrigin, latOrigin, out _eastOrigin, out _northOrigin);
            _orientationProj = orientation - ConvergenceInDegrees(lonOrigin, latOrigin);
            _cos = Math.Cos(_orientationProj * Math.PI / 180.0);
            _sin = Math.Sin(_orientationProj * Math.PI / 180.0);
        }

        private Cartography(string projectionString, double eastOrigin, double northOrigin, double orientationProj, bool validateProjectionString, bool projOrigin)
        {
            _mapProjection = new MapProjection(projectionString, validateProjectionString);
            _eastOrigin = eastOrigin;
            _northOrigin = northOrigin;
            _orientationProj = orientationProj;
            _cos = Math.Cos(_orientationProj * Math.PI / 180.0);
            _sin = Math.Sin(_orientationProj * Math.PI / 180.0);
            _mapProjection.Proj2Geo(eastOrigin, northOrigin, out _lonOrigin, out _latOrigin);
            _orientation = orientationProj + ConvergenceInDegrees(_lonOrigin, _latOrigin);
        }

        /// <summary>
        /// Creates a cartography with origin in geographical coordinates
        /// </summary>
        /// <param name="projectionString">Map projection string</param>
        /// <param name="lonOrigin">Longitude of origin</param>
        /// <param name="latOrigin">Latitude of origin</param>
        /// <param name="orientation">Orientation in degrees, clockwise from true north at the origin</param>
        /// <param name="validateProjectionString">Whether to check for a valid projection string</param>
        public static Cartography CreateGeoOrigin(string projectionString, double lonOrigin, double latOrigin, double orientation, bool validateProjectionString)
        {
            return new Cartography(projectionString, lonOrigin, latOrigin, orientation, validateProjectionString);
        }

        /// <summary>
        /// Creates a cartography with origin in projection coordinates
        /// </summary>
        /// <param name="projectionString">Map projection string</param>
        /// <param name="eastOrigin">Easting of origin</param>
        /// <param name="northOrigin">Northing of origin</param>
        /// <param name="orientationProj">Orientation in degrees, clockwise from projection north</param>
        /// <param name="validateProjectionString">Whether to check for a valid projection string</param>
        public static Cartography CreateProjOrigin(string projectionString, double eastOrigin, double northOrigin, double orientationProj, bool validateProjectionString)
        {
            return new Cartography(projectionString, eastOrigin, northOrigin, orientationProj, validateProjectionString, true);
        }

        /// <summary>
        /// Map projection string
        /// </summary>
        public string ProjectionString
        {
            get { return _mapProjection.ProjectionString; }
        }

        /// <summary>
        /// Longitude of origin
        /// </summary>
        public double LonOrigin
        {
            get { return _lonOrigin; }
        }

        /// <summary>
        /// Latitude of origin
        /// </summary>
        public double LatOrigin
        {
            get { return _latOrigin; }
        }

        /// <summary>
        /// Orientation in degrees, clockwise from true north at the origin
        /// </summary>
        public double Orientation
        {
            get { return _orientation; }
        }

        /// <summary>
        /// Convert projection coordinates into local coordinates
        /// </summary>
        public void Proj2Xy(double east, double north, out double x, out double y)
        {
            double de = east - _eastOrigin;
            double dn = north - _northOrigin;
            x = de * _cos - dn * _sin;
            y = de * _sin + dn * _cos;
        }

        /// <summary>
        /// Convert local coordinates into projection coordinates
        /// </summary>
        private void Xy2Proj(double x, double y, out double east, out double north)
        {
            east = _eastOrigin + x * _cos + y * _sin;
            north = _northOrigin - x * _sin + y * _cos;
        }

        /// <summary>
        /// Convert geographical coordinates into local coordinates
        /// </summary>
        public void Geo2Xy(double lon, double lat, out double x, out double y)
        {
            double east, north;
            _mapProjection.Geo2Proj(lon, lat, out east, out north);
            Proj2Xy(east, north, out x, out y);
        }

        /// <summary>
        /// Convert local coordinates into geographical coordinates
        /// </summary>
        public void Xy2Geo(double x, double y, out double lon, out double lat)
        {
            double east, north;
            Xy2Proj(x, y, out east, out north);
            _mapProjection.Proj2Geo(east, north, out lon, out lat);
        }

        /// <summary>
        /// Angle in degrees of the local y-axis, clockwise from true north, at a local position
        /// </summary>
        public double GetTrueNorth(double x, double y)
        {
            double lon, lat;
            Xy2Geo(x, y, out lon, out lat);
            return _orientationProj + ConvergenceInDegrees(lon, lat);
        }

        private double ConvergenceInDegrees(double lon, double lat)
        {
            return _mapProjection.GetConvergence(lon, lat) * 180.0 / Math.PI;
        }
    }
}
