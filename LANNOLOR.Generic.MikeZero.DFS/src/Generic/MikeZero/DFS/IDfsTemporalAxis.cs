using System.Runtime.InteropServices;
using System;
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Dfs temporal axis. The base type for all temporal description in a dfs file.
    /// </summary>
    [Guid("038A9130-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsTemporalAxis
    {
        /// <summary>
        /// Describes the type of time axis representation that the file represents.
        /// </summary>
        TimeAxisType TimeAxisType { get; }

        /// <summary>
        /// Describes the unit used for all time units to, and from the axis.
        /// </summary>
        eumUnit TimeUnit { get; set; }

        /// <summary>
        /// Holds the time spawn of the file before the first timestep.
        /// </summary>
        double StartTimeOffset { get; }

        /// <summary>
        /// Number of written timesteps of the file.
        /// </summary>
        int NumberOfTimeSteps { get; }

        /// <summary>
        /// First timestep index of the dfs file with respect to the original run
        /// </summary>
        int FirstTimeStepIndex { get; set; }

        /// <summary>
        /// Convert the relative time given in eum time unit to seconds.
        /// </summary>
        /// <param name="relativeTime">Time , interpreted in time unit as relative time from
        /// the start of the axis</param>
        /// <returns>absolute time given in seconds</returns>
        double ToSeconds(double relativeTime);

        /// <summary>
        /// Converts a time given in seconds to relative time using the timeunit
        /// </summary>
        /// <param name="relativeSeconds"> time given in seconds relative from the start of
        /// the axis</param>
        /// <returns> time given in timeunit scaled from the relative seconds</returns>
        double ToRelativeTime(double relativeSeconds);
    }
}
