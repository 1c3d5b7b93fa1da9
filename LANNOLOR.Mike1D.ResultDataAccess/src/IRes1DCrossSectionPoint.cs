using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Cross section point interface
    /// </summary>
    [ComVisible(true)]
    [Guid("5603908C-4020-4ba8-971A-8BF325CA8E48")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DCrossSectionPoint : INetworkCrossSectionPoint
    {
        /// <summary>
        /// X coordinate
        /// </summary>
        double X { get; set; }
        /// <summary>
        /// Z coordinate
        /// </summary>
        double Z { get; set; }
        /// <summary>
        /// Marker
        /// </summary>
        int UserMarker { get; set; }
    }
}
