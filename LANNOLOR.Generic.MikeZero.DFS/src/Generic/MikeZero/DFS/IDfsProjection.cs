using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Describes the projection or geographical location of
    /// this item.
    /// </summary>
    [Guid("038A9015-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsProjection
    {
        /// <summary>
        /// Projection type
        /// </summary> 
        ProjectionType Type { get; }
        /// <summary>
        /// WKT string
        /// </summary>
        string WKTString { get; set; }
        /// <summary>
        /// Longitude
        /// </summary>
        double Longitude { get; set; }
        /// <summary>
        /// Latitude
        /// </summary>
        double Latitude { get; set; }
        /// <summary>
        /// Orientation relative to north
        /// </summary>
        double Orientation { get; set; }
    }
}
