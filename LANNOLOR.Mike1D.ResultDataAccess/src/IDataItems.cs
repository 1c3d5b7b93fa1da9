using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a collection of dataitems
    /// </summary>
    [ComVisible(true)]    
    [Guid("6FD39621-1221-4142-9A88-FF25F8816EB5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]          
    public interface IDataItems : IList<IDataItem>, IEnumerable<IDataItem>
    {
        /// <summary>
        /// Adds a dataitem to the collection
        /// </summary>
        /// <param name="item">The dataitem</param>
        new void Add(IDataItem item);

        /// <summary>
        /// Gets/Sets a dataitem at given location in the collection
        /// </summary>
        /// <param name="index">The index in the collection</param>
        /// <returns>The dataitem</returns>
        new IDataItem this[int index] { get; set; }

        /// <summary>
        /// The number of items in the collection
        /// </summary>
        new int Count { get; }

        /// <summary>
        /// Returns the index of a dataitem in the collection
        /// </summary>
        /// <param name="item">The dataitem</param>
        /// <returns>The index of the dataitem</returns>
        new int IndexOf(IDataItem item);
        
        /// <summary>
        /// Searches for a dataitem in the collection
        /// </summary>
        /// <param name="match">The predicate that specifies the search</param>
        /// <returns>The first found dataitem</returns>
        [ComVisible(false)]
        IDataItem Find(Predicate<IDataItem> match);

        /// <summary>
        /// Removes a dataitems in the collection 
        /// </summary>
        /// <param name="item">The dataitem</param>
        /// <returns>True if the its located in the collection and removed 
        /// otherwsie false</returns>
        new bool Remove(IDataItem item);

        /// <summary>
        /// Removes a dataitem at a given index in the collection 
        /// </summary>
        /// <param name="index">The index</param>
        new void RemoveAt(int index);

        /// <summary>
        /// Clears the collection
        /// </summary>
        new void Clear();
    } 
}
