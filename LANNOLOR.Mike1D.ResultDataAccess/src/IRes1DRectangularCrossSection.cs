using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Rectancular cross section
    /// </summary>
    [ComVisible(true)]
    [Guid("2EF9BE48-2E3F-4560-97C6-7742AC9D2750")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DRectangularCrossSection : IRes1DClosedCrossSection, INetworkCrossSection
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        double Width { get; set; }
    }
}
