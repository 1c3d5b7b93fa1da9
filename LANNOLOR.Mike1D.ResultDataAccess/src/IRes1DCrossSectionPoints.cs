using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IRes1DCrossSectionPoints
    /// </summary>
    [ComVisible(true)]
    [Guid("5EDA86BE-DA95-4c22-B6C0-F482B39BBB38")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DCrossSectionPoints : IList<IRes1DCrossSectionPoint>
    {
        /// <summary>
        /// Adds an item to the IList{IRes1DCrossSectionPoint}.
        /// </summary>
        /// <param name="item">The object to add to the IList{IRes1DCrossSectionPoint}.</param>        
        new void Add(IRes1DCrossSectionPoint item);

        /// <summary>
        /// Indexer
        /// </summary>
        new IRes1DCrossSectionPoint this[int index] { get; set; }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        new int Count { get; }

        /// <summary>
        /// Determines the index of a specific item in the IList{IRes1DCrossSectionPoint}.
        /// </summary>
        /// <param name="item">The object to locate in the IList{IRes1DCrossSectionPoint}.</param>        
        new int IndexOf(IRes1DCrossSectionPoint item);

        /// <summary>
        /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire List.
        /// </summary>
        /// <param name="match">The System.Predicate delegate that defines the conditions of the element to search for.</param>
        /// <returns></returns>
        [ComVisible(false)]
        IRes1DCrossSectionPoint Find(Predicate<IRes1DCrossSectionPoint> match);

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList{IRes1DCrossSectionPoint}.
        /// </summary>
        /// <param name="item">The object to remove from the IList{IRes1DCrossSectionPoint}.</param>
        /// <returns></returns>
        new bool Remove(IRes1DCrossSectionPoint item);

        /// <summary>
        /// Removes the IList{IRes1DCrossSectionPoint} item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        new void RemoveAt(int index);

        /// <summary>
        /// Removes all elements from the IList{IRes1DCrossSectionPoint}.
        /// </summary>
        new void Clear();
    }
}
