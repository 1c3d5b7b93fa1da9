using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Sewer node
    /// </summary>
    [ComVisible(true)]
    [Guid("BB5AE790-7551-44cd-8863-136F455D67C9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Sewer")]
    public interface IRes1DSewerNode : IRes1DNode
    {
        /// <summary>
        /// Bottom level
        /// </summary>
        double BottomLevel { get; set; }

        /// <summary>
        /// Ground level
        /// </summary>
        double GroundLevel { get; set; }

        /// <summary>
        /// Critical level
        /// </summary>
        [System.Obsolete("Replaced by a ResultData.NetworkDataSet with id: \"CriticalLevel\"")]
        double CriticalLevel { get; set; }
    }
}
