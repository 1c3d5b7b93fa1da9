using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Data set holding the data items that belong to the whole system and not to one node,
    /// reach or catchment.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DGlobalData : IRes1DDataSet
    {
    }
}
