// Stand-in for the native map projection library binding (MzCartDLLWrapper). Projection strings
// are parsed and coordinates converted by the ProjNET package: WKT strings (PROJCS/GEOGCS), the
// names "LONG/LAT" (WGS 84 geographic), "UTM-<zone>" (WGS 84 UTM, northern hemisphere) and the
// local system "NON-UTM". Handles are GC handles to the parsed projection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace LANNOLOR.Projections
{
  internal static class MzCartDLLWrapper
  {
    /// <summary>
    /// A parsed projection string. <see cref="Geographic"/> is null for a local system,
    /// <see cref="Projected"/> is null for geographic and local systems.
    /// </summary>
    private class Proj
    {
      public string String;
      public string Name;
      public GeographicCoordinateSystem Geographic;
      public ProjectedCoordinateSystem Projected;
      public MathTransform Geo2Proj;
      public MathTransform Proj2Geo;
    }

    private static readonly Dictionary<string, Proj> _parsed = new Dictionary<string, Proj>(StringComparer.Ordinal);
    private static readonly Dictionary<string, ICoordinateTransformation> _datumTransforms = new Dictionary<string, ICoordinateTransformation>(StringComparer.Ordinal);

    /// <summary>Returns the parsed projection, or null when the string is not supported.</summary>
    private static Proj Parse(string projectionString)
    {
      if (projectionString == null)
        return null;
      lock (_parsed)
      {
        Proj p;
        if (!_parsed.TryGetValue(projectionString, out p))
        {
          p = ParseNew(projectionString.Trim());
          if (p != null)
            p.String = projectionString;
          _parsed.Add(projectionString, p);
        }
        return p;
      }
    }

    private static Proj ParseNew(string s)
    {
      if (s.Equals("NON-UTM", StringComparison.OrdinalIgnoreCase))
        return new Proj { Name = "NON-UTM" };
      if (s.Equals("LONG/LAT", StringComparison.OrdinalIgnoreCase))
        return new Proj { Name = "LONG/LAT", Geographic = GeographicCoordinateSystem.WGS84 };

      CoordinateSystem cs = null;
      int zone;
      if (s.StartsWith("UTM-", StringComparison.OrdinalIgnoreCase))
      {
        if (int.TryParse(s.Substring(4), NumberStyles.Integer, CultureInfo.InvariantCulture, out zone) && zone >= 1 && zone <= 60)
          cs = ProjectedCoordinateSystem.WGS84_UTM(zone, true);
      }
      else if (s.StartsWith("PROJCS", StringComparison.OrdinalIgnoreCase) || s.StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase))
      {
        try
        {
          cs = new CoordinateSystemFactory().CreateFromWkt(s);
        }
        catch (Exception)
        {
          cs = null;
        }
      }
      if (cs == null)
        return null;

      var geo = cs as GeographicCoordinateSystem;
      if (geo != null)
        return new Proj { Name = geo.Name, Geographic = geo };
      var pcs = cs as ProjectedCoordinateSystem;
      if (pcs == null)
        return null;
      try
      {
        var fwd = new CoordinateTransformationFactory().CreateFromCoordinateSystems(pcs.GeographicCoordinateSystem, pcs).MathTransform;
        var p = new Proj
                  {
                    Name = s.StartsWith("UTM-", StringComparison.OrdinalIgnoreCase) ? s.ToUpperInvariant() : pcs.Name,
                    Geographic = pcs.GeographicCoordinateSystem,
                    Projected = pcs,
                    Geo2Proj = fwd,
                    Proj2Geo = fwd.Inverse()
                  };
        // The string is only accepted when the projection can actually convert.
        double x = 0, y = 0;
        p.Geo2Proj.Transform(ref x, ref y);
        return p;
      }
      catch (Exception)
      {
        return null;
      }
    }

    private static Proj ParseValid(string projectionString)
    {
      var p = Parse(projectionString);
      if (p == null)
        throw new ArgumentException("Not a valid projection string: " + projectionString);
      return p;
    }

    private static Proj FromHandle(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        throw new ArgumentException("Map projection handle is not valid");
      return (Proj)GCHandle.FromIntPtr(handle).Target;
    }

    #region Map projection handle

    public static IntPtr MzMapProjCreate(string projectionString)
    {
      return GCHandle.ToIntPtr(GCHandle.Alloc(ParseValid(projectionString)));
    }

    public static void MzMapProjDestroy(ref IntPtr handle)
    {
      if (handle != IntPtr.Zero)
        GCHandle.FromIntPtr(handle).Free();
      handle = IntPtr.Zero;
    }

    public static string MzMapProjName(IntPtr handle)
    {
      return FromHandle(handle).Name;
    }

    public static string MzMapProjProjectionString(IntPtr handle)
    {
      return FromHandle(handle).String;
    }

    public static void MzMapProjGeo2Proj(IntPtr handle, double lon, double lat, out double east, out double north)
    {
      Geo2Proj(FromHandle(handle), lon, lat, out east, out north);
    }

    public static void MzMapProjProj2Geo(IntPtr handle, double east, double north, out double lon, out double lat)
    {
      Proj p = FromHandle(handle);
      lon = east;
      lat = north;
      if (p.Proj2Geo != null)
        p.Proj2Geo.Transform(ref lon, ref lat);
    }

    /// <summary>Geographic position of projection coordinate (0,0).</summary>
    public static void MzMapProjGetOrigin(IntPtr handle, out double lon, out double lat)
    {
      MzMapProjProj2Geo(handle, 0, 0, out lon, out lat);
    }

    /// <summary>
    /// Meridian convergence in radians: the angle from true north to projection north, measured
    /// clockwise. It is taken from the projected direction of a short step northwards.
    /// </summary>
    public static double MzMapProjGetConvergence(IntPtr handle, double lon, double lat)
    {
      Proj p = FromHandle(handle);
      if (p.Projected == null)
        return 0.0;
      const double step = 1e-5;
      double e1, n1, e2, n2;
      if (lat + step <= 90.0)
      {
        Geo2Proj(p, lon, lat, out e1, out n1);
        Geo2Proj(p, lon, lat + step, out e2, out n2);
      }
      else
      {
        Geo2Proj(p, lon, lat - step, out e1, out n1);
        Geo2Proj(p, lon, lat, out e2, out n2);
      }
      return -Math.Atan2(e2 - e1, n2 - n1);
    }

    /// <summary>
    /// Suggested area: the whole globe for geographic systems, and for projected systems the
    /// projected envelope of 3 degrees longitude and 10 degrees latitude around the projection origin.
    /// </summary>
    public static void GetDefaultArea(IntPtr handle, out double x0, out double y0, out double x1, out double y1)
    {
      Proj p = FromHandle(handle);
      if (p.Geographic == null)
      {
        x0 = 0; y0 = 0; x1 = 1000; y1 = 1000;
        return;
      }
      if (p.Projected == null)
      {
        x0 = -180; y0 = -90; x1 = 180; y1 = 90;
        return;
      }
      double lon0, lat0;
      Origin(p, out lon0, out lat0);
      x0 = y0 = double.MaxValue;
      x1 = y1 = double.MinValue;
      for (int i = -2; i <= 2; i++)
      {
        for (int j = -2; j <= 2; j++)
        {
          double lat = Math.Max(-85.0, Math.Min(85.0, lat0 + 5.0 * j));
          double e, n;
          Geo2Proj(p, lon0 + 1.5 * i, lat, out e, out n);
          x0 = Math.Min(x0, e); x1 = Math.Max(x1, e);
          y0 = Math.Min(y0, n); y1 = Math.Max(y1, n);
        }
      }
    }

    public static void MzMapProjGeo2Xyz(IntPtr handle, double lon, double lat, double height, out double x, out double y, out double z)
    {
      double a, e2;
      Ellipsoid(FromHandle(handle), out a, out e2);
      double phi = lat * Math.PI / 180.0;
      double lam = lon * Math.PI / 180.0;
      double sinPhi = Math.Sin(phi);
      double n = a / Math.Sqrt(1.0 - e2 * sinPhi * sinPhi);
      x = (n + height) * Math.Cos(phi) * Math.Cos(lam);
      y = (n + height) * Math.Cos(phi) * Math.Sin(lam);
      z = (n * (1.0 - e2) + height) * sinPhi;
    }

    public static void MzMapProjXyz2Geo(IntPtr handle, double x, double y, double z, out double lon, out double lat, out double height)
    {
      double a, e2;
      Ellipsoid(FromHandle(handle), out a, out e2);
      double p = Math.Sqrt(x * x + y * y);
      double phi = Math.Atan2(z, p * (1.0 - e2));
      double n = a;
      for (int i = 0; i < 10; i++)
      {
        double sinPhi = Math.Sin(phi);
        n = a / Math.Sqrt(1.0 - e2 * sinPhi * sinPhi);
        phi = Math.Atan2(z + e2 * n * sinPhi, p);
      }
      double s = Math.Sin(phi);
      n = a / Math.Sqrt(1.0 - e2 * s * s);
      height = Math.Abs(Math.Cos(phi)) > 1e-10 ? p / Math.Cos(phi) - n : Math.Abs(z) - n * (1.0 - e2);
      lon = Math.Atan2(y, x) * 180.0 / Math.PI;
      lat = phi * 180.0 / Math.PI;
    }

    #endregion

    #region Projection string queries

    public static bool IsValid(string projectionString)
    {
      return Parse(projectionString) != null;
    }

    public static bool HasDatum(string projectionString)
    {
      var p = Parse(projectionString);
      return p != null && p.Geographic != null && p.Geographic.HorizontalDatum != null;
    }

    public static bool IsLocal(string projectionString)
    {
      var p = Parse(projectionString);
      return p != null && p.Geographic == null;
    }

    /// <summary>A geographic system with coordinates in degrees.</summary>
    public static bool IsLongLat(string projectionString)
    {
      var p = Parse(projectionString);
      return p != null && p.Geographic != null && p.Projected == null
             && Math.Abs(p.Geographic.AngularUnit.RadiansPerUnit - Math.PI / 180.0) < 1e-12;
    }

    public static bool IsGeoreferenced(string projectionString)
    {
      var p = Parse(projectionString);
      return p != null && p.Geographic != null;
    }

    public static bool IsGeographical(string projectionString)
    {
      var p = Parse(projectionString);
      return p != null && p.Geographic != null && p.Projected == null;
    }

    /// <summary>Name of the 6 degree UTM zone holding the longitude, e.g. "UTM-33".</summary>
    public static string Longitude2UtmZone(double lon)
    {
      double l = lon - 360.0 * Math.Floor((lon + 180.0) / 360.0);
      int zone = (int)Math.Floor((l + 180.0) / 6.0) + 1;
      if (zone > 60)
        zone = 60;
      return "UTM-" + zone.ToString(CultureInfo.InvariantCulture);
    }

    public static string ProjectionShortName(string projectionString)
    {
      return ParseValid(projectionString).Name;
    }

    /// <summary>Longitude and latitude of the projection's own origin (its parameters).</summary>
    public static void ProjectionOrigin(string projectionString, out double lon, out double lat)
    {
      Origin(ParseValid(projectionString), out lon, out lat);
    }

    public static string GoogleMapProjectionString()
    {
      return ProjectedCoordinateSystem.WebMercator.WKT;
    }

    public static bool AreIdentical(string projectionString1, string projectionString2)
    {
      if (string.Equals(projectionString1, projectionString2, StringComparison.Ordinal))
        return true;
      var p1 = Parse(projectionString1);
      var p2 = Parse(projectionString2);
      if (p1 == null || p2 == null)
        return false;
      if (p1.Geographic == null || p2.Geographic == null)
        return p1.Geographic == null && p2.Geographic == null;
      if (p1.Projected != null || p2.Projected != null)
        return p1.Projected != null && p2.Projected != null && p1.Projected.EqualParams(p2.Projected);
      return p1.Geographic.EqualParams(p2.Geographic);
    }

    /// <summary>Axis directions packed as (first axis &lt;&lt; 2) | second axis, 0 if unknown.</summary>
    public static int GetCoordSysType(string projectionString)
    {
      var p = Parse(projectionString);
      if (p == null)
        return 0;
      CoordinateSystem cs = (CoordinateSystem)p.Projected ?? p.Geographic;
      if (cs == null)
        return (0 << 2) | 1;
      int a0 = AxisCode(cs.GetAxis(0).Orientation);
      int a1 = AxisCode(cs.GetAxis(1).Orientation);
      if (a0 < 0 || a1 < 0)
        return 0;
      return (a0 << 2) | a1;
    }

    #endregion

    /// <summary>
    /// Converts geographic coordinates on the datum of one projection into geographic coordinates
    /// on the datum of another, through the datums' WGS 84 parameters where the strings give them.
    /// </summary>
    public static void ConvertDatum(string sourceProjection, string targetProjection, ref double lon, ref double lat)
    {
      var src = ParseValid(sourceProjection);
      var tgt = ParseValid(targetProjection);
      if (src.Geographic == null || tgt.Geographic == null)
        return;
      ICoordinateTransformation trans;
      string key = sourceProjection + "\n" + targetProjection;
      lock (_datumTransforms)
      {
        if (!_datumTransforms.TryGetValue(key, out trans))
        {
          trans = src.Geographic.EqualParams(tgt.Geographic)
                    ? null
                    : new CoordinateTransformationFactory().CreateFromCoordinateSystems(src.Geographic, tgt.Geographic);
          _datumTransforms.Add(key, trans);
        }
      }
      if (trans != null)
        trans.MathTransform.Transform(ref lon, ref lat);
    }

    private static void Geo2Proj(Proj p, double lon, double lat, out double east, out double north)
    {
      east = lon;
      north = lat;
      if (p.Geo2Proj != null)
        p.Geo2Proj.Transform(ref east, ref north);
    }

    private static void Origin(Proj p, out double lon, out double lat)
    {
      lon = 0;
      lat = 0;
      if (p.Projected == null)
        return;
      var proj = p.Projected.Projection;
      foreach (string name in new[] { "central_meridian", "longitude_of_center", "longitude_of_origin" })
      {
        var par = proj.GetParameter(name);
        if (par != null) { lon = par.Value; break; }
      }
      foreach (string name in new[] { "latitude_of_origin", "latitude_of_center" })
      {
        var par = proj.GetParameter(name);
        if (par != null) { lat = par.Value; break; }
      }
    }

    private static void Ellipsoid(Proj p, out double a, out double e2)
    {
      var ell = p.Geographic != null ? p.Geographic.HorizontalDatum.Ellipsoid : ProjNet.CoordinateSystems.Ellipsoid.WGS84;
      a = ell.SemiMajorAxis;
      double f = ell.InverseFlattening > 0 ? 1.0 / ell.InverseFlattening : 0.0;
      e2 = f * (2.0 - f);
    }

    private static int AxisCode(AxisOrientationEnum orientation)
    {
      switch (orientation)
      {
        case AxisOrientationEnum.East: return 0;
        case AxisOrientationEnum.North: return 1;
        case AxisOrientationEnum.West: return 2;
        case AxisOrientationEnum.South: return 3;
        default: return -1;
      }
    }
  }
}
