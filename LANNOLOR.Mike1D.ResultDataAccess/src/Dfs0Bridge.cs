/*
 * Writes 1D result data to a DFS0 time series file and reads such a file back into result data. On
 * the write path, Prepare builds one float item per element of node, reach and catchment data
 * items; `_dynamicItems` records each item's source in header order. WriteTimeSteps then writes
 * every step in TimesList, and Write or Finish closes the file, while Flush keeps it open for more
 * steps. On the read path, OpenDfsFile opens the file lazily and reports whether it did.
 * ReadHeader turns each file item into a global data item, and ReadTimeForTimeStep and
 * ReadTimeStep fill values step by step through shared per-item buffers. `_dfsFile` being null or
 * not decides which of these calls open, create or close the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    public class Dfs0Bridge : IResultWriteBridge, IResultBridge, IResultRandomReadBridge, IResultReadBridge
    {
        #region Private members

        /// <summary>
        /// Shared result model: its data items and TimesList are the source when writing, and its
        /// header fields, global items and times are filled when reading.
        /// </summary>
        private ResultData _resultData;
        /// <summary>
        /// Open file handle shared by the write and read paths; null means nothing is open. It is
        /// set by CreateFile or OpenDfsFile and cleared by FinalizeFile.
        /// </summary>
        private IDfsFile _dfsFile;
        /// <summary>
        /// Obtained in OpenDfsFile from the result parameters' user unit system and used by
        /// SetUserUnitConversion while the header is read.
        /// </summary>
        private IUnitProvider _unitProvider;
        private IConnection _connection;

        /// <summary>
        /// Set by ReadFileInfo from the file's time axis; 0 until a header has been read.
        /// </summary>
        private int _numberOfTimeSteps;
        
        /// <summary>
        /// One entry per file item, in the order the items were added to the builder.
        /// WriteTimeSteps relies on this order because each sequential write goes to the next item.
        /// </summary>
        private DataItemInstance[] _dynamicItems;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first RewindTime call treats the data as following
        /// the file and does not reposition.
        /// </summary>
        private DateTime _lastTime;
        private double _secondsBetweenFileFlush = 10.0;
        /// <summary>
        /// Initialised at construction, so the first timed flush happens only after
        /// SecondsBetweenFileFlush has passed since the bridge was created.
        /// </summary>
        private DateTime _lastFlushToFile = DateTime.UtcNow;
        private bool _doRewindTime = true;

        /// <summary>
        /// User unit per file item, in item order; eumUUnitUndefined means no conversion.
        /// OpenDfsFile reapplies these so a reopened handle reads in the same units.
        /// </summary>
        private List<eumUnit> _userUnit = new List<eumUnit>();

        /// <summary>
        /// Reusable read buffers, one per file item, created lazily; the first entry also holds the
        /// step last read by ReadTimeForTimeStep.
        /// </summary>
        private IDfsItemData[] _predefItemData;
        private DataItems _dataItems;
        /// <summary>
        /// File time step currently held in the first buffer, or -1 when none or after a failed
        /// read; it lets ReadTimeStep skip re-reading item 1.
        /// </summary>
        private int _predefItemData0TimestepIndex;

        #endregion

        /// <summary>
        /// </summary>
        /// <param name="resultData"></param>
        public Dfs0Bridge(ResultData resultData)
        {
            _resultData = resultData;
            // The connection is taken from the result data here but can be replaced later through
            // Connection.
            _connection = resultData.Connection;
        }

        /// <summary>
        /// Connection
        /// </summary>
        public IConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        /// <summary>
        /// Seconds between file flush
        /// </summary>
        public double SecondsBetweenFileFlush
        {
            get => _secondsBetweenFileFlush;
            set => _secondsBetweenFileFlush = value;
        }

        /// <summary>
        /// Flag indicating whether to check the last written time step against the time series when writing more time steps.
        /// </summary>
        public bool DoRewindTime
        {
            get => _doRewindTime;
            set => _doRewindTime = value;
        }

        /// <summary>
        /// </summary>
        public void Save()
        {
            // Only a missing path is checked here; Write creates the file if needed, writes all
            // steps and closes it.
            if (!_connection.FilePath.HasPath)
            {
                throw new Exception("FilePath not defined");
            }

            Write();
        }

        /// <summary>
        /// </summary>
        public void Write()
        {
            // After Write the file is closed and `_dfsFile` is null, so a second Write builds a
            // new file from scratch.
            if (_dfsFile == null)
            {
                Prepare(null);
            }
            WriteTimeSteps();
            FinalizeFile();
        }

        /// <summary>
        /// </summary>
        /// <param name="diagnostics"></param>
        public void Prepare(IDiagnostics diagnostics)
        {
            CreateFile(diagnostics);
        }

        /// <summary>
        /// </summary>
        /// <param name="diagnostics"></param>
        private void CreateFile(IDiagnostics diagnostics)
        {
            if (diagnostics == null)
            {
                // Without caller diagnostics, messages are collected in a local object and not
                // seen by anyone else.
                diagnostics = new Diagnostics(new DiagnosticItemID("RES_TXT_ResultDataFilePath",  _connection.FilePath.FullDirectoryName));
            }
            // Already open, so the header is not rebuilt and Prepare can be called repeatedly.
            if (_dfsFile != null)
            {
                return;
            }

            // A missing result directory is created only if its parent exists, so just one missing
            // level is created. Otherwise an error is reported and no file is opened.
            if (!Directory.Exists(_connection.FilePath.FullDirectoryName))
            {
                string tmpDir = Path.GetDirectoryName(_connection.FilePath.FullDirectoryName);
                if (tmpDir != null && Directory.Exists(tmpDir))
                {
                    diagnostics.Warning(new DiagnosticItemID("BR_WAR_FileDoesNotExistCreatingDirectory", _connection.FilePath.Path));
                    Directory.CreateDirectory(_connection.FilePath.FullDirectoryName);
                }
                else
                {
                    diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_DirectoryNotFound", _connection.FilePath.Path));
                    return;
                }
            }

            // An existing read-only file is reported as an error rather than overwritten.
            if (Util.FileExists(_connection.FilePath) && (File.GetAttributes(_connection.FilePath.FullFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileIsReadOnly",  _connection.FilePath.Path));
                return;
            }

            var factory = new DfsFactory();

            // The item count sizes `_dynamicItems`: it sums NumberOfElements over the node data
            // items (same node filter as below), reach and catchment data items. Example: one
            // reach with items of 3 and 2 grid points gives 5.
            int itemCount = 0;
            foreach (IRes1DNode resNode in _resultData.Nodes)
            {
                if (resNode.HasVolume() || resNode is IRes1DSewerJunction || resNode is Res1DOutlet)
                {
                    for (int j = 0; j < resNode.DataItems.Count; j++)
                    {
                        itemCount += resNode.DataItems[j].NumberOfElements;
                    }
                }
            }
            foreach (IRes1DReach resReach in _resultData.Reaches)
            {
                for (int j = 0; j < resReach.DataItems.Count; j++)
                {
                    itemCount += resReach.DataItems[j].NumberOfElements;
                }
            }
            foreach (IRes1DCatchment resCatchment in _resultData.Catchments)
            {
                for (int j = 0; j < resCatchment.DataItems.Count; j++)
                {
                    itemCount += resCatchment.DataItems[j].NumberOfElements;
                }
            }

            // No items is reported, but the file is still built.
            if (itemCount == 0)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_NoItems"));
            }

            _dynamicItems = new DataItemInstance[itemCount];

            var builder = DfsBuilder.Create("DFS0 Result File", "Dfs0", 0);

            // Set up the header
            builder.SetDataType(0);
            // Without a projection string the file gets the NON-UTM projection.
            if (string.IsNullOrEmpty(_resultData.ProjectionString))
            {
                builder.SetGeographicalProjection(factory.CreateProjection("NON-UTM"));
            }
            else
            {
                builder.SetGeographicalProjection(factory.CreateProjection(_resultData.ProjectionString));
            }
            // Non-equidistant calendar axis in seconds from StartTime; WriteTimeSteps writes each
            // step's time as seconds since StartTime to match.
            builder.SetTemporalAxis(factory.CreateTemporalNonEqCalendarAxis(eumUnit.eumUsec, _resultData.StartTime));
            builder.DeleteValueFloat = _resultData.DeleteValue;
            builder.DeleteValueDouble = _resultData.DeleteValue;
            // Connection option "UBG" enables user-unit conversion of written items. "RewindTime"
            // overrides DoRewindTime only when the key is present.
            var canDoUserbasedUnitConversion = _connection.Options.TryGetValue("UBG", false);
            if (_connection.Options.ContainsKey("RewindTime"))
            {
                _doRewindTime = _connection.Options.TryGetValue("RewindTime", true);
            }

            // Starts at -1 and is pre-incremented, so the first item lands at index 0 and writeLoc
            // ends at the last item index.
            int writeLoc = -1;
            foreach (IDataItem res1DDataItem in _resultData.DataItems)
            {
                // Items without a quantity produce no file items.
                if (res1DDataItem.Quantity is null)
                {
                    continue;
                }
                switch (res1DDataItem.ItemTypeGroup)
                {
                        case ItemTypeGroup.NodeItem:
                        {
                            // Nodes without volume that are neither sewer junctions nor outlets
                            // are skipped, the same filter used when counting items.
                            var resNode = _resultData.Nodes[res1DDataItem.NumberWithinGroup];
                            if (!resNode.HasVolume() && !(resNode is IRes1DSewerJunction) &&
                                !(resNode is Res1DOutlet))
                            {
                                break;
                            }
                            for (int j = 0; j < res1DDataItem.NumberOfElements; j++)
                            {
                                writeLoc++;
                                _dynamicItems[writeLoc] = new DataItemInstance(res1DDataItem, j);
                                var dynamicItemBuilder = builder.CreateDynamicItemBuilder();

                                // Node item name is quantity id and node id, e.g. "WaterLevel ;
                                // N1;".
                                string name = $"{res1DDataItem.Quantity.Id} ; {resNode.Id};";

                                eumQuantity eq = res1DDataItem.Quantity.EumQuantity;
                                // eq is passed by ref so HasUserUnit can change it. When it
                                // reports a user unit, the item is declared with eq and given a
                                // free conversion to the quantity's own unit.
                                bool doUserUnit = canDoUserbasedUnitConversion && Res1DExtensions.HasUserUnit(ref eq);
                                dynamicItemBuilder.Set(name, eq, DfsSimpleType.Float);
                                dynamicItemBuilder.SetValueType(Res1DStreamBridge.ToDfs(res1DDataItem.Quantity.TimeValueType));
                                // Zero-dimensional axis: each item holds one value per time step.
                                dynamicItemBuilder.SetAxis(factory.CreateAxisEqD0());
                                if (doUserUnit)
                                {
                                    dynamicItemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, res1DDataItem.Quantity.EumQuantity.Unit);
                                }

                                // The z reference is the sewer node bottom level, or the delete
                                // value for other nodes.
                                var xyz = Convert.ToSingle(_resultData.DeleteValue);
                                var sewerNode = resNode as IRes1DSewerNode;
                                if (sewerNode != null)
                                {
                                    xyz = (float)sewerNode.BottomLevel;
                                }
                                dynamicItemBuilder.SetReferenceCoordinates(Convert.ToSingle(resNode.XCoordinate), Convert.ToSingle(resNode.YCoordinate), xyz);

                                builder.AddDynamicItem(dynamicItemBuilder.GetDynamicItemInfo());
                            }

                            break;
                        }
                    case ItemTypeGroup.ReachItem:
                    case ItemTypeGroup.ReachStructureItem:
                        {
                            IRes1DReach resReach =_resultData.Reaches[res1DDataItem.NumberWithinGroup];
                            for (int j = 0; j < res1DDataItem.NumberOfElements; j++)
                            {
                                writeLoc++;
                                // Element j maps to the grid point at IndexList[j]. The name adds
                                // the reach name and the chainage in invariant culture with 1 to 3
                                // decimals, e.g. 1250 gives "1250.0" and 12.3456 gives "12.346".
                                var resPoint = resReach.GridPoints[res1DDataItem.IndexList[j]];
                                _dynamicItems[writeLoc] = new DataItemInstance(res1DDataItem, j);
                                var dynamicItemBuilder = builder.CreateDynamicItemBuilder();

                                string name = $"{res1DDataItem.Quantity.Id} - {resReach.Name};{resPoint.Chainage.ToString("0.0##", CultureInfo.InvariantCulture)}";

                                eumQuantity eq = res1DDataItem.Quantity.EumQuantity;
                                bool doUserUnit = canDoUserbasedUnitConversion && Res1DExtensions.HasUserUnit(ref eq);
                                dynamicItemBuilder.Set(name, eq, DfsSimpleType.Float);
                                dynamicItemBuilder.SetValueType(Res1DStreamBridge.ToDfs(res1DDataItem.Quantity.TimeValueType));
                                dynamicItemBuilder.SetAxis(factory.CreateAxisEqD0());
                                if (doUserUnit)
                                {
                                    dynamicItemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, res1DDataItem.Quantity.EumQuantity.Unit);
                                }
                                // Reach items take the grid point's X, Y and Z as reference
                                // coordinates.
                                dynamicItemBuilder.SetReferenceCoordinates(Convert.ToSingle(resPoint.X), Convert.ToSingle(resPoint.Y), Convert.ToSingle(resPoint.Z));

                                builder.AddDynamicItem(dynamicItemBuilder.GetDynamicItemInfo());
                            }

                            break;
                        }
                    case ItemTypeGroup.CatchmentItem:
                    case ItemTypeGroup.CatchmentSurfaceItem:
                        {
                            IRes1DCatchment resCatchment =_resultData.Catchments[res1DDataItem.NumberWithinGroup];
                            for (int j = 0; j < res1DDataItem.NumberOfElements; j++)
                            {
                                writeLoc++;
                                _dynamicItems[writeLoc] = new DataItemInstance(res1DDataItem, j);
                                var dynamicItemBuilder = builder.CreateDynamicItemBuilder();

                                string name = $"{res1DDataItem.Quantity.Id} ; {resCatchment.Id};";

                                eumQuantity eq = res1DDataItem.Quantity.EumQuantity;
                                bool doUserUnit = canDoUserbasedUnitConversion && Res1DExtensions.HasUserUnit(ref eq);
                                dynamicItemBuilder.Set(name, eq, DfsSimpleType.Float);
                                dynamicItemBuilder.SetValueType(Res1DStreamBridge.ToDfs(res1DDataItem.Quantity.TimeValueType));
                                dynamicItemBuilder.SetAxis(factory.CreateAxisEqD0());
                                if (doUserUnit)
                                {
                                    dynamicItemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, res1DDataItem.Quantity.EumQuantity.Unit);
                                }

                                // Catchment items get no reference coordinates.
                                builder.AddDynamicItem(dynamicItemBuilder.GetDynamicItemInfo());
                            }

                            break;
                        }
                }
            }

            try
            {
                builder.CreateFile(_connection.FilePath.FullFilePath);
            }
            catch (Exception e)
            {
                // On failure the error is reported and `_dfsFile` stays null.
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_CouldNotCreateFile", _connection.FilePath.FullFilePath), e);
                return;
            }

            _dfsFile = builder.GetFile();
        }

        /// <summary>
        /// Writes the time steps to file, flushing the file when requested or when the flush interval has passed.
        /// </summary>
        /// <param name="fullFlush"></param>
        public void Flush(bool fullFlush)
        {
            // Unlike Write, Flush leaves the file open so later calls can append or rewrite steps.
            if (!_connection.FilePath.HasPath)
            {
                throw new Exception("FilePath not defined");
            }
            
            if (_dfsFile == null)
            {
                Prepare(null); 
            }
            
            WriteTimeSteps();

            DateTime now = DateTime.UtcNow;
            // A physical flush happens on request or once the interval has passed; an interval of
            // 0 or less disables timed flushes. Example: interval 10 s with the last flush at
            // 12:00:00 flushes on a call at 12:00:11.
            if (fullFlush || (_secondsBetweenFileFlush > 0.0 &&  _lastFlushToFile.AddSeconds(_secondsBetweenFileFlush) < now))
            {
                _dfsFile.FlushTimeStep();
                _lastFlushToFile = now;
            }
        }

        /// <summary>
        /// </summary>
        private void WriteTimeSteps()
        {
            // RewindTime runs first so that steps already in the file are overwritten rather than
            // appended again.
            RewindTime();
            for (int tIndex = 0; tIndex < _resultData.TimesList.Count; tIndex++)
            {
                // Seconds since StartTime; e.g. a step 1 h 30 min after start gives 5400.
                double time = _resultData.TimesList[tIndex].Subtract(_resultData.StartTime).TotalSeconds;
                foreach (DataItemInstance dataItemInstance in _dynamicItems)
                {
                    // Each instance yields a single value, converted to float because the items
                    // were declared Float.
                    var arr = Array.ConvertAll(dataItemInstance.GetData(tIndex), v => (float)v);
                    // Each call writes the next item of the current step and moves on, so writes
                    // must follow the header order kept in `_dynamicItems`.
                    _dfsFile.WriteItemTimeStepNext(time, arr);
                }

            }
        }

        /// <summary>
        /// </summary>
        private void RewindTime()
        {
            // Skipped when rewinding is off or there are no times.
            if (!_doRewindTime || _resultData.TimesList.Count <= 0)
            {
                return;
            }
            DateTime startTime = _resultData.TimesList.First();

            // The new list starts after the last time seen, so writing simply continues at the
            // end; its last time is remembered for the next call.
            if (_lastTime < startTime)
            {
                _lastTime = _resultData.TimesList.Last();
                return;
            }

            _lastTime = startTime;

            // The new list overlaps written data, so the file's times are binary-searched for the
            // start time. A negative result is complemented into the index of the first later
            // step, e.g. times 0, 60, 120 s with a start at 90 s gives index 2. FindTimeStep then
            // moves the writer there.
            int index = new DataReaderLazy.DateTimeLazyListReadTimeOnly(this, _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps).BinarySearch(startTime);
            index = index < 0 ? ~index : index;
            _dfsFile.FindTimeStep(index);
        }

        /// <summary>
        /// </summary>
        public void Finish()
        {
            FinalizeFile();
        }
       
        /// <summary>
        /// </summary>
        private void FinalizeFile()
        {
            // Throws if nothing is open, so callers that may have nothing open go through
            // CloseDfsFile.
            if (_dfsFile == null)
            {
                throw new Mike1DException("Dfs file not open.");
            }

            try
            {
                _dfsFile.Close();
            }
            catch (Exception)
            {
                // A close failure is ignored only when the file has no time steps; otherwise it is
                // rethrown and `_dfsFile` stays set.
                if (_dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps != 0)
                {
                    throw;
                }
            }

            // Cleared so the next Prepare or OpenDfsFile starts afresh.
            _dfsFile = null;
        }

        #region IResultRandomReadBridge Members

        /// <summary>
        /// </summary>
        public int NumberOfTimeSteps => _numberOfTimeSteps;

        #endregion

        #region IResultBridge Members

        /// <summary>
        /// </summary>
        public IFilter Filter { get; set; }

        /// <summary>
        /// </summary>
        /// <param name="diagnostics"></param>
        public void Connect(IDiagnostics diagnostics)                  
        {
            // The open state is kept, so later header and step reads use the same handle.
            OpenDfsFile();
        }

        #endregion

        #region IResultReadBridge Members

        /// <summary>
        /// </summary>
        /// <param name="diagnostics"></param>
        public void Read(IDiagnostics diagnostics)
        {
            // closeFile is true only if this call opened the file, so a file opened by Connect
            // stays open.
            bool closeFile = OpenDfsFile();

            ReadHeader(diagnostics);
            ReadData(diagnostics);
            
            if (closeFile)
            {
                CloseDfsFile();

            }
        }

        #endregion

        #region IResultRandomReadBridge Members

        /// <summary>
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics, keepFileOpen: false);
        }

        /// <summary>
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics, bool keepFileOpen)
        {
            // Open and header errors are reported as runtime errors rather than thrown.
            try
            {
                bool closeFile = OpenDfsFile();

                ReadFileInfo(_connection.FilePath.FullFilePath);
                ReadDynamicHeaderData();

                // keepFileOpen leaves the handle open for later ReadTimeStep and
                // ReadTimeForTimeStep calls.
                if (!keepFileOpen)
                {
                    if (closeFile)
                    {
                        CloseDfsFile();

                    }
                }
            }
            catch (Exception e)
            {
                diagnostics.RuntimeError(new DiagnosticItem("Error opening file " + _connection.FilePath.Path, e));
            }
        }

        /// <summary>
        /// </summary>
        private void ReadFileInfo(string sFileName)
        {
            try
            {
                // Only fixed-space all-items files, with equidistant or non-equidistant time, are
                // accepted.
                if (_dfsFile.FileInfo.FileType != FileType.NeqtimeFixedspaceAllitems && _dfsFile.FileInfo.FileType != FileType.EqtimeFixedspaceAllitems)
                {
                    throw new Exception(LANNOLOR_Mike1D_ResultDataAccess.WrongFileType + LANNOLOR_Mike1D_ResultDataAccess.CannotReadFile);
                }
                _resultData.ProjectionString = _dfsFile.FileInfo.Projection.WKTString;
                _resultData.DeleteValue = _dfsFile.FileInfo.DeleteValueFloat;

                IDfsTemporalAxis timeAxis = _dfsFile.FileInfo.TimeAxis;
                _resultData.StartTime = timeAxis.StartDateTime();
                // EndTime is StartTime plus the time span of the axis.
                _resultData.EndTime = _resultData.StartTime + timeAxis.TimeSpanAsTimeSpan();
                _numberOfTimeSteps = _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps;
            }
            catch (Exception e)
            {
                // Any failure, including the file type check, is rethrown with the file name.
                throw new Mike1DException($"ReadFileInfo failed for file {sFileName}", e);
            }
        }

        /// <summary>
        /// </summary>
        private void ReadDynamicHeaderData()
        {
            // Rebuilt on every header read; `_dataItems` and `_userUnit` get one entry per file
            // item in file order, which ReadTimeStep and OpenDfsFile index by position.
            _dataItems = new DataItems();
            _userUnit.Clear();
            int itemCount = _dfsFile.ItemInfo.Count;
            // The loop counts items from 1, and each item's buffer, info and data item are at
            // index i - 1.
            for (int i = 1; i <= itemCount; i++)
            {
                IDfsDynamicItemInfo dynamicItemInfo = _dfsFile.ItemInfo[i - 1];
                string itemName = dynamicItemInfo.Name.Trim();
                var quantity = new Quantity(dynamicItemInfo.Quantity, itemName);
                // Every file item becomes a global data item with NumberWithinGroup -1, named by
                // its trimmed item name.
                var dataItem = new DataItem(false) { Quantity = quantity, ItemTypeGroup = ItemTypeGroup.GlobalItem, NumberWithinGroup = -1 };
                eumUnit usedUnit = SetUserUnitConversion(dataItem, dynamicItemInfo);
                _resultData.GlobalData.DataItems.Add(dataItem);
                _dataItems.Add(dataItem);

                _userUnit.Add(usedUnit);
                
            }

            // Derived properties are generated once, after all items are added.
            _resultData.GenerateDerivedProperties();
        }

        private eumUnit SetUserUnitConversion(IDataItem dataItem, IDfsItemInfo itemInfo)
        {
            if (_unitProvider != null)
            {
                eumUnit userUnit = _unitProvider.GetUserUnit(dataItem.Quantity.Id, dataItem.Quantity.EumQuantity.Item);
                // A user unit is used only when conversion from the stored unit is possible. The
                // file item then converts on read and the quantity's unit is changed to match, so
                // values and unit agree.
                if (Util.CandoUnitConversion(userUnit, dataItem.Quantity.EumQuantity.Unit))
                {
                    itemInfo.SetUnitConversion(UnitConversionType.FreeConversion, userUnit);
                    dataItem.Quantity.EumQuantity.Unit = userUnit;
                    return userUnit;
                }
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            bool closeFile = OpenDfsFile();
            // The random reader drives the per-step reads through this bridge.
            var dataReader = new DataReaderRandom(_resultData, this);
 
            dataReader.ReadData(diagnostics);

            if (closeFile)
            {
                CloseDfsFile();
            }
        }

        /// <summary>
        /// Event for when a time step is read.
        /// </summary>
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Method for reading time.
        /// </summary>
        /// <param name="timestepIndex">The index of the time step from which to read time.</param>
        /// <returns>The time of the time step.</returns>
        public DateTime ReadTimeForTimeStep(int timestepIndex)
        {
            // Only the first item's buffer is needed to get a step's time, and it is created on
            // first use. `_predefItemData` exists only after OpenDfsFile, so the file must be
            // open.
            if (_predefItemData[0] == null)
            {
                _predefItemData[0] = _dfsFile.CreateEmptyItemData(1);
            }

            bool ok = _dfsFile.ReadItemTimeStep(_predefItemData[0], timestepIndex);
            if (!ok)
            {
                // A failed read clears the cache index and throws for an index outside the file.
                _predefItemData0TimestepIndex = -1;
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
            }

            // Recording the step lets a following ReadTimeStep for the same step reuse this buffer
            // instead of reading item 1 again.
            _predefItemData0TimestepIndex = timestepIndex;
            return _resultData.StartTime.AddSeconds(_predefItemData[0].TimeInSeconds(_dfsFile.FileInfo.TimeAxis));
        }

        /// <summary>
        /// Method for reading a full time step.
        /// </summary>
        public bool ReadTimeStep(int timestepIndex, int resTimestepIndex)
        {
            // timestepIndex is the step in the file; resTimestepIndex is the position in the
            // result data where the values go.
            int itemCount = _dfsFile.ItemInfo.Count;
            var timeVal = DateTime.MinValue;
            for (int i = 1; i <= itemCount; i++)
            {
                if (_predefItemData[i -1] == null)
                {
                    _predefItemData[i - 1] = _dfsFile.CreateEmptyItemData(i);
                }

                var data = _predefItemData[i - 1];
                // Item 1 is read again unless its buffer already holds this step from
                // ReadTimeForTimeStep.
                if (i != 1 || _predefItemData0TimestepIndex != timestepIndex) //Keep first item data, as the time has already been read
                {
                    bool ok = _dfsFile.ReadItemTimeStep(data, timestepIndex);
                    if (!ok)
                    {
                        return false;
                    }
                    if (data.ItemNumber == 1)
                    {
                        _predefItemData0TimestepIndex = data.TimeStepIndex;
                    }
                }

                // Only the first value of each item is used. Items that are neither double nor
                // float keep the delete value.
                float val = _resultData.DeleteValue;
                if (_dfsFile.ItemInfo[i - 1].DataType == DfsSimpleType.Double)
                {
                    val = Convert.ToSingle(((double[])data.Data)[0]);
                }
                else if (_dfsFile.ItemInfo[i - 1].DataType == DfsSimpleType.Float)
                {
                    val = ((float[])data.Data)[0];
                }
                double time = data.TimeInSeconds(_dfsFile.FileInfo.TimeAxis);
                // The step time is taken from the first item processed.
                if (timeVal == DateTime.MinValue)
                {
                    timeVal = _resultData.StartTime.AddSeconds(time);
                }

                var item = _dataItems[i - 1];
                if (item.VectorData)
                {
                    // Steps must be filled in order without gaps: an index equal to the count
                    // appends, a smaller one overwrites and a larger one throws. Example: with 3
                    // stored steps, index 3 appends, 1 overwrites and 5 throws.
                    if (resTimestepIndex == item.TimeData.NumberOfTimeSteps)
                    {
                        item.TimeData.Add(val);
                    }
                    else if (resTimestepIndex < item.TimeData.NumberOfTimeSteps)
                    {
                        item.TimeData.SetValue(resTimestepIndex, 0, val);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                    }
                }
                else
                {
                    if (resTimestepIndex == item.TimeData.NumberOfTimeSteps)
                    {
                        // Non-vector data appends an empty step first and then sets its value.
                        item.TimeData.Add();
                        item.TimeData.SetValue(resTimestepIndex, 0, val);
                    }
                    else if (resTimestepIndex < item.TimeData.NumberOfTimeSteps)
                    {
                        item.TimeData.SetValue(resTimestepIndex, 0, val);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                    }
                }
            }
            
            // With no items no time was read, so the step counts as not read.
            if (timeVal == DateTime.MinValue)
            {
                return false;
            }

            // TimesList follows the same append, overwrite or throw rule as the item data.
            if (resTimestepIndex == _resultData.TimesList.Count)
            {
                _resultData.TimesList.Add(timeVal);
            }
            else if (resTimestepIndex < _resultData.TimesList.Count)
            {
                _resultData.TimesList[resTimestepIndex] = timeVal;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
            }
            return true;
        }
        #endregion

        #region private

        /// <summary>
        /// </summary>
        private bool OpenDfsFile()
        {
            // Returns false when already open, so the caller knows not to close a file it did not
            // open.
            if (_dfsFile != null)
            {
                return false;
            }

            //test if path exists or file name exists
            if (!_connection.FilePath.HasPath)
            {
                throw new Exception("FilePath not defined");
            }

            if (!Util.FileExists(_connection.FilePath))
            {
                throw new FileNotFoundException("Res11Bridge could not find file \"" + _connection.FilePath.FullFilePath + "\"", _connection.FilePath.FullFilePath);
            }
            
            // Each open gets fresh, unfilled buffers and a reset time cache, sized to the file's
            // item count.
            var parameters = DfsFileFactory.CreateDefaultParameters();
            _unitProvider = _resultData.Parameters.GetUnitProvider(UnitSystem.User);
            _dfsFile = DfsFileFactory.DfsGenericOpen(_connection.FilePath.FullFilePath, parameters);
            _predefItemData = new IDfsItemData[_dfsFile.ItemInfo.Count];
            _predefItemData0TimestepIndex = -1;

            // User units from an earlier header read are applied again to the new handle.
            if (_userUnit != null)
            {
                for (int i = 0; i < _userUnit.Count; i++)
                {
                    if (_userUnit[i] != eumUnit.eumUUnitUndefined)
                        _dfsFile.ItemInfo[i].SetUnitConversion(UnitConversionType.FreeConversion, _userUnit[i]);
                }
            }

            return true;
        }

        /// <summary>
        /// </summary>
        private void CloseDfsFile()
        {
            // Closing is skipped when nothing is open, so this never throws the "not open"
            // exception.
            if (_dfsFile != null)
            {
                FinalizeFile();
            }
        }


        #endregion private

        /// <summary>
        /// Pairs a data item with one element index; each instance backs exactly one file item.
        /// </summary>
        private class DataItemInstance
        {
            private readonly IDataItem _dataItem;
            private readonly int _elementIndex;

            public DataItemInstance(IDataItem dataItem, int elementIndex)
            {
                _dataItem = dataItem;
                _elementIndex = elementIndex;
            }

            public double[] GetData(int timestepIndex)
            {
                // Returns a one-value array, matching the single value per step of a
                // zero-dimensional item.
                return new double[] { _dataItem.GetValue(timestepIndex, _elementIndex) };
            }
        }
    }
}
