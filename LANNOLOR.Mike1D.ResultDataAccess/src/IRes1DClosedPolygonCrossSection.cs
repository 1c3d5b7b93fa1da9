using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a simulation closed polygon cross section
    /// </summary>
    [ComVisible(true)]
    [Guid("C64BE932-85BF-456b-AD50-D54872620396")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]    
    public interface IRes1DClosedPolygonCrossSection : IRes1DClosedCrossSection
    {
        /// <summary>
        /// Gets/Sets the points that defines the polygon cross section
        /// </summary>
        IRes1DCrossSectionPoints Points { get; set; }
    }
}
