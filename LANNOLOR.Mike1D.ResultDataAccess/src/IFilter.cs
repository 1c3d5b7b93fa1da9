using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for filtering data
    /// </summary>
    [ComVisible(true)]
    [Guid("AD0840C0-575A-4776-9D72-BAE7EDFCA9B4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFilter
    {
        /// <summary>
        /// Flags if the filter is a time filter
        /// </summary>
        bool TimeFilter { get; }
        
        /// <summary>
        /// Check if a given time is accepted by the time filter
        /// </summary>
        /// <param name="dateTime">The time to check</param>
        /// <param name="timestepIndex">The timestep index of the time</param>
        /// <returns>True if the time is accepted otherwise false</returns>
        bool Include(DateTime dateTime, int timestepIndex);
        
        /// <summary>
        /// Check if a given DataItem is accepted by the data item filter
        /// </summary>
        /// <param name="dataItem">The DataItem to check</param>
        /// <returns>True if the DataItem is accepted otherwise false</returns>
        bool Include(IDataItem dataItem);

        /// <summary>
        /// Gets/Sets an collection of allowed periods - only for time filter
        /// </summary>
        IPeriods Periods { get; set; }

        /// <summary>
        /// Gets/Sets which timestep to load
        /// </summary>
        int LoadStep { get; set; }

        /// <summary>
        /// Adds a filter for filtering via DataItems
        /// </summary>
        /// <param name="filter">The filter</param>
        void AddDataItemFilter(IDataItemFilter filter);        
    }
}
