using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Egg shaped cross section
    /// </summary>
    [ComVisible(true)]
    [Guid("512F2803-0A61-4d25-BF97-37D10A00B9DB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DEggshapedCrossSection : IRes1DClosedCrossSection, INetworkCrossSection
    {
        /// <summary>
        /// Diameter
        /// </summary>
        double Diameter { get; set; }

        /// <summary>
        /// Center level
        /// </summary>
        double CenterLevel { get; set; }
    }
}
