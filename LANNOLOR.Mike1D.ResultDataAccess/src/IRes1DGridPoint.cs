using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for Grid Point giving access to coordinate system independent properties
    /// </summary>
    [ComVisible(true)]
    [Guid("FA012A5B-1241-42dd-9C46-03052FB65A9F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DGridPoint : Generic.INetworkGridPoint
    {
        /// <summary>
        /// Chainage from start of reach in meters
        /// </summary>
        double Chainage { get; set; }

        /// <summary>
        /// X coordinate
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "x")]
        double X { get; set; }

        /// <summary>
        /// Y coordinate
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "y")]
        double Y { get; set; }

        /// <summary>
        /// Z coordinate
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "z")]
        double Z { get; set; }

        /// <summary>
        /// Point index on reach 
        /// </summary>
        int PointIndex { get; set; }
    }
}
