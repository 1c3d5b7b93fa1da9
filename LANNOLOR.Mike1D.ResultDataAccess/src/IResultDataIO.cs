using System;
using System.Diagnostics.CodeAnalysis;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result data 
    /// </summary>
    public interface IResultDataIO
    {
        /// <summary>
        /// Reads time step
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        void ReadTimestep(int timestepIndex);

        /// <summary>
        /// Writes time step (overwrites existing data)
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        void WriteTimestep(int timestepIndex);

        /// <summary>
        /// Read item timestep next
        /// Assumes that the result is updated to the wanted timestep and then reads all stored values (should normally be only one timestep)
        /// </summary>
        IRes1DItemData ReadItemTimestepNext();

        /// <summary>
        /// Reads item timestep
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        /// <param name="timestepIndex">Index of the timestep.</param>
        IRes1DItemData ReadItemTimestep(IDataItem dataItem, int timestepIndex);

        /// <summary>
        /// Reads item timestep
        /// </summary>
        /// <param name="itemData">Holder for time step data</param>
        /// <param name="timestepIndex">Index of the timestep.</param>
        bool ReadItemTimestep(IRes1DItemData itemData, int timestepIndex);

        /// <summary>
        /// Write item timestep next
        /// Assumes that the result is updated to the wanted timestep and then reads all stored values (should normally be only one timestep)
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="data">The data.</param>
        void WriteItemTimestepNext(double time, Array data);

        /// <summary>
        /// Writes item timestep
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        /// <param name="timestepIndex">Index of the timestep.</param>
        /// <param name="time">The time.</param>
        /// <param name="data">The data.</param>
        void WriteItemTimestep(IDataItem dataItem, int timestepIndex, double time, Array data);

        /// <summary>
        /// Resets result data
        /// </summary>
        void Reset();

        /// <summary>
        /// Closes all open connections
        /// </summary>
        void Close();
    }
}
