using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IRes1DGridPoints
    /// </summary>
    [ComVisible(true)]
    [Guid("43BA53F4-9364-4f7e-B2BA-341379E273BB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DGridPoints : IList<IRes1DGridPoint>, IReadOnlyList<IRes1DGridPoint>
    {
        /// <summary>
        /// Adds an item to the IList{IRes1DGridPoint}.
        /// </summary>
        /// <param name="item">The object to add to the IList{IRes1DGridPoint}.</param>        
        new void Add(IRes1DGridPoint item);

        /// <summary>
        /// Indexer
        /// </summary>
        new IRes1DGridPoint this[int index] { get; set; }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        new int Count { get; }

        /// <summary>
        /// Determines the index of a specific item in the IList{IRes1DGridPoint}.
        /// </summary>
        /// <param name="item">The object to locate in the IList{IRes1DGridPoint}.</param>        
        new int IndexOf(IRes1DGridPoint item);

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire List.
        /// </summary>
        /// <param name="match">The Predicate delegate that defines the conditions of the element to search for.</param>
        /// <returns>The Res1DGridPoint</returns>
        [ComVisible(false)]
        IRes1DGridPoint Find(Predicate<IRes1DGridPoint> match);

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList{IRes1DGridPoint}.
        /// </summary>
        /// <param name="item">The object to remove from the IList{IRes1DGridPoint}.</param>
        /// <returns></returns>
        new bool Remove(IRes1DGridPoint item);

        /// <summary>
        /// Removes the IList{IRes1DGridPoint} item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        new void RemoveAt(int index);

        /// <summary>
        /// Removes all elements from the IList{IRes1DGridPoint}.
        /// </summary>
        new void Clear();
    }
}
