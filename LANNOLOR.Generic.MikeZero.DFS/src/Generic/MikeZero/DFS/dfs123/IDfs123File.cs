using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Interface for Dfs123 files (dfs file with Line, Area or Volume geographic types).
    /// </summary>
    [Guid("038A9530-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs123File : IDfsFileIO, IDfsFileStaticIO, IDisposable
    {
        /// <summary>
        /// Access the property info of the file (what is written in the dfs file header)
        /// </summary>
        IDfsFileInfo FileInfo  { get; }

        /// <summary>
        /// Contains the grid spatial axis
        /// </summary>
        IDfsSpatialAxis SpatialAxis { get; }

        /// <summary>
        /// Item information. Access dynamic item information for all items in file.
        /// </summary>
        IList<IDfsSimpleDynamicItemInfo> ItemInfo { get; }

    }
}
