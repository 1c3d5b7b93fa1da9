using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Interface definition for a 2D dynamic item data
    /// </summary>
    [Guid("038A9063-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemData2D<T> : IDfsItemData2D
    {
        /// <summary>
        /// Direct access to the databuffer
        /// </summary>
        new T[] Data { get; }
        /// <summary>
        /// Index operator. Returns the value a x and y index.
        /// </summary>
        /// <param name="xIndex">x element index</param>
        /// <param name="yIndex">y element index</param>
        /// <returns>Value at the specified element index</returns>
        new T this[int xIndex, int yIndex]
        {
            // The typed indexer hides the object indexer. Both address the same element for the
            // same x and y indices.
            get;
            set;
        }

        /// <summary>
        /// Converts the data object to a two dimensional array
        /// </summary>
        T[,] To2DArray();
    }
}
