using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Read and write access to the item data in the dfs file.
    /// </summary>
    [Guid("038A9001-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsFileIO
    {
        /// <summary>
        /// Reads the next timestep of each dynamic item.
        /// </summary>
        /// <returns>An array containing all item data objects for a timestep.</returns>
        IDfsItemData ReadItemTimeStepNext();

        /// <summary>
        /// Reads the item at the specified time index and item number.
        /// </summary>
        /// <param name="itemNumber">Item number index</param>
        /// <param name="timestepIndex">Timestep number index</param>
        /// <returns>Returns the item data</returns>
        IDfsItemData ReadItemTimeStep(int itemNumber, int timestepIndex);

        /// <summary>
        /// Reads the given item data information object data. Reads data into the itemData object
        /// provided, and useful when data is being read multiple times so instanciation is not repeatetly needed
        /// </summary>
        /// <param name="itemData"> Item data to read into, its information is used to find the data in the dfs file</param>
        /// <param name="timestepIndex">timestep index to read from.</param>
        /// <returns>False if the itemdata is not found in the file.</returns>
        bool ReadItemTimeStep(IDfsItemData itemData, int timestepIndex);

        /// <summary>
        /// Adds a time step and applicable data to the dfs file. The item numbers are
        /// auto incremented. Note that the size of each data array for each item must
        /// match either the calculated or specified size when creating the dynamic item.
        /// </summary>
        /// <param name="time">Time of the time step being added.</param>
        /// <param name="data">Data to be added to the dfs file. Note that the format of the
        /// data array must match the underlying dfs file type. I.e. And integer timestep
        /// may not contain floating point data arrays.
        /// </param>
        void WriteItemTimeStepNext(double time, Array data);

        /// <summary>
        /// Adds data to the specified item and time step.
        /// </summary>
        /// <param name="itemNumber">Item number (zero based).</param>
        /// <param name="timestepIndex">Time step number.</param>
        /// <param name="time">Time to write at.</param>
        /// <param name="data">Data to be written.</param>
        void WriteItemTimeStep(int itemNumber, int timestepIndex, double time, Array data);

        /// <summary>
        /// Finds the start address of a specific item for a specific timestep.
        /// </summary>
        /// <param name="itemNumber">zero based item number</param>
        /// <param name="timestepIndex">zero based timestep index</param>
        void FindItem(int itemNumber, int timestepIndex);

        /// <summary>
        /// Finds the start address of a specific timestep.
        /// </summary>
        /// <param name="timestepIndex">Zero based timestep index</param>
        void FindTimeStep(int timestepIndex);
        
        /// <summary>
        /// Resets the read/write addresses of the dfs file tot he first item number and timestep
        /// </summary>
        void Reset();

        /// <summary>
        /// Flushes currently written data to the disk.
        /// </summary>
        void Flush();

        /// <summary>
        /// Ends the current timestep and updates the file header
        /// If not called before writing a new timestep, or after last item written it is done implicitly.
        /// No need to worry about implicit calls. However this method should be called if random access
        /// write is used.
        /// </summary>
        void FlushTimeStep();

        /// <summary>
        /// Closes the file and releases any handles held.
        /// </summary>
        void Close();
    }
}
