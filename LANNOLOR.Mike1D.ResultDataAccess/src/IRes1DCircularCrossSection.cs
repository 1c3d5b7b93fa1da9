using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a cicular simulation cross section
    /// </summary>
    [ComVisible(true)] 
    [Guid("F506D85B-AF25-4e98-A7F3-50BE398AD128")]                
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]    
    public interface IRes1DCircularCrossSection : IRes1DClosedCrossSection, INetworkCrossSection
    {
        /// <summary>
        /// Gets/Sets the diameter of this simulation cross section
        /// </summary>
        double Diameter { get; set; }

        /// <summary>
        /// Gets/Sets the center level of this circular simulation cross section
        /// </summary>
        double CenterLevel { get; set; }
    }
}
