using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A equidistant time axis is a time axis where all time steps
    /// are equal in size
    /// </summary>
    [Guid("038A9131-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsEqTimeAxis : IDfsTemporalAxis
    {
        /// <summary>
        /// Start time offset of the first time step.
        /// </summary>
        double StartTimeOffset { get; set; }

        /// <summary>
        /// Distance between each time step.
        /// </summary>
        double TimeStep { get; set; }
    }
}
