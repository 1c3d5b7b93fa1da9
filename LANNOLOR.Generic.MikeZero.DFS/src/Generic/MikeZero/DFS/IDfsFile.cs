using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// The main super class for all dfs files.
    /// </summary>
    [Guid("038A9000-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsFile : IDfsFileIO, IDfsFileStaticIO, IDisposable
    {
        /// <summary>
        /// Provides low level access to all file informain in this file.
        /// </summary>
        IDfsFileInfo FileInfo { get; }

        /// <summary>
        /// Provides access to all item informations
        /// </summary>
        IList<IDfsDynamicItemInfo> ItemInfo { get; }

        /// <summary>
        /// Provides information on what kind of file is opened.
        /// </summary>
        DfsFileMode FileMode { get; }

        /// <summary>
        /// Returns the current dfs file format version number
        /// </summary>
        int DfsCurrentVersion();
    }
}
