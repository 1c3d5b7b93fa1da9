using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A non-equidistant time axis is a dfs time axis which has variable time steps.
    /// At creation time of a file using this axis, the time steps are specified exactly
    /// as they should be for each time step.
    /// </summary>
    [Guid("038A9132-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsNonEqTimeAxis : IDfsTemporalAxis
    {
        /// <summary>
        /// The total time span in current time units covered by this file.
        /// </summary>
        double TimeSpan { get; }
    }
}
