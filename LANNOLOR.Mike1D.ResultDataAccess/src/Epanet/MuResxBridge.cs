/*
 * Reads an EPANET result file (through ResxResultFile) into IResultData: tanks with volume series,
 * junctions with demand series, and pump reaches with efficiency, cost and energy series. Connect
 * opens the file. ReadHeader first settles any unit conversion, then builds nodes, pumps and one
 * DataItem per valid element and item type, recording for each item number an array of the kept
 * DataItems. ReadData stamps the accepted time steps and reads each item through a fresh file
 * object. While doing so it converts demand and volume values when the connection asks for a
 * different flow unit system. HandleUnitSystem must run before the items are built, because their
 * quantities carry the target units.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.Generic;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// MuResxBridge.
    /// </summary>
    public class MuResxBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        #region Public Properties
        /// <summary>
        /// Flow unit option from the file header. It is captured only while _dataLoaded is false,
        /// and Finish resets that flag.
        /// </summary>
        public int FlowUnitOption { get; private set; }

        public int PressureUnitOption { get; private set; }

        public int VolumeUnitsOption { get; private set; }

        public string SourceTracingNode { get; private set; }
        #endregion
        #region Private Fields
        private ResxResultFile _pddResultFile;
        private IResultData _resultData;
        private IFilter _filter;
        private bool _dataLoaded;

        private readonly HashSet<int> _timeStepFiltered = new HashSet<int>();

        private readonly IDictionary<int, DataItem[]> _itemNo2ElementIndex2DataItem =
            new ConcurrentDictionary<int, DataItem[]>();

        private IConnection _connection = new Connection();

        /// <summary>
        /// Converters from the file's units to the target units. Each is null when the two units
        /// are equal, and both are used only while _unitConvert is true.
        /// </summary>
        private UnitConverter _nodeDemandCnvter;
        private UnitConverter _volumnCnvter;
        /// <summary>
        /// True when a target flow unit system is given and differs from the file's. It decides
        /// both the units set on built quantities and whether values are converted.
        /// </summary>
        private bool _unitConvert;

        /// <summary>
        /// -1 means no target. Any other value is a flow unit option code of the kind FlowUnit
        /// switches on.
        /// </summary>
        private int _targetFlowUnitSystem = -1;

        #endregion
        public IConnection Connection
        {
            get { return _connection; }
            set
            {
                // An equal connection keeps the file object and the item map. A different one
                // drops both, so Connect and ReadHeader start over on the new path.
                if (_connection.Equals(value)) return;
                _connection = value;
                // Clear result file if different hydraulic result file is read
                _pddResultFile = null;
                _itemNo2ElementIndex2DataItem.Clear();
            }
        }

        public IFilter Filter
        {
            set { _filter = value; }
        }

        public IResultData ResultData
        {
            get { return _resultData; }
        }

        #region Construction

        public MuResxBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;
        }

        #endregion

        #region Public Methods

        public void Connect(IDiagnostics diagnostics)
        {
            if (_pddResultFile == null)
            {
                _pddResultFile = new ResxResultFile(_connection.FilePath.FullFilePath);
            }

            if (!_pddResultFile.IsOpen())
            {
                _pddResultFile.OpenFile();
            }
        }

        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);

            ReadData(diagnostics);

            var error = diagnostics.ErrorCountRecursive;
        }

        public int NumberOfTimeSteps
        {
            get
            {
                if (_pddResultFile == null) return 0;

                return _pddResultFile.NoOfTimeSteps;
            }
        }

        /// <summary>
        /// Needs an open file from Connect, and tolerates only the magic-number header exception.
        /// HandleUnitSystem runs before HandleResultData because the data items take their units
        /// from FlowUnit(false) and VolumeUnit(false).
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            if (_resultData == null)
            {
                _resultData = new ResultData();
            }

            try
            {
                _pddResultFile.ReadResultFileHeader(1);
            }
            catch (EpanetResultFileException e)
            {
                if (e.Error != EpanetError.FErrMagicnum)
                {
                    throw;
                }
            }

            HandleUnitSystem();
            HandleResultData();
            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Does nothing unless the file is open, so it needs Connect first and ReadHeader to have
        /// built the item map.
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            if (_pddResultFile == null || !_pddResultFile.IsOpen())
            {
                return;
            }

            //Close current open result binary file
            _pddResultFile.CloseFile();

            _timeStepFiltered.Clear();
            _resultData.TimesList.Clear();
            for (var timeStep = 0; timeStep < _pddResultFile.NoOfTimeSteps; timeStep++)
            {
                // Time stamps are clamped to Duration. With Duration 86000 s and 3600 s steps,
                // step 24 would fall at 86400 s and is stamped at 86000 s instead.
                int elapsedTime = Math.Min(_pddResultFile.Duration, _pddResultFile.TimeStep * timeStep);
                DateTime timeStamp = _resultData.StartTime.AddSeconds(elapsedTime);
                // if no filter is given then accept the time step
                if (_filter == null || _filter.Include(timeStamp, timeStep))
                {
                    _resultData.TimesList.Add(timeStamp);
                    _timeStepFiltered.Add(timeStep);
                }
            }

            // Each registered item is read in turn through its own file object.
            foreach (var pair in _itemNo2ElementIndex2DataItem)
            {
                ReadItemData(pair);
            }
        }

        public void Finish()
        {
            // Only an open file is closed and released. After a full Read, ReadData has already
            // closed the file, so this leaves the object in place.
            if (_pddResultFile != null && _pddResultFile.IsOpen())
            {
                _pddResultFile.CloseFile();
                _pddResultFile = null;
                _dataLoaded = false;
            }
        }
        public event Action<int> TimeStepReadEvent;

        #endregion

        #region Private Methods

        /// <summary>
        /// Conversion is considered only when the result data uses the Default unit system;
        /// otherwise values stay in file units. For example, with file option 1 and target 5,
        /// FlowUnit gives gallons per minute and FlowUnit(false) litres per second. VolumeUnit
        /// gives ft3 against m3, so both converters are created.
        /// </summary>
        internal void HandleUnitSystem()
        {
            _unitConvert = false;
            if (_resultData.Parameters.UnitSystem != UnitSystem.Default)
            {
                return;
            }
            // Without the TargetUnitSystem option, _unitConvert stays false, so any converters
            // left from an earlier read are ignored.
            if (_resultData.Connection.Options.ContainsKey("TargetUnitSystem"))
            {
                _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];
                if (_targetFlowUnitSystem != -1
                    && _targetFlowUnitSystem != _pddResultFile.FlowUnitsOption)
                {
                    _unitConvert = true;
                }
                _nodeDemandCnvter = null;
                _volumnCnvter = null;
                
                // This comparison must follow the setting of _unitConvert, because FlowUnit(false)
                // returns the target unit only while that flag is true.
                if (FlowUnit() != FlowUnit(false))
                {
                    _nodeDemandCnvter = new UnitConverter((int)FlowUnit(), (int)FlowUnit(false));
                }
                if (VolumeUnit() != VolumeUnit(false))
                {
                    _volumnCnvter = new UnitConverter((int)VolumeUnit(), (int)VolumeUnit(false));
                }
            }
        }

        /// <summary>
        /// Handle all header information by reading input file if it is available
        /// </summary>
        private void HandleResultData()
        {
            if (!_dataLoaded)
            {
                FlowUnitOption = _pddResultFile.FlowUnitsOption;
                VolumeUnitsOption = _pddResultFile.VolumeUnitsOption;
                
                _dataLoaded = true;
            }

            // Cleared so a repeated header read does not add the same item numbers twice, which
            // Add would reject.
            _itemNo2ElementIndex2DataItem.Clear();

            EpanetInpFileReader inpReader = null;
            // An .inp file with the same base name supplies the start date and coordinates.
            // Without it, nodes get NaN coordinates and pumps get no digitised points.
            string inpfilename = Path.ChangeExtension(_pddResultFile.FilePath, ".inp");
            if (File.Exists(inpfilename))
            {
                inpReader = new EpanetInpFileReader(inpfilename);
                inpReader.Read();
            }

            _resultData.StartTime = GetStartTime(inpReader, _pddResultFile);
            // End time is the start plus the file's stored Duration.
            _resultData.EndTime = _resultData.StartTime.AddSeconds(_pddResultFile.Duration);

            HandleNodeDataItems(inpReader);
            HandleReachDataItems(inpReader);
        }

        /// <summary>
        /// Tanks take the volume items and all other nodes take the demand items. This also keeps
        /// the counter u in HandleNodeDataItems within the tank count or the junction count.
        /// </summary>
        private bool IsValidNodeOfItemType(IEpanetNode node, ResxResultFile.ResxItemType itemType)
        {
            if (node.Type == NodeType.Tank)
            {
                return itemType == ResxResultFile.ResxItemType.VolumePercentage || itemType == ResxResultFile.ResxItemType.Volume;
            }
            else
            {
                return itemType == ResxResultFile.ResxItemType.DemandPDDDelivered || itemType == ResxResultFile.ResxItemType.DemandPDDRequest;
            }
        }

        /// <summary>
        /// Only pump reaches take pump items; any other reach gets no DataItem for them.
        /// </summary>
        private bool IsValidReachOfItemType(Res1DTypedReach reach, ResxResultFile.ResxItemType itemType)
        {
            return reach.TypeCode == TypeCode.Pump &&
                   (itemType == ResxResultFile.ResxItemType.PumpCost || itemType == ResxResultFile.ResxItemType.PumpEfficiency || itemType == ResxResultFile.ResxItemType.PumpEnergyExpended);
        }

        private void HandleNodeDataItems(object state)
        {
            var inpReader = state as EpanetInpFileReader;

            //Add Tank with coordinates
            for (var i = 0; i < _pddResultFile.TankItems.Count; i++)
            {
                string tankID = _pddResultFile.TankItems[i].IDString;
                IRes1DNode node = CreateNodeDataset(tankID, NodeType.Tank, inpReader);
                _resultData.Nodes.Add(node);
            }

            //Add Node with coordinates
            for (var i = 0; i < _pddResultFile.NodeItems.Count; i++)
            {
                string nodeID = _pddResultFile.NodeItems[i].IDString;
                IRes1DNode node = CreateNodeDataset(nodeID, NodeType.Junction, inpReader);
                _resultData.Nodes.Add(node);
            }

            //Add Data Item
            for (var itemNo = 1; itemNo <= _pddResultFile.ItemNo; itemNo++)
            {
                ResxResultFile.ResxItemType itemType = GetItemType(itemNo);

                bool isTank;

                if (itemType != ResxResultFile.ResxItemType.Undefined &&
                    GetItemTypeGroup(itemType, out isTank) == ItemTypeGroup.NodeItem)
                {
                    bool atLeastOneAdded = false;
                    // Sized by the tank or junction count because u counts only the nodes valid
                    // for this item type, and u is the index ReadItemData pairs with file values.
                    // With 2 tanks and 3 junctions, the junction at node position 3 fills slot 1
                    // of a demand array, while its NumberWithinGroup is 3.
                    var dctItemNo2element = new DataItem[isTank ? _pddResultFile.NoOfTanks : _pddResultFile.NoOfNodes];
                    for (int j = 0, u = 0; j < _resultData.Nodes.Count; j++)
                    {
                        if (_resultData.Nodes[j] is IEpanetNode epaNode)
                        {
                            if (IsValidNodeOfItemType(epaNode, itemType))
                            {
                                DataItem item = ResxItemToDataItem(itemType, j);
                                dctItemNo2element[u] = null;
                                if (_filter == null || _filter.Include(item))
                                {
                                    dctItemNo2element[u] = item;
                                    _resultData.Nodes[j].DataItems.Add(item);
                                    atLeastOneAdded = true;
                                }
                                // u advances for every valid node, kept or filtered, so each slot
                                // stays aligned with the file's value order.
                                u++;
                            }
                        }
                    }
                    if (atLeastOneAdded)
                    {
                        // Only items with at least one kept node are registered. Each item number
                        // falls in at most one group, so Add sees it once.
                        _itemNo2ElementIndex2DataItem.Add(itemNo, dctItemNo2element); 
                    }
                }
            }
        }

        private void HandleReachDataItems(object state)
        {
            var inpReader = state as EpanetInpFileReader;
            
            //Add pump with coordinates
            for (var i = 0; i < _pddResultFile.PumpItems.Count; i++)
            {
                string pumpID = _pddResultFile.PumpItems[i].IDString;
                Res1DTypedReach reach = CreateReachDataset(pumpID, TypeCode.Pump, inpReader);
                _resultData.Reaches.Add(reach);
            }

            for (var itemNo = 1; itemNo <= _pddResultFile.ItemNo; itemNo++)
            {
                ResxResultFile.ResxItemType itemType = GetItemType(itemNo);

                bool isTank;

                if (itemType != ResxResultFile.ResxItemType.Undefined &&
                    GetItemTypeGroup(itemType, out isTank) == ItemTypeGroup.ReachItem)
                {
                    bool atLeastOneAdded = false;
                    // Indexed by reach position j, which is also the value index paired in
                    // ReadItemData.
                    var dctItemNo2element = new DataItem[_resultData.Reaches.Count];
                    for (var j = 0; j < _resultData.Reaches.Count; j++)
                    {
                        if (_resultData.Reaches[j] is Res1DTypedReach reach)
                        {
                            if (IsValidReachOfItemType(reach, itemType))
                            {
                                DataItem item = ResxItemToDataItem(itemType, j);
                                dctItemNo2element[j] = null;
                                if (_filter == null || _filter.Include(item))
                                {
                                    dctItemNo2element[j] = item;
                                    _resultData.Reaches[j].DataItems.Add(item);
                                    atLeastOneAdded = true;
                                }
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

        #region  Thread

        /// <summary>
        /// Reads one item's values for the accepted time steps through a new ResxResultFile. It
        /// converts demand and volume values and appends one value per step to each non-null
        /// DataItem in the matching slot.
        /// </summary>
        private void ReadItemData(object state)
        {
            var pair = (KeyValuePair<int, DataItem[]>)state;

            // Open a new result file
            var resultFile = new ResxResultFile(_connection.FilePath.FullFilePath);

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

                for (var timestep = 0; timestep < _pddResultFile.NoOfTimeSteps; timestep++)
                {
                    if (!_timeStepFiltered.Contains(timestep)) continue;

                    var timeData = resultFile.ReadItemTimestepData(pair.Key, timestep);
                    // Item group
                    ItemTypeGroup itemGroup = GetItemTypeGroup(GetItemType(pair.Key), out var isTank);
                    if (itemGroup == ItemTypeGroup.NodeItem)
                    {
                        for (var i = 0; i < timeData.Length; i++)
                        {
                            if (pair.Value[i] == null)
                                continue;
                            pair.Value[i].TimeData.Add(DoUnitConversion(timeData[i], pair.Value[i].Quantity));
                        }
                    }
                    else if (itemGroup == ItemTypeGroup.ReachItem)
                    {
                        for (var i = 0; i < timeData.Length; i++)
                        {
                            if (pair.Value[i] == null)
                                continue;
                            float d = DoUnitConversion(timeData[i], pair.Value[i].Quantity);
                            // Efficiency is scaled by 100 to fit the percent unit set in
                            // ResxItemToDataItem, so 0.75 becomes 75.
                            if (pair.Value[i].Quantity.Id == "Pump efficiency")
                                d *= 100;
                            pair.Value[i].TimeData.Add(d);
                        }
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

        /// <summary>
        /// Only demand and fluid-volume quantities are converted, and only when the matching
        /// converter exists. Percentages, costs and energy pass through unchanged.
        /// </summary>
        private float DoUnitConversion(float f, IQuantity q)
        {
            if (_unitConvert)
            {
                switch (q.EumQuantity.Item)
                {
                    case eumItem.eumIDemand:
                        if (_nodeDemandCnvter != null)
                        {
                            return Convert.ToSingle(_nodeDemandCnvter.Convert(f));
                        }
                        break;
                    case eumItem.eumIFluidVolume:
                        if (_volumnCnvter != null)
                        {
                            return Convert.ToSingle(_volumnCnvter.Convert(f));
                        }
                        break;
                }
            }
            return f;
        }

        /// <summary>
        /// Item numbers absent from the file's type table give Undefined, which leads to no data
        /// items and no values.
        /// </summary>
        private ResxResultFile.ResxItemType GetItemType(int itemNo)
        {
            return !_pddResultFile.ResultItemNoType.ContainsKey(itemNo)
                ? ResxResultFile.ResxItemType.Undefined
                : _pddResultFile.ResultItemNoType[itemNo];
        }

        /// <summary>
        /// isTank is true only for the two volume types, whose values are stored per tank rather
        /// than per junction.
        /// </summary>
        private ItemTypeGroup GetItemTypeGroup(ResxResultFile.ResxItemType it, out bool isTank)
        {
            isTank = false;
            switch (it)
            {
                case ResxResultFile.ResxItemType.DemandPDDRequest:
                case ResxResultFile.ResxItemType.DemandPDDDelivered:
                    return ItemTypeGroup.NodeItem;
               
                case ResxResultFile.ResxItemType.Volume:
                case ResxResultFile.ResxItemType.VolumePercentage:
                    isTank = true;
                    return ItemTypeGroup.NodeItem;

                case ResxResultFile.ResxItemType.PumpEfficiency:
                case ResxResultFile.ResxItemType.PumpCost:
                case ResxResultFile.ResxItemType.PumpEnergyExpended:
                    return ItemTypeGroup.ReachItem;

                default:
                    return ItemTypeGroup.Undefined;
            }
        }

        private IRes1DNode CreateNodeDataset(string nodeID, NodeType nodeType, EpanetInpFileReader inpReader)
        {
            //Coordinate
            ICoordinate coordinate = inpReader?.GetNodeCoordinate(nodeID);

            // Coordinates are NaN when there is no .inp reader or it returns no coordinate for the
            // id.
            var node = new EpanetNode
            {
                Id = nodeID,
                Type = nodeType,
                XCoordinate = coordinate?.X ?? double.NaN,
                YCoordinate = coordinate?.Y ?? double.NaN
            };

            return node;
        }

        private Res1DTypedReach CreateReachDataset(string linkID, TypeCode typeCode, EpanetInpFileReader inpReader)
        {
            var reach = new Res1DTypedReach(typeCode)
            {
                //Coordinate
                DigiPoints = inpReader?.GetLinkCoordinateSequence(linkID)
            };
            // Both the id and the name are the link id.
            reach.Name = reach.Id = linkID;

            return reach;
        }

        /// <summary>
        /// Demand and volume quantities take the target units through FlowUnit(false) and
        /// VolumeUnit(false), which is why ReadItemData converts their values. The default branch
        /// throws, but callers pass only types that GetItemTypeGroup places in a group.
        /// </summary>
        private DataItem ResxItemToDataItem(ResxResultFile.ResxItemType itemType, int indexInGroup)
        {
            var item = new DataItem(false) { NumberWithinGroup = indexInGroup };

            switch (itemType)
            {
                case ResxResultFile.ResxItemType.DemandPDDRequest:
                    item.Quantity = new Quantity("PDD Demand Request", "PDD Demand Request", eumItem.eumIDemand, FlowUnit(false));
                    item.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case ResxResultFile.ResxItemType.DemandPDDDelivered:
                    item.Quantity = new Quantity("PDD Demand Delivered", "PDD Demand Delivered", eumItem.eumIDemand, FlowUnit(false));
                    item.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case ResxResultFile.ResxItemType.Volume:
                    item.Quantity = new Quantity("Volume", "Volume", eumItem.eumIFluidVolume, VolumeUnit(false));
                    item.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case ResxResultFile.ResxItemType.VolumePercentage:
                    item.Quantity = new Quantity("Volume Percentage", "Volume Percentage", eumItem.eumIConcentration, eumUnit.eumUPerCent);
                    item.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case ResxResultFile.ResxItemType.PumpEfficiency:
                    item.Quantity = new Quantity("Pump efficiency", "Pump efficiency", eumItem.eumIEfficiency, eumUnit.eumUPerCent);
                    break;
                case ResxResultFile.ResxItemType.PumpCost:
                    item.Quantity = new Quantity("Pump energy costs", "Pump energy costs", eumItem.eumIExpenses, eumUnit.eumUUSDollar);
                    break;
                case ResxResultFile.ResxItemType.PumpEnergyExpended:
                    item.Quantity = new Quantity("Pump energy", "Pump energy", eumItem.eumIEffectCalculated, eumUnit.eumUkwatt);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return item;
        }

        private DateTime GetStartTime(EpanetInpFileReader inpReader, ResxResultFile resFile)
        {
            int startTimeInSeconds = resFile.StartTime;
            // For example, a StartTime of 90000 s with a Duration of 86400 s is treated as 0.
            if (resFile.StartTime > resFile.Duration)
            {
                //No use StartTime in ".den" file.
                //According to the description in reqx file format;
                //in the past EPANET has had a bug where it doesn't write the starttime correctly to ".res" when restarting
                //from filing ".hpf" file.
                startTimeInSeconds = 0;
            }

            // The offset is added to the .inp start date when available, else to the starttime
            // option, else to midnight today.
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

        /// <summary>
        /// The file's FlowUnitsOption picks the unit when original is true or no conversion is
        /// active; otherwise the target option does. Codes 0 to 4 give ft3-, gallon- or
        /// acre-foot-based units, 5 to 9 give litre- or m3-based ones, and any other code is
        /// undefined.
        /// </summary>
        private eumUnit FlowUnit(bool original = true)
        {
            switch (_unitConvert && !original ? _targetFlowUnitSystem : _pddResultFile.FlowUnitsOption)
            {
                case 0:
                    return eumUnit.eumUft3PerSec;
                case 1:
                    return eumUnit.eumUGalPerMin;
                case 2:
                    return eumUnit.eumUMgalPerDay;
                case 3:
                    return eumUnit.eumUMgalUKPerDay;
                case 4:
                    return eumUnit.eumUacftPerDay;

                case 5:
                    return eumUnit.eumUliterPerSec;
                case 6:
                    return eumUnit.eumUliterPerMin;
                case 7:
                    return eumUnit.eumUMlPerDay;
                case 8:
                    return eumUnit.eumUm3PerHour;

                case 9:
                    return eumUnit.eumUm3PerDay;

                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Uses the same option code as FlowUnit: codes 0 to 4 pair with ft3 and 5 to 9 with m3. A
        /// target in the other range therefore changes the volume unit too.
        /// </summary>
        private eumUnit VolumeUnit(bool original = true)
        {
            switch (_unitConvert && !original ? _targetFlowUnitSystem : _pddResultFile.FlowUnitsOption)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    return eumUnit.eumUft3;

                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return eumUnit.eumUm3;

                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        #endregion
    }
}
