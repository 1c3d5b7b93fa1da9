using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for nodes
    /// </summary>
    [ComVisible(true)]
    [Guid("B8BF87E4-7791-40bf-B50D-C1D29D6F8D3C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DNode : INetworkNode, IRes1DDataSet
    {
        /// <summary>
        /// X Coordinate
        /// </summary>
        double XCoordinate { get; set; }

        /// <summary>
        /// Y Coordinate
        /// </summary>
        double YCoordinate { get; set; }

        /// <summary>
        /// Gets or sets the node list index.
        /// </summary>
        int NodeListIndex { get; set; }

        /// <summary>
        /// Reaches connections
        /// </summary>
        List<Res1DReachConnection> Reaches { get; set; }
    }
}
