using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A calender axis is a type of dfs temporal axis which represents data in a dfs
    /// file. This differs from a normal dfs time axis by adding a start of year
    /// datestamp. Time steps in this axis are not equidistant.
    /// </summary>
    [Guid("038A9136-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsNonEqCalendarAxis : IDfsTemporalAxis
    {
        /// <summary>
        /// Date time of the first time step.
        /// </summary>
        DateTime StartDateTime { get; set; }
        /// <summary>
        /// The time span represents the total time span of the file
        /// </summary>
        double TimeSpan { get; }
    }
}
