using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IRes1DNodes
    /// </summary>
    [ComVisible(true)]
    [Guid("4F175A78-0D0A-4880-985E-59C49F999352")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DNodes : IEnumerable<IRes1DNode>
    {
        /// <summary>
        /// Adds an item to the IList{IRes1DNode}.
        /// </summary>
        /// <param name="item">The object to add to the IList{IRes1DNode}.</param>        
        void Add(IRes1DNode item);

        /// <summary>
        /// Indexer
        /// </summary>
        new IRes1DNode this[int index] { get; set; }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Determines the index of a specific item in the IList{IRes1DNode}.
        /// </summary>
        /// <param name="item">The object to locate in the IList{IRes1DNode}.</param>        
        new int IndexOf(IRes1DNode item);

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire List.
        /// </summary>
        /// <param name="match">The Predicate delegate that defines the conditions of the element to search for.</param>
        /// <returns>The Res1DNode</returns>
        [ComVisible(false)]
        IRes1DNode Find(Predicate<IRes1DNode> match);

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList{IRes1DNode}.
        /// </summary>
        /// <param name="item">The object to remove from the IList{IRes1DNode}.</param>
        /// <returns></returns>
        bool Remove(IRes1DNode item);

        /// <summary>
        /// Removes the IList{IRes1DNode} item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        new void RemoveAt(int index);

        /// <summary>
        /// Removes all elements from the IList{IRes1DNode}.
        /// </summary>
        new void Clear();        
    }
}
