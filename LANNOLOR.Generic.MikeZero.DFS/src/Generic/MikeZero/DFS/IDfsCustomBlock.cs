using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// IDfsCustomBlock class describes a generic data block
    /// that can be stored under a specific name in the dfs file.
    /// </summary>
    [Guid("038A9050-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsCustomBlock
    {
        /// <summary>
        /// Type of the elements stored in the block.
        /// </summary>
        Type SimpleType { get; }

        /// <summary>
        /// Name of the block.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Number of elements in the block.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Index operator on the data part of the block.
        /// </summary>
        object this[int index] { get; set; }

        /// <summary>
        /// Returns the data of the block as an array.
        /// </summary>
        /// <returns>Array holding the block data</returns>
        Array ToArray();
    }

    /// <summary>
    /// IDfsCustomBlock class describes a generic data block
    /// that can be stored under a specific name in the dfs file.
    /// </summary>
    [Guid("038A9051-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsCustomBlock<T> : IDfsCustomBlock
    {
        /// <summary>
        /// Index operator on the data part of the block.
        /// </summary>
        new T this[int index] { get; set; }
    }
}
