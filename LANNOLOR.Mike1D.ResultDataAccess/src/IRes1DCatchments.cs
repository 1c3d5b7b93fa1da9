using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a collection of simulation catchments
    /// </summary>
    [ComVisible(true)]
    [Guid("796188B8-B673-4d29-B561-E02B9E4DEE7D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]  
    public interface IRes1DCatchments : IEnumerable<IRes1DCatchment>
    {
        /// <summary>
        /// Adds a simulation catchment to the collection
        /// </summary>
        /// <param name="item">The simulation catchment</param>
        void Add(IRes1DCatchment item);

        /// <summary>
        /// Gets/Sets a simulation catchment at given location in the collection
        /// </summary>
        /// <param name="index">The index in the collection</param>
        /// <returns>The simulation catchment</returns>
        IRes1DCatchment this[int index] { get; set; }

        /// <summary>
        /// The number of simulation catchments in the collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns the index of a simulation catchment in the collection
        /// </summary>
        /// <param name="item">The simulation catchment</param>
        /// <returns>The index of the simulation catchment</returns>
        int IndexOf(IRes1DCatchment item);
        
        /// <summary>
        /// Searches for a simulation catchment in the collection
        /// </summary>
        /// <param name="match">The predicate that specifies the search</param>
        /// <returns>The first found simulation catchment</returns>
        [ComVisible(false)]
        IRes1DCatchment Find(Predicate<IRes1DCatchment> match);

        /// <summary>
        /// Removes a simulation catchment in the collection 
        /// </summary>
        /// <param name="item">The simulation catchment</param>
        /// <returns>True if the its located in the collection and removed otherwsie false</returns>
        bool Remove(IRes1DCatchment item);

        /// <summary>
        /// Removes a simulation catchment at a given index in the collection 
        /// </summary>
        /// <param name="index">The index</param>
        void RemoveAt(int index);

        /// <summary>
        /// Clears the collection
        /// </summary>
        void Clear();

        /// <summary>
        /// Converts simulation catchment in the collection to an array
        /// </summary>
        /// <returns>An array of simulation catchment</returns>
        IRes1DCatchment[] ToArray();
    }
}
