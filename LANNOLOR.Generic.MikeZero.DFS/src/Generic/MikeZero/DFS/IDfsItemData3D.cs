using System.Runtime.InteropServices;
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Defines the common interface of 3D dynamic item data.
    /// </summary>
    [Guid("038A9064-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemData3D : IDfsItemData
    {
        /// <summary>
        /// Provides access to an item value at a specific x, y and z coordinate.
        /// This is 0 based.
        /// </summary>
        /// <param name="xIndex">x element coordinate</param>
        /// <param name="yIndex">y element coordinate</param>
        /// <param name="zIndex">z element coordinate</param>
        /// <returns>Item value at a specific x, y and z coordinate</returns>
        object this[int xIndex, int yIndex, int zIndex]
        {
            // Untyped three dimensional access. Indices are zero based and each value is boxed as
            // object.
            get;
            set;
        }
    }
}
