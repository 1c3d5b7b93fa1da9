using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;
using System.Runtime.Serialization;

#pragma warning disable 618 // is needed for ResultData because the old API must keep working

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result data file
    /// </summary>
    [ComVisible(true)]
    [Guid("E214D3C3-A725-4093-8C69-E391FDCB8678")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]

    public class ResultData : AbstractDataAccess, IResultData, INetworkGeneric
    {
        #region Private state

        private IResultBridge _bridge;
        private IResultDataReader _reader;
        public DoStoreDelegate DoStoreUserFunction;

        private ResultTypes _resultType;
        private DateTime _endTime = DateTime.MinValue;
        private float _deleteValue = -1e-35f;
        private DateTime _startTime;
        private IListDateTimes _times = new ListDateTimes();
        private IRes1DNodes _nodes = new Res1DNodes();
        private IRes1DReaches _reaches = new Res1DReaches();
        private IRes1DGlobalData _global;
        private DateTime _timeOfNextUpdate = DateTime.MinValue;
        private IRes1DCatchments _catchments;
        private TimeSpan _timeBetweenUpdates;
        private StopwatchCollection _stopwatchDfsFileFlush;
        private StopwatchCollection _stopwatchUpdate;
        private NetworkDataSetDouble _networkDataSet;
        private List<IDataItem> _activeDataItems;
        private double _secondsBetweenFileFlush;
        private int _maxBufferSize = 1;
        private int _timestepCount;
        private ResultSpecification _resultSpec;
        private readonly IResultDataParameters _parameters = new ResultDataParameters();
        private readonly DerivedProperties _derivedProperties = new DerivedProperties();
        private readonly IList<INetworkDataDouble> _networkDatas = new List<INetworkDataDouble>();
        private LoadStatus _loadStatus;

        #endregion

        /// <summary>
        /// Creates an instance of the <see cref="ResultData"/>-class
        /// </summary>
        public ResultData()
        {
        }

        /// <inheritdoc />
        IConnection IResultData.Connection
        {
            get => base.Connection;
            set => base.Connection = value;
        }

        /// <inheritdoc />
        public IResultBridge Bridge
        {
            get => _bridge;
            set
            {
                _bridge = value;
                // Any reader built for the previous bridge is dropped here, so the next
                // PrepareLoad builds a fresh one for the new bridge.
                _reader = null;
            }
        }

        /// <inheritdoc />
        public IResultDataReader Reader
        {
            get => _reader;
            set => _reader = value;
        }

        /// <summary>
        /// Clear data items after flush.
        /// If a write bridge is not setup this property will have no effect.
        /// </summary>
        public bool ClearDataItemsOnFlush { get; set; }

        /// <summary>
        /// Gets parameters that are used when loading data
        /// </summary>
        public IResultDataParameters Parameters => _parameters;

        /// <summary>
        /// Well Known Text (WKT) string describing the globally used projection.
        /// E.g. "PROJCS[&quot;UTM32&quot;,GEOGCS[&quot;Europe32WGS84&quot;,DATUM[&quot;WGS84&quot;,SPHEROID[&quot;WGS84&quot;,6378137,298.257223563]],PRIMEM[&quot;Greenwich&quot;,0],UNIT[&quot;degree&quot;,0.0174532925199433]],PROJECTION[&quot;Transverse_Mercator&quot;],PARAMETER[&quot;central_meridian&quot;,9],PARAMETER[&quot;scale_factor&quot;,0.9996],PARAMETER[&quot;false_easting&quot;,500000],PARAMETER[&quot;false_northing&quot;,0],UNIT[&quot;m&quot;,1]]".
        /// </summary>
        public string ProjectionString { get; set; }

        /// <summary>
        /// The global used unitsystem. Changing this value to another system than the one currently used,
        /// will result in a unit conversion.
        /// If the UnitSystem.Unknown the unit system is rendered initially.
        /// </summary>
        public UnitSystem UnitSystem { get; set; }

        /// <summary>
        /// The start time of the result data. This is the first time step in the result file,
        /// and will be set during load. 
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        /// <summary>
        /// The end time of the result data. This is the last time step in the result file,
        /// and will be set during load. It cannot be changed.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // Unless EndTime was set explicitly, it is taken lazily from the last stored time
                // and then cached. A later Update does not refresh it while the cached value is
                // not MinValue.
                if (_endTime == DateTime.MinValue && _times != null && _times.Count > 0)
                {
                    _endTime = _times[_times.Count - 1];
                }

                return _endTime;
            }
            set
            {
                _endTime = value;
            }
        }

        /// <summary>
        /// Returns the time step count.
        /// </summary>
        public int NumberOfTimeSteps
        {
            get { return _times.Count; }
        }

        /// <summary>
        /// The timesteps in the result data. This is a serializable type.
        /// </summary>
        /// <seealso cref="Times"/>
        [DataMember(Name = "Times")]
        public IListDateTimes TimesList
        {
            get
            {
                if (_times == null)
                    _times = new ListDateTimes();

                return _times;
            }
            set
            {
                _times = value;
            }
        }

        /// <summary>
        /// Returns the times as an array
        /// </summary>
        /// <returns>Multi dimensional array of [NumberOftimeSteps, 7]</returns>
        int[,] IResultData.GetTimesAsArray()
        {
            // Each row holds year, month, day, hour, minute, second and millisecond. For example,
            // 2000-01-02 03:04:05.006 gives {2000,1,2,3,4,5,6}. An empty time list gives a 0x7
            // array.
            var timesAsArray = new int[_times.Count, 7];
            for (int i = 0; i < _times.Count; i++)
            {
                timesAsArray[i, 0] = _times[i].Year;
                timesAsArray[i, 1] = _times[i].Month;
                timesAsArray[i, 2] = _times[i].Day;
                timesAsArray[i, 3] = _times[i].Hour;
                timesAsArray[i, 4] = _times[i].Minute;
                timesAsArray[i, 5] = _times[i].Second;
                timesAsArray[i, 6] = _times[i].Millisecond;
            }
            return timesAsArray;
        }

        /// <summary>
        /// Kind of results stored in this file
        /// </summary>
        public ResultTypes ResultType
        {
            // When a result specification is attached, it holds the authoritative result type, and
            // the local field is only a fallback.
            get { return _resultSpec?.ResultType ?? _resultType; }
            set
            {
                if (_resultSpec != null)
                    _resultSpec.ResultType = value;

                _resultType = value;
            }
        }

        /// <summary>
        /// Returns the number of DataItems.
        /// The number of quantities multiplied with the number of among the nodes, reaches and catchments
        /// </summary>
        public int GetNumberOfDataItems()
        {
            // Between Prepare and Finish, the cached list is counted instead of walking every data
            // set again.
            if (_activeDataItems != null) return _activeDataItems.Count;

            int cnt = 0;

            // Without a prepared cache, this enumerates nodes, reaches, catchments and global data
            // in full on every call.
            IEnumerator<IDataItem> e = DataItems.GetEnumerator();
            while (e.MoveNext())
            {
                cnt++;
            }
            return cnt;
        }

        /// <summary>
        /// Returns the number of elements overall dataitems.
        /// The total number of grid points in the network multiplied with the number of quantities 
        /// </summary>
        public int GetNumberOfElements()
        {
            int cnt = 0;

            if (_activeDataItems != null)
            {
                for (int i = 0; i < _activeDataItems.Count; i++)
                {
                    cnt += _activeDataItems[i].NumberOfElements;
                }
                return cnt;
            }

            var e = DataItems.GetEnumerator();
            while (e.MoveNext())
            {
                cnt += e.Current.NumberOfElements;
            }
            return cnt;
        }

        /// <summary>
        /// Returns a readonly list of available quantities in this result data.
        /// </summary>
        public IQuantities Quantities
        {
            get
            {
                return _derivedProperties.Quantities;
            }
        }

        /// <summary>
        /// Returns a readonly list of available structures types in this result data.
        /// </summary>
        public IListstrings StructureTypes
        {
            get
            {
                return _derivedProperties.StructureTypes;
            }
        }

        #region Structures

        /// <summary>
        /// Returns all grid points with the given structure
        /// </summary>
        /// <param name="structureType">Either "Weir" or "Orifice"</param>
        public IRes1DGridPoints GridPointsWithStructure(string structureType)
        {
            return _derivedProperties.GridPointsWithStructure(structureType);
        }

        /// <summary>
        /// Generates derived properties, e.g. the fast access properties for Quantities
        /// This needs to be called after network changed
        /// </summary>
        public void GenerateDerivedProperties()
        {
            ReconnectNetwork();
            _derivedProperties.Generate(this);
        }

        #endregion

        #region Network

        /// <summary>
        /// Call this on every node and reach in the network
        /// This will be automatically called on modifying collections, but if you modify a property on node or reach directly you must call this your self
        /// </summary>
        public void ReconnectNetwork()
        {
            // Every node's reach list is rebuilt from scratch, so connections removed from reaches
            // do not linger. Nodes must be indexed before reaches refer to them by index.
            for (int i = 0; i < Nodes.Count; i++)
            {
                var node = Nodes[i];
                node.NodeListIndex = i;
                node.Reaches = new List<Res1DReachConnection>(1); // reaches will be added below
            }

            for (int i = 0; i < Reaches.Count; i++)
            {
                var reach = Reaches[i];
                reach.ReachListIndex = i;
                // Grid point indices are refreshed here as well, because a reach's position in the
                // list may have changed.
                reach.UpdateGridPointIndices();

                // A negative node index means the reach end has no node, so no connection is added
                // for that end.
                if (reach.StartNodeIndex >= 0)
                {
                    var c = new Res1DReachConnection
                    {
                        ReachEnd = Res1DReachEnd.Start,
                        Reach = reach,
                    };
                    Nodes[reach.StartNodeIndex].Reaches.Add(c);
                }
                if (reach.EndNodeIndex >= 0)
                {
                    var c = new Res1DReachConnection
                    {
                        ReachEnd = Res1DReachEnd.End,
                        Reach = reach,
                    };
                    Nodes[reach.EndNodeIndex].Reaches.Add(c);
                }
            }
        }

        /// <summary>
        /// Enumeration of all data items in all data sets.
        /// Not that this does not include network data items
        /// </summary>
        public IEnumerable<IDataItem> DataItems
        {
            get
            {
                return new DataItemEnumerable(this);
            }
        }

        /// <summary>
        /// Enumeration of all data sets, including nodes, reaches, catchments and global data set
        /// </summary>
        public IEnumerable<IRes1DDataSet> DataSets
        {
            get
            {
                return new DataSetEnumerable(this);
            }
        }

        /// <summary>
        /// Note, use <see cref="ReconnectNetwork"/> is you modifiy properties on nodes or reaches directly
        /// </summary>
        public IRes1DNodes Nodes
        {
            get { return _nodes ?? (_nodes = new Res1DNodes()); }
            set { _nodes = value; }
        }
        /// <summary>
        /// This cast only succeeds while Nodes holds a Res1DNodes instance. A different IRes1DNodes
        /// implementation assigned through the setter makes this throw.
        /// </summary>
        IReadOnlyList<INetworkNode> INetworkGeneric.Nodes => (Res1DNodes)_nodes;

        /// <summary>
        /// Note, use <see cref="ReconnectNetwork"/> is you modifiy properties on nodes or reaches directly
        /// </summary>
        public IRes1DReaches Reaches
        {
            get { return _reaches ?? (_reaches = new Res1DReaches()); }
            set { _reaches = value; }
        }
        IReadOnlyList<INetworkReach> INetworkGeneric.Reaches => (Res1DReaches)_reaches;



        public IRes1DCatchments Catchments
        {
            get { return _catchments ?? (_catchments = new Res1DCatchments()); }
            set { _catchments = value; }
        }

        public IRes1DGlobalData GlobalData
        {
            get { return _global ?? (_global = new Res1DGlobalData()); }
            set { _global = value; }
        }

        /// <summary>
        /// Enumarable of network data items on all grid points in result data.
        /// </summary>
        public IList<INetworkDataDouble> NetworkDatas => _networkDatas;

        /// <summary>
        /// Getting the network (of all grid points) as a NetworkDataSetDouble (2D matrix).
        /// </summary>
        [Obsolete("Use NetworkDatas instead")]
        public NetworkDataSetDouble NetworkDataSet => _networkDataSet ?? (_networkDataSet = new NetworkDataSetDouble(NetworkDatas));
        /// <inheritdoc />
        [Obsolete("Use NetworkDatas instead")]
        INetworkDataSetDouble IResultData.NetworkDataSet => _networkDataSet ?? (_networkDataSet = new NetworkDataSetDouble(NetworkDatas));

        /// <summary>
        /// Value to signal that data is not valid
        /// </summary>
        public float DeleteValue
        {
            get { return _deleteValue; }
            set { _deleteValue = value; }
        }

        #endregion

        #region Storage

        /// <summary>
        /// Clears all data items
        /// </summary>
        private void ClearDataItems()
        {
            if (_activeDataItems != null)
            {
                for (int i = 0; i < _activeDataItems.Count; i++)
                {
                    _activeDataItems[i].Clear();
                }
            }
            else
            {
                foreach (IDataItem item in DataItems)
                {
                    item.Clear();
                }
            }
            // Times are cleared together with the values, so the time axis and the
            // data items stay the same length.
            TimesList.Clear();
        }
        #endregion

        #region Update, Load and Save

        /// <summary>
        /// How many timesteps to load at a time. This can be used to reduce the time and memory consumption,
        /// by updating the addresses (pointers) in every itteration. Use a bigger number to load faster.
        /// </summary>
        [DataMember(Name = "MaxBufferSize")]
        [Obsolete("Value of 1 is always used")]
        public int MaxBufferSize
        {
            get { return _maxBufferSize; }
            set { _maxBufferSize = value; }
        }

        /// <summary>
        /// The time steps between every update, e.g. one hour or 5 minutes. The time between update is given in TimeBetweenUpdates
        /// This property will have no effect if the StoringFrequencyType is set to every N'th timestep
        /// </summary>
        public TimeSpan TimeBetweenUpdates
        {
            get { return _timeBetweenUpdates; }
            set { _timeBetweenUpdates = value; }
        }

        /// <summary>
        /// Save data in current state
        /// </summary>
        public void Save()
        {
            try
            {
                // A new bridge is always created for saving, which replaces any bridge set earlier
                // or left over from loading.
                _bridge = GetFactory(null).Create(this);
                if (!(_bridge is IResultWriteBridge bridge))
                    throw new Exception($"Bridge '{_connection.BridgeName}' does not support writing");

                bridge.Save();
            }
            catch (Exception e)
            {
                throw new Exception("Failed saving resultdata to file: " + _connection.FilePath.FullFilePath, e);
            }
        }

        /// <summary>
        /// Prepares the file for result update.
        /// This must be called before loading results
        /// </summary>
        public void Prepare(IDiagnostics diagnostics)
        {
            // An existing bridge is reused as it is, so the flush interval and Prepare are applied
            // only to a bridge created here.
            if (_bridge == null)
            {
                _bridge = GetFactory(diagnostics).Create(this);
                if (!(_bridge is IResultWriteBridge bridge))
                    throw new Exception($"Bridge '{_connection.BridgeName}' does not support writing, trying to write to file '{_connection.FilePath.Path}'. Delete file to reset bridge");

                bridge.SecondsBetweenFileFlush = SecondsBetweenFileFlush;
                bridge.Prepare(diagnostics);
            }

            // This snapshots the data items. Items added after Prepare are not updated, counted or
            // cleared until Prepare runs again or Finish resets the snapshot.
            _activeDataItems = new List<IDataItem>();
            foreach (IDataItem dataItem in DataItems)
            {
                _activeDataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// Returns true if at least one data item exists
        /// </summary>
        public bool ContainsAtLeastOneDataItem()
        {
            foreach (var reach in _reaches)
            {
                if (reach.DataItems.Count > 0)
                    return true;
            }

            // This uses the fields directly, so it throws if catchments were never created through
            // Catchments or a load.
            foreach (var catchment in _catchments)
            {
                if (catchment.DataItems.Count > 0)
                    return true;
            }

            // Nodes are checked per quantity, because node data items are looked up by quantity
            // rather than listed.
            foreach (var quantity in Quantities)
            {
                for (int i = 0; i < _nodes.Count; i++)
                {
                    if (_nodes[i].GetDataItem(quantity) != null)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Number of seconds between merging in-memory data to disk. Not used by all data bridges.
        /// </summary>
        public double SecondsBetweenFileFlush
        {
            get { return _secondsBetweenFileFlush; }
            set
            {
                _secondsBetweenFileFlush = value;
                // The value is forwarded only to a read-write bridge. A write-only bridge gets it
                // once, in Prepare.
                if (_bridge is IResultReadWriteBridge readWriteBridge)
                {
                    readWriteBridge.SecondsBetweenFileFlush = value;
                }
            }
        }

        /// <summary>
        /// Merge data in current file with data above in memory
        /// </summary>
        /// <remarks>
        /// Writes all in-memory data to disk. Can be costly, e.g. in DFS files it means buffering all time-varying values
        /// which could result in gigantic buffers
        /// </remarks>
        public void Flush(bool fileFlush)
        {
            try
            {
                // The write bridge is created in Prepare (or Save), so flushing before that has
                // nothing to write to.
                if (_bridge == null) throw new Exception("Result data bridge flush called before prepare");
                _stopwatchDfsFileFlush?.Start();
                ((IResultWriteBridge)_bridge).Flush(fileFlush);
                _stopwatchDfsFileFlush?.Stop();
            }
            catch (Exception e)
            {
                throw new Exception("Failed flushing file: " + _connection.FilePath.FullFilePath, e);
            }
        }

        /// <summary>
        /// Prepare bridge for finishing, must be called after updates are done
        /// </summary>
        public void Finish()
        {
            _bridge?.Finish();
            // Dropping the snapshot makes later counts and updates walk all data sets again.
            _activeDataItems = null;
        }

        /// <summary>
        /// Disposes the Result Data, basically closing and releasing the stream(s) from the file library.
        /// </summary>
        public void Dispose()
        {
            Finish();
        }

        /// <summary>
        /// Specifies the result setup
        /// </summary>
        public ResultSpecification ResultSpecs
        {
            get { return _resultSpec; }
            set
            {
                _resultSpec = value;
                // For every-Nth-step storing, the interval comes from the step count, so no time
                // span is taken from the specification.
                if (_resultSpec.StoringFrequencyType != StoringFrequencyUnitTypes.TimeSteps)
                {
                    _timeBetweenUpdates = _resultSpec.GetStoringFrequencySpan();
                }
            }
        }

        /// <summary>
        /// Employs the storing frequency to see if it is time for an update. At update: store results and if flush file is true flush res file.
        /// </summary>
        public void UpdateAndFlushIfNeeded(DateTime time)
        {
            // Past the specification's end time the bridge is finished once and later calls store
            // nothing. A MinValue end time means no end limit.
            if (_resultSpec.EndTime != DateTime.MinValue && time > _resultSpec.EndTime)
            {
                if (_bridge != null) Finish();
                return;
            }

            DateTime dateTime;
            bool doStore;
            bool doFlush = true;
            // This stays 0 for the internal rule, so each stored step replaces index 0 and is not
            // appended. A user function can pick the index.
            int updateIndex = 0; //used to ensure that update with the same index is used no matter which DoStoreFunction is used
            if (DoStoreUserFunction != null)
            {
                doStore = DoStoreUserFunction(time, out dateTime, out updateIndex, out doFlush);
            }
            else
            {
                doStore = DoStoreInternal(time, out dateTime);
            }

            if (doStore)
            {
                Update(dateTime, updateIndex);
                // The event reports the last index in the time list, which is not necessarily
                // updateIndex.
                TriggerTimeStepEvent(NumberOfTimeSteps - 1);

                if (doFlush)
                {
                    Flush(false);
                    // Clearing happens only after the flush, so the data is already with the
                    // bridge before memory is released.
                    if (ClearDataItemsOnFlush)
                    {
                        ClearDataItems();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the current result file
        /// </summary>
        public bool Update(DateTime time)
        {
            return Update(time, 0);
        }

        /// <summary>
        /// Updates the current result file at a specific time index. Indexing starts at 0.
        /// </summary>
        /// <remarks>Results are buffered in memory and updated in memory with this method</remarks>
        public bool Update(DateTime time, int updateIndex)
        {
            // updateIndex may equal Count, which appends a time. Any larger index would leave a
            // gap, so it is rejected.
            if (updateIndex < 0 || updateIndex > _times.Count)
                throw new IndexOutOfRangeException();

            _stopwatchUpdate?.Start();
            if (updateIndex >= _times.Count)
            {
                _times.Add(time);
            }
            else
            {
                _times[updateIndex] = time;
            }

            if (_activeDataItems != null)
            {
                for (int i = 0; i < _activeDataItems.Count; i++)
                {
                    _activeDataItems[i].Update(time, updateIndex);
                }
            }
            else
            {
                foreach (IDataItem dataItem in DataItems)
                {
                    dataItem.Update(time, updateIndex);
                }
            }

            _stopwatchUpdate?.Stop();
            return true;
        }

        /// <summary>
        /// Employs the storing frequency to see if an update is needed.
        /// </summary>
        /// <returns></returns>
        private bool DoStoreInternal(DateTime time, out DateTime updateTime)
        {
            // Times outside the specification window are neither stored nor counted toward the
            // Nth-step counter.
            if ((_resultSpec.StartTime != DateTime.MinValue && time < _resultSpec.StartTime) ||
                (_resultSpec.EndTime != DateTime.MinValue && time > _resultSpec.EndTime))
            {
                updateTime = time;
                return false;
            }

            bool doStore = false;

            _timestepCount++;
            updateTime = time;

            // The first accepted time starts the schedule, so it is always stored.
            if (_timeOfNextUpdate == DateTime.MinValue)
                _timeOfNextUpdate = time;


            if (_resultSpec.StoringFrequencyType == StoringFrequencyUnitTypes.TimeSteps)
            {
                // With N=3, the counted steps 1, 4, 7 and so on are stored. An N of 0 throws
                // DivideByZeroException.
                if (((_timestepCount - 1) % _resultSpec.StoringFrequency) == 0)
                {
                    doStore = true;
                    _timeOfNextUpdate = time;
                }
            }
            else if (time >= _timeOfNextUpdate)
            {
                doStore = true;
                if (_resultSpec.Interpolate)
                {
                    // With interpolation on, the stored time is the scheduled time and not the
                    // current time. For example, 10:00 is stored for a step at 10:02.
                    updateTime = _timeOfNextUpdate;
                }

                _timeOfNextUpdate = _timeOfNextUpdate + _timeBetweenUpdates;
                // Skips slots missed by a large step. For example, next=10:00, interval 1h and
                // time 12:30 give 11:00, then 1h30 rounded down to 1h, so next becomes 13:00.
                if (time >= _timeOfNextUpdate)
                {
                    var timeDiff = time - _timeOfNextUpdate;
                    timeDiff = timeDiff.LargestMultipleOf(_timeBetweenUpdates);
                    _timeOfNextUpdate = _timeOfNextUpdate + timeDiff + _timeBetweenUpdates;
                }
            }

            return doStore;
        }

        /// <summary>
        /// Returns time of next update, given the current time of last update.
        /// </summary>
        public DateTime TimeOfNextUpdate()
        {
            return _timeOfNextUpdate;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event triggered when data is loaded. Note that Triggers only work when a buffer greater than 1 is being loaded.
        /// </summary>
        public event ResultTimeStepEvent TimeStepEvent;

        /// <summary>
        /// Event triggered when %-progress has changed.
        /// </summary>
        public event ResultProgressEvent ProgressEvent;

        /// <summary>
        /// Events triggered when data was loaded and validated, or was updated
        /// </summary>
        /// <param name="timestepIndex">Time step index of updated time step</param>
        public void TriggerTimeStepEvent(int timestepIndex)
        {
            if (TimeStepEvent != null)
            {
                TimeStepEvent(this, timestepIndex);
            }
        }

        /// <summary>
        /// Event triggered when %-progress has changed.
        /// </summary>
        public void TriggerProgressEvent(ResultProgressType type, double progress, string msgs = null)
        {
            if (ProgressEvent != null)
            {
                ProgressEvent(this, type, progress, msgs);
            }
        }

        #endregion

        #region Load
        /// <summary>
        /// Loads a <see cref="ResultData"/> instance from file on the harddrive
        /// </summary>
        [Obsolete("Use version with diagnostics argument")]
        public void Load()
        {
            GeneralLoad(LoadTypes.All, new Diagnostics($"Obsolete load method used in {nameof(ResultData)}.{nameof(Load)}()"));
        }

        /// <summary>
        /// Loads a <see cref="ResultData"/> instance from file on the harddrive
        /// </summary>
        public void Load(IDiagnostics diagnostics)
        {
            GeneralLoad(LoadTypes.All, diagnostics);
        }

        /// <summary>
        /// Loads the header part of the result file
        /// </summary>
        public void LoadHeader(IDiagnostics diagnostics)
        {
            GeneralLoad(LoadTypes.Header, diagnostics);
        }

        /// <summary>
        /// Loads the header part of the result file
        /// </summary>
        public void LoadHeader(bool keepStorageOpen, IDiagnostics diagnostics)
        {
            if (keepStorageOpen)
            {
                GeneralLoad(LoadTypes.HeaderKeepOpen, diagnostics);
            }
            else
            {
                GeneralLoad(LoadTypes.Header, diagnostics);
            }
        }

        /// <summary>
        /// Loads the data part of the result file, assuming <see cref="LoadHeader(IDiagnostics)"/> has been called
        /// </summary>
        public void LoadData(IDiagnostics diagnostics)
        {
            GeneralLoad(LoadTypes.Data, diagnostics);
        }

        /// <summary>
        /// Get the main load state
        /// </summary>
        public LoadStatus LoadStatus => _loadStatus;

        private void GeneralLoad(LoadTypes task, IDiagnostics parentDiagnostics)
        {
            // Without a connection file path, diagnostics are labelled "stream".
            var diagnostics = new Diagnostics(new DiagnosticItemID("RES_TXT_ResultDataFilePath", _connection?.FilePath?.FullFilePath ?? "stream"));
            parentDiagnostics.AddChild(diagnostics);

            IFilter filter = Parameters.Filter;

            PrepareLoad(diagnostics);

            if (task == LoadTypes.All || task == LoadTypes.Header || task == LoadTypes.HeaderKeepOpen)
            {
                // Header loads replace the whole network, so old items are cleared first. A
                // data-only load keeps the network the header created.
                ClearDataItems();

                _reaches = new Res1DReaches();
                _nodes = new Res1DNodes();
                _catchments = new Res1DCatchments();
                _global = new Res1DGlobalData();
            }

            if (!(_bridge is IResultReadBridge bridge))
            {
                diagnostics.RuntimeError(new DiagnosticItemID("RD_WAR_NotAReadBridge", _connection.FilePath.FullFilePath, _connection.BridgeName));
            }
            else
            {
                // The current connection and filter are pushed on each load, because the bridge
                // may have been created for earlier settings.
                bridge.Connection = _connection;
                bridge.Filter = filter;

                try
                {
                    switch (task)
                    {
                        case LoadTypes.All:
                            _reader.Read(diagnostics);
                            _loadStatus = LoadStatus.All;
                            break;
                        case LoadTypes.Header:
                            _reader.ReadHeader(diagnostics);
                            _loadStatus = LoadStatus.Header;
                            break;
                        case LoadTypes.HeaderKeepOpen:
                            _reader.ReadHeader(true, diagnostics);
                            _loadStatus = LoadStatus.Header;
                            break;
                        case LoadTypes.Data:
                            _reader.ReadData(diagnostics);
                            _loadStatus = LoadStatus.All;
                            break;
                    }
                }
                catch (Exception)
                {
                    // The reader is closed on failure so the file is not left open, and the
                    // exception is still passed on.
                    _reader.Close();
                    throw;
                }
            }

            // The collection runs after a load to release large buffers from the previous network
            // at once.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Prepares for load
        /// </summary>
        public void PrepareLoad(Diagnostics diagnostics)
        {
            // Diagnostics.RuntimeError is expected to throw. If it did not, the checks below would
            // go on to dereference a missing connection.
            if (_bridge == null)
            {
                if (_connection == null || _connection.FilePath == null || !(_connection.FilePath.HasPath))
                    diagnostics.RuntimeError(new DiagnosticItemID("RD_ERR_NoConnection"));
                if (!Util.FileExists(_connection.FilePath))
                    diagnostics.RuntimeError(new DiagnosticItemID("RD_ERR_FileNotFound", _connection.FilePath.FullFilePath));

                _bridge = GetFactory(null).Create(this);

                if (!(_bridge is IResultReadBridge))
                    diagnostics.RuntimeError(new DiagnosticItemID("RD_WAR_NotAReadBridge", _connection.FilePath.FullFilePath, _connection.BridgeName));
            }

            if (_reader == null)
            {
                // The reader is kept across loads, so a header load and a later data load share
                // its open state.
                _reader = GetReader(_bridge as IResultReadBridge);
            }
        }

        /// <summary>
        /// LoadTypes
        /// </summary>
        private enum LoadTypes
        {
            All,
            Header,
            HeaderKeepOpen,
            Data
        }

        #endregion

        #region Stopwatch

        /// <summary>
        /// Timing collection for flush
        /// </summary>
        public StopwatchCollection TimingFlush
        {
            set { _stopwatchDfsFileFlush = value; }
        }

        /// <summary>
        /// Timing collection for update
        /// </summary>
        public StopwatchCollection TimingUpdate
        {
            set { _stopwatchUpdate = value; }
        }

        #endregion

        #region Helper methods
        private IResultBridgeFactory GetFactory(IDiagnostics diagnostics)
        {
            var factory = ResultBridgeFactories.GetFactory(_connection.BridgeName);
            if (factory == null)
            {
                diagnostics?.RuntimeError(new DiagnosticItemID("BR_ERR_UnknownBridgeTypeInResultData", new DiagnosticsValue(_connection.BridgeName)));
                throw new Exception("Bridge '" + _connection.BridgeName + "' is unknown");
            }
            return factory;
        }

        private IResultDataReader GetReader(IResultReadBridge bridge)
        {
            // The lazy reader is used only when Options requests "lazy" (in any case) and the
            // bridge supports random reads. Otherwise random-read bridges get DataReaderRandom and
            // the rest get DataReader.
            if (_connection?.Options is IDictionary<string, object> options &&
                options.TryGetValue("Reader", out var readerOption) &&
                readerOption is string readerOptionString &&
                readerOptionString.ToLower() == "lazy" &&
                bridge is IResultRandomReadBridge randomReadBridge)
            {
                var readerLazy = new DataReaderLazy(this, randomReadBridge);
                if (options.TryGetValue("LazyBufferSize", out var bufferSizeObject))
                {
                    try
                    {
                        readerLazy.BufferSize = Convert.ToInt32(bufferSizeObject);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Could not convert Option \"LazyBufferSize\" to an integer", e);
                    }
                }
                return readerLazy;
            }
            if (bridge is IResultRandomReadBridge bridge2)
            {
                return new DataReaderRandom(this, bridge2);
            }
            return new DataReader(this, bridge);
        }

        #endregion

        private class DataSetEnumerable : IEnumerable<IRes1DDataSet>
        {
            private readonly ResultData _resultData;

            public DataSetEnumerable(ResultData resultData)
            {
                _resultData = resultData;
            }

            public IEnumerator<IRes1DDataSet> GetEnumerator()
            {
                return new DataSetEnumerator(_resultData);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private class DataItemEnumerable : IEnumerable<IDataItem>
        {
            private readonly ResultData _resultData;

            public DataItemEnumerable(ResultData resultData)
            {
                _resultData = resultData;
            }

            public IEnumerator<IDataItem> GetEnumerator()
            {
                return new DataItemEnumerator(_resultData);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private class DataSetEnumerator : IEnumerator<IRes1DDataSet>
        {
            private readonly ResultData _resultData;
            private int _typeCount;
            private IEnumerator<IRes1DDataSet> _currentDataSet;

            public DataSetEnumerator(ResultData resultData)
            {
                _resultData = resultData;
                Reset();
            }

            public void Dispose()
            {
                Reset();
            }

            public bool MoveNext()
            {
                while (true)
                {
                    if (_currentDataSet != null && _currentDataSet.MoveNext())
                    {
                        return true;
                    }
                    // Data sets are enumerated in a fixed order: nodes, reaches, catchments, then
                    // the single global data set. The counter advances after each group is
                    // started.
                    if (_typeCount == 0)
                        _currentDataSet = new EnumerableBaseWrapper<IRes1DNode, IRes1DDataSet>(_resultData.Nodes).GetEnumerator();
                    else if (_typeCount == 1)
                        _currentDataSet = new EnumerableBaseWrapper<IRes1DReach, IRes1DDataSet>(_resultData.Reaches).GetEnumerator();
                    else if (_typeCount == 2)
                        _currentDataSet = new EnumerableBaseWrapper<IRes1DCatchment, IRes1DDataSet>(_resultData.Catchments).GetEnumerator();
                    else if (_typeCount == 3)
                        _currentDataSet = new List<IRes1DDataSet> { _resultData.GlobalData }.GetEnumerator();
                    else
                        return false;
                    _typeCount++;
                }
            }

            public void Reset()
            {
                _typeCount = 0;
                _currentDataSet = null;
            }

            /// <summary>
            /// Current is valid only after MoveNext has returned true. Before that it dereferences
            /// null.
            /// </summary>
            public IRes1DDataSet Current => _currentDataSet.Current;

            object IEnumerator.Current => Current;
        }

        private class DataItemEnumerator : IEnumerator<IDataItem>
        {
            private readonly DataSetEnumerator _dataSets;
            private IEnumerator<IDataItem> _dataItems;

            public DataItemEnumerator(ResultData resultData)
            {
                _dataSets = new DataSetEnumerator(resultData);
                Reset();
            }

            public void Dispose()
            {
                Reset();
            }

            public bool MoveNext()
            {
                while (true)
                {
                    if (_dataItems != null && _dataItems.MoveNext())
                    {
                        return true;
                    }

                    if (!_dataSets.MoveNext()) break;
                    // Data sets with no items are skipped by the loop, with no empty entry
                    // returned.
                    _dataItems = _dataSets.Current.DataItems.GetEnumerator();
                }
                return false;
            }

            public void Reset()
            {
                _dataSets.Reset();
                _dataItems = null;
            }

            public IDataItem Current => _dataItems.Current;

            object IEnumerator.Current => Current;
        }

        /// <summary>
        /// Delegate for adaptive time step storing
        /// </summary>
        /// <remarks>
        /// The parameters of this Delegate must correspond to what is returned from Update.
        /// </remarks>
        /// <param name="time">The current time</param>
        /// <param name="updateTime">The time to be used for update</param>
        /// <param name="updateIndex">The index of the time to be used for update</param>
        /// <param name="doFlush">Bool to signal whether a flush should occur</param>
        public delegate bool DoStoreDelegate(DateTime time, out DateTime updateTime, out int updateIndex, out bool doFlush);


        /// <summary>
        /// Toggle Ignore case
        /// </summary>
        public bool IgnoreCase { get; set; } = true;
    }


}
