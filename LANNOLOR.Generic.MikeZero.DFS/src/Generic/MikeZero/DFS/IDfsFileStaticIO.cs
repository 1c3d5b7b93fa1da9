using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Interface for access to static data of a dfs file.
    /// </summary>
    [Guid("038A9002-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsFileStaticIO
    {
        /// <summary>
        /// Read the next static item in the list. If all static items have been read
        /// this method returns null. Note that this method reads the same way as
        /// <see cref="ReadStaticItemNext"/> and <see cref="ReadStaticItem(int)"/>
        /// i.e. block starting at the item number and a line ending with -1. It will keep
        /// reading until it encounters a -1, or there are no more items to read.
        /// </summary>
        /// <returns>The next static item or null if there are not more</returns>
        IDfsStaticItem ReadStaticItemNext();
        /// <summary>
        /// Reads a spcecific static item from the file using the item number index into the array.
        /// Note that this method reads the same way as
        /// <see cref="ReadStaticItemNext"/> and <see cref="ReadStaticItem(int)"/>
        /// i.e. block starting at the item number and a line ending with -1. It will keep
        /// reading until it encounters a -1, or there are no more items to read.
        /// </summary>
        /// <param name="staticItemNo">Static item number, straight index into static item array of the file</param>
        /// <returns>Specified static item</returns>
        IDfsStaticItem ReadStaticItem(int staticItemNo);

        /// <summary>
        /// Write static item data to the currently opened file.
        /// </summary>
        /// <param name="staticItem">Static item to write</param>
        /// <param name="data">Data to be written</param>
        void WriteStaticItemData(IDfsStaticItem staticItem, Array data);
    }
}
