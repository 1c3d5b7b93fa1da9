using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Defines the common interface of 3D dynamic item data.
    /// </summary>
    [Guid("038A9065-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemData3D<T> : IDfsItemData3D
    {
        /// <summary>
        /// Direct access to the databuffer
        /// </summary>
        new T[] Data { get; }
        /// <summary>
        /// Provides access to an item value at a specific x, y and z coordinate.
        /// This is 0 based.
        /// </summary>
        /// <param name="xIndex">x element coordinate</param>
        /// <param name="yIndex">y element coordinate</param>
        /// <param name="zIndex">z element coordinate</param>
        /// <returns>Item value at a specific x, y and z coordinate</returns>
        new T this[int xIndex, int yIndex, int zIndex]
        {
            // The typed indexer hides the object indexer of IDfsItemData3D. Both address the same
            // element for the same x, y and z indices.
            get;
            set;
        }

        /// <summary>
        /// Converts the item data buffer to a 3D matrix with the size (nx, ny, nz)
        /// </summary>
        /// <returns>3D matrix</returns>
        T[,,] To3DArray();
    }
}
