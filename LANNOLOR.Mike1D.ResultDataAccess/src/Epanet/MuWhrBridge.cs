/*
 * Turns a water hammer result file into an IResultData model of nodes and reaches (pipes, valves,
 * pumps) with head, pressure, flow and velocity time series. ReadHeader reads the file header and
 * builds maps from pipe and node IDs to grid point and node positions. It then picks the unit
 * conversions and creates the nodes, reaches and data items, also reading a companion .inp or .wh
 * file beside the result file for coordinates and end nodes when one exists. ReadData applies the
 * time filter and queues one record per kept step through ReadGridData, and WriteResultData then
 * appends converted values to every data item. Connect must run first so the file object exists,
 * and ReadHeader must precede ReadData because it sets the start time, quantities and index maps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.Generic.Spatial;
using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class MuWhrBridge : IResultReadBridge, IResultBridge, IEpanetResultReadBridge
    {
        #region Private Fields
        /// <summary>
        /// Indices of the time steps the filter accepted in the last ReadData call; ReadGridData
        /// and WriteResultData both skip any step not in this set, so they stay aligned.
        /// </summary>
        readonly HashSet<int> _timeStepFiltered = new HashSet<int>();
        private IConnection _connection = new Connection();
        private WhResultFile _whResultFile;
        private MuWhFileReader _whFileReader;
        private EpanetInpFileReader _inpFileReader;
        private bool _unitConvert;
        /// <summary>
        /// -1 means no target flow unit system was chosen; HandleUnitSystem overwrites it from the
        /// connection option.
        /// </summary>
        private int _targetFlowUnitSystem = -1;
        /// <summary>
        /// Stays -1 until HandleUnitSystem derives it from the target flow unit system;
        /// PressureUnit reads it only when conversion is on.
        /// </summary>
        private int _targetPressureUnitSystem = -1;
        /// <summary>
        /// Converters below stay null when source and target units match; HandleUnitSystem rebuilds
        /// them, and each conversion step skips a null converter.
        /// </summary>
        private UnitConverter _nodeDemandCnvter;
        private UnitConverter _nodeHeadCnvter;
        private UnitConverter _nodePressureCnvter;
        private UnitConverter _linkVelocityCnvter;
        private UnitConverter _whCoordinateCnvter;
        private UnitConverter _inpCoordinateCnvter;
        private IFilter _filter;
        /// <summary>
        /// Pipe ID to positions in the file's grid point list, with at most one position per
        /// distinct chainage; WriteResultData uses these positions to pick a reach's values from
        /// each time step record.
        /// </summary>
        private Dictionary<string, List<int>> _riverId2GridPointIndex = new Dictionary<string, List<int>>();
        /// <summary>
        /// Node ID to its position in the file's node list; these positions become the start and
        /// end node indices of reaches.
        /// </summary>
        private Dictionary<string, int> _nodeIdIndexDict = new Dictionary<string, int>();
        /// <summary>
        /// Pipe ID to a two-element array of from and to node indices, filled only for links whose
        /// both end nodes are known.
        /// </summary>
        private Dictionary<string, int[]> _linkNodesIndexDict = new Dictionary<string, int[]>();
        private Dictionary<string, IRes1DReach> _res1dReachDict = new Dictionary<string, IRes1DReach>();
        private IResultData _resultData;
        private Quantity _headQuantity;
        private Quantity _pressureQuantity;
        private Quantity _flowQuantity;
        private Quantity _velocityQuantity;

        /// <summary>
        /// Hands time step records from ReadGridData to WriteResultData in step order; holds only
        /// the steps that passed the filter.
        /// </summary>
        private ConcurrentQueue<IList<WhResultFile.WhGridPointResult>> _whResultItemsQueue = new ConcurrentQueue<IList<WhResultFile.WhGridPointResult>>();
        #endregion

        public MuWhrBridge()
        {
        }

        /// <summary>
        /// The given result data is used as is; ReadHeader creates a new ResultData only when none
        /// was supplied.
        /// </summary>
        public MuWhrBridge(IResultData result)
        {
            _resultData = result;

            _resultData.IgnoreCase = false; //we need to be case sensitive
        }

        #region Properties

        /// <summary>
        ///   Connection
        /// </summary>
        public IConnection Connection
        {
            get { return _connection; }
            set
            {
                // Assigning an equal connection keeps the current file object, so an open file is
                // not reopened.
                if (_connection.Equals(value)) return;

                _connection = value;
                _whResultFile = null; //we need to re-read the file
            }
        }

        /// <summary>
        /// The Filter
        /// </summary>
        public IFilter Filter
        {
            set { _filter = value; }
        }

        public IResultData ResultData
        {
            get { return _resultData; }
        }

        internal string ResultFileWarningInfo
        {
            get
            {
                return _whResultFile.ResultFileWarning;
            }
        }
        #endregion

        #region IResultReadBridge Members

        /// <summary>
        /// Creates the file object from the connection path only once and opens it if it is closed,
        /// so repeated calls reuse the same handle.
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            if (_whResultFile == null)
            {
                _whResultFile = new WhResultFile(_connection.FilePath.FullFilePath);
            }

            if (!_whResultFile.IsOpen())
            {
                _whResultFile.OpenFile();
            }
        }

        /// <summary>
        /// Header first, because ReadData depends on the start time, data items and index maps that
        /// ReadHeader sets up.
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);

            ReadData(diagnostics);

            var errorCount = diagnostics.ErrorCountRecursive; //Update diagnostics
        }

        /// <summary>
        /// Needs the file object from Connect. Both a clean header and one flagged FErrMagicnum
        /// build the full model, but the latter still throws afterwards, so
        /// GenerateDerivedProperties is skipped; any other header error throws before anything is
        /// built.
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            if (_resultData == null)
                _resultData = new ResultData();
            if (!_whResultFile.IsOpen())
            {
                _whResultFile.OpenFile();
            }

            EpanetError errorCodes = _whResultFile.ReadFileHeader();
            if (errorCodes == EpanetError.FErrNone || errorCodes == EpanetError.FErrMagicnum)
            {
                // populate UnitSystem etc. in resultdata class
                HandleHeaderData();

                // Must come before HandleResultDataSet, since the quantity units and coordinate
                // converters used there depend on the conversion state set here.
                HandleUnitSystem();

                // Note: dont change order of below method
                HandleResultDataSet();

                if (errorCodes == EpanetError.FErrMagicnum)
                {
                    throw new EpanetResultFileException(errorCodes, EpanetErrorC.EpanetErrorToString(errorCodes));
                }
            }
            else
            {
                throw new EpanetResultFileException(errorCodes, EpanetErrorC.EpanetErrorToString(errorCodes));
            }

            // Reached only when the header was read without error.
            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Does nothing without a file object. Any exception from time filtering, reading or
        /// writing is caught and recorded as a diagnostic error instead of being thrown.
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            if (_whResultFile == null) return;

            try
            {
                // Stop watch
                System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

                // Clear record to avoid being influenced by previous read result or moving time step operation
                _timeStepFiltered.Clear();

                // get the um file result timesteps
                for (int i = 0; i < _whResultFile.NoOfTimeSteps; i++)
                {
                    // Step times are capped at the simulation duration: with a 0.5 s step, a 10 s
                    // duration and 25 steps, step 24 would be 12 s and is clamped to 10 s.
                    float totalSeconds = Math.Min(_whResultFile.SimulationDuration, _whResultFile.TimeStep * i);
                    // StartTime was set by HandleResultDataSet during ReadHeader.
                    DateTime dateTime = _resultData.StartTime.AddSeconds(totalSeconds);

                    // The filter sees both the time and the raw step index; with no filter every
                    // step is kept.
                    if (_filter == null || _filter.Include(dateTime, i))
                    {
                        _resultData.TimesList.Add(dateTime);

                        _timeStepFiltered.Add(i);
                    }
                }

                // read epanet result file node and link data
                ReadGridData();

                // Runs after ReadGridData has queued all kept steps, so every queued record is
                // consumed here in the same order.
                WriteResultData();

                // Stop watch
                stopWatch.Stop();
            }
            catch (Exception e)
            {
                diagnostics.Error(new DiagnosticItemID("BR_ERR_CannotReadData", e.Message));
            }

            return;
        }

        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Closes the file only if it exists and is open, so calling it twice or before Connect is
        /// harmless.
        /// </summary>
        public void Finish()
        {
            if (_whResultFile != null && _whResultFile.IsOpen())
            {
                _whResultFile.CloseFile();
            }
        }

        #endregion

        /// <summary>
        /// Both options come from the file header and need the file object.
        /// </summary>
        public int FlowUnitOption { get { return _whResultFile.FlowUnitsOption; } }
        public int PressureUnitOption { get { return _whResultFile.PressureUnitsOption; } }

        public string SourceTracingNode { get; private set; }


        #region Private Methods
        /// <summary>
        /// Groups grid points by pipe ID in file order. When a pipe already holds a grid point at
        /// the same chainage, the last index in its list is overwritten with the current one rather
        /// than appended; for example chainages 0, 0.5, 0.5 at positions 3, 4, 5 give the list [3,
        /// 5].
        /// </summary>
        private void HandleHeaderData()
        {
            int gridPointCount = 0;
            var pipeChainageDict = new Dictionary<string, HashSet<double>>();
            _riverId2GridPointIndex = new Dictionary<string, List<int>>();
            foreach (WhResultFile.WhGridPointItem gridPoint in _whResultFile.WhGridPoints)
            {
                if (_riverId2GridPointIndex.ContainsKey(gridPoint.PipeID))
                {
                    if (pipeChainageDict[gridPoint.PipeID].Contains(gridPoint.Chainage))
                    {
                        var existingItems = _riverId2GridPointIndex[gridPoint.PipeID];
                        existingItems[existingItems.Count - 1] = gridPointCount;
                    }
                    else
                    {
                        _riverId2GridPointIndex[gridPoint.PipeID].Add(gridPointCount);
                    }
                }
                else
                {
                    // First grid point of a pipe starts both its chainage set and its index list.
                    pipeChainageDict[gridPoint.PipeID] = new HashSet<double>();
                    _riverId2GridPointIndex[gridPoint.PipeID] = new List<int> { gridPointCount };
                }
                pipeChainageDict[gridPoint.PipeID].Add(gridPoint.Chainage);
                gridPointCount++;
            }

            // The same counter is reused for node positions; a repeated node ID keeps its later
            // position.
            gridPointCount = 0;
            foreach (WhResultFile.WhNodeItem whNodeItem in _whResultFile.NodeItems)
            {
                _nodeIdIndexDict[whNodeItem.NodeID] = gridPointCount++;
            }

            // Links with an empty or unknown end node get no entry, so CreateReachDataset gives
            // them -1 end indices, which InitializeReachGridPoint may fill from a companion file.
            foreach (WhResultFile.WhLinksDef linkDef in _whResultFile.LinksDef)
            {
                if (!string.IsNullOrEmpty(linkDef.FromNodeID) && !string.IsNullOrEmpty(linkDef.ToNodeID) &&
                        _nodeIdIndexDict.ContainsKey(linkDef.FromNodeID) && _nodeIdIndexDict.ContainsKey(linkDef.ToNodeID))
                {
                    int fromNodeIndex = _nodeIdIndexDict[linkDef.FromNodeID];
                    int toNodeIndex = _nodeIdIndexDict[linkDef.ToNodeID];
                    _linkNodesIndexDict[linkDef.PipeID] = new int[] { fromNodeIndex, toNodeIndex };
                }
            }
        }

        /// <summary>
        /// Adding zero seconds leaves the chosen time unchanged. The .inp start time wins;
        /// otherwise the connection's "starttime" option is cast to DateTime, and failing both,
        /// today's date at midnight is used.
        /// </summary>
        private DateTime GetStartTime()
        {
            int totalSeconds = 0;

            if (_inpFileReader != null)
                return _inpFileReader.StartDateTime.AddSeconds(totalSeconds);

            IConnection connection = _resultData.Connection;
            DateTime startDateTime = DateTime.Today;
            if (connection.Options.ContainsKey("starttime"))
                startDateTime = (DateTime)(connection.Options["starttime"]);

            return startDateTime.AddSeconds(totalSeconds);
        }

        /// <summary>
        /// Nodes without a known coordinate get NaN for X and Y rather than zero.
        /// </summary>
        private Res1DNode CreateNodeDataset(WhResultFile.WhNodeItem whNode)
        {
            string nodeId = whNode.NodeID;
            ICoordinate nodeCoordinate = GetNodeCoordinate(nodeId);
            var node = new EpanetNode
            {
                Type = GetNodeType(whNode),
                XCoordinate = nodeCoordinate != null ? nodeCoordinate.X : double.NaN,
                YCoordinate = nodeCoordinate != null ? nodeCoordinate.Y : double.NaN,
                Id = nodeId
            };

            _resultData.Nodes.Add(node);

            return node;
        }

        /// <summary>
        /// The cache is checked first so a known reach ID returns the existing reach without
        /// creating or adding another.
        /// </summary>
        private IRes1DReach CreateReachDataset(WhResultFile.WhLinksDef linkDef)
        {
            string reachId = linkDef.PipeID;
            if (_res1dReachDict.ContainsKey(reachId))
                return _res1dReachDict[reachId];

            TypeCode reachType = GetReachType(linkDef);
            // Missing link entries give -1 for both end node indices.
            int[] fromToNodeIndex = _linkNodesIndexDict.ContainsKey(reachId) ? _linkNodesIndexDict[reachId] : null;
            //create reach
            Res1DReach res1dReach = new Res1DTypedReach(reachType)
            {
                DirectionType = DirectionTypes.Positive,
                Name = reachId,
                StartNodeIndex = fromToNodeIndex != null && fromToNodeIndex.Length == 2 ? fromToNodeIndex[0] : -1,
                EndNodeIndex = fromToNodeIndex != null && fromToNodeIndex.Length == 2 ? fromToNodeIndex[1] : -1
            };

            // Runs before the reach is added, as it may fill missing end node indices and sets the
            // grid points and geometry.
            InitializeReachGridPoint(res1dReach, linkDef);

            //add reach in result data
            _resultData.Reaches.Add(res1dReach);

            return res1dReach;
        }

        /// <summary>
        /// Grid points are always reset to an empty list, and stay empty when the pipe has no grid
        /// points. Geometry comes only from the .inp file; without it grid points get NaN
        /// positions.
        /// </summary>
        private void InitializeReachGridPoint(IRes1DReach res1dReach, WhResultFile.WhLinksDef linkDef)
        {
            string reachId = res1dReach.Name;
            res1dReach.GridPoints = new Res1DGridPoints();
            if (string.IsNullOrEmpty(reachId) || !_riverId2GridPointIndex.ContainsKey(reachId))
                return;

            List<int> gridPointIndex = _riverId2GridPointIndex[reachId];
            res1dReach.DigiPoints = GetLinkCoordinateSequence(reachId);

            if (res1dReach.DigiPoints == null || res1dReach.DigiPoints.Count == 0)
            {
                InitializeGridPointWithoutGeom(res1dReach, linkDef, gridPointIndex);
                return;
            }

            // Fallback end nodes come from the .inp file, else the .wh file; an end node ID that
            // is unknown gives -1.
            if (res1dReach.StartNodeIndex == -1 || res1dReach.EndNodeIndex == -1)
            {
                int[] nodeindex = GetLinkEndNodeIndex(reachId);
                if (nodeindex != null)
                {
                    res1dReach.StartNodeIndex = nodeindex[0];
                    // The index array has two entries, so this is the last node's index.
                    res1dReach.EndNodeIndex = nodeindex.LastOrDefault();
                }
            }

            // M becomes the running distance along the polyline: points (0,0), (3,4), (3,10) get M
            // of 0, 5 and 11, leaving geomChainage at 11.
            double geomChainage = 0;
            res1dReach.DigiPoints[0].M = 0;
            for (int i = 1; i < res1dReach.DigiPoints.Count; i++)
            {
                var fromCoord = res1dReach.DigiPoints[i - 1] as Coordinate;
                var toCoord = res1dReach.DigiPoints[i] as Coordinate;
                // If either point is not a Coordinate, that point's M is left as it was and
                // geomChainage is not advanced for that segment.
                if (toCoord != null && fromCoord != null)
                    geomChainage = toCoord.M = fromCoord.DistanceXY(toCoord) + fromCoord.M;
            }

            // For pipes this is the link length from the file, converted when a coordinate
            // converter exists; for other link types it is the largest M, which normally equals
            // geomChainage.
            var linkChainage = GetLinkChainage(res1dReach, linkDef);
            if (geomChainage != linkChainage)
            {
                // M values are rescaled so the line ends at the link length: geometry length 11
                // with link length 22 gives ratio 2 and M of 0, 10, 22. Skipped when either length
                // is zero or less.
                if (linkChainage > 0 && geomChainage > 0)
                {
                    var chainageRatio = linkChainage / geomChainage;
                    for (int i = 1; i < res1dReach.DigiPoints.Count; i++)
                    {
                        res1dReach.DigiPoints[i].M = res1dReach.DigiPoints[i].M * chainageRatio;
                    }
                }
            }

            // Grid points are placed in ascending chainage order, independent of their order in
            // the file.
            var gridPoints = gridPointIndex.ConvertAll(gpIndex => _whResultFile.WhGridPoints[gpIndex]);
            gridPoints.Sort((item1, item2) => item1.Chainage.CompareTo(item2.Chainage));
            foreach (var gridPoint in gridPoints)
            {
                // The stored chainage is scaled by the link chainage, so 0.25 on a 22 long link
                // gives 5.5.
                double chainage = gridPoint.Chainage * linkChainage;
                var res1dGridPoint = new Res1DGridPoint()
                {
                    Chainage = chainage
                };

                try
                {
                    // Looks up the X and Y at that distance along the M-measured polyline.
                    var gridPointCoordinate = res1dReach.DigiPoints.LocateAlong(chainage, ExtrapolationTypes.Fixed);
                    if (gridPointCoordinate != null)
                    {
                        res1dGridPoint.X = gridPointCoordinate.X;
                        res1dGridPoint.Y = gridPointCoordinate.Y;
                    }
                    // Adding is inside the try, so a grid point whose location lookup throws is
                    // left out of the reach.
                    res1dReach.GridPoints.Add(res1dGridPoint);
                }
                // wont reach here if no geometry
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Builds grid points in ascending chainage order with NaN positions; unlike the geometry
        /// path, chainage here is the file link length scaled and then passed through the
        /// coordinate converter.
        /// </summary>
        private void InitializeGridPointWithoutGeom(IRes1DReach res1dReach, WhResultFile.WhLinksDef linkDef,
            List<int> gridPointIndex)
        {
            var gridPoints = gridPointIndex.ConvertAll(gpIndex => _whResultFile.WhGridPoints[gpIndex]);
            gridPoints.Sort((item1, item2) => item1.Chainage.CompareTo(item2.Chainage));
            foreach (var gridPoint in gridPoints)
            {
                double chainage = GetGridPointChainage(gridPoint, linkDef.Length);
                var res1dGridPoint = new Res1DGridPoint()
                {
                    Chainage = chainage
                };

                try
                {
                    res1dGridPoint.X = double.NaN;
                    res1dGridPoint.Y = double.NaN;
                    res1dReach.GridPoints.Add(res1dGridPoint);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// If any value is NaN or infinite, every value in the array, not just the bad ones, is set
        /// to 1e-30; the return tells whether that happened, though the callers here do not use it.
        /// </summary>
        private bool CorrectDataItemValues(float[] dataItemValues)
        {
            if (dataItemValues.Contains(float.NaN) ||
                dataItemValues.Contains(float.PositiveInfinity) ||
                dataItemValues.Contains(float.NegativeInfinity))
            {
                for (int i = 0; i < dataItemValues.Length; i++)
                {
                    dataItemValues[i] = 1e-30f;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Every node in the file becomes a node in the result, even if the filter rejects both of
        /// its data items.
        /// </summary>
        private void HandleNodeDataItems()
        {
            foreach (var whNode in _whResultFile.NodeItems)
            {
                Res1DNode node = CreateNodeDataset(whNode);

                int index = 0;
                foreach (Quantity quantity in new[]
                {
                  _headQuantity,
                  _pressureQuantity
                })
                {
                    // NumberWithinGroup is 0 for head and 1 for pressure.
                    DataItem di = CreateDataItem(false, quantity, index++);
                    di.ItemTypeGroup = ItemTypeGroup.NodeItem;
                    if (_filter == null || _filter.Include(di))
                    {
                        node.DataItems.Add(di);
                    }
                }
            }
        }

        /// <summary>
        /// NumberWithinGroup is the link's position in the file, shared by all four quantities of
        /// that link. Any exception ends the loop silently, keeping the reaches already added.
        /// </summary>
        private void HandleReachDataItems()
        {
            try
            {
                int index = 0;
                foreach (var linkDef in _whResultFile.LinksDef)
                {
                    string reachId = linkDef.PipeID;

                    IRes1DReach res1dReach = CreateReachDataset(linkDef);
                    // Id is set here because WriteResultData looks up the grid point list by reach
                    // Id.
                    res1dReach.Id = reachId;

                    foreach (Quantity quantity in new[]
                    {
                        _headQuantity,
                        _pressureQuantity,
                        _flowQuantity,
                        _velocityQuantity
                    })
                    {
                        DataItem di = CreateDataItem(true, quantity, index);
                        di.ItemTypeGroup = ItemTypeGroup.ReachItem;

                        if (_riverId2GridPointIndex.ContainsKey(reachId))
                        {
                            var gridPointIndexes = _riverId2GridPointIndex[reachId];
                            // The index list runs over the reach's own grid points: three grid
                            // points give [0, 1, 2].
                            di.IndexList = Enumerable.Range(0, gridPointIndexes.Count).ToArray();
                        }


                        if (_filter == null || _filter.Include(di))
                        {
                            res1dReach.DataItems.Add(di);
                        }
                    }
                    index++;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Scales the stored chainage by the link length and converts it to the target coordinate
        /// unit when a converter exists; used only when the reach has no geometry.
        /// </summary>
        private double GetGridPointChainage(WhResultFile.WhGridPointItem gridPoint, double linkChainage)
        {
            double gridPointChainage = gridPoint.Chainage * linkChainage;
            if (_whCoordinateCnvter != null)
                return _whCoordinateCnvter.Convert(gridPointChainage);

            return gridPointChainage;
        }

        /// <summary>
        /// Needs DigiPoints to be set, which InitializeReachGridPoint ensures before calling this.
        /// </summary>
        private double GetLinkChainage(IRes1DReach res1dReach, WhResultFile.WhLinksDef linkDef)
        {
            if (GetReachType(linkDef) != TypeCode.Pipe && res1dReach.DigiPoints.Any())
                return res1dReach.DigiPoints.Max(item => item.M);

            if (_whCoordinateCnvter != null)
                return _whCoordinateCnvter.Convert(linkDef.Length);

            return linkDef.Length;
        }

        /// <summary>
        /// The quantities carry the target units, as FlowUnit(false) and the others reflect
        /// HandleUnitSystem's choice. Companion .inp and .wh files are found by swapping the result
        /// file's extension.
        /// </summary>
        private void HandleResultDataSet()
        {
            _headQuantity = new Quantity("Water hammer Head", "Head", eumItem.eumIHead, HeadUnit(false));
            _pressureQuantity = new Quantity("Water hammer Pressure", "Pressure", eumItem.eumIPressure, PressureUnit(false));
            // This cast value is the same one DoUnitConversion treats as flow.
            _flowQuantity = new Quantity("Water hammer Flow", "Flow", (eumItem)100430, FlowUnit(false));
            _velocityQuantity = new Quantity("Water hammer Velocity", "Velocity", eumItem.eumIVelocity, VelocityUnit(false));
            //result items
            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

            string inpFilePath = Path.ChangeExtension(_whResultFile.FilePath, ".inp");
            string muWhFilePath = Path.ChangeExtension(_whResultFile.FilePath, ".wh");
            if (File.Exists(inpFilePath))
            {
                _inpFileReader = new EpanetInpFileReader(inpFilePath);
                _inpFileReader.Read();
                // The .inp coordinates are taken as metres; a converter is made only when the
                // target system uses feet.
                if (InpCoordinateUnit(true) != InpCoordinateUnit(false))
                {
                    _inpCoordinateCnvter = new UnitConverter((int)InpCoordinateUnit(true), (int)InpCoordinateUnit(false));
                }
            }

            if (File.Exists(muWhFilePath))
            {
                _whFileReader = new MuWhFileReader(muWhFilePath);
                _whFileReader.ParseFile();
            }

            // Runs after the .inp reader is created so its start time takes priority.
            _resultData.StartTime = GetStartTime();
            _resultData.EndTime = _resultData.StartTime.AddSeconds(_whResultFile.SimulationDuration);


            // Nodes are created before reaches, so node positions from HandleHeaderData line up
            // with the nodes list that reach end indices refer to.
            HandleNodeDataItems();
            HandleReachDataItems();

            stopWatch.Stop();
        }

        private void ReadGridData()
        {
            // One record is read for each step in step order, and only included steps are queued. A null record ends reading
            // early, and WriteResultData then stops when the queue runs empty.
            for (int timestep = 0; timestep < _whResultFile.NoOfTimeSteps; timestep++)
            {

                // A record is read for every step, kept or not, because records come one after
                // another from the file; skipping the call for an excluded step would shift all
                // later records.
                var gridPointsAtTs = _whResultFile.GetNextTimestepValues();
                if (gridPointsAtTs == null)
                {
                    break;
                }

                if (!_timeStepFiltered.Contains(timestep))
                {
                    continue;
                }
                _whResultItemsQueue.Enqueue(gridPointsAtTs);
            }
        }

        /// <summary>
        /// Takes one queued record per kept step. For each reach, values are picked at its grid
        /// point positions and cleaned, converted and appended to each existing data item; each
        /// node gets its head and pressure from its own grid point.
        /// </summary>
        private void WriteResultData()
        {
            for (int timestep = 0; timestep < _whResultFile.NoOfTimeSteps; timestep++)
            {

                if (!_timeStepFiltered.Contains(timestep))
                {
                    continue;
                }

                if (!_whResultItemsQueue.TryDequeue(out IList<WhResultFile.WhGridPointResult> resultItem))
                    break;

                foreach (IRes1DReach reach in _resultData.Reaches)
                {
                    // Every reach is expected to have an entry here; a missing one throws
                    // KeyNotFoundException, which ReadData reports as a diagnostic error.
                    List<int> gridPointIndex = _riverId2GridPointIndex[reach.Id];
                    //head
                    float[] whValues = gridPointIndex.ConvertAll(item => resultItem[item].HGL).ToArray();
                    CorrectDataItemValues(whValues);
                    IDataItem di = reach.GetDataItem(_headQuantity);
                    if (di != null)
                    {
                        // _headQuantity is the same object as the item's quantity, so this matches
                        // the other branches.
                        DoUnitConversion(whValues, _headQuantity);
                        di.TimeData.Add(whValues);
                    }

                    //pressure
                    di = reach.GetDataItem(_pressureQuantity);
                    if (di != null)
                    {
                        whValues = gridPointIndex.ConvertAll(item => resultItem[item].Pressure).ToArray();
                        CorrectDataItemValues(whValues);
                        DoUnitConversion(whValues, di.Quantity);
                        di.TimeData.Add(whValues);
                    }

                    //flow
                    di = reach.GetDataItem(_flowQuantity);
                    if (di != null)
                    {
                        whValues = gridPointIndex.ConvertAll(item => resultItem[item].Flow).ToArray();
                        CorrectDataItemValues(whValues);
                        // isFlow makes the array conversion run even when no target unit system is
                        // set, so the flow converter still applies whenever it exists.
                        DoUnitConversion(whValues, di.Quantity, true);
                        di.TimeData.Add(whValues);
                    }

                    //velocity
                    di = reach.GetDataItem(_velocityQuantity);
                    if (di != null)
                    {
                        whValues = gridPointIndex.ConvertAll(item => resultItem[item].Velocity).ToArray();

                        CorrectDataItemValues(whValues);
                        DoUnitConversion(whValues, di.Quantity);
                        di.TimeData.Add(whValues);
                    }
                }

                // Maps each node ID to its grid point position in the record; it is rebuilt on
                // every kept step.
                var nodeId2Index = new System.Collections.Generic.Dictionary<string, int>();
                foreach (WhResultFile.WhNodeItem whNode in _whResultFile.NodeItems)
                {
                    nodeId2Index[whNode.NodeID] = whNode.GridPoint;
                }

                foreach (IRes1DNode node in _resultData.Nodes)
                {
                    // Every node in the result must be in the file's node list, as both come from
                    // NodeItems.
                    int index = nodeId2Index[node.Id];

                    //head
                    IDataItem di = node.GetDataItem(_headQuantity);
                    if (di != null)
                    {
                        // The single-value overload has no flow flag and returns the value
                        // unchanged when conversion is off.
                        float head = DoUnitConversion(resultItem[index].HGL, _headQuantity);
                        di.TimeData.Add(head);
                    }

                    //pressure
                    di = node.GetDataItem(_pressureQuantity);
                    if (di != null)
                    {
                        float pressure = DoUnitConversion(resultItem[index].Pressure, _pressureQuantity);
                        di.TimeData.Add(pressure);
                    }
                }
            }
        }

        /// <summary>
        /// Without conversion and outside the flow case the array is left untouched. Otherwise
        /// values are copied to doubles, converted by the converter that matches the quantity's
        /// item, and written back as floats; items with no matching case or a null converter keep
        /// their values.
        /// </summary>
        private void DoUnitConversion(float[] itemValues, IQuantity q, bool isFlow = false)
        {
            if (!_unitConvert && !isFlow)
                return;

            double[] dataArray = new double[itemValues.Count()];
            int i;
            for (i = 0; i < itemValues.Count(); i++)
            {
                dataArray[i] = itemValues[i];
            }

            var eumItemVal = q.EumQuantity.Item;
            switch (eumItemVal)
            {
                case (eumItem)100430: // flow
                case eumItem.eumIWaterDemand: // 100089 default demand
                    {
                        if (_nodeDemandCnvter != null)
                            _nodeDemandCnvter.Convert(dataArray, 0.000001);
                        break;
                    }

                case eumItem.eumIPressure: // 100450 Pressure
                {
                    if (_nodePressureCnvter != null)
                        _nodePressureCnvter.Convert(dataArray, 0.000001);
                    break;
                }


                case eumItem.eumIHead: // 100372 // hydraulic head
                case (eumItem)100442://100442 = LiquidLevel;
                    {
                        if (_nodeHeadCnvter != null)
                            _nodeHeadCnvter.Convert(dataArray, 0.000001);
                        break;
                    }
                case eumItem.eumIVelocity: // velocity
                    {
                        if (_linkVelocityCnvter != null)
                            _linkVelocityCnvter.Convert(dataArray, 0.000001);
                        break;
                    }
            }

            for (i = 0; i < dataArray.Count(); i++)
            {
                itemValues[i] = (float)dataArray[i];
            }
        }

        /// <summary>
        /// Same quantity-to-converter matching as the array overload, but it skips all conversion
        /// whenever _unitConvert is false.
        /// </summary>
        private float DoUnitConversion(float itemValue, IQuantity q)
        {
            if (!_unitConvert) return itemValue;

            var eumItemVal = q.EumQuantity.Item;
            switch (eumItemVal)
            {
                case (eumItem)100430: // flow
                case eumItem.eumIWaterDemand://100089 Demand
                    {
                        if (_nodeDemandCnvter != null)
                            itemValue = (float)_nodeDemandCnvter.Convert(itemValue);
                        break;
                    }

                case eumItem.eumIPressure:// 100450 Pressure
                    {
                        if (_nodePressureCnvter != null)
                            itemValue = (float)_nodePressureCnvter.Convert(itemValue);
                        break;
                    }


                case eumItem.eumIHead: // 100372 // hydraulic head
                case (eumItem)100442://100442 = LiquidLevel;
                    {
                        if (_nodeHeadCnvter != null)
                            itemValue = (float)_nodeHeadCnvter.Convert(itemValue);
                        break;
                    }
                case eumItem.eumIVelocity: // velocity
                    {
                        if (_linkVelocityCnvter != null)
                            itemValue = (float)_linkVelocityCnvter.Convert(itemValue);
                        break;
                    }
            }

            return itemValue;
        }

        /// <summary>
        /// Gives 0 before Connect has created the file object.
        /// </summary>
        public int NumberOfTimeSteps
        {
            get
            {
                if (_whResultFile == null)
                    return 0;

                return _whResultFile.NoOfTimeSteps;
            }
        }

        #region Util Methods
        /// <summary>
        /// Codes 1 and 24 map to Junction, 21 and 22 to Tank and 23 to AirChamber; any other code
        /// also becomes Junction.
        /// </summary>
        private NodeType GetNodeType(WhResultFile.WhNodeItem whNode)
        {
            switch (whNode.NodeType)
            {
                case 1:
                case 24:
                    return NodeType.Junction;
                case 21:
                case 22:
                    return NodeType.Tank;
                case 23:
                    return NodeType.AirChamber;
                default:
                    return NodeType.Junction;
            }
        }

        /// <summary>
        /// Code 1 maps to Pipe, 2 to TCV and 3 to Pump; any other code also becomes Pipe.
        /// </summary>
        private TypeCode GetReachType(WhResultFile.WhLinksDef linkDef)
        {
            switch (linkDef.LinkType)
            {
                case 1:
                    return TypeCode.Pipe;
                case 2:
                    return TypeCode.TCV;
                case 3:
                    return TypeCode.Pump;
                default:
                    return TypeCode.Pipe;
            }
        }

        /// <summary>
        /// vectorItem is true for reach items, which hold one value per grid point, and false for
        /// node items.
        /// </summary>
        private DataItem CreateDataItem(bool vectorItem, Quantity quantity, int indexInGroup)
        {
            return new DataItem(vectorItem)
            {
                NumberWithinGroup = indexInGroup,
                Quantity = quantity
            };
        }

        /// <summary>
        /// The .inp file takes priority over the .wh file; null when neither companion file was
        /// read.
        /// </summary>
        private IDictionary<string, string[]> GetLinkEndNodes()
        {
            if (_inpFileReader != null)
            {
                return _inpFileReader.LinkEndNodes;
            }
            else if (_whFileReader != null)
            {
                return _whFileReader.LinkEndNodes;
            }

            return null;
        }

        /// <summary>
        /// Gives null when no end node list exists for the link; otherwise the first and last
        /// listed nodes, each -1 if blank or not in the node index map.
        /// </summary>
        private int[] GetLinkEndNodeIndex(string linkID)
        {
            var linkEndNodesDict = GetLinkEndNodes();
            string[] endNodes;
            if (linkEndNodesDict == null ||
                    !linkEndNodesDict.TryGetValue(linkID, out endNodes))
            {
                return null;
            }

            if (endNodes == null) return null;
            var firstNodeId = endNodes.FirstOrDefault();
            var lastNodeId = endNodes.LastOrDefault();
            return new int[]
            {
                !string.IsNullOrWhiteSpace(firstNodeId) && _nodeIdIndexDict.ContainsKey(firstNodeId) ? _nodeIdIndexDict[firstNodeId] : -1,
                !string.IsNullOrWhiteSpace(lastNodeId) && _nodeIdIndexDict.ContainsKey(lastNodeId) ? _nodeIdIndexDict[lastNodeId] : -1
            };
        }

        /// <summary>
        /// Also called directly inside the assembly. The flow units fix the head, velocity and
        /// coordinate units (feet for the US group, metres for the SI group) and the pressure
        /// target (PSI or metres of water); LCD is treated as CFS and KB1 and KB2 as LPS. A target
        /// equal to the file's own flow unit leaves _unitConvert false.
        /// </summary>
        internal void HandleUnitSystem()
        {
            _unitConvert = false;
            // Conversion is considered only when the parameter unit system is User and the connection
            // gives a "TargetUnitSystem" option. Otherwise the converters keep their earlier
            // values.
            if (_resultData.Parameters.UnitSystem != UnitSystem.User ||
                !_resultData.Connection.Options.ContainsKey("TargetUnitSystem"))
            {
                return;
            }

            // The option must hold a boxed int, or the cast throws.
            _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];//CFS, GPM, MGD, IMGD, AFD, LPS, LPM, CMH, CMD, CMS
            if (_targetFlowUnitSystem != -1
                    && _targetFlowUnitSystem != _whResultFile.FlowUnitsOption)
            {
                switch (_targetFlowUnitSystem)
                {
                    case (int)FlowUnitsType.CFS:
                    case (int)FlowUnitsType.GPM:
                    case (int)FlowUnitsType.MGD:
                    case (int)FlowUnitsType.IMGD:
                    case (int)FlowUnitsType.AFD:
                        _targetPressureUnitSystem = (int)PressureUnits.PSI;
                        break;
                    case (int)FlowUnitsType.LPS:
                    case (int)FlowUnitsType.LPM:
                    case (int)FlowUnitsType.CMH:
                    case (int)FlowUnitsType.CMD:
                    case (int)FlowUnitsType.CMS:
                        _targetPressureUnitSystem = (int)PressureUnits.KM;
                        break;
                    case (int)FlowUnitsType.KB1:
                    case (int)FlowUnitsType.KB2:
                        _targetFlowUnitSystem = (int)FlowUnitsType.LPS;
                        _targetPressureUnitSystem = (int)PressureUnits.KM;
                        break;
                    case (int)FlowUnitsType.LCD:
                        _targetFlowUnitSystem = (int)FlowUnitsType.CFS;
                        _targetPressureUnitSystem = (int)PressureUnits.PSI;
                        break;
                }

                // Set for every differing target, including values no case matches, which keep the
                // earlier pressure target.
                _unitConvert = true;
            }

            _nodeDemandCnvter = null;
            _nodeHeadCnvter = null;
            _nodePressureCnvter = null;
            _linkVelocityCnvter = null;
            _whCoordinateCnvter = null;
            // FlowUnit(true) always returns cubic metres per second, so this converter exists
            // whenever the chosen flow unit maps to another unit.
            if (FlowUnit(true) != FlowUnit(false))
            {
                _nodeDemandCnvter = new UnitConverter((int)FlowUnit(true), (int)FlowUnit(false));
            }

            // With conversion off both sides come from the file's option, so these head, pressure,
            // velocity and coordinate converters stay null.
            if (HeadUnit(true) != HeadUnit(false))
            {
                _nodeHeadCnvter = new UnitConverter((int)HeadUnit(true), (int)HeadUnit(false));
            }

            if (PressureUnit(true) != PressureUnit(false))
            {
                _nodePressureCnvter = new UnitConverter((int)PressureUnit(true), (int)PressureUnit(false));
            }

            if (VelocityUnit(true) != VelocityUnit(false))
            {
                _linkVelocityCnvter = new UnitConverter((int)VelocityUnit(true), (int)VelocityUnit(false));
            }

            if (WhCoordinateUnit(true) != WhCoordinateUnit(false))
            {
                _whCoordinateCnvter = new UnitConverter((int)WhCoordinateUnit(true), (int)WhCoordinateUnit(false));
            }
        }

        /// <summary>
        /// The .inp reader takes priority over the .wh reader, and each uses its own coordinate
        /// converter; a converted coordinate is returned as a new object with X and Y only.
        /// </summary>
        private ICoordinate GetNodeCoordinate(string nodeID)
        {
            ICoordinate nodeCoord = null;
            UnitConverter normalCoordinateConvertor = null;
            if (_inpFileReader != null)
            {
                nodeCoord = _inpFileReader.GetNodeCoordinate(nodeID);
                normalCoordinateConvertor = _inpCoordinateCnvter;
            }
            else if (_whFileReader != null)
            {
                nodeCoord = _whFileReader.GetNodeCoordinate(nodeID);
                normalCoordinateConvertor = _whCoordinateCnvter;
            }

            if (nodeCoord != null && normalCoordinateConvertor != null)
            {
                nodeCoord = new Coordinate()
                {
                    X = normalCoordinateConvertor.Convert(nodeCoord.X),
                    Y = normalCoordinateConvertor.Convert(nodeCoord.Y)
                };
            }

            return nodeCoord;
        }

        /// <summary>
        /// Link geometry comes only from the .inp file. Converted points carry only X and Y; their
        /// M values are filled in later by InitializeReachGridPoint.
        /// </summary>
        private ICoordinateSequence GetLinkCoordinateSequence(string linkID)
        {
            ICoordinateSequence linkCooridnates = null;
            UnitConverter normalCoordinateConvertor = null;
            if (_inpFileReader != null)
            {
                linkCooridnates = _inpFileReader.GetLinkCoordinateSequence(linkID);
                normalCoordinateConvertor = _inpCoordinateCnvter;
            }

            if (linkCooridnates != null && normalCoordinateConvertor != null)
            {
                var convertedLinkCoordinates = CoordinateList.Create(CoordinateType.XYM, linkCooridnates.Count);
                foreach (ICoordinate coordinate in linkCooridnates)
                {
                    var c = new Coordinate()
                    {
                        X = normalCoordinateConvertor.Convert(coordinate.X),
                        Y = normalCoordinateConvertor.Convert(coordinate.Y)
                    };
                    convertedLinkCoordinates.Add(c);
                }

                linkCooridnates = convertedLinkCoordinates;
            }

            return linkCooridnates;
        }

        /// <summary>
        /// The original flow unit is fixed at cubic metres per second; the other unit follows the
        /// target when converting, else the file's flow option, and is undefined for unknown
        /// options.
        /// </summary>
        private eumUnit FlowUnit(bool original = true)
        {
            if (original)
            {
                return eumUnit.eumUm3PerSec;
            }
            switch (_unitConvert ? _targetFlowUnitSystem : _whResultFile.FlowUnitsOption)
            {
                case (int)FlowUnitsType.CFS:
                    return eumUnit.eumUft3PerSec;
                case (int)FlowUnitsType.GPM:
                    return eumUnit.eumUGalPerMin;
                case (int)FlowUnitsType.MGD:
                    return eumUnit.eumUMgalPerDay;
                case (int)FlowUnitsType.IMGD:
                    return eumUnit.eumUMgalUKPerDay;
                case (int)FlowUnitsType.AFD:
                    return eumUnit.eumUacftPerDay;
                case (int)FlowUnitsType.LPS:
                    return eumUnit.eumUliterPerSec;
                case (int)FlowUnitsType.LPM:
                    return eumUnit.eumUliterPerMin;
                case (int)FlowUnitsType.CMH:
                    return eumUnit.eumUm3PerHour;
                case (int)FlowUnitsType.CMD:
                    return eumUnit.eumUm3PerDay;
                case (int)FlowUnitsType.CMS:
                    return (eumUnit)1810;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Head unit follows the flow unit family: feet for CFS, GPM, MGD, IMGD and AFD, metres for
        /// LPS, LPM, CMH, CMD and CMS.
        /// </summary>
        private eumUnit HeadUnit(bool original = true)
        {
            switch (!_unitConvert || original ? _whResultFile.FlowUnitsOption : _targetFlowUnitSystem)
            {
                case (int)FlowUnitsType.CFS:
                case (int)FlowUnitsType.GPM:
                case (int)FlowUnitsType.MGD:
                case (int)FlowUnitsType.IMGD:
                case (int)FlowUnitsType.AFD:
                        return eumUnit.eumUfeet;
                case (int)FlowUnitsType.LPS:
                case (int)FlowUnitsType.LPM:
                case (int)FlowUnitsType.CMH:
                case (int)FlowUnitsType.CMD:
                case (int)FlowUnitsType.CMS:
                    return eumUnit.eumUmeter;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Same flow-family rule as HeadUnit, giving feet or metres per second.
        /// </summary>
        private eumUnit VelocityUnit(bool original = true)
        {
            switch (!_unitConvert || original ? _whResultFile.FlowUnitsOption : _targetFlowUnitSystem)
            {
                case (int)FlowUnitsType.CFS:
                case (int)FlowUnitsType.GPM:
                case (int)FlowUnitsType.MGD:
                case (int)FlowUnitsType.IMGD:
                case (int)FlowUnitsType.AFD:
                        return eumUnit.eumUfeetPerSec;
                case (int)FlowUnitsType.LPS:
                case (int)FlowUnitsType.LPM:
                case (int)FlowUnitsType.CMH:
                case (int)FlowUnitsType.CMD:
                case (int)FlowUnitsType.CMS:
                    return eumUnit.eumUmeterPerSec;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Uses the file's pressure option, or the target derived in HandleUnitSystem when
        /// converting; KM maps to metres of water.
        /// </summary>
        private eumUnit PressureUnit(bool original = true)
        {
            switch (!_unitConvert || original ? _whResultFile.PressureUnitsOption : _targetPressureUnitSystem)
            {
                case (int)PressureUnits.PSI:
                    return eumUnit.eumUPSI;
                case (int)PressureUnits.KPA:
                    return eumUnit.eumUkiloPascal;
                case (int)PressureUnits.KM:
                    return eumUnit.eumUmeterOfWater;

                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Unit for lengths and coordinates from the .wh and result files, chosen by the same
        /// flow-family rule as HeadUnit.
        /// </summary>
        private eumUnit WhCoordinateUnit(bool original = true)
        {
            switch (!_unitConvert || original ? _whResultFile.FlowUnitsOption : _targetFlowUnitSystem)
            {
                case (int)FlowUnitsType.CFS:
                case (int)FlowUnitsType.GPM:
                case (int)FlowUnitsType.MGD:
                case (int)FlowUnitsType.IMGD:
                case (int)FlowUnitsType.AFD:
                        return eumUnit.eumUfeet;
                case (int)FlowUnitsType.LPS:
                case (int)FlowUnitsType.LPM:
                case (int)FlowUnitsType.CMH:
                case (int)FlowUnitsType.CMD:
                case (int)FlowUnitsType.CMS:
                    return eumUnit.eumUmeter;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Undefined without an .inp file. The original side is always treated as LPS, so .inp
        /// coordinates count as metres, and the target side follows the flow-family rule.
        /// </summary>
        private eumUnit InpCoordinateUnit(bool original = true)
        {
            if (_inpFileReader == null) return eumUnit.eumUUnitUndefined;

            switch (!_unitConvert || original ? (int)FlowUnitsType.LPS : _targetFlowUnitSystem)
            {
                case (int)FlowUnitsType.CFS:
                case (int)FlowUnitsType.GPM:
                case (int)FlowUnitsType.MGD:
                case (int)FlowUnitsType.IMGD:
                case (int)FlowUnitsType.AFD:
                        return eumUnit.eumUfeet;
                case (int)FlowUnitsType.LPS:
                case (int)FlowUnitsType.LPM:
                case (int)FlowUnitsType.CMH:
                case (int)FlowUnitsType.CMD:
                case (int)FlowUnitsType.CMS:
                    return eumUnit.eumUmeter;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }
        #endregion
        #endregion
    }
}
