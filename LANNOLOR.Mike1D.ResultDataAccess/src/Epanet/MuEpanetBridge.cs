/*
 * Reads an EPANET binary result file into an IResultData: each node and link becomes a dataset,
 * each node or link result item becomes one DataItem per element, and each DataItem then gets one
 * value per kept time step. Connect creates and opens the result file, ReadHeader reads its
 * header, sets up unit conversion and builds the datasets (with coordinates and turbines from a
 * matching .inp file when one exists), and ReadData builds the filtered time list and fills
 * values. ReadHeader and ReadData share _itemNo2ElementIndex2DataItem and the time-step set, so
 * ReadHeader must run before ReadData. ReadHeader uses the open file, so Connect must run first.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    #region Using Directives

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using LANNOLOR.Mike1D.Generic;
    using LANNOLOR.Generic.MikeZero.eumUtil;
    using LANNOLOR.Generic.MikeZero;
    using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

    #endregion

    public class MuEpanetBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        #region Private Fields

        /// <summary>
        /// Created lazily by Connect and dropped when a different Connection is set. Its header
        /// supplies the counts, element lists and unit options used everywhere else.
        /// </summary>
        private EpanetResultFile _epanetResultFile;
        /// <summary>
        /// A null filter includes every data item and every time step.
        /// </summary>
        private IFilter _filter;
        private IResultData _resultData;
        /// <summary>
        /// Key is the item number as stored in the file, starting at 1. The value is indexed by
        /// node or reach index and holds null where the filter excluded that element. An item gets
        /// an entry only when at least one element was included.
        /// </summary>
        private readonly IDictionary<int, DataItem[]> _itemNo2ElementIndex2DataItem = new ConcurrentDictionary<int, DataItem[]>();
        /// <summary>
        /// Indexes of the time steps the filter kept. Filled by ReadData and checked by
        /// ReadItemData.
        /// </summary>
        private readonly HashSet<int> _timeStepFiltered = new HashSet<int>();

        /// <summary>
        /// Each converter maps a file unit to a target unit. It stays null when the two units are
        /// equal, and DoUnitConversion then passes values through.
        /// </summary>
        private UnitConverter _nodeDemandCnvter;
        private UnitConverter _nodeHeadCnvter;
        private UnitConverter _nodePressureCnvter;
        private UnitConverter _linkVelocityCnvter;
        /// <summary>
        /// True only when a target flow unit system is given and differs from the file's flow
        /// option.
        /// </summary>
        private bool _unitConvert;
        /// <summary>
        /// -1 means no target unit system was requested.
        /// </summary>
        private int _targetFlowUnitSystem = -1;
        private int _targetPressureUnitSystem = -1;
        #endregion

        #region Constructors

        public MuEpanetBridge(IResultData result)
        {
            this._resultData = result;
            this._resultData.IgnoreCase = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Starts as an empty Connection, so the Equals check in the setter has an object to call
        /// on the first assignment.
        /// </summary>
        private IConnection _connection = new Connection();
        public IConnection Connection
        {
            get
            {
                return this._connection;
            }
            set
            {
                // An equal connection keeps the open file and the built item map. A different one
                // discards both, so the next Connect opens the new path.
                if (_connection.Equals(value))
                {
                    return;
                }
                _connection = value;
                _epanetResultFile = null;
                _itemNo2ElementIndex2DataItem.Clear();
            }
        }

        public IFilter Filter
        {
            set { this._filter = value; }
        }

        public IResultData ResultData
        {
            get { return this._resultData; }
        }

        #endregion

        /// <summary>
        /// Both internal properties dereference the result file, so they are valid only after
        /// Connect.
        /// </summary>
        internal string ResultFileWarningInfo
        {
            get
            {
                return _epanetResultFile.ResultFileWarning;
            }
        }

        internal float PeakDemandCost
        {
            get { return _epanetResultFile.PeakDemandCost; }
        }

        /// <summary>
        /// Reuses an existing file object and reopens it when closed, which matters because
        /// ReadData closes it.
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            if (_epanetResultFile == null)
                _epanetResultFile = new EpanetResultFile(_connection.FilePath.FullFilePath);

            if (!_epanetResultFile.IsOpen())
                _epanetResultFile.OpenFile();
        }

        /// <summary>
        /// ReadData returns without reading when the file is not open, so Connect must come first.
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);

            ReadData(diagnostics);
        }

        public void ReadHeader(IDiagnostics diagnostics)
        {
            if (_resultData == null)
                _resultData = new ResultData();

            // Reads the full header here; ReadItemData passes 0 on its own file instances.
            EpanetError error = _epanetResultFile.ReadResultFileHeader(1);
            // On a magic-number error the unit setup and datasets are still built, then the
            // exception is thrown, so the result data is populated but GenerateDerivedProperties
            // is skipped.
            if (error == EpanetError.FErrNone || error == EpanetError.FErrMagicnum)
            {
                HandleUnitSystem();

                HandleResultDataSet();

                if (error == EpanetError.FErrMagicnum)
                    throw new EpanetResultFileException(error, EpanetErrorC.EpanetErrorToString(error));
            }
            else
            {
                throw new EpanetResultFileException(error, EpanetErrorC.EpanetErrorToString(error));
            }

            // Reached only when the header read reported no error.
            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Sets up conversion only when the result data asks for the default unit system and the
        /// connection carries a TargetUnitSystem option. Otherwise _unitConvert stays false and
        /// DoUnitConversion ignores any converters left from before.
        /// </summary>
        internal void HandleUnitSystem()
        {
            _unitConvert = false;
            if (_resultData.Parameters.UnitSystem == UnitSystem.Default && _resultData.Connection.Options.ContainsKey("TargetUnitSystem"))
            {
                // The option value is unboxed to int, so it must be stored as a boxed int or the
                // cast throws.
                _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];

                // When the target is -1 or equals the file's flow option, _unitConvert stays
                // false. The unit comparisons below then find equal units and leave every
                // converter null.
                if (_targetFlowUnitSystem != -1 && _targetFlowUnitSystem != _epanetResultFile.FlowUnitsOption)
                {
                    // the pressure unit follows the unit system of the target flow unit
                    switch (_targetFlowUnitSystem)
                    {
                        //Imperial
                        case 0:
                        // Flow codes 0 to 4 are the imperial units in FlowUnit, so pressure goes
                        // to psi.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            _targetPressureUnitSystem = (int)PressureUnits.PSI;
                            break;
                        //SI
                        case 5:
                        // Flow codes 5 to 9 are the SI units, so pressure goes to metres of water.
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                            _targetPressureUnitSystem = (int)PressureUnits.KM;
                            break;
                        // Codes 10 and 12 are remapped to flow code 5, litres per second. For
                        // example, a file with flow code 5 and target 10 sets _unitConvert, yet
                        // the flow and head converters stay null because their units match, and
                        // only pressure may get a converter.
                        case 10:
                        case 12:
                            _targetFlowUnitSystem = 5;
                            _targetPressureUnitSystem = (int)PressureUnits.KM;
                            break;
                        // Code 11 is remapped to flow code 0, cubic feet per second, with psi
                        // pressure.
                        case 11:
                            _targetFlowUnitSystem = 0;
                            _targetPressureUnitSystem = (int)PressureUnits.PSI;
                            break;
                    }
                    _unitConvert = true;

                }
                // Clears converters from an earlier header read before deciding which ones are
                // needed now.
                _nodeDemandCnvter = null;
                _nodeHeadCnvter = null;
                _nodePressureCnvter = null;
                _linkVelocityCnvter = null;
                // Calling a unit method with no argument gives the file's unit, and passing false
                // gives the target unit. A converter is built only where the two differ.
                if (FlowUnit() != FlowUnit(false))
                    _nodeDemandCnvter = new UnitConverter((int)FlowUnit(), (int)FlowUnit(false));
                if (HeadUnit() != HeadUnit(false))
                    _nodeHeadCnvter = new UnitConverter((int)HeadUnit(), (int)HeadUnit(false));
                if (PressureUnit() != PressureUnit(false))
                    _nodePressureCnvter = new UnitConverter((int)PressureUnit(), (int)PressureUnit(false));
                if (VelocityUnit() != VelocityUnit(false))
                    _linkVelocityCnvter = new UnitConverter((int)VelocityUnit(), (int)VelocityUnit(false));
            }
        }

        public int FlowUnitOption { get { return _epanetResultFile.FlowUnitsOption; } }
        public int PressureUnitOption { get { return _epanetResultFile.PressureUnitsOption; } }

        public string SourceTracingNode
        {
            get
            {
                // The file stores the tracing node as a 1-based index, so 0 gives null rather than
                // a node id.
                int ni = _epanetResultFile.WQSourceTracingNodeIndex - 1;
                return ni < 0 ? null : _epanetResultFile.NodeItems[ni].IDString;
            }
        }
        /// <summary>
        /// With original true, or with no conversion, this maps the file's flow option; otherwise
        /// it maps the target flow system. Codes 0 to 9 map to units and any other code gives
        /// undefined.
        /// </summary>
        private eumUnit FlowUnit(bool original = true)
        {
            switch (_unitConvert && !original ? _targetFlowUnitSystem : _epanetResultFile.FlowUnitsOption)
            {
                case 0: return eumUnit.eumUft3PerSec;
                case 1: return eumUnit.eumUGalPerMin;
                case 2: return eumUnit.eumUMgalPerDay;
                case 3: return eumUnit.eumUMgalUKPerDay;
                case 4: return eumUnit.eumUacftPerDay;
                case 5: return eumUnit.eumUliterPerSec;
                case 6: return eumUnit.eumUliterPerMin;
                case 7: return eumUnit.eumUMlPerDay;
                case 8: return eumUnit.eumUm3PerHour;
                case 9: return eumUnit.eumUm3PerDay;
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Head follows the flow code: 0 to 4 give feet, 5 to 9 give metres, anything else gives
        /// undefined.
        /// </summary>
        private eumUnit HeadUnit(bool original = true)
        {
            var targetIdx = _unitConvert && !original ? _targetFlowUnitSystem : _epanetResultFile.FlowUnitsOption; 
            if (targetIdx >= 0 && targetIdx <=4)
                return eumUnit.eumUfeet;
            if (targetIdx >= 5 && targetIdx <=9)
                return eumUnit.eumUmeter;

            return eumUnit.eumUUnitUndefined;
        }
        private eumUnit VelocityUnit(bool original = true)
        {
            var targetIdx = _unitConvert && !original ? _targetFlowUnitSystem : _epanetResultFile.FlowUnitsOption;
            if (targetIdx >= 0 && targetIdx <= 4)
                return eumUnit.eumUfeetPerSec;
            if (targetIdx >= 5 && targetIdx <= 9)
                return eumUnit.eumUmeterPerSec;

            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Maps the pressure option, or the target pressure system when converting, onto the three
        /// PressureUnits values.
        /// </summary>
        private eumUnit PressureUnit(bool original = true)
        {
            switch (_unitConvert && !original ? _targetPressureUnitSystem : _epanetResultFile.PressureUnitsOption)
            {
                case (int)PressureUnits.PSI: return eumUnit.eumUpsi;
                case (int)PressureUnits.KPA: return eumUnit.eumUkiloPascal;
                case (int)PressureUnits.KM: return eumUnit.eumUmetresOfWater;
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Water quality values are never converted, so there is a single unit here, taken from the
        /// file's quality option.
        /// </summary>
        private eumUnit WQUnit
        {
            get
            {
                switch (_epanetResultFile.WaterQualityOption)
                {
                    case 0: return eumUnit.eumUUnitUndefined;
                    case 1: return eumUnit.eumUmilliGramPerL;
                    case 2: return eumUnit.eumUPercent;
                    case 3: return ExtendedUnits.eumUHoursAge;
                }
                return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Creates a new DataItem for one element. It is labelled with the target units (false),
        /// because ReadItemData converts values before storing them.
        /// </summary>
        private DataItem EpanetItemToDataItem(EpanetResultFile.ItemType itemType, int indexInGroup)
        {
            DataItem di = new DataItem(false);
            di.NumberWithinGroup = indexInGroup;

            switch (itemType)
            {
                case EpanetResultFile.ItemType.NodeDemand:
                    di.Quantity = new Quantity("Demand", "Water Demand", eumItem.eumIWaterDemand, FlowUnit(false));
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case EpanetResultFile.ItemType.NodeHead:
                    di.Quantity = new Quantity("Head", "Head", eumItem.eumIHead, HeadUnit(false));
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case EpanetResultFile.ItemType.NodePressure:
                    di.Quantity = new Quantity("Pressure", "Pressure", eumItem.eumIPressure, PressureUnit(false));
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case EpanetResultFile.ItemType.NodeWaterQuality:
                    di.Quantity = new Quantity("WaterQuality", "Water Quality", eumItem.eumIGeneralWaterQuality, WQUnit);
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    break;
                case EpanetResultFile.ItemType.LinkFlow:
                    // Flow shares the water-demand item with node demand, so DoUnitConversion
                    // applies the demand converter to link flows.
                    di.Quantity = new Quantity("Flow", "Flow", eumItem.eumIWaterDemand, FlowUnit(false));
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkVelocity:
                    di.Quantity = new Quantity("Velocity", "Velocity", eumItem.eumIVelocity, VelocityUnit(false));
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkHeadlossPer1000Unit:
                    // Headloss uses the resistance item but the head unit, and DoUnitConversion
                    // pairs resistance with the head converter.
                    di.Quantity = new Quantity("HeadlossPer1000Unit", "Headloss Per 1000Unit", eumItem.eumIResistance, HeadUnit(false));
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkAvgWaterQuality:
                    di.Quantity = new Quantity("AvgWaterQuality", "Average Water Quality", eumItem.eumIGeneralWaterQuality, WQUnit);
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkStatusCode:
                    di.Quantity = new Quantity("StatusCode", "Status Code", eumItem.eumIPumpStatusCode, eumUnit.eumUUnitUndefined);
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkSetting:
                    di.Quantity = new Quantity("Setting", "Setting", eumItem.eumIPumpSetting, eumUnit.eumUUnitUndefined);
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkReactorRate:
                    di.Quantity = new Quantity("ReactorRate", "Reactor Rate", eumItem.eumIReactionRate, eumUnit.eumUUnitUndefined);
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                case EpanetResultFile.ItemType.LinkFrictionFactor:
                    di.Quantity = new Quantity("FrictionFactor", "Friction Factor", eumItem.eumIFrictionFactor, eumUnit.eumUUnitUndefined);
                    di.ItemTypeGroup = ItemTypeGroup.ReachItem;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return di;
        }

        private EpanetResultFile.ItemType GetItemType(int itemNo)
        {
            // Item number 1 maps to the first ItemType value, so the enum order must match the
            // order of items in the file.
            return (EpanetResultFile.ItemType)(itemNo - 1);
        }

        private DateTime GetStartTime(EpanetInpFileReader inpReader, EpanetResultFile resFile)
        {
            // A start time past the simulation duration is treated as 0. For example, start 7200
            // with duration 3600 gives start 0.
            int start = resFile.StartTime;
            if (resFile.StartTime > resFile.Duration) { start = 0; }

            if (inpReader != null)
                return inpReader.StartDateTime.AddSeconds(start);

            // Without an .inp file the base time is the connection's "starttime" option, which
            // must hold a DateTime, or today at midnight.
            var conn = _resultData.Connection;

            var refStart = DateTime.Today;
            if (conn.Options.ContainsKey("starttime"))
                refStart = (DateTime)conn.Options["starttime"];

            return refStart.AddSeconds(start);
        }

        private ItemTypeGroup GetItemTypeGroup(EpanetResultFile.ItemType it)
        {
            switch (it)
            {
                case EpanetResultFile.ItemType.NodeDemand:
                case EpanetResultFile.ItemType.NodeHead:
                case EpanetResultFile.ItemType.NodePressure:
                case EpanetResultFile.ItemType.NodeWaterQuality:
                    return ItemTypeGroup.NodeItem;

                case EpanetResultFile.ItemType.LinkFlow:
                case EpanetResultFile.ItemType.LinkVelocity:
                case EpanetResultFile.ItemType.LinkHeadlossPer1000Unit:
                case EpanetResultFile.ItemType.LinkAvgWaterQuality:
                case EpanetResultFile.ItemType.LinkStatusCode:
                case EpanetResultFile.ItemType.LinkSetting:
                case EpanetResultFile.ItemType.LinkReactorRate:
                case EpanetResultFile.ItemType.LinkFrictionFactor:
                    return ItemTypeGroup.ReachItem;
            }

            // Item types outside both lists fall through to Undefined, and both handlers and
            // ReadItemData skip them.
            return ItemTypeGroup.Undefined;
        }

        private IRes1DDataSet Create1DDataset(int index, bool isNode, EpanetInpFileReader inpFileReader = null)
        {
            IRes1DDataSet ds;
            if (isNode)
            {
                // The file's tank list uses 1-based node indexes, hence the -1 before comparing
                // with the 0-based index.
                bool isTank = _epanetResultFile.TankItems.Exists(x => (x.NodeIndex - 1) == index);
                var ni = _epanetResultFile.NodeItems[index];
                // Without an .inp reader there are no coordinates, and both come out as NaN.
                var coord = inpFileReader != null ? inpFileReader.GetNodeCoordinate(ni.IDString) : null;
                ds = new EpanetNode()
                {
                    Type = isTank ? NodeType.Tank : NodeType.Junction,
                    XCoordinate = coord != null ? coord.X : Double.NaN,
                    YCoordinate = coord != null ? coord.Y : Double.NaN,
                    Id = ni.IDString,
                    Elevation = ni.Elevation
                };
            }
            else
            {
                var li = _epanetResultFile.LinkItems[index];
                TypeCode typeCode = (TypeCode)li.TypeCode;
                Res1DTypedReach reach;
                // Links with pump energy statistics become energy pumps carrying those figures.
                // Other links keep the file's type code.
                if (_epanetResultFile.PumpsStatistic.Exists(x => (x.Index - 1) == index))
                {
                    var pes = _epanetResultFile.PumpsStatistic.Find(x => (x.Index - 1) == index);
                    reach = new Res1DEnergyPump(typeCode)
                    {
                        AverageCostPerDay = pes.AverageCostPerDay,
                        AverageEfficiency = pes.AverageEfficiency,
                        AverageKw = pes.AverageKw,
                        AverageKwMGal = pes.AverageKwMGal,
                        PeakKw = pes.PeakKw,
                        Utilization = pes.Utilization
                    };
                }
                else
                {
                    // A GPV link is shown as a turbine only when the .inp file lists its id as a
                    // turbine.
                    if (typeCode == TypeCode.GPV && inpFileReader != null && inpFileReader.Turbines.Contains(li.IDString))
                    {
                        typeCode = TypeCode.Turbine;
                    }
                    reach = new Res1DTypedReach(typeCode);
                }

                reach.DigiPoints = inpFileReader != null ? inpFileReader.GetLinkCoordinateSequence(li.IDString) : null;
                reach.Name = reach.Id = li.IDString;
                // File head and tail indexes are 1-based. After subtracting 1 they address
                // _resultData.Nodes, which HandleNodeDataItems fills in file order after clearing
                // it.
                reach.StartNodeIndex = li.IndexHead - 1;
                reach.EndNodeIndex = li.IndexTail - 1;
                reach.Diameter = li.Diameter;
                reach.Len = li.Length;
                reach.DirectionType = DirectionTypes.Positive;

                ds = reach;
            }

            return ds;
        }

        /// <summary>
        /// The state arrives as object; anything that is not an EpanetInpFileReader becomes null,
        /// and nodes are then built without coordinates.
        /// </summary>
        private void HandleNodeDataItems(object state)
        {
            EpanetInpFileReader inpFileReader = state as EpanetInpFileReader;

            int noOfNodes = _epanetResultFile.NoOfNodes;
            for (int i = 0; i < noOfNodes; i++)
            {
                _resultData.Nodes.Add(Create1DDataset(i, true, inpFileReader) as IRes1DNode);
            }

            int itemNo = _epanetResultFile.ItemNo;
            for (int i = 1; i <= itemNo; i++)
            {
                EpanetResultFile.ItemType it = GetItemType(i);
                if (GetItemTypeGroup(it) == ItemTypeGroup.NodeItem)
                {
                    bool bAdd2Map = false;
                    // One slot per node, so slot j lines up with value j of each time step read in
                    // ReadItemData.
                    DataItem[] node2DataItem = new DataItem[_resultData.Nodes.Count];
                    for (int j = 0; j < _resultData.Nodes.Count; j++)
                    {
                        DataItem di = EpanetItemToDataItem(it, j);
                        node2DataItem[j] = null;
                        if (_filter == null || _filter.Include(di))
                        {
                            node2DataItem[j] = di;
                            _resultData.Nodes[j].DataItems.Add(di);
                            bAdd2Map = true;
                        }
                    }
                    // Add throws on an existing key, which is why HandleResultDataSet clears the
                    // map before rebuilding it.
                    if (bAdd2Map)
                        _itemNo2ElementIndex2DataItem.Add(i, node2DataItem);
                }
            }
        }

        /// <summary>
        /// Mirrors the node handler: reaches are built first, then each reach item gets a per-reach
        /// DataItem array.
        /// </summary>
        private void HandleReachDataItems(object state)
        {
            EpanetInpFileReader inpFileReader = state as EpanetInpFileReader;

            int noOfLinks = _epanetResultFile.NoOfLinks;
            for (int i = 0; i < noOfLinks; i++)
            {
                _resultData.Reaches.Add(Create1DDataset(i, false, inpFileReader) as IRes1DReach);
            }

            int itemNo = _epanetResultFile.ItemNo;
            for (int i = 1; i <= itemNo; i++)
            {
                EpanetResultFile.ItemType it = GetItemType(i);
                if (GetItemTypeGroup(it) == ItemTypeGroup.ReachItem)
                {
                    bool bAdd2Map = false;
                    // Slot j lines up with link j in the file's per-step link values, so it is
                    // sized to the reach list.
                    DataItem[] reach2DataItem = new DataItem[_resultData.Reaches.Count];
                    for (int j = 0; j < _resultData.Reaches.Count; j++)
                    {
                        DataItem di = EpanetItemToDataItem(it, j);
                        reach2DataItem[j] = null;
                        if (_filter == null || _filter.Include(di))
                        {
                            reach2DataItem[j] = di;
                            _resultData.Reaches[j].DataItems.Add(di);
                            bAdd2Map = true;
                        }
                    }
                    if (bAdd2Map)
                        _itemNo2ElementIndex2DataItem.Add(i, reach2DataItem);
                }
            }
        }

        private void HandleResultDataSet()
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            // Clearing the map and element lists lets a repeated header read rebuild them without
            // duplicates.
            _itemNo2ElementIndex2DataItem.Clear();
            _resultData.Nodes.Clear();
            _resultData.Reaches.Clear();
            // try read inp file due to missing some info in output file, such as turbines
            EpanetInpFileReader inpFileReader = null;
            // Tries the .inp path recorded by the result file first, then the result path with a
            // .inp extension. If neither exists, datasets are built without coordinates or
            // turbines.
            string inpFilePath = _epanetResultFile.GetInpFilePath();
            if (!File.Exists(inpFilePath))
            {
                // fall back to the result file name with extension .inp
                inpFilePath = Path.ChangeExtension(_epanetResultFile.FilePath, ".inp");
            }
            if (File.Exists(inpFilePath))
            {
                inpFileReader = new EpanetInpFileReader(inpFilePath);
                inpFileReader.Read();
            }

            // Start and end times must be set here because ReadData builds every time-step date
            // from StartTime.
            _resultData.StartTime = GetStartTime(inpFileReader, _epanetResultFile);
            // For example, a 00:00 start with a duration of 86400 seconds ends at 00:00 the next
            // day.
            _resultData.EndTime = _resultData.StartTime.AddSeconds(_epanetResultFile.Duration);
            
            HandleNodeDataItems(inpFileReader);

            HandleReachDataItems(inpFileReader);

            sw.Stop();
        }

        /// <summary>
        /// Handles one item-map entry. It opens its own file instance, so the main file can stay
        /// closed, and appends one value per kept time step to each included element's TimeData.
        /// </summary>
        private void ReadItemData(object state)
        {
            KeyValuePair<int, DataItem[]> itemNo2ElementIndex2DataItem = (KeyValuePair<int, DataItem[]>)state;

            EpanetResultFile resFile = new EpanetResultFile(_connection.FilePath.FullFilePath);
            try
            {
                resFile.OpenFile();
                // Passing 0 skips the full header parse on this instance.
                resFile.ReadResultFileHeader(0); // only open to read data items, not to read header

                // The step count comes from the instance that read the full header. Steps are
                // visited in ascending order, matching the order of TimesList.
                for (int i = 0; i < _epanetResultFile.NoOfTimeSteps; i++)
                {
                    if (_timeStepFiltered.Contains(i))
                    {
                        float[] dataItemTimeStepData = resFile.ReadItemTimestepData(itemNo2ElementIndex2DataItem.Key, i);
                        ItemTypeGroup itg = GetItemTypeGroup(GetItemType(itemNo2ElementIndex2DataItem.Key));
                        if (itg == ItemTypeGroup.NodeItem)
                        {
                            for (int j = 0; j < dataItemTimeStepData.Length; j++)
                            {
                                // Null slots are elements the filter excluded, so their values are
                                // read but discarded.
                                if (itemNo2ElementIndex2DataItem.Value[j] != null)
                                    itemNo2ElementIndex2DataItem.Value[j].TimeData.Add(DoUnitConversion(dataItemTimeStepData[j], itemNo2ElementIndex2DataItem.Value[j].Quantity));
                            }
                        }
                        else if (itg == ItemTypeGroup.ReachItem)
                        {
                            for (int j = 0; j < dataItemTimeStepData.Length; j++)
                            {
                                if (itemNo2ElementIndex2DataItem.Value[j] != null)
                                    itemNo2ElementIndex2DataItem.Value[j].TimeData.Add(DoUnitConversion(dataItemTimeStepData[j], itemNo2ElementIndex2DataItem.Value[j].Quantity));
                            }
                        }
                    }
                }
            }
            finally
            {
                // The finally block closes the per-item file even when a read throws.
                if (resFile.IsOpen())
                    resFile.CloseFile();
            }
        }
        
        /// <summary>
        /// Chooses a converter from the quantity's item. Items with no converter, such as water
        /// quality, status or setting, or any item when conversion is off, are returned unchanged.
        /// Converted values pass through double and back to float.
        /// </summary>
        private float DoUnitConversion(float f, IQuantity q)
        {
            if (_unitConvert)
            {
                switch (q.EumQuantity.Item)
                {
                    case eumItem.eumIWaterDemand:
                        if (_nodeDemandCnvter != null)
                            return Convert.ToSingle(_nodeDemandCnvter.Convert(f));
                        break;
                    case eumItem.eumIPressure:
                        if (_nodePressureCnvter != null)
                            return Convert.ToSingle(_nodePressureCnvter.Convert(f));
                        break;
                    case eumItem.eumIHead:
                    // Headloss (resistance) shares the head converter, since it is labelled with
                    // the head unit.
                    case eumItem.eumIResistance:
                        if (_nodeHeadCnvter != null)
                            return Convert.ToSingle(_nodeHeadCnvter.Convert(f));
                        break;
                    case eumItem.eumIVelocity:
                        if(_linkVelocityCnvter != null)
                            return Convert.ToSingle(_linkVelocityCnvter.Convert(f));
                        break;
                }
            }
            return f;
        }
        
        public void ReadData(IDiagnostics diagnostics)
        {
            // Returns at once when Connect has not run or the file is already closed, for example
            // on a second ReadData call without a new Connect.
            if (_epanetResultFile == null || !_epanetResultFile.IsOpen())
                return;

            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            // ReadItemData opens its own file per item, so the main instance is not needed from
            // here on.
            _epanetResultFile.CloseFile(); // close in order to speed up the read in parallel

            _timeStepFiltered.Clear();
            _resultData.TimesList.Clear();
            for (int i = 0; i < _epanetResultFile.NoOfTimeSteps; i++)
            {
                // Step i lies TimeStep times i seconds after the start, capped at the duration.
                // For example, a step of 3600 over a duration of 86400 puts step 24 at 86400
                // seconds.
                var secs = Math.Min(_epanetResultFile.Duration, _epanetResultFile.TimeStep * i);
                DateTime dt = _resultData.StartTime.AddSeconds(secs);
                // A step kept by the filter goes into both TimesList and the index set, so
                // TimeData lengths match TimesList.
                if (_filter == null || _filter.Include(dt, i))
                {
                    _resultData.TimesList.Add(dt);
                    _timeStepFiltered.Add(i);
                }
            }

            // Items are read one after another, each reopening the file.
            foreach (KeyValuePair<int, DataItem[]> itemNo2ElementIndex2DataItem in _itemNo2ElementIndex2DataItem)
            {
                ReadItemData(itemNo2ElementIndex2DataItem);
            }

            sw.Stop();
        }
        
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// After ReadData the main file is already closed, so this only closes it when no data was
        /// read.
        /// </summary>
        public void Finish()
        {
            if (_epanetResultFile != null && _epanetResultFile.IsOpen())
            {
                _epanetResultFile.CloseFile();
            }
        }

        public int NumberOfTimeSteps
        {
            // Returns 0 before Connect creates the result file.
            get { return _epanetResultFile == null ? 0 : _epanetResultFile.NoOfTimeSteps; }
        }
    }
}
