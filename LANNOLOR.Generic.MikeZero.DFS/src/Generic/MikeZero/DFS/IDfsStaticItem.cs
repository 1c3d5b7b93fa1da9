using System;
using System.Runtime.InteropServices;
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Contains all information regarding a static item in the dfs file.
    /// </summary>
    [Guid("038A9125-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsStaticItem : IDfsItemInfo, IDfsSimpleItemInfo
    {
        /// <summary>
        /// Contains the actual data. Use type convertors to
        /// typecast to IDfsStaticItemData
        /// </summary>
        Array Data { get;}
    }
}
