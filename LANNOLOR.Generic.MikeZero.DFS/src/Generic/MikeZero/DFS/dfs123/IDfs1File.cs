using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// A dfs1 file: every item has the same 1D spatial axis.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs1File : IDfs123File
    {
    }
}
