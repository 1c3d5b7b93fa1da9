using System.Collections;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Helper giving COM clients the lists of a dfs file as plain lists.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsComHelper
    {
        IList GetItemInfoDfs(IDfsFile dfsfile);
        IList GetItemInfoDfs123(dfs123.IDfs123File dfsfile);
        IList GetItemInfoDfsu(dfsu.IDfsuFile dfsfile);
        IList GetCustomBlocks(IDfsFileInfo fileInfo);
        int[] GetAssociatedStaticNumbers(IDfsDynamicItemInfo itemInfo);
    }
}
