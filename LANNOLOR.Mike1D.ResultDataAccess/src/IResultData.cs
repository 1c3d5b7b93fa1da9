using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for ResultData
    /// </summary>
    [ComVisible(true)]
    [Guid("2CD4AC78-A7FA-4575-AA26-A4F3D1CCA328")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultData
    {
        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        IConnection Connection { get; set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        IResultDataParameters Parameters { get; }

        /// <summary>
        /// Projection string
        /// </summary>
        string ProjectionString { get; set; }

        /// <summary>
        /// Indicates whether to load data in SI units or checks whether data is loaded in SI units.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Si")]
        UnitSystem UnitSystem { get; set; }

        /// <summary>
        /// Result start time
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// Result end time
        /// </summary>
        DateTime EndTime { get; set; }

        /// <summary>
        /// Number of timesteps
        /// </summary>
        int NumberOfTimeSteps { get; }

        /// <summary>
        /// List of times from start to end
        /// </summary>
        IListDateTimes TimesList { get; set; }

        /// <summary>
        /// The times.
        /// </summary>
        /// <returns>
        /// The { YYYY,MM,DD,hh,mm,ss }, the first dimension denotes the timestep
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int[,]")]
        int[,] GetTimesAsArray();

        /// <summary>
        /// Quantities in result
        /// </summary>
        IQuantities Quantities { get; }

        /// <summary>
        /// Gets or sets the type of the result.
        /// </summary>
        /// <value>The type of the result.</value>
        ResultTypes ResultType { get; set; }

        /// <summary>
        /// Gets the number of data items.
        /// </summary>
        int GetNumberOfDataItems();

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int GetNumberOfElements();

        /// <summary>
        /// Gets the data items.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IEnumerable<IDataItem> DataItems { get; }

        /// <summary>
        /// Every data set in the result, so nodes, reaches and catchments can be walked through one
        /// sequence when looking up data items.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IEnumerable<IRes1DDataSet> DataSets { get; }

        /// <summary>
        /// Reaches in result including topology
        /// </summary>
        IRes1DReaches Reaches { get; set; }

        /// <summary>
        /// Nodes in result including topology
        /// </summary>
        IRes1DNodes Nodes { get; set; }

        /// <summary>
        /// Catchments in result
        /// </summary>
        IRes1DCatchments Catchments { get; set; }

        /// <summary>
        /// Global data in result
        /// </summary>
        IRes1DGlobalData GlobalData { get; set; }

        /// <summary>
        /// General data containing id and additional user defined properties
        /// </summary>
        [Obsolete("Use NetworkDatas instead")]
        INetworkDataSetDouble NetworkDataSet { get; }

        /// <summary>
        /// General data containing id and additional user defined properties
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IList<INetworkDataDouble> NetworkDatas { get; }

        /// <summary>
        /// Gets or sets the delete value.
        /// </summary>
        /// <value>The delete value.</value>
        float DeleteValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore case].
        /// </summary>
        /// <value><c>true</c> if [ignore case]; otherwise, <c>false</c>.</value>
        bool IgnoreCase { get; set; }
        
        /// <summary>
        /// Timestep update event
        /// Called after a timestep is added swith the timestep index as argument
        /// </summary>
        event ResultTimeStepEvent TimeStepEvent;

        /// <summary>
        /// Triggers the time step event.
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        void TriggerTimeStepEvent(int timestepIndex);

        /// <summary>
        /// Loads the result (header and data) 
        /// </summary>
        void Load();

        /// <summary>
        /// Loads the result (header and data) 
        /// </summary>
        void Load(IDiagnostics diagnostics);

        /// <summary>
        /// Loads the header of the result
        /// </summary>
        void LoadHeader(IDiagnostics diagnostics);

        /// <summary>
        /// Loads the header.
        /// </summary>
        /// <param name="keepStorageOpen">if set to <c>true</c> [keep storage open].</param>
        void LoadHeader(bool keepStorageOpen, IDiagnostics diagnostics);

        /// <summary>
        /// Loads the data of the result
        /// </summary>
        void LoadData(IDiagnostics diagnostics);

        /// <summary>
        /// Save res1d object
        /// </summary>
        void Save();

        /// <summary>
        /// Flush the data of loaded so it is saved
        /// </summary>
        /// <param name="fileFlush">If true, the file will also be flushed.</param>
        void Flush(bool fileFlush);

        /// <summary>
        /// Mazimum number of timesteps to cache/buffer at one time.
        /// </summary>
        /// <value>The maximum buffer size.</value>
        int MaxBufferSize { get; set; }

        /// <summary>
        /// Prepares Result Data for writing (Flush on per timestep basis)
        /// </summary>
        void Prepare(IDiagnostics diagnostics);

        /// <summary>
        /// Update result data at time
        /// </summary>
        /// <param name="time">time to update at</param>
        bool Update(DateTime time);

        /// <summary>
        /// Update of timesteps, data items and network data - may result in flush of data to file
        /// </summary>
        /// <param name="time"></param>
        /// <param name="updateIndex">The index of the timestep - use this if multiple timesteps within the same second</param>
        /// <returns></returns>
        bool Update(DateTime time, int updateIndex);

        /// <summary>
        /// Update of timesteps, data items and network data and flushes data to file
        /// 1) Adds a new timestep
        /// 2) Updates all data items so they have final values for current timestep
        /// 3) Updates all data sets so they have final values for current timestep
        /// 4) Flushes internal buffer to file, if this is needed
        /// </summary>
        void UpdateAndFlushIfNeeded(DateTime time);

        /// <summary>
        /// Releases all resources (resets result object into initial state)
        /// </summary>
        void Dispose();

        /// <summary>
        /// Generate derived properties, like for instance reach chainage from res1d structure grid point chainage for reaches
        /// </summary>
        void GenerateDerivedProperties();

        /// <summary>
        /// Gets all unique structure types in result data
        /// </summary>
        IListstrings StructureTypes { get; }
        
        /// <summary>
        /// Gets all structure grid points with structure type
        /// </summary>
        /// <param name="structureType">The structure type.</param>
        /// <returns>Grid points with structure</returns>
        IRes1DGridPoints GridPointsWithStructure(string structureType);

        /// <summary>
        /// Returns the used result bridge
        /// </summary>
        IResultBridge Bridge { get; }
    }
}
