using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a period
    /// </summary>
    [ComVisible(true)] 
    [Guid("4A5F174E-1DE5-43a7-98D0-B83745109FC2")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]    
    public interface IPeriod
    {
        /// <summary>
        /// Gets/Sets the start time of the period
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// Gets/Sets the end time of the period
        /// </summary>
        DateTime EndTime { get; set; }

        /// <summary>
        /// Flags if a given time is within this period
        /// </summary>
        /// <param name="time">The time to check</param>
        /// <returns>True if the given time is within this period otherwise false</returns>
        bool Contains(DateTime time);    
    }
}
