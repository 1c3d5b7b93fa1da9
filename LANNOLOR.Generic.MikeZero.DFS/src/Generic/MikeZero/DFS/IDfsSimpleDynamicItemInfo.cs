using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// IDfsSimpleDynamicItemInfo
    /// </summary>
    [Guid("038A9123-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsSimpleDynamicItemInfo : IDfsSimpleItemInfo
    {
        /// <summary>
        /// Type of item, described for example if data is equal in time
        /// or unequal in time. This property replaces the item statistical
        /// calculation interval type found in previous dfs3 files
        /// </summary>
        DataValueType ValueType { get; set; }
    }
}
