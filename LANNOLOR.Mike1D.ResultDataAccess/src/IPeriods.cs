using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a collection of periods
    /// </summary>
    [ComVisible(true)]    
    [Guid("C3328201-600D-4d77-8179-93EF7AD1ACE9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]       
    public interface IPeriods : IEnumerable<IPeriod>
    {
        /// <summary>
        /// Adds a period to the collection
        /// </summary>
        /// <param name="item">The period</param>
        void Add(IPeriod item);

        /// <summary>
        /// Gets/Sets a period at given location in the collection
        /// </summary>
        /// <param name="index">The index in the collection</param>
        /// <returns>The period</returns>
        IPeriod this[int index] { get; set; }

        /// <summary>
        /// The number of periods in the collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns the index of a period in the collection
        /// </summary>
        /// <param name="item">The period</param>
        /// <returns>The index of the period</returns>
        int IndexOf(IPeriod item);

        /// <summary>
        /// Searches for a period in the collection
        /// </summary>
        /// <param name="match">The predicate that specifies the search</param>
        /// <returns>The first found period</returns>
        [ComVisible(false)]
        IPeriod Find(Predicate<IPeriod> match);

        /// <summary>
        /// Removes a periods in the collection 
        /// </summary>
        /// <param name="item">The period</param>
        /// <returns>True if the its located in the collection and removed otherwsie false</returns>
        bool Remove(IPeriod item);

        /// <summary>
        /// Removes a period at a given index in the collection 
        /// </summary>
        /// <param name="index">The index</param>
        void RemoveAt(int index);

        /// <summary>
        /// Clears the collection
        /// </summary>
        void Clear();

        /// <summary>
        /// Converts periods in the collection to an array
        /// </summary>
        /// <returns>An array of periods</returns>
        IPeriod[] ToArray();

        /// <summary>
        /// Checks if a given time is within the collection of periods
        /// </summary>
        /// <param name="time">The time to check</param>
        /// <returns>True if the given time is within the collection of periods otherwise false</returns>
        bool Contains(DateTime time);
    }
}
