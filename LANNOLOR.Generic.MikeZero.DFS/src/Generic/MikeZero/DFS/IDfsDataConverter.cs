using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// MIKE ZERO file format plugin interface for converting data blocks when
    /// either reading or writing data into files having the plugin.
    /// </summary>
    [Guid("038A9350-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsDataConverter
    {
        /// <summary>
        /// Default initialization method. Only called once per file.
        /// </summary>
        /// <param name="dfsFile"> Dfs file contains
        /// dfs file interfaces, which can provide the plugin
        /// with further information about the file</param>
        void Initialize(IDfsFile dfsFile);

        /// <summary>
        /// Convert itemInfo on read
        /// </summary>
        /// <param name="itemInfo"> original dfs file item information</param>
        /// <returns> Returns new item information</returns>
        IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo);

        /// <summary>
        /// Converts the item data on read
        /// </summary>
        /// <param name="itemData"> Contains item data information and the data itself</param>
        /// <returns> Returns the new data </returns>
        IDfsItemData Convert(IDfsItemData itemData);

        /// <summary>
        /// Revert is called just before writing a data block to file.
        /// During revert the plugin should convert the data from whatever new
        /// representation it uses into a representation the orignal API
        /// understands.
        /// </summary>
        /// <param name="itemNumber">Item number of the data in the data array</param>
        /// <param name="data"> The data array received. Changes to element values in this array
        /// will be reflected in what is being written to file. Whereas reassingment of the arrays
        /// reference will not have any effect whatsoever!</param>
        /// <returns> Returns the new data array</returns>
        Array Revert(int itemNumber, Array data);

        /// <summary>
        /// Converts the stationary data contents.
        /// </summary>
        /// <param name="staticItem">static item contains data informations about stationary data blocks</param>
        /// <returns>the new static data</returns>
        IDfsStaticItem Convert(IDfsStaticItem staticItem);

        /// <summary>
        /// Converts the data of a static item.
        /// The plugin is responsible for any conversions of the date blocks.
        /// E.g nodal layouts.
        /// </summary>
        /// <param name="staticItem">staticItem contains data informations about stationary data blocks</param>
        /// <param name="data">data to be converted.
        /// Changes to element values in this array
        /// will be reflected in what is being written to file. Whereas reassingment of the arrays
        /// reference will not have any effect whatsoever!</param>
        void Revert(ref IDfsStaticItem staticItem, ref Array data);
    }
}
