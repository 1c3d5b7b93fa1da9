using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Manhole
    /// </summary>
    [ComVisible(true)]
    [Guid("D8BAFB53-E364-4de0-B486-A19AEB9B058B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DManhole : IRes1DSewerNode
    {
        /// <summary>
        /// Diameter
        /// </summary>
        double Diameter { get; set; }
    }
}
