using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// ResultData read bridge interface
    /// RandomRead
    /// </summary>
    [ComVisible(true)]
    [Guid("499338CF-FF10-4a01-8172-EA50399EAF4F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultRandomReadBridge : IResultReadBridge
    {
        /// <summary>
        /// Read timestep
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        /// <param name="resultTimestepIndex">Index of the existing results timestep.</param>
        bool ReadTimeStep(int timestepIndex, int resultTimestepIndex);

        /// <summary>
        /// Reads the time.
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        /// <returns></returns>
        DateTime ReadTimeForTimeStep(int timestepIndex);
    }
}
