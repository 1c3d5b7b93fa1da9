using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a storing timesteps of values
    /// </summary>
    [ComVisible(true)]
    [Guid("2236D915-3292-43dc-81DD-E33E62BB96A5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]  
    public interface IListTimeStepData : IEnumerable<double[]>
    {
        /// <summary>
        /// Adds a timestep
        /// </summary>
        /// <param name="item">An array of values for this timestep</param>
        void Add(double[] item);

        /// <summary>
        /// Gets/Sets a timestep
        /// </summary>
        /// <param name="index">The index of the timestep</param> 
        /// <returns>An array of values for this timestep</returns>
        double[] this[int index] { get; set; }

        /// <summary>
        /// Returns the number of timesteps
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the index of a timestep
        /// </summary>
        /// <param name="item">The array of values for this timestep</param>
        /// <returns>The index of the timestep</returns>
        int IndexOf(double[] item);

        /// <summary>
        /// Searches for a timestep
        /// </summary>
        /// <param name="match">A predicate dictating which timestep to find</param>
        /// <returns>An array of values for the found timestep</returns>
        [ComVisible(false)]
        double[] Find(Predicate<double[]> match);

        /// <summary>
        /// Removes a timestep
        /// </summary>
        /// <param name="item">The array of values for this timestep</param>
        /// <returns>True if the timestep is located in the list and removed otherwise false</returns>
        bool Remove(double[] item);

        /// <summary>
        /// Removes a timestep at a given index
        /// </summary>
        /// <param name="index">The index</param>
        void RemoveAt(int index);

        /// <summary>
        /// Clears the list
        /// </summary>
        void Clear();
    }
}
