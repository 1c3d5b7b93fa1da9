using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A equidistant calender axis is a calender axis where all time steps
    /// are equal in size, i.e. in increments of an hour or increments of a month.
    /// </summary>
    [Guid("038A9135-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsEqCalendarAxis : IDfsTemporalAxis
    {
        /// <summary>
        /// Starting date and time of the time axis
        /// </summary>
        DateTime StartDateTime { get; set; }
        /// <summary>
        /// This represents the the seconds count of the first timestep relative to StartDateTime
        /// </summary>
        double StartTimeOffset { get; set; }
        /// <summary>
        /// The distance in seconds between the time steps
        /// </summary>
        double TimeStep { get; set; }
    }
}
