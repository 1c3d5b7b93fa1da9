using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Outlet node
    /// </summary>
    [ComVisible(true)]
    [Guid("68EABDD4-64F3-4711-AEC9-099F4DE2FF10")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DOutlet : IRes1DNode
    {
        /// <summary>
        /// Bottom level
        /// </summary>
        double BottomLevel { get; set; }

        /// <summary>
        /// Ground level
        /// </summary>
        double GroundLevel { get; set; }
    }
}
