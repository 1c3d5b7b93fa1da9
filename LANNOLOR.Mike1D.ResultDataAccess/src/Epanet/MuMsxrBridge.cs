/*
 * Reads an EPANET water-quality result file (through MsxrResultFile) into an IResultData model of
 * nodes and pipe reaches that carry one water-quality time series per species. Connect opens the
 * file. ReadHeader builds nodes, reaches and data items from the header and from an optional .inp
 * file beside it. ReadData then fills the time series, and Read runs these two steps in that
 * order. The header pass records, for each result item number, an array mapping element position
 * to the DataItem kept after filtering; the data pass walks that map and reopens the file once per
 * item. The filter chooses both which data items are built and which time steps are read.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// MuMsxrBridge.
    /// </summary>
    public class MuMsxrBridge : IResultReadBridge
    {
        #region Private Fields

        /// <summary>
        /// Handle used for header reads. It is set to null when the connection changes or Finish
        /// runs, and Connect then recreates it from the connection's path.
        /// </summary>
        private MsxrResultFile _msxrResultFile;
        private IFilter _filter;
        private bool _dataLoaded;
        private IResultData _resultData;
        /// <summary>
        /// Time step indexes accepted by the filter in ReadData. ReadItemData reads only these
        /// steps, so the values appended to each DataItem line up one to one with TimesList.
        /// </summary>
        private readonly HashSet<int> _timeStepFiltered = new HashSet<int>();
        /// <summary>
        /// Maps a result item number to an array indexed by element position (node or reach index).
        /// Each slot holds the DataItem for that element, or null where the filter dropped it. Only
        /// item numbers with at least one kept DataItem are present.
        /// </summary>
        private readonly IDictionary<int, DataItem[]> _itemNo2ElementIndex2DataItem = new ConcurrentDictionary<int, DataItem[]>();

        private IConnection _connection = new Connection();

        #endregion

        public IConnection Connection
        {
            get { return _connection; }
            set
            {
                // An equal connection keeps the file object and the item map. A different one
                // drops both, so the next Connect and ReadHeader work on the new path.
                if (_connection.Equals(value)) return;
                _connection = value;
                _msxrResultFile = null;
                _itemNo2ElementIndex2DataItem.Clear();
            }
        }

        #region Construction

        public MuMsxrBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;
        }

        #endregion

        #region Public Methods

        public void Connect(IDiagnostics diagnostics)
        {
            // The existing file object is reused when present, so a repeated Connect does not
            // reopen a file that is already open.
            if (_msxrResultFile == null)
            {
                _msxrResultFile = new MsxrResultFile(_connection.FilePath.FullFilePath);
            }

            if (!_msxrResultFile.IsOpen())
            {
                _msxrResultFile.OpenFile();
            }
        }

        public void Finish()
        {
            // Only an open file is closed and released. ReadData closes the file itself, so after
            // a full Read this finds it closed and leaves the object set.
            if (_msxrResultFile != null && _msxrResultFile.IsOpen())
            {
                _msxrResultFile.CloseFile();
                _msxrResultFile = null;
                _dataLoaded = false;
            }
        }

        public int NumberOfTimeSteps
        {
            get
            {
                // Zero before Connect and after a Finish that released the file.
                if (_msxrResultFile == null) return 0;

                return _msxrResultFile.NoOfTimeSteps;
            }
        }

        /// <summary>
        /// ReadHeader has to come first. It sets StartTime, which ReadData uses for time stamps,
        /// and it builds the item map that ReadData walks.
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);

            ReadData(diagnostics);

            var error = diagnostics.ErrorCountRecursive;
        }

        public IFilter Filter
        {
            set { _filter = value; }
        }
        public event Action<int> TimeStepReadEvent;

        #endregion

        #region Private Methods

        /// <summary>
        /// Needs the file opened by Connect. A header exception other than the magic-number error
        /// is rethrown; that one is swallowed and building goes on.
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            if (_resultData == null)
            {
                _resultData = new ResultData();
            }

            try
            {
                _msxrResultFile.ReadResultFileHeader(1);
            }
            catch (EpanetResultFileException e)
            {
                if (e.Error != EpanetError.FErrMagicnum)
                {
                    throw;
                }
            }

            HandleResultData();
            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Handle all header information by reading input file if it is available
        /// </summary>
        private void HandleResultData()
        {
            if (!_dataLoaded)
            {
                _dataLoaded = true;
            }

            // Cleared first so a repeated header read does not add the same item numbers twice,
            // which Add would reject.
            _itemNo2ElementIndex2DataItem.Clear();

            EpanetInpFileReader inpReader = null;
            // An .inp file with the same base name supplies the start date, tank ids and
            // coordinates. Without it, every node is a junction with NaN coordinates and reaches
            // have no digitised points.
            string inpfilename = Path.ChangeExtension(_msxrResultFile.FilePath, ".inp");
            if (File.Exists(inpfilename))
            {
                inpReader = new EpanetInpFileReader(inpfilename);
                inpReader.Read();
            }

            _resultData.StartTime = GetStartTime(inpReader, _msxrResultFile);
            // The end time is the last step index times the step length. For example, 25 steps of
            // 3600 s gives 86400 s after the start.
            _resultData.EndTime = _resultData.StartTime.AddSeconds(GetDuration());

            HandleNodeDataItems(inpReader);
            HandleReachDataItems(inpReader);
        }

        /// <summary>
        /// Offsets a reference date by the file's start seconds. The reference is the .inp start
        /// date when available, else the result data's starttime option, else midnight today. For
        /// example, 21600 s on a midnight reference gives 06:00.
        /// </summary>
        private DateTime GetStartTime(EpanetInpFileReader inpReader, MsxrResultFile resFile)
        {
            int startTimeInSeconds = resFile.StartTime;
            
            if (inpReader != null)
            {
                return inpReader.StartDateTime.AddSeconds(startTimeInSeconds);
            }

            var connection = _resultData.Connection;

            DateTime refStart = DateTime.Today;
            if (connection.Options.ContainsKey("starttime"))
                refStart = (DateTime)connection.Options["starttime"];

            return refStart.AddSeconds(startTimeInSeconds);
        }
        
        private void HandleNodeDataItems(object state)
        {
            var inpReader = state as EpanetInpFileReader;
            
            //Add Node with coordinates
            for (var i = 0; i < _msxrResultFile.NodeItems.Count; i++)
            {
                // Nodes are added in the file's node order, so node position j is also the value
                // index used to pair values in ReadItemData.
                string nodeID = _msxrResultFile.NodeItems[i].IDString;
                //NodeType
                bool isTank = inpReader != null && inpReader.TankIds.Contains(nodeID);
                //Coordinate
                ICoordinate coordinate = inpReader?.GetNodeCoordinate(nodeID);

                var node = new EpanetNode
                {
                    Id = nodeID,
                    Type = isTank ? NodeType.Tank : NodeType.Junction,
                    XCoordinate = coordinate?.X ?? double.NaN,
                    YCoordinate = coordinate?.Y ?? double.NaN
                };

                _resultData.Nodes.Add(node);
            }

            //Add Data Item
            for (var itemNo = 1; itemNo <= _msxrResultFile.ItemNo; itemNo++)
            {
                var itemType = GetItemType(itemNo);
                string species = GetItemSpecies(itemNo);

                if (itemType != MsxrResultFile.MsxrItemType.Undefined &&
                    GetItemTypeGroup(itemType) == ItemTypeGroup.NodeItem)
                {
                    bool atLeastOneAdded = false;
                    // One slot per node. Slots of filtered-out nodes stay null, so ReadItemData
                    // skips their values.
                    var dctItemNo2element = new DataItem[_msxrResultFile.NoOfNodes];

                    for (var j = 0; j < _resultData.Nodes.Count; j++)
                    {
                        if (_resultData.Nodes[j] is IEpanetNode epaNode)
                        {
                            DataItem item = MsxrItemToDataItem(itemType, j, species);
                            dctItemNo2element[j] = null;
                            if (_filter == null || _filter.Include(item))
                            {
                                dctItemNo2element[j] = item;
                                _resultData.Nodes[j].DataItems.Add(item);
                                atLeastOneAdded = true;
                            }
                        }
                    }
                    // Items with no kept node are not registered, so ReadData never reads their
                    // data.
                    if (atLeastOneAdded)
                    {
                        _itemNo2ElementIndex2DataItem.Add(itemNo, dctItemNo2element);
                    }
                }
            }
        }

        private void HandleReachDataItems(object state)
        {
            var inpReader = state as EpanetInpFileReader;

            //Add Reach with coordinates
            for (var i = 0; i < _msxrResultFile.LinkItems.Count; i++)
            {
                // Every link becomes a Pipe reach, in file order. DigiPoints is null when there is
                // no .inp file.
                string linkID = _msxrResultFile.LinkItems[i].IDString;

                var reach = new Res1DTypedReach(TypeCode.Pipe)
                {
                    Id = linkID,
                    Name = linkID,
                    DigiPoints = inpReader?.GetLinkCoordinateSequence(linkID)
                };

                _resultData.Reaches.Add(reach);
            }

            for (var itemNo = 1; itemNo <= _msxrResultFile.ItemNo; itemNo++)
            {
                var itemType = GetItemType(itemNo);
                string species = GetItemSpecies(itemNo);

                if (itemType != MsxrResultFile.MsxrItemType.Undefined &&
                    GetItemTypeGroup(itemType) == ItemTypeGroup.ReachItem)
                {
                    bool atLeastOneAdded = false;
                    // Indexed by reach position j, which ReadItemData pairs with the value index
                    // of each time-step record.
                    var dctItemNo2element = new DataItem[_resultData.Reaches.Count];
                    for (var j = 0; j < _resultData.Reaches.Count; j++)
                    {
                        if (_resultData.Reaches[j] is Res1DTypedReach reach)
                        {
                            DataItem item = MsxrItemToDataItem(itemType, j, species);
                            dctItemNo2element[j] = null;
                            if (_filter == null || _filter.Include(item))
                            {
                                dctItemNo2element[j] = item;
                                _resultData.Reaches[j].DataItems.Add(item);
                                atLeastOneAdded = true;
                            }
                        }
                    }
                    if (atLeastOneAdded)
                    {
                        _itemNo2ElementIndex2DataItem.Add(itemNo, dctItemNo2element);
                    }
                }
            }
        }

        /// <summary>
        /// Item numbers absent from the file's type table give Undefined, which both handlers skip.
        /// </summary>
        private MsxrResultFile.MsxrItemType GetItemType(int itemNo)
        {
            return !_msxrResultFile.ResultItemNoType.ContainsKey(itemNo)
                ? MsxrResultFile.MsxrItemType.Undefined
                : _msxrResultFile.ResultItemNoType[itemNo];
        }

        /// <summary>
        /// Gives an empty species when the table has none for the item; the quantity name then ends
        /// in "of ".
        /// </summary>
        private string GetItemSpecies(int itemNo)
        {
            return !_msxrResultFile.ResultItemNoSpecies.ContainsKey(itemNo)
                ? string.Empty
                : _msxrResultFile.ResultItemNoSpecies[itemNo];
        }

        private int GetDuration()
        {
            if (_msxrResultFile != null)
            {
                // Uses the last step index times the step length, not a stored duration as the Resx
                // reader does.
                return Math.Max(0, _msxrResultFile.NoOfTimeSteps - 1) * _msxrResultFile.TimeStep;
            }
            return 0;
        }
        
        /// <summary>
        /// Only the two water-quality types map to a group. Any other type is Undefined and gets no
        /// data items.
        /// </summary>
        private ItemTypeGroup GetItemTypeGroup(MsxrResultFile.MsxrItemType it)
        {
            switch (it)
            {
                case MsxrResultFile.MsxrItemType.NodeWaterQuality:
                    return ItemTypeGroup.NodeItem;

                case MsxrResultFile.MsxrItemType.LinkWaterQuality:
                    return ItemTypeGroup.ReachItem;

                default:
                    return ItemTypeGroup.Undefined;
            }
        }

        /// <summary>
        /// Gives an empty unit when the species has none listed, so the long name ends in empty
        /// brackets.
        /// </summary>
        private string GetSpeciesUnit(string species)
        {
            return !_msxrResultFile.ResultSpeciesUnits.ContainsKey(species)
                ? string.Empty
                : _msxrResultFile.ResultSpeciesUnits[species];
        }

        /// <summary>
        /// NumberWithinGroup is the element's position among nodes or among reaches. The default
        /// branch throws, but both callers pass only the two water-quality types.
        /// </summary>
        private DataItem MsxrItemToDataItem(MsxrResultFile.MsxrItemType itemType, int indexInGroup, string species)
        {
            var item = new DataItem(false) { NumberWithinGroup = indexInGroup };

            //Quantity
            string spcUnit = GetSpeciesUnit(species);
            switch (itemType)
            {
                case MsxrResultFile.MsxrItemType.NodeWaterQuality:
                    string shortNameWq = $@"Water quality of {species}";
                    string longNameWq = $@"Water quality of {species} [{spcUnit}]";
                    item.Quantity = new Quantity(shortNameWq, longNameWq, eumItem.eumIItemUndefined, eumUnit.eumUUnitUndefined);
                    item.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    
                    break;
                case MsxrResultFile.MsxrItemType.LinkWaterQuality:
                    string wqShortName = $@"Water quality of {species}";
                    string wqLongName = $@"Water quality of {species} [{spcUnit}]";
                    item.Quantity = new Quantity(wqShortName, wqLongName, eumItem.eumIItemUndefined, eumUnit.eumUUnitUndefined);
                    item.ItemTypeGroup = ItemTypeGroup.ReachItem;

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return item;
        }

        #region  Thread

        /// <summary>
        /// Reads one item through its own MsxrResultFile, so the shared header file can stay
        /// closed. The step count comes from the header object and the values come from the new
        /// one. The value at index i goes to the DataItem in slot i and is skipped where that slot
        /// is null.
        /// </summary>
        private void ReadItemData(object state)
        {
            var pair = (KeyValuePair<int, DataItem[]>)state;

            // Open a new result file
            var resultFile = new MsxrResultFile(_connection.FilePath.FullFilePath);

            try
            {
                resultFile.OpenFile();
                try
                {
                    resultFile.ReadResultFileHeader(1);
                }
                catch (EpanetResultFileException e)
                {
                    if (e.Error != EpanetError.FErrMagicnum)
                    {
                        throw;
                    }
                }

                for (var timestep = 0; timestep < _msxrResultFile.NoOfTimeSteps; timestep++)
                {
                    if (!_timeStepFiltered.Contains(timestep)) continue;

                    var timeData = resultFile.ReadItemTimestepData(pair.Key, timestep);
                    
                    for (var i = 0; i < timeData.Length; i++)
                    {
                        // Values are appended in time step order, one per accepted step.
                        pair.Value[i]?.TimeData.Add(timeData[i]);
                    }
                }
            }
            finally
            {
                // Close the opened result file
                if (resultFile.IsOpen())
                {
                    resultFile.CloseFile();
                }
            }
        }

        #endregion

        #region Read Data

        /// <summary>
        /// Returns without reading when Connect was not called or the file is already closed, for
        /// example by an earlier ReadData.
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            if (_msxrResultFile == null || !_msxrResultFile.IsOpen())
            {
                return;
            }

            //Close current open result binary file
            _msxrResultFile.CloseFile();

            // Both collections are rebuilt on each call so they stay in step. A time stamp is the
            // start plus step index times step length; for example, step 3 at 900 s is the start
            // plus 2700 s.
            _timeStepFiltered.Clear();
            _resultData.TimesList.Clear();
            for (var timeStep = 0; timeStep < _msxrResultFile.NoOfTimeSteps; timeStep++)
            {
                int elapsedTime = _msxrResultFile.TimeStep * timeStep;
                DateTime timeStamp = _resultData.StartTime.AddSeconds(elapsedTime);
                // if no filter is given then accept the time step
                if (_filter == null || _filter.Include(timeStamp, timeStep))
                {
                    _resultData.TimesList.Add(timeStamp);
                    _timeStepFiltered.Add(timeStep);
                }
            }

            // Items are read one after another, each reopening the file.
            foreach (var pair in _itemNo2ElementIndex2DataItem)
            {
                ReadItemData(pair);
            }
        }
        #endregion

        #endregion
    }
}
