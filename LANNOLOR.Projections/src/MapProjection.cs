using System;
using System.Collections.Generic;

namespace LANNOLOR.Projections
{
	/// <summary>
	/// Class with methods to managegeo-referenced map projections
	/// </summary>
	public class MapProjection
	{
		/// <summary>
		/// Handle to the native projection object. It is zero after finalization.
		/// </summary>
		private IntPtr _mzMapProjPointer;
		/// <summary>
		/// Keeps the owner of a borrowed handle reachable while this instance uses it.
		/// </summary>
		protected readonly object _objectHolder;
		/// <summary>
		/// Only instances created from a projection string own and free their handle. Borrowed
		/// handles are never destroyed here.
		/// </summary>
		private readonly bool _mustFree;

		/// <summary>
		/// Creates an instance of MapProjection
		/// </summary>
		/// <param name="projectionString">A map projection string</param>
		/// <param name="validateProjectionString">Whether to check for a valid projection string</param>
		public MapProjection(string projectionString, bool validateProjectionString = true)
		{
			if (string.IsNullOrEmpty(projectionString))
				throw new ArgumentException("Projection string cannot be null or empty", "projectionString");
			if (validateProjectionString && !IsValid(projectionString))
				throw new ArgumentException("Not a valid projection string", "projectionString");
			_mustFree = true;
			// Validation runs before the native object is created, so an invalid string never
			// allocates a handle.
			_mzMapProjPointer = MzCartDLLWrapper.MzMapProjCreate(projectionString);
		}
		internal MapProjection(IntPtr mzMapProjPointer, object mapProjObjectHolder)
		{
			_mustFree = false;
			_mzMapProjPointer = mzMapProjPointer;
			_objectHolder = mapProjObjectHolder;
		}

		/// <summary>
		/// Finalizes an instance of the MapProjection class
		/// </summary>
		~MapProjection()
		{
			// There is no Dispose, so the native object lives until the garbage collector
			// finalizes this instance.
			if (_mustFree && _mzMapProjPointer != IntPtr.Zero)
				MzCartDLLWrapper.MzMapProjDestroy(ref _mzMapProjPointer);
			_mzMapProjPointer = IntPtr.Zero;
		}

		/// <summary>
		/// Type of axis enumeration
		/// </summary>
		public enum AxisType
		{
			/// <summary>
			/// Coordinate system axis contains east coordinates
			/// </summary>
			EastAxis = 0,
			/// <summary>
			/// Coordinate system axis contains north coordinates
			/// </summary>
			NorthAxis = 1,
			/// <summary>
			/// Coordinate system axis contains west coordinates
			/// </summary>
			WestAxis = 2,
			/// <summary>
			/// Coordinate system axis contains south coordinates
			/// </summary>
			SouthAxis = 3
		}

		/// <summary>
		/// Coordinate system type enumeration
		/// </summary>
		public enum CoordSysType
		{
			/// <summary>
			/// The undefined
			/// </summary>
			TypeUndefined = 0,
			/// <summary>
			/// Coordinate east is along the x-direction, north along y-direction.
			/// </summary>
			EastNorth = ((int)AxisType.EastAxis << 2) | (int)AxisType.NorthAxis,   /* East-North coordinate system */
			/// <summary>
			/// Coordinate north is along the x-direction, east along y-direction.
			/// </summary>
			NorthEast = ((int)AxisType.NorthAxis << 2) | (int)AxisType.EastAxis,   /* North-East coordinate system */
			/// <summary>
			/// Coordinate west is along the x-direction, north along y-direction.
			/// </summary>
			WestNorth = ((int)AxisType.WestAxis << 2) | (int)AxisType.NorthAxis,   /* West-North coordinate system */
			/// <summary>
			/// Coordinate north is along the x-direction, west along y-direction.
			/// </summary>
			NorthWest = ((int)AxisType.NorthAxis << 2) | (int)AxisType.WestAxis,   /* North-West coordinate system */
			/// <summary>
			/// Coordinate west is along the x-direction, south along y-direction.
			/// </summary>
			WestSouth = ((int)AxisType.WestAxis << 2) | (int)AxisType.SouthAxis,   /* West-South coordinate system */
			/// <summary>
			/// Coordinate south is along the x-direction, west along y-direction.
			/// </summary>
			SouthWest = ((int)AxisType.SouthAxis << 2) | (int)AxisType.WestAxis,   /* South-West coordinate system */
			/// <summary>
			/// Coordinate east is along the x-direction, south along y-direction.
			/// </summary>
			EastSouth = ((int)AxisType.EastAxis << 2) | (int)AxisType.SouthAxis,   /* East-South coordinate system */
			/// <summary>
			/// Coordinate south is along the x-direction, east along y-direction.
			/// </summary>
			SouthEast = ((int)AxisType.SouthAxis << 2) | (int)AxisType.EastAxis    /* South-East coordinate system */
		}

		/// <summary>
		/// Name of projection
		/// </summary>
		public string Name
		{
			get { return MzCartDLLWrapper.MzMapProjName(_mzMapProjPointer); }
		}
		/// <summary>
		/// Projection String
		/// </summary>
		public string ProjectionString
		{
			get { return MzCartDLLWrapper.MzMapProjProjectionString(_mzMapProjPointer); }
		}

		/// <summary>
		/// Convert geographic coordinates into projection coordinates
		/// </summary>
		/// <param name="lon">Longitude coordinate</param>
		/// <param name="lat">Latitude coordinate</param>
		/// <param name="east">Eastern coordinate</param>
		/// <param name="north">Northern coordinate</param>
		public void Geo2Proj(double lon, double lat, out double east, out double north)
		{
			MzCartDLLWrapper.MzMapProjGeo2Proj(_mzMapProjPointer, lon, lat, out east, out north);
		}

		/// <summary>
		/// Convert projection coordinates into geographic coordinates
		/// </summary>
		/// <param name="east">Eastern coordinate</param>
		/// <param name="north">Northern coordinate</param>
		/// <param name="lon">Longitude coordinate</param>
		/// <param name="lat">Latitude coordinate</param>
		public void Proj2Geo(double east, double north, out double lon, out double lat)
		{
			MzCartDLLWrapper.MzMapProjProj2Geo(_mzMapProjPointer, east, north, out lon, out lat);
		}

		/// <summary>
		/// Get geographic position representing the projection origin (0,0)
		/// </summary>
		/// <param name="lon">Longitude coordinate</param>
		/// <param name="lat">Latitude coordinate</param>
		public void GetOrigin(out double lon, out double lat)
		{
			MzCartDLLWrapper.MzMapProjGetOrigin(_mzMapProjPointer, out lon, out lat);
		}
		/// <summary>
		/// Get convergence angle
		/// </summary>
		/// <param name="lon">Longitude coordinate</param>
		/// <param name="lat">Latitude coordinate</param>
		/// <returns>Convergence in radians</returns>
		public double GetConvergence(double lon, double lat)
		{
			return MzCartDLLWrapper.MzMapProjGetConvergence(_mzMapProjPointer, lon, lat);
		}

		/// <summary>
		/// Get suggested default area (origin and extreme values)
		/// </summary>
		/// <param name="x0"></param>
		/// <param name="y0"></param>
		/// <param name="x1"></param>
		/// <param name="y1"></param>
		public void GetDefaultArea(out double x0, out double y0, out double x1, out double y1)
		{
			MzCartDLLWrapper.GetDefaultArea(_mzMapProjPointer, out x0, out y0, out x1, out y1);
		}

		/// <summary>
		/// Convert a geographic position into ECEF coordinate system
		/// </summary>
		/// <param name="lon">Geographic longitude coordinate</param>
		/// <param name="lat">Geographic latitude coordinate</param>
		/// <param name="height">Height over ellipsoid</param>
		/// <param name="x">ECEF x coordinate</param>
		/// <param name="y">ECEF y coordinate</param>
		/// <param name="z">ECEF z coordinate</param>
		public void Geo2Xyz(double lon, double lat, double height, out double x, out double y, out double z)
		{
			MzCartDLLWrapper.MzMapProjGeo2Xyz(_mzMapProjPointer, lon, lat, height, out x, out y, out z);
		}

		/// <summary>
		/// Convert an ECEF position into geographic coordinate system
		/// </summary>
		/// <param name="z">ECEF z coordinate</param>
		/// <param name="x">ECEF x coordinate</param>
		/// <param name="y">ECEF y coordinate</param>
		/// <param name="lat">Geographic latitude coordinate</param>
		/// <param name="lon">Geographic longitude coordinate</param>
		/// <param name="height">Height over ellipsoid</param>
		public void Xyz2Geo(double x, double y, double z, out double lon, out double lat, out double height)
		{
			MzCartDLLWrapper.MzMapProjXyz2Geo(_mzMapProjPointer, x, y, z, out lon, out lat, out height);
		}

		/// <summary>
		/// Calculate vector angle in geographical coordinate system, when vector angle in map projected coordinate system is known 
		/// </summary>
		/// <param name="east">Longitude coordinate</param>
		/// <param name="north">Latitude coordinate</param>
		/// <param name="rotation">Vector angle in radians measured anti-clockwise from x-axis in map projected coordinate system</param>
		/// <returns>Vector angle in radians measured clockwise from north in geographical coordinate system</returns>
		public double Proj2GeoRotation(double east, double north, double rotation)
		{
			double lon, lat;
			Proj2Geo(east, north, out lon, out lat);
			// The convergence is evaluated at the geographic position of the point, because it
			// varies across the map.
			double convergence = GetConvergence(lon, lat);
			return rotation + convergence;
		}
		/// <summary>
		/// Calculate vector angle in map projected coordinate system, when vector angle in geographical coordinate system is known 
		/// </summary>
		/// <param name="lon">Longitude coordinate</param>
		/// <param name="lat">Latitude coordinate</param>
		/// <param name="rotation">Vector angle in radians measured clockwise from north in geographical coordinate system</param>
		/// <returns>Vector angle in radians measured anti-clockwise from x-axis in map projected coordinate system</returns>
		public double Geo2ProjRotation(double lon, double lat, double rotation)
		{
			double convergence = GetConvergence(lon, lat);
			// This is the inverse of Proj2GeoRotation at the same position: adding and then
			// subtracting the same convergence returns the original angle.
			return rotation - convergence;
		}

		/// <summary>
		/// Cached validity results, compared by ordinal string equality. Entries are never removed,
		/// so every distinct string checked stays in memory.
		/// </summary>
		private static readonly Dictionary<string,bool> _validProjectionStrings = new Dictionary<string, bool>(StringComparer.Ordinal); 
		/// <summary>
		/// Check whether a given projection string is supported
		/// </summary>
		/// <param name="projectionString">string to check</param>
		/// <returns>True if the projection string is supported</returns>
		public static bool IsValid(string projectionString)
		{
			// The lock is needed because Dictionary is not thread-safe and the cache is shared by
			// all callers.
			lock (_validProjectionStrings)
			{
				bool valid;
				// A null string makes TryGetValue throw ArgumentNullException before the native
				// check runs.
				if (!_validProjectionStrings.TryGetValue(projectionString, out valid))
				{
					valid = MzCartDLLWrapper.IsValid(projectionString);
					_validProjectionStrings.Add(projectionString, valid);
				}
				return valid;
			}
		}

		/// <summary>
		/// Check whether a given projection string has a datum (reference ellipsoid)
		/// </summary>
		/// <param name="projectionString">string to check</param>
		/// <returns>True if the projection system has a datum, false otherwise</returns>
		public static bool HasDatum(string projectionString)
		{
			return MzCartDLLWrapper.HasDatum(projectionString);
		}

		/// <summary>
		/// Check whether a given projection string is local
		/// </summary>
		/// <param name="projectionString">string to check</param>
		/// <returns>True if a local projection system, false otherwise</returns>
		public static bool IsLocal(string projectionString)
		{
			return MzCartDLLWrapper.IsLocal(projectionString);
		}

		/// <summary>
		/// Check whether a given projection string is a long-lat system
		/// </summary>
		/// <param name="projectionString">string to check</param>
		/// <returns>True if a long-lat projection system, false otherwise</returns>
		public static bool IsLongLat(string projectionString)
		{
			return MzCartDLLWrapper.IsLongLat(projectionString);
		}

		/// <summary>
		/// Check whether a given projection string describes a goereferenced projection
		/// </summary>
		/// <param name="projectionString">string to check</param>
		/// <returns>True if the projection system is georeferenced, false otherwise</returns>
		public static bool IsGeoreferenced(string projectionString)
		{
			return MzCartDLLWrapper.IsGeoreferenced(projectionString);
		}

		/// <summary>
		/// Check whether a given projection string is a geographical system
		/// </summary>
		/// <param name="projectionString">string to check</param>
		/// <returns>True if a geographical projection system, false otherwise</returns>
		public static bool IsGeographical(string projectionString)
		{
			return MzCartDLLWrapper.IsGeographical(projectionString);
		}

		/// <summary>
		/// Converts from the Longitude coordinate to the corresponding Utm Zone".
		/// </summary>
		/// <param name="lon">The longitude value</param>
		/// <returns>Utm Zone</returns>
		public static string Longitude2UtmZone(double lon)
		{
			return MzCartDLLWrapper.Longitude2UtmZone(lon);
		}

		/// <summary>
		/// Extracts and returns the Projection ShortName from the given WKT string.
		/// </summary>
		/// <param name="projString">The given WKT string.</param>
		/// <returns>Extracted Projection ShortName</returns>
		public static string ProjectionShortName(string projString)
		{
			return MzCartDLLWrapper.ProjectionShortName(projString);
		}

		/// <summary>
		/// Retrieve Origin from Projection string
		/// </summary>
		/// <param name="projstring">WKT string representing projection</param>
		/// <param name="lon">Longitude</param>
		/// <param name="lat">Latitude</param>
		public static void ProjectionOrigin(string projstring, out double lon, out double lat)
		{
			// This overload always validates, using the cached IsValid result.
			if (!IsValid(projstring))
				throw new ArgumentException("Projection string is not a valid WKT projection string", "projstring");
			MzCartDLLWrapper.ProjectionOrigin(projstring, out lon, out lat);
		}
		/// <summary>
		/// Retrieve Origin from Projection string
		/// </summary>
		/// <param name="projstring">WKT string representing projection</param>
		/// <param name="lon">Longitude</param>
		/// <param name="lat">Latitude</param>
		/// <param name="validateProjectionString">Whether to check for a valid projection string</param>
		public static void ProjectionOrigin(string projstring, out double lon, out double lat, bool validateProjectionString)
		{
			if (validateProjectionString && !IsValid(projstring))
				throw new ArgumentException("Projection string is not a valid WKT projection string", "projstring");
			MzCartDLLWrapper.ProjectionOrigin(projstring, out lon, out lat);
		}

		/// <summary>
		/// Get projection string for Google Map style projection
		/// </summary>
		public static string GoogleMapProjectionString
		{
			get { return MzCartDLLWrapper.GoogleMapProjectionString(); }
		}


		/// <summary>
		/// Get projection string for local coordinates
		/// </summary>
		public static string LocalCoordinatesProjectionString
		{
			// This is a fixed string; it is not obtained from the native library.
			get { return "NON-UTM"; }
		}


		/// <summary>
		/// Check whether 2 map projection strings are identical
		/// </summary>
		public static bool AreIdentical(string projstring1, string projstring2)
		{
			return MzCartDLLWrapper.AreIdentical(projstring1, projstring2);
		}

		/// <summary>
		/// Get the CoordSysType given a spatial projection string.
		/// </summary>
		/// <param name="projstring">string to parse</param>
		/// <returns>CoordSysType defined in the spatial string.</returns>
		public static CoordSysType GetCoordSysType(string projstring)
		{
			// The native integer is cast unchecked, so an unexpected value comes back as an
			// unnamed CoordSysType.
			return (CoordSysType)MzCartDLLWrapper.GetCoordSysType(projstring); 
		}
	}
}
