using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Represents an item at a specific time in the dfs file
    /// </summary>
    [Guid("038A9060-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemData
    {
        /// <summary>
        /// The zero based item number
        /// </summary>
        int ItemNumber { get; }
        /// <summary>
        /// Zero based timestep index
        /// </summary>
        int TimeStepIndex { get; }
        /// <summary>
        /// Time given in eum time unit
        /// </summary>
        double Time { get; }
        /// <summary>
        /// Array of data values
        /// </summary>
        Array Data { get; }
    }
}
