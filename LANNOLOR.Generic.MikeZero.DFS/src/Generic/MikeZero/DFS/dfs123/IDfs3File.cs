using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Interface for dfs3 file (file with volume geometric type) methods and properties.
    /// </summary>
    [Guid("038A9533-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs3File : IDfs123File
    {
        /// <summary>
        /// Read item at current time step slot. To read an item data at another time step call the
        /// <see cref="ReadItemTimeStepNext()"/>, <see cref="ReadItemTimeStep(LANNOLOR.Generic.MikeZero.DFS.dfs123.IDfsItemData3D,int)"/> or
        /// <see cref="ReadItemTimeStep(LANNOLOR.Generic.MikeZero.DFS.dfs123.IDfsItemData3D,int)"/> methods.
        /// The current time step slot is incremented when calling <see cref="ReadItemTimeStepNext()"/>.
        /// </summary>
        /// <returns>Item data object (null if the last item in file was read)</returns>
        IDfsItemData3D ReadItemTimeStepNext();

        /// <summary>
        /// Read item data at item number item and time index timestepIndex
        /// </summary>
        /// <param name="itemNumber">Item number</param>
        /// <param name="timestepIndex">Time step index</param>
        /// <returns>Item data object (null if the timestepIndex and itemNumber were out of range)</returns>
        IDfsItemData3D ReadItemTimeStep(int itemNumber, int timestepIndex);

        /// <summary>
        /// Read next item data and store in item. This function is performance optimized for high speed repeatative data
        /// reads in performance settings.
        /// </summary>
        /// <param name="itemData">Item data object to store read data in.</param>
        /// <param name="timestepIndex">Time step index</param>
        /// <returns>True if last item in file </returns>
        bool ReadItemTimeStep(IDfsItemData3D itemData, int timestepIndex);
    }
}
