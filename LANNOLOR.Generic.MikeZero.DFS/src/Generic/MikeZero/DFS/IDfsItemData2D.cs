using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Interface definition for a 2D dynamic item data
    /// </summary>
    [Guid("038A9062-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemData2D : IDfsItemData
    {
        /// <summary>
        /// Untyped two dimensional access. Values are boxed as object, so callers needing speed
        /// should use the typed IDfsItemData2D&lt;T&gt; indexer.
        /// </summary>
        object this[int xIndex, int yIndex]
        {
            get;
            set;
        }
    }
}
