using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IRes1DHGridPoint
    /// </summary>
    [ComVisible(true)]
    [Guid("02A15C4B-F0B5-471a-8651-4DC816B59DE1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DHGridPoint : IRes1DGridPoint, Generic.INetworkHGridPoint
    {
        /// <summary>
        /// Cross section
        /// </summary>
        IRes1DCrossSection CrossSection { get; set; }
    }
}
