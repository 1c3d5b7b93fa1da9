using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IRes1DReaches
    /// </summary>
    [ComVisible(true)]
    [Guid("5715FFF1-0BF3-4ed1-9FF7-5BCDE2B1A027")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DReaches : IEnumerable<IRes1DReach>
    {
        /// <summary>
        /// Adds an item to the IList{IRes1DReach}.
        /// </summary>
        /// <param name="item">The object to add to the IList{IRes1DReach}.</param>        
        void Add(IRes1DReach item);

        /// <summary>
        /// Indexer
        /// </summary>
        new IRes1DReach this[int index] { get; set; }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Determines the index of a specific item in the IList{IRes1DReach}.
        /// </summary>
        /// <param name="item">The object to locate in the IList{IRes1DReach}.</param>        
        new int IndexOf(IRes1DReach item);

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire List.
        /// </summary>
        /// <param name="match">The Predicate delegate that defines the conditions of the element to search for.</param>
        /// <returns>The Res1DReach</returns>
        [ComVisible(false)]
        IRes1DReach Find(Predicate<IRes1DReach> match);

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList{IRes1DReach}.
        /// </summary>
        /// <param name="item">The object to remove from the IList{IRes1DReach}.</param>
        /// <returns></returns>
        bool Remove(IRes1DReach item);

        /// <summary>
        /// Removes the IList{IRes1DReach} item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        new void RemoveAt(int index);

        /// <summary>
        /// Removes all elements from the IList{IRes1DReach}.
        /// </summary>
        new void Clear();
    }
}
