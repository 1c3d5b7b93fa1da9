using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a simulation closed cross section.
    /// </summary>
    [ComVisible(true)]
    [Guid("46646D8F-4045-42a3-A725-AEE6501B13EA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]    
    public interface IRes1DClosedCrossSection : IRes1DCrossSection, INetworkCrossSection
    {
        /// <summary>
        /// Gets the height of the closed simulation cross section
        /// </summary>
        double Height { get; }
    }
}
