using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// DataItem interface
    /// </summary>
    [ComVisible(true)]
    [Guid("7D4848EA-E97D-4b71-9DCB-288AC8FC93F8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDataItem
    {
        /// <summary>
        /// Flags if this DataItem contains vector or scalar data
        /// </summary>
        bool VectorData { get; }
        
        /// <summary>
        /// Gets/Sets quantity for this DataItem
        /// </summary>
        IQuantity Quantity { get; set; }
        
        /// <summary>
        /// Number of elements (spatial) withing data for this DataItem
        /// </summary>
        int NumberOfElements { get; }
        
        /// <summary>
        /// Number of time steps withing data for this DataItem
        /// </summary>
        int NumberOfTimeSteps { get; }
        
        /// <summary>
        /// Gets/Sets time data for this DataItem
        /// </summary>
        ITimeData TimeData { get; set; }

        /// <summary>
        /// Clears (deloads) the dataitem
        /// </summary>
        void Clear();

        /// <summary>
        /// Returns the itemtypegroup of the dataitem
        /// </summary>
        ItemTypeGroup ItemTypeGroup { get; }
        
        /// <summary>
        /// Gets/Sets index of item within a group of items
        /// </summary>
        int NumberWithinGroup { get; set; }
        
        /// <summary>
        /// ID of this item
        /// </summary>
        string ItemId { get; }
        
        /// <summary>
        /// List of indices this DataItem is referencing
        /// </summary>
        int[] IndexList { get; set; }
                
        /// <summary>
        /// Returns the value for a given timestep and spatial index
        /// </summary>
        /// <param name="timestepIndex">The timestep index</param>
        /// <param name="elementIndex">The spatial index</param>
        /// <returns>The value</returns>
        float GetValue(int timestepIndex, int elementIndex);

        /// <summary>
        /// Returns the values through all timesteps for a given spatial index 
        /// </summary>
        /// <param name="elementIndex">The spatial index</param>
        /// <returns>The values</returns>
        float[] CreateTimeSeriesData(int elementIndex);

        /// <summary>
        /// Returns the values through all timesteps for all spatial indices
        /// </summary>
        /// <returns>The values</returns>
        double[,] CreateDataArray();

        /// <summary>
        /// Updates the dataitem for a specific time
        /// </summary>
        /// <param name="time">The time</param>
        void Update(DateTime time);

        /// <summary>
        /// Updates the data item for a specific time and index
        /// </summary>
        /// <param name="time">The time</param>
        /// <param name="updateIndex">The index</param>
        void Update(DateTime time, int updateIndex);
    }
}
