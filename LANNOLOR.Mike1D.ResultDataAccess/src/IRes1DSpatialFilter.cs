/*
 * Per-element inclusion test: each overload answers whether a node, reach, grid point on a reach,
 * or catchment passes, and IsIncludedGlobal covers global data.
 */
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("56EC9DA3-459C-47fe-BBCB-1247C61BACAE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DSpatialFilter
    {
        bool IsIncluded(INetworkNode node);
        bool IsIncluded(INetworkReach reach);
        bool IsIncluded(INetworkReach reach, INetworkGridPoint gridPoint);
        bool IsIncluded(INetworkCatchment catchment);
        bool IsIncludedGlobal();
    }
}
