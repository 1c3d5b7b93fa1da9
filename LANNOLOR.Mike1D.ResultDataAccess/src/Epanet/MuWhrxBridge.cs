/*
 * Loads a water-hammer result file of air chamber and air valve time series into an IResultData,
 * acting as a read bridge. After Connection is set, Connect creates and opens the WhrxResultFile,
 * and ReadHeader must then run before ReadData. ReadHeader reads the file header and decides
 * whether values are converted to a target unit system. It then builds the quantities, reads an
 * .inp or .wh file with the same base name for start time and node coordinates, and adds one node
 * per air chamber and per air valve with its data items. ReadData lists the filter-included times
 * and reads every time step in order, queueing only the included ones; it then drains the queues,
 * appending each unit-converted value to its node's data item.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using static LANNOLOR.Mike1D.ResultDataAccess.Epanet.EpanetNode;
using static LANNOLOR.Mike1D.ResultDataAccess.Epanet.WhrxResultFile;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class MuWhrxBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        /// <summary>
        /// Created in Connect from the connection path and cleared when Connection changes;
        /// ReadHeader and the unit helpers use it without a null check, so Connect must run first.
        /// </summary>
        private WhrxResultFile _whrxResultFile;
        private IResultData _resultData;
        /// <summary>
        /// Readers for the .inp and .wh files beside the result file; set in HandleResultDataSet
        /// only when those files exist, otherwise left null.
        /// </summary>
        private EpanetInpFileReader _inpFileReader;
        private MuWhFileReader _whFileReader;

        /// <summary>
        /// True only when HandleUnitSystem found a target unit system that differs from the file's
        /// flow units; while false, DoUnitConversion returns values unchanged and the unit helpers
        /// report the original units.
        /// </summary>
        private bool _unitConvert;
        /// <summary>
        /// Each converter stays null when its original and target unit match, and values of that
        /// kind then pass through unchanged.
        /// </summary>
        private UnitConverter _flowCnvter, _volCnvter, _depthCnvter;
        private UnitConverter _inpCoordinateCnvter, _whCoordinateCnvter;

        private IFilter _filter;

        /// <summary>
        /// Created in HandleResultDataSet; their eumItem picks the converter in DoUnitConversion,
        /// and they select the data items filled in WriteResultData.
        /// </summary>
        private Quantity _waterDepthQuantity, _waterVolumeQuantity, _airVolumeQuantity, _dischargeQuantity, _airFlowQuantity;

        /// <summary>
        /// Set Connection before opening
        /// </summary>
        public IConnection Connection
        {
            get => _connection;
            set
            {
                // Setting an equal connection keeps the current file instance; a different one
                // clears it, so the next Connect opens the file at the new path.
                if (_connection.Equals(value))
                    return;

                _connection = value;
                _whrxResultFile = null; //will get a new file instance in open
            }
        }

        /// <summary>
        /// Replaced through the Connection setter; its FilePath names the file that Connect opens.
        /// </summary>
        private IConnection _connection = new Connection();

        /// <summary>
        /// -1 means no target unit system; HandleUnitSystem reads it from the connection options
        /// and may remap it.
        /// </summary>
        private int _targetFlowUnitSystem = -1;

        /// <summary>
        /// Zero until Connect has created the file instance.
        /// </summary>
        public int NumberOfTimeSteps => _whrxResultFile == null ? 0 : _whrxResultFile.NoOfTimeSteps;

        public IFilter Filter
        {
            set => _filter = value;
        }

        public event Action<int> TimeStepReadEvent;

        public int FlowUnitOption => _whrxResultFile.FlowUnitsOption;

        /// <summary>
        /// This bridge gives no pressure unit option, so -1 is returned every time.
        /// </summary>
        public int PressureUnitOption => -1;

        public string SourceTracingNode { get; private set; }

        /// <summary>
        /// Indices of file time steps kept by the filter; filled in ReadData and consulted by
        /// ReadTimeStepData and WriteResultData.
        /// </summary>
        private readonly HashSet<int> _timeStepFiltered = new HashSet<int>();

        /// <summary>
        /// Filled by HandleHeaderData: air chambers get 0, 1, 2, ... and air valves continue the
        /// same count.
        /// </summary>
        Dictionary<string, int> _nodeIdIndexDict = new Dictionary<string, int>();

        /// <summary>
        /// Per-step value lists for included steps only, in time order. ReadTimeStepData enqueues
        /// and WriteResultData dequeues in the same order, so the k-th list taken matches the k-th
        /// included time in TimesList.
        /// </summary>
        ConcurrentQueue<IList<WhrxAirChamberResult>> _whrxAirChamberResultItemsQueue = new ConcurrentQueue<IList<WhrxResultFile.WhrxAirChamberResult>>();
        ConcurrentQueue<IList<WhrxAirValveResult>> _whrxAirValveResultItemsQueue = new ConcurrentQueue<IList<WhrxAirValveResult>>();

        public MuWhrxBridge() { }

        /// <summary>
        /// Reads into an existing result data object; with the parameterless constructor,
        /// ReadHeader creates a ResultData instead.
        /// </summary>
        public MuWhrxBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;
        }

        /// <summary>
        /// Creates the file instance from the connection's file path only when none exists, then
        /// opens it if closed, so a second call reuses the open file.
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            if (_whrxResultFile == null)
                _whrxResultFile = new WhrxResultFile(_connection.FilePath.FullFilePath);

            if (!_whrxResultFile.IsOpen())
                _whrxResultFile.OpenFile();
        }

        /// <summary>
        /// Closes the file only when an instance exists and is open.
        /// </summary>
        public void Finish()
        {
            if (_whrxResultFile != null && _whrxResultFile.IsOpen())
                _whrxResultFile.CloseFile();
        }

        public void Read(IDiagnostics diagnostics)
        {
            // The header must come first, because ReadData needs the StartTime, nodes and data
            // items that ReadHeader sets up.
            ReadHeader(diagnostics);
            ReadData(diagnostics);

            var errorCount = diagnostics.ErrorCountRecursive;
        }

        public void ReadHeader(IDiagnostics diagnostics)
        {
            // With no result data from the constructor, a fresh ResultData is used.
            if (_resultData == null)
                _resultData = new ResultData();

            // Needs Connect to have created _whrxResultFile; this only reopens a closed file.
            if (!_whrxResultFile.IsOpen())
                _whrxResultFile.OpenFile();

            var ret = _whrxResultFile.ReadFileHeader();
            // A magic-number error still lets the header be turned into nodes and data items; any
            // other error throws at once with nothing added.
            if (ret == EpanetError.FErrNone || ret == EpanetError.FErrMagicnum)
            {
                HandleHeaderData();
                // Unit handling must come before HandleResultDataSet, whose quantities take their
                // units from DepthUnit, VolumeUnit and FlowUnit using the target settings chosen
                // here.
                HandleUnitSystem();
                HandleResultDataSet();

                // Thrown after the result data has been filled, so GenerateDerivedProperties below
                // is skipped in this case.
                if (ret == EpanetError.FErrMagicnum)
                    throw new EpanetResultFileException(ret, EpanetErrorC.EpanetErrorToString(ret));
            }
            else
                throw new EpanetResultFileException(ret, EpanetErrorC.EpanetErrorToString(ret));

            _resultData.GenerateDerivedProperties();
        }

        public void ReadData(IDiagnostics diagnostics)
        {
            // Without a file instance nothing is read and TimesList is left as it is.
            if (_whrxResultFile == null)
                return;

            var sw = Stopwatch.StartNew();

            // Cleared so that indices from an earlier call are not reused.
            _timeStepFiltered.Clear();
            for (int time = 0; time < _whrxResultFile.NoOfTimeSteps; time++)
            {
                // Seconds from start are the step index times TimeStep, capped at
                // SimulationDuration; e.g. with TimeStep 0.5 and duration 10, step 4 falls at 2 s,
                // and a step 21 falls at 10 s instead of 10.5.
                float sec = Math.Min(_whrxResultFile.SimulationDuration, _whrxResultFile.TimeStep * time);
                var date = _resultData.StartTime.AddSeconds(sec);

                // The filter sees both the date and the file step index; with no filter, every
                // step is kept.
                if (_filter == null || _filter.Include(date, time))
                {
                    _resultData.TimesList.Add(date);
                    _timeStepFiltered.Add(time); //save filtered time id's
                }
            }

            // All steps are read before any value is written, so both queues are complete before
            // WriteResultData drains them.
            ReadTimeStepData();
            WriteResultData();
            sw.Stop();
        }

        private void ReadTimeStepData()
        {
            for (int time = 0; time < _whrxResultFile.NoOfTimeSteps; time++)
            {
                // Every step is read so the file stays in step, but only included steps are queued;
                // each read takes air chamber values and then air valve values.
                var airChamberItems = _whrxResultFile.GetAirChamberTimestepValues();
                // A null list ends the loop, so later steps are never queued and WriteResultData
                // stops when its queues run dry.
                if (airChamberItems == null)
                    break;
                var airValveItems = _whrxResultFile.GetAirValveTimestepValues();
                if (airValveItems == null)
                    break;
                if (_timeStepFiltered.Contains(time))
                {
                    _whrxAirChamberResultItemsQueue.Enqueue(airChamberItems);
                    _whrxAirValveResultItemsQueue.Enqueue(airValveItems);
                }
            }
        }

        /// <summary>
        /// For each included step, takes the next queued air chamber and air valve lists and
        /// appends values to the matching nodes, so each data item gains one value per included
        /// time.
        /// </summary>
        private void WriteResultData()
        {
            for (int time = 0; time < _whrxResultFile.NoOfTimeSteps; time++)
            {
                if (_timeStepFiltered.Contains(time))
                {
                    _whrxAirChamberResultItemsQueue.TryDequeue(out IList<WhrxAirChamberResult> whrxAirChamberResultItems);
                    _whrxAirValveResultItemsQueue.TryDequeue(out IList<WhrxAirValveResult> whrxAirValveResultItems);
                    // An empty queue ends writing, and the remaining included times then get no
                    // values.
                    if (whrxAirChamberResultItems == null || whrxAirValveResultItems == null)
                        break;

                    // Maps each ID to its position in the file's item list; the code reads each
                    // step's values at that same position.
                    Dictionary<string, int> airChamberIdIndexDict = new Dictionary<string, int>();
                    Dictionary<string, int> airValveIdIndexDict = new Dictionary<string, int>();
                    int index = 0;
                    foreach (var airChamberItem in _whrxResultFile.AirChamberItems)
                    {
                        airChamberIdIndexDict[airChamberItem.ID] = index++;
                    }
                    index = 0;
                    foreach (var airValveItem in _whrxResultFile.AirValveItems)
                    {
                        airValveIdIndexDict[airValveItem.ID] = index++;
                    }

                    // Air chambers get four values, each checked against its own data item;
                    // junctions, which is how air valves were added in HandleNodeDataItems, get
                    // the air flow.
                    foreach (var n in _resultData.Nodes)
                    {
                        if (n is EpanetNode res1dNode)
                        {
                            if (res1dNode.Type == NodeType.AirChamber)
                            {
                                var idx = airChamberIdIndexDict[res1dNode.Id];
                                AddConvertedQuantityData(res1dNode, _waterDepthQuantity, whrxAirChamberResultItems[idx].WaterDepth);
                                AddConvertedQuantityData(res1dNode, _waterVolumeQuantity, whrxAirChamberResultItems[idx].WaterVolume);
                                AddConvertedQuantityData(res1dNode, _airVolumeQuantity, whrxAirChamberResultItems[idx].AirVolume);
                                AddConvertedQuantityData(res1dNode, _dischargeQuantity, whrxAirChamberResultItems[idx].Discharge);
                            }
                            else if (res1dNode.Type == NodeType.Junction)
                            {
                                var idx = airValveIdIndexDict[res1dNode.Id];
                                AddConvertedQuantityData(res1dNode, _airFlowQuantity, whrxAirValveResultItems[idx].AirFlow);
                            }
                        }
                    }

                }
            }
        }

        private void AddConvertedQuantityData(EpanetNode node, Quantity quantity, float val)
        {
            // When GetDataItem gives null the value is dropped; otherwise it is converted and
            // appended as the next time value.
            var di = node.GetDataItem(quantity);
            if (di != null)
            {
                var converted_val = DoUnitConversion(val, quantity);
                di.TimeData.Add(converted_val);
            }
        }

        #region unit conversions
        /// <summary>
        /// Decides, on each header read, whether values are converted: only when the result
        /// parameters use the default unit system and the connection carries a TargetUnitSystem
        /// option that is not -1 and differs from the file's flow units.
        /// </summary>
        internal void HandleUnitSystem()
        {
            _unitConvert = false;

            if (_resultData.Parameters.UnitSystem == UnitSystem.Default && _resultData.Connection.Options.ContainsKey("TargetUnitSystem"))
            {
                _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];

                if (_targetFlowUnitSystem != -1 && _targetFlowUnitSystem != _whrxResultFile.FlowUnitsOption)
                {
                    // Three target codes are remapped before use: TANK and PERMIN become LPS, and
                    // HPS becomes CFS; other codes pass through.
                    switch (_targetFlowUnitSystem)
                    {
                        case (int)FlowUnitTypes.TANK: //IUH CMD
                        case (int)FlowUnitTypes.PERMIN: //SI
                            _targetFlowUnitSystem = (int)FlowUnitTypes.LPS;
                            break;
                        case (int)FlowUnitTypes.HPS: //US
                            _targetFlowUnitSystem = (int)FlowUnitTypes.CFS;
                            break;
                    }
                    _unitConvert = true;
                }
                // Converters are rebuilt whenever this branch runs, so none carries over from an
                // earlier target.
                _flowCnvter = null;
                _depthCnvter = null;
                _volCnvter = null;
                _whCoordinateCnvter = null;
                // FlowUnit(true) is always m3/s, so a flow converter exists only when converting.
                // For example, target LPS gives m3/s to l/s, and a file with CFS and target LPS
                // also gets feet to meter for depth and ft3 to m3 for volume.
                if (FlowUnit(true) != FlowUnit(false))
                    _flowCnvter = new UnitConverter((int)FlowUnit(true), (int)FlowUnit(false));
                if (DepthUnit(true) != DepthUnit(false))
                    _depthCnvter = new UnitConverter((int)DepthUnit(true), (int)DepthUnit(false));
                if (VolumeUnit(true) != VolumeUnit(false))
                    _volCnvter = new UnitConverter((int)VolumeUnit(true), (int)VolumeUnit(false));
                if (WhCoordinateUnit(true) != WhCoordinateUnit(false))
                    _whCoordinateCnvter = new UnitConverter((int)WhCoordinateUnit(true), (int)WhCoordinateUnit(false));
            }
        }

        /// <summary>
        /// Picks the converter by the quantity's eumItem: discharge and air flow use flow, water
        /// depth uses depth, and both volume items (water and air volume) use volume. Any other
        /// item, or a null converter, leaves the value as read.
        /// </summary>
        private float DoUnitConversion(float itemValue, IQuantity q)
        {
            if (!_unitConvert)
                return itemValue;

            switch (q.EumQuantity.Item)
            {
                //uses eumItem i.e., quantities only. not eumQuantity i.e., quantity string and unit combos
                case eumItem.eumIDischarge:
                case eumItem.eumIAirFlow:
                    if (_flowCnvter != null)
                        itemValue = (float)_flowCnvter.Convert(itemValue);
                    break;
                case eumItem.eumIWaterDepth:
                    if (_depthCnvter != null)
                        itemValue = (float)_depthCnvter.Convert(itemValue);
                    break;
                case eumItem.eumIGeometricalVolume:
                case eumItem.eumIMassModelVolume:
                    if (_volCnvter != null)
                        itemValue = (float)_volCnvter.Convert(itemValue);
                    break;
            }
            return itemValue;
        }

        /// <summary>
        /// The original flow unit is taken as m3/s whatever the file's flow option; only the target
        /// side uses the flow code.
        /// </summary>
        private eumUnit FlowUnit(bool original = true)
        {
            if (!_unitConvert || original)
                return eumUnit.eumUm3PerSec;

            FlowUnitTypes u = _unitConvert ? (FlowUnitTypes)_targetFlowUnitSystem : (FlowUnitTypes)_whrxResultFile.FlowUnitsOption;
            switch (u)
            {
                case FlowUnitTypes.CFS: //US
                    return eumUnit.eumUft3PerSec;
                case FlowUnitTypes.CMH: //SI
                    return eumUnit.eumUm3PerHour;
                case FlowUnitTypes.CMD: //SI
                    return eumUnit.eumUm3PerDay;
                case FlowUnitTypes.GPM: //US
                    return eumUnit.eumUgalPerMin;
                case FlowUnitTypes.LPM: //SI
                    return eumUnit.eumUliterPerMin;
                case FlowUnitTypes.LPS: //SI
                    return eumUnit.eumUliterPerSec;
                case FlowUnitTypes.AFD: //US
                    return eumUnit.eumUacftPerDay;
                case FlowUnitTypes.MGD: //US
                    return eumUnit.eumUMgalPerDay;
                case FlowUnitTypes.IMGD: //US
                    return eumUnit.eumUMgalUKPerDay;
                case FlowUnitTypes.MLD: //SI
                    return eumUnit.eumUMlPerDay;
                // TANK, PERMIN, HPS and unlisted codes all fall through to undefined.
                case var _ when (FlowUnitTypes.TANK == u || FlowUnitTypes.PERMIN == u || FlowUnitTypes.HPS == u):
                    //these should not occur at all
                    break;
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Unlike FlowUnit, the original side follows the file's flow option: US codes give feet,
        /// SI codes give meter, and anything else gives undefined. Two undefined units compare
        /// equal, so no converter is made for them.
        /// </summary>
        private eumUnit DepthUnit(bool original = true)
        {
            FlowUnitTypes u = ((!_unitConvert || original) ? (FlowUnitTypes)_whrxResultFile.FlowUnitsOption : (FlowUnitTypes)_targetFlowUnitSystem);
            switch (u)
            {
                case FlowUnitTypes.CFS:
                case FlowUnitTypes.GPM:
                case FlowUnitTypes.AFD:
                case FlowUnitTypes.MGD:
                case FlowUnitTypes.IMGD:
                    return eumUnit.eumUfeet; //US
                case FlowUnitTypes.CMH:
                case FlowUnitTypes.CMD:
                case FlowUnitTypes.LPM:
                case FlowUnitTypes.LPS:
                case FlowUnitTypes.MLD:
                    return eumUnit.eumUmeter; //SI
                case var _ when FlowUnitTypes.TANK == u || FlowUnitTypes.PERMIN == u || FlowUnitTypes.HPS == u:
                    //these should not occur at all
                    break;
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Same choice as DepthUnit, giving ft3 for US codes and m3 for SI codes.
        /// </summary>
        private eumUnit VolumeUnit(bool original = true)
        {
            FlowUnitTypes u = ((!_unitConvert || original) ? (FlowUnitTypes)_whrxResultFile.FlowUnitsOption : (FlowUnitTypes)_targetFlowUnitSystem);
            switch (u)
            {
                case FlowUnitTypes.CFS:
                case FlowUnitTypes.GPM:
                case FlowUnitTypes.AFD:
                case FlowUnitTypes.MGD:
                case FlowUnitTypes.IMGD:
                    return eumUnit.eumUft3; //US
                case FlowUnitTypes.CMH:
                case FlowUnitTypes.CMD:
                case FlowUnitTypes.LPM:
                case FlowUnitTypes.LPS:
                case FlowUnitTypes.MLD:
                    return eumUnit.eumUm3; //SI
                case var _ when FlowUnitTypes.TANK == u || FlowUnitTypes.PERMIN == u || FlowUnitTypes.HPS == u:
                    //these should not occur at all
                    break;
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Unit of coordinates read from the .wh file; follows the same feet/meter split as
        /// DepthUnit.
        /// </summary>
        private eumUnit WhCoordinateUnit(bool original = true)
        {
            FlowUnitTypes u = ((!_unitConvert || original) ? (FlowUnitTypes)_whrxResultFile.FlowUnitsOption : (FlowUnitTypes)_targetFlowUnitSystem);
            switch (u)
            {
                case FlowUnitTypes.CFS: //US
                case FlowUnitTypes.GPM: //US
                case FlowUnitTypes.AFD: //US
                case FlowUnitTypes.MGD: //US
                case FlowUnitTypes.IMGD: //US
                    return eumUnit.eumUfeet;
                case FlowUnitTypes.CMH: //SI
                case FlowUnitTypes.CMD: //SI
                case FlowUnitTypes.LPM: //SI
                case FlowUnitTypes.LPS: //SI
                case FlowUnitTypes.MLD: //SI
                    return eumUnit.eumUmeter;
                case var _ when FlowUnitTypes.TANK == u || FlowUnitTypes.PERMIN == u || FlowUnitTypes.HPS == u:
                    //these should not occur at all!
                    break;
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Unit of coordinates read from the .inp file; undefined without an .inp reader, and
        /// always meter on the original side because LPS is assumed there.
        /// </summary>
        private eumUnit InpCoordinateUnit(bool original = true)
        {
            if (_inpFileReader == null)
                return eumUnit.eumUUnitUndefined;

            FlowUnitTypes u = (!_unitConvert || original) ? FlowUnitTypes.LPS : (FlowUnitTypes)_targetFlowUnitSystem;
            switch (u)
            {
                case FlowUnitTypes.CFS: //US
                case FlowUnitTypes.GPM: //US
                case FlowUnitTypes.AFD: //US
                case FlowUnitTypes.MGD: //US
                case FlowUnitTypes.IMGD: //US
                    return eumUnit.eumUfeet;
                case FlowUnitTypes.CMH: //SI
                case FlowUnitTypes.CMD: //SI
                case FlowUnitTypes.LPM: //SI
                case FlowUnitTypes.LPS: //SI
                case FlowUnitTypes.MLD: //SI
                    return eumUnit.eumUmeter;
                case var _ when FlowUnitTypes.TANK == u || FlowUnitTypes.PERMIN == u || FlowUnitTypes.HPS == u:
                //these should not occur at all!
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }
        #endregion

        /// <summary>
        /// Duplicate IDs keep the last index given; with 2 air chambers and 3 valves, the valves
        /// get 2, 3 and 4.
        /// </summary>
        private void HandleHeaderData()
        {
            int index = 0;
            foreach (var airChamberItem in _whrxResultFile.AirChamberItems)
            {
                _nodeIdIndexDict[airChamberItem.ID] = index++;
            }
            foreach (var airValveItem in _whrxResultFile.AirValveItems)
            {
                _nodeIdIndexDict[airValveItem.ID] = index++;
            }
        }

        /// <summary>
        /// Quantities take the target units (false), which are also the units values end up in
        /// after DoUnitConversion; with no conversion these equal the file's units.
        /// </summary>
        private void HandleResultDataSet()
        {

            // Add all datasets
            _waterDepthQuantity = new Quantity(ResultQuantityName.WaterHammerWaterDepth, "Water depth", eumItem.eumIWaterDepth, DepthUnit(false));
            _waterVolumeQuantity = new Quantity(ResultQuantityName.WaterHammerWaterVolume, "Volume of water", eumItem.eumIGeometricalVolume, VolumeUnit(false));
            _airVolumeQuantity = new Quantity(ResultQuantityName.WaterHammerAirVolume, "Volume of air", eumItem.eumIMassModelVolume, VolumeUnit(false));
            _dischargeQuantity = new Quantity(ResultQuantityName.WaterHammerDischarge, "Discharge", eumItem.eumIDischarge, FlowUnit(false));
            _airFlowQuantity = new Quantity(ResultQuantityName.WaterHammerAirFlow, "Air-flow", eumItem.eumIAirFlow, FlowUnit(false));

            var sw = Stopwatch.StartNew();

            // Sibling files share the result file's folder and base name, with the extension
            // replaced.
            var inpFileName = Path.ChangeExtension(_whrxResultFile.FilePath, ".inp");
            var whFileName = Path.ChangeExtension(_whrxResultFile.FilePath, ".wh");
            if (File.Exists(inpFileName))
            {
                _inpFileReader = new EpanetInpFileReader(inpFileName);
                _inpFileReader.Read();

                // A converter is made only when the target side maps to a unit other than meter.
                if (InpCoordinateUnit(true) != InpCoordinateUnit(false))
                    _inpCoordinateCnvter = new UnitConverter((int)InpCoordinateUnit(true), (int)InpCoordinateUnit(false));
            }

            // The .wh file is parsed even when an .inp exists, but GetNodeCoordinate falls back to
            // it only when there is no .inp.
            if (File.Exists(whFileName))
            {
                _whFileReader = new MuWhFileReader(whFileName);
                _whFileReader.ParseFile();
            }

            // End time is the start plus SimulationDuration seconds.
            _resultData.StartTime = GetStartTime();
            _resultData.EndTime = _resultData.StartTime.AddSeconds(_whrxResultFile.SimulationDuration);

            // Runs last because the nodes need the quantities above and the readers for their
            // coordinates.
            HandleNodeDataItems();

            sw.Stop();
        }

        /// <summary>
        /// Start comes from the .inp file when one was read, else from the connection's starttime
        /// option, else today's date at midnight; the zero offset leaves each unchanged.
        /// </summary>
        private DateTime GetStartTime()
        {
            var startTime = 0;
            if (_inpFileReader != null)
                return _inpFileReader.StartDateTime.AddSeconds(startTime);

            // return default
            var conn = _resultData.Connection;
            var startDateTime = DateTime.Today;
            if (conn.Options.ContainsKey("starttime"))
                startDateTime = (DateTime)conn.Options["starttime"];
            return startDateTime.AddSeconds(startTime);
        }

        /// <summary>
        /// Each air chamber becomes an AirChamber node with items numbered 0 to 3 in the order
        /// depth, water volume, air volume, discharge. Each air valve becomes a Junction node with
        /// air flow as item 0. Numbers are assigned before filtering, so a filtered item leaves a
        /// gap, and its node is still added.
        /// </summary>
        private void HandleNodeDataItems()
        {
            foreach (var item in _whrxResultFile.AirChamberItems)
            {
                Res1DNode node = CreateNodeDataset(item.ID, NodeType.AirChamber);
                var nodeQtyList = new[] { _waterDepthQuantity, _waterVolumeQuantity, _airVolumeQuantity, _dischargeQuantity };
                int j = 0;
                foreach (var q in nodeQtyList)
                {
                    var di = CreateDataItem(false, q, j++);
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    if (_filter == null || _filter.Include(di))
                        node.DataItems.Add(di);
                }
            }
            foreach (var item in _whrxResultFile.AirValveItems)
            {
                Res1DNode node = CreateNodeDataset(item.ID, NodeType.Junction); // Air valves are stored as junctions
                var nodeQtyList = new[] { _airFlowQuantity };
                int j = 0;
                foreach (var q in nodeQtyList)
                {
                    var di = CreateDataItem(false, q, j++);
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    if (_filter == null || _filter.Include(di))
                        node.DataItems.Add(di);
                }
            }
        }

        /// <summary>
        /// Missing coordinates become NaN, and the node is added to the result data before it is
        /// returned.
        /// </summary>
        private Res1DNode CreateNodeDataset(string nodeID, NodeType type)
        {
            var coord = GetNodeCoordinate(nodeID);
            var node = new EpanetNode
            {
                Type = type,
                XCoordinate = coord?.X ?? double.NaN,
                YCoordinate = coord?.Y ?? double.NaN,
                Id = nodeID,
            };

            _resultData.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// The .inp reader is used when present, and the .wh reader only without it. A found
        /// coordinate is rebuilt as a new Coordinate through the matching converter; null is
        /// returned when there is no reader or no coordinate.
        /// </summary>
        private ICoordinate GetNodeCoordinate(string nodeID)
        {
            ICoordinate c = null;
            UnitConverter cnvt = null;
            if (_inpFileReader != null)
            {
                c = _inpFileReader.GetNodeCoordinate(nodeID);
                cnvt = _inpCoordinateCnvter;
            }
            else if (_whFileReader != null)
            {
                c = _whFileReader.GetNodeCoordinate(nodeID);
                cnvt = _whCoordinateCnvter;
            }

            if (c != null && cnvt != null)
            {
                c = new Coordinate()
                {
                    X = cnvt.Convert(c.X),
                    Y = cnvt.Convert(c.Y),
                };
            }

            return c;
        }

        /// <summary>
        /// All items built here are scalar (vectorItem false) and carry their position within the
        /// node's group.
        /// </summary>
        private DataItem CreateDataItem(bool vectorItem, Quantity quantity, int indexInGroup) =>
            new DataItem(vectorItem) { NumberWithinGroup = indexInGroup, Quantity = quantity };
    }
}
