/*
 * Holds a dfs projection as a plain value: projection type, WKT string, geographical origin and
 * orientation. Both public factories go through CreateRaw with the type Projection; Create sets
 * longitude, latitude and orientation to 0, while CreateWithGeoOrigin takes them as given. Type
 * has a private setter, so any other type can only come from callers of the internal CreateRaw.
 */
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Projection of a dfs file: the WKT string, the geographical origin and the orientation.
    /// </summary>
    public class DfsProjection : IDfsProjection
    {
        public ProjectionType Type { get; private set; }
        public string WKTString { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Orientation { get; set; }

        public static DfsProjection Create(string wktProjectionString)
        {
            return CreateRaw(ProjectionType.Projection, wktProjectionString, 0.0, 0.0, 0.0);
        }

        public static DfsProjection CreateWithGeoOrigin(string wktProjectionString, double lon0, double lat0, double orientation)
        {
            return CreateRaw(ProjectionType.Projection, wktProjectionString, lon0, lat0, orientation);
        }

        internal static DfsProjection CreateRaw(ProjectionType type, string wktProjectionString, double lon0, double lat0, double orientation)
        {
            return new DfsProjection
            {
                Type = type,
                WKTString = wktProjectionString,
                Longitude = lon0,
                Latitude = lat0,
                Orientation = orientation
            };
        }
    }
}
