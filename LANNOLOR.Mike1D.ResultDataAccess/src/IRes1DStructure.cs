using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IRes1DStructure
    /// </summary>
    [ComVisible(true)]
    [Guid("35825621-AB2E-442A-81FB-F51BBB407CE9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DStructure
    {
        /// <summary>
        /// Gets the structure type.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Gets the structure id
        /// </summary>
        string Id { get; }
    }

    /// <summary>
    /// IRes1DStructureGridPoint
    /// </summary>
    [ComVisible(true)]
    [Guid("3463B1EC-7DD7-4be0-B00E-4E2B819C8D5B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DStructureGridPoint : IRes1DQGridPoint
    {
        /// <summary>
        /// Structures in grid point
        /// </summary>
        IRes1DStructures Structures { get; }

        /// <summary>
        /// Gets the unique structure types in grid point
        /// </summary>
        [Obsolete("Use Structure property instead")]
        Generic.IListstrings StructureTypes { get; } 
    }

    /// <summary>
    /// IRes1DStructures
    /// </summary>
    [ComVisible(true)]
    [Guid("B98D5273-8A75-49B7-AD7B-BCDB6EA8E132")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DStructures : IEnumerable<IRes1DStructure>
    {
        /// <summary>
        /// Adds an item to the IList{IRes1DStructure}.
        /// </summary>
        /// <param name="item">The object to add to the IList{IRes1DStructure}.</param>        
        void Add(IRes1DStructure item);

        /// <summary>
        /// Indexer
        /// </summary>
        new IRes1DStructure this[int index] { get; set; }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Determines the index of a specific item in the IList{IRes1DStructure}.
        /// </summary>
        /// <param name="item">The object to locate in the IList{IRes1DStructure}.</param>        
        new int IndexOf(IRes1DStructure item);

        /// <summary>
        /// Determines whether the Collection{IRes1DStructure} contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the Collection{IRes1DStructure}.</param>      
        bool Contains(IRes1DStructure item);

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire List.
        /// </summary>
        /// <param name="match">The Predicate delegate that defines the conditions of the element to search for.</param>
        /// <returns>The Res1DStructure</returns>
        [ComVisible(false)]
        IRes1DStructure Find(Predicate<IRes1DStructure> match);

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList{IRes1DStructure}.
        /// </summary>
        /// <param name="item">The object to remove from the IList{IRes1DStructure}.</param>
        /// <returns></returns>
        bool Remove(IRes1DStructure item);

        /// <summary>
        /// Removes the IList{IRes1DStructure} item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        new void RemoveAt(int index);

        /// <summary>
        /// Removes all elements from the IList{IRes1DStructure}.
        /// </summary>
        new void Clear();

        /// <summary>
        /// Copies the collection to a new array of IRes1DStructure
        /// </summary>
        IRes1DStructure[] ToArray();
    }
}
