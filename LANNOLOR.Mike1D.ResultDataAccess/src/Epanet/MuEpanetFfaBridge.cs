using System;
using System.Data;
using System.Globalization;
using System.IO;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.ResultDataAccess;
#pragma warning disable 1591

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// The result reader for Epanet fire flow analysis results.
    /// </summary>
    /// <seealso cref="IResultReadBridge" />
    /// <seealso cref="IResultBridge" />
    /// <seealso cref="IEpanetResultReadBridge" />
    public class MuEpanetFfaBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        private CsvResultFileReader _resultFile;
        private EpanetInpFileReader _inpFileReader;
        private IFilter _filter;
        private readonly IResultData _resultData;
        private bool _unitConvert;
        private UnitConverter _nodeDemandCnvter;
        private UnitConverter _nodePressureCnvter;

        /// <summary>
        /// Gets the source unit of flow.
        /// </summary>
        public int FlowUnitOption { get; private set; }

        /// <summary>
        /// Gets the source unit of pressure. 
        /// </summary>
        public int PressureUnitOption { get; private set; }

        /// <summary>
        /// Gets the source tracing node.
        /// </summary>
        public string SourceTracingNode { get; private set; }

        private int _targetFlowUnitSystem = -1;
        private IConnection _connection = new Connection();

        /// <summary>
        /// Initializes a new instance of the <see cref="MuEpanetFfaBridge" /> class.
        /// </summary>
        /// <param name="result">The result data.</param>
        public MuEpanetFfaBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;
        }

        /// <summary> Handle unit system. </summary>
        internal void HandleUnitSystem()
        {
            // Initially no unit conversion
            _unitConvert = false;

            // No conversion unless a user defined target unit system is given
            if (_resultData.Parameters.UnitSystem != UnitSystem.User || !_resultData.Connection.Options.ContainsKey("TargetUnitSystem")) return;
            
            // The option value is cast straight to int, so it must be stored as a boxed int; any
            // other type throws here.
            _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];

            // No conversion for target unit of non-existing or same source and target unit system
            if (_targetFlowUnitSystem != -1 && _targetFlowUnitSystem != _resultFile.FlowUnit) 
                _unitConvert = true;
            
            // Setup node unit converters
            _nodeDemandCnvter = null;
            _nodePressureCnvter = null;
            // These converters are built only after _unitConvert is set, because
            // WaterDemandUnit(false) and PressureUnit(false) read the target system only when
            // conversion is on.
            if (WaterDemandUnit() != WaterDemandUnit(false)) _nodeDemandCnvter = new UnitConverter((int)WaterDemandUnit(), (int)WaterDemandUnit(false));
            // A null converter means values are stored as read; HandleResultData tests for null
            // before each conversion.
            if (PressureUnit() != PressureUnit(false)) _nodePressureCnvter = new UnitConverter((int)PressureUnit(), (int)PressureUnit(false));
        }

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public IConnection Connection
        {
            get { return _connection; }
            set
            {
                // Reassigning an equal connection keeps the open reader; a different one drops it
                // so that Connect must run again before reading.
                if (_connection.Equals(value)) return;
                _connection = value;
                _resultFile = null;
            }
        }

        /// <summary>
        /// Gets or sets the result filter.
        /// </summary>
        /// <value>The result filter.</value>
        /// <remarks>
        /// Currently not being used for EPANET import.
        /// </remarks>
        public IFilter Filter { set { _filter = value; } }

        /// <summary>
        /// Gets the result data.
        /// </summary>
        /// <value>The result data.</value>
        public IResultData ResultData
        {
            get { return _resultData; }
        }

        /// <summary>
        /// Gets the number of time steps.
        /// </summary>
        /// <value>The number of time steps.</value>
        public int NumberOfTimeSteps
        {
            get { return 1; }
        }

        /// <summary>
        /// Connects to the result file.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void Connect(IDiagnostics diagnostics)
        {
            // Close previous result file if existing
            if (_resultFile != null && _resultFile.IsOpen())
                _resultFile.CloseFile();

            //Open results file
            _resultFile = new CsvResultFileReader(_connection.FilePath.FullFilePath);
            _resultFile.OpenFile();

            // Load Epanet inp file if available
            string inpFilePath = Path.ChangeExtension(_connection.FilePath.FullFilePath, ".inp");
            // Without a matching .inp file beside the result file, nodes get no coordinates, but
            // reading still works.
            if (!File.Exists(inpFilePath)) return;
            _inpFileReader = new EpanetInpFileReader(inpFilePath);
            _inpFileReader.Read();
        }

        /// <summary>
        /// Reads the result file.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void Read(IDiagnostics diagnostics)
        {
            // ReadHeader already fills the result data, and ReadData clears and rebuilds it from
            // the same tables, so the end state is the same either way.
            ReadHeader(diagnostics);
            ReadData(diagnostics);

            var numErrors = diagnostics.ErrorCountRecursive;
        }
        
        /// <summary>
        /// Reads the result file header.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            // Set filter categories
            _resultFile.TargetSectionCategory = ResultCategoryNo.FireFlow;

            // Prepare file structure
            _resultFile.ReadFile();

            // Unit converters must exist before HandleResultData, because node values are
            // converted as they are added.
            HandleUnitSystem();
            HandleResultData();
        }

        /// <summary>
        /// Reads the result file data.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void ReadData(IDiagnostics diagnostics)
        {
            // Skips the rebuild when Connect has not opened a file or Finish has already closed
            // it.
            if (_resultFile == null || !_resultFile.IsOpen()) return;
            HandleResultData();
        }

        /// <summary>
        /// Occurs after a time step has been read.
        /// </summary>
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Finish reading result file. To be called after last call to <see cref="ReadData" />.
        /// </summary>
        public void Finish()
        {
            if (_resultFile != null && _resultFile.IsOpen())
                _resultFile.CloseFile();
        }

        /// <summary>
        /// Gets the start time.
        /// </summary>
        /// <returns></returns>
        private DateTime GetStartTime()
        {
            var connection = _resultData.Connection;
            // Falls back to today's date at midnight when no "starttime" option is given.
            DateTime startTime = DateTime.Today;
            if (connection.Options.ContainsKey("starttime"))
            {
                // The option must hold a boxed DateTime, or this cast throws.
                startTime = (DateTime)connection.Options["starttime"];
            }
            return startTime;
        }

        /// <summary>
        /// Create new node item from data row.
        /// </summary>
        /// <param name="dataRow">Case sensitive data row.</param>
        /// <returns>Node dataset item.</returns>
        private IRes1DNode CreateNodeDataset(DataRow dataRow)
        {
            // Create new node result dataset item of type: Unknown
            var id = dataRow.ItemArray[0] as string;
            var node = new EpanetNode { Id = id };
            // Without an .inp file, or when the id has no coordinate entry, the node keeps its
            // default coordinates.
            if (_inpFileReader == null) return node;
            var c = _inpFileReader.GetNodeCoordinate(id);
            if (c == null) return node;
            node.XCoordinate = c.X;
            node.YCoordinate = c.Y;
            return node;
        }

        /// <summary>
        /// Handle result data.
        /// </summary>
        private void HandleResultData()
        {
            // Everything is cleared first, so calling this twice does not duplicate nodes or
            // times.
            _resultData.Reaches.Clear();
            _resultData.Nodes.Clear();
            _resultData.TimesList.Clear();
            _resultData.StartTime = GetStartTime();
            // Results are a single snapshot, so start and end time are the same and there is one
            // time entry, matching NumberOfTimeSteps.
            _resultData.EndTime = _resultData.StartTime;
            _resultData.TimesList.Add(_resultData.StartTime);

            // Set current flow- and pressure unit for evaluation if required
            FlowUnitOption = _resultFile.FlowUnit;
            PressureUnitOption = _resultFile.PressureUnitOption;

            // Read junctions row-wise
            var dataTableJunctions = _resultFile.ResultTables[0];
            // Junction rows need at least five columns: id, then two pressure and demand pairs in
            // columns 1 to 4.
            for (int i = 0; i < dataTableJunctions.Rows.Count; i++)
            {
                // Create new node result dataset item of type: Unknown
                var dataRow = dataTableJunctions.Rows[i];
                IRes1DNode node = CreateNodeDataset(dataRow);

                // Add new mike node
                _resultData.Nodes.Add(node);

                object[] itemArray = dataRow.ItemArray;

                #region Add node data items: Pressure and Demand

                // Items
                var itemTypeGroup = ItemTypeGroup.NodeItem;
                // Item names come from the CSV header text, so the quantity ids follow whatever
                // the export wrote.
                var itemName = dataRow.Table.Columns[1].ColumnName;
                int groupCnt = i;

                // Dataitem 1: Node Pressure
                var dataItem = new DataItem(false)
                {
                    Quantity = new Quantity(itemName, itemName, eumItem.eumIPressure, PressureUnit(false)),
                    ItemTypeGroup = itemTypeGroup,
                    NumberWithinGroup = groupCnt
                };
                // A value that fails to parse is stored as 0 rather than skipped, so every node
                // always gets the same set of items.
                float.TryParse(itemArray[1] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out float val);
                // Conversion goes through double and back to float, so very large converted values
                // can become infinity.
                dataItem.TimeData.Add((_nodePressureCnvter == null) ? val : Convert.ToSingle(_nodePressureCnvter.Convert(val)));
                node.DataItems.Add(dataItem);

                // Dataitem 2: Demand
                itemName = dataRow.Table.Columns[2].ColumnName;
                float.TryParse(itemArray[2] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
                groupCnt = i;
                dataItem = new DataItem(false)
                {
                    Quantity = new Quantity(itemName, itemName, eumItem.eumIWaterDemand, WaterDemandUnit(false)),
                    ItemTypeGroup = itemTypeGroup,
                    NumberWithinGroup = groupCnt
                };
                dataItem.TimeData.Add((_nodeDemandCnvter == null) ? val : Convert.ToSingle(_nodeDemandCnvter.Convert(val)));
                node.DataItems.Add(dataItem);
                
                // Dataitem 3: Pressure
                itemName = dataRow.Table.Columns[3].ColumnName;
                float.TryParse(itemArray[3] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
                groupCnt = i;
                dataItem = new DataItem(false)
                {
                    Quantity = new Quantity(itemName, itemName, eumItem.eumIPressure, PressureUnit(false)),
                    ItemTypeGroup = itemTypeGroup,
                    NumberWithinGroup = groupCnt
                };
                dataItem.TimeData.Add((_nodePressureCnvter == null) ? val : Convert.ToSingle(_nodePressureCnvter.Convert(val)));
                node.DataItems.Add(dataItem);
                
                // Dataitem 4: Demand
                float.TryParse(itemArray[4] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
                itemName = dataRow.Table.Columns[4].ColumnName;
                groupCnt = i;
                dataItem = new DataItem(false)
                {
                    Quantity = new Quantity(itemName, itemName, eumItem.eumIWaterDemand, WaterDemandUnit(false)),
                    ItemTypeGroup = itemTypeGroup,
                    NumberWithinGroup = groupCnt
                };
                dataItem.TimeData.Add((_nodeDemandCnvter == null) ? val : Convert.ToSingle(_nodeDemandCnvter.Convert(val)));
                node.DataItems.Add(dataItem);

                #endregion

                #region Add component concentration data items (may be multiple tracers or reactants)
                
                // Restore calculated concentration columns if any are existing
                if (itemArray.GetLength(0) >= 6)
                {
                    float.TryParse(itemArray[5] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out val);

                    itemName = dataRow.Table.Columns[5].ColumnName;
                    groupCnt = i;
                    dataItem = new DataItem(false)
                    {
                        Quantity = new Quantity(itemName, itemName, eumItem.eumIConcentrationNonDim, eumUnit.eumUUnitUndefined),
                        ItemTypeGroup = itemTypeGroup,
                        NumberWithinGroup = groupCnt
                    };
                    // Concentrations have an undefined unit and are never converted.
                    dataItem.TimeData.Add(val);
                    node.DataItems.Add(dataItem);
                }

                // Restore calculated tracer concentration column if existing
                if (itemArray.GetLength(0) >= 7)
                {
                    float.TryParse(itemArray[6] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out val);

                    itemName = dataRow.Table.Columns[6].ColumnName;
                    groupCnt = i;
                    dataItem = new DataItem(false)
                    {
                        Quantity = new Quantity(itemName, itemName, eumItem.eumIConcentrationNonDim, eumUnit.eumUUnitUndefined),
                        ItemTypeGroup = itemTypeGroup,
                        NumberWithinGroup = groupCnt
                    };
                    dataItem.TimeData.Add(val);
                    node.DataItems.Add(dataItem);
                }

                // Restore calculated concentration columns if any are existing
                if (itemArray.GetLength(0) >= 12)
                {
                    float.TryParse(itemArray[11] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out val);

                    itemName = dataRow.Table.Columns[11].ColumnName;
                    groupCnt = i;
                    dataItem = new DataItem(false)
                    {
                        Quantity = new Quantity(itemName, itemName, eumItem.eumIConcentrationNonDim, eumUnit.eumUUnitUndefined),
                        ItemTypeGroup = itemTypeGroup,
                        NumberWithinGroup = groupCnt
                    };
                    dataItem.TimeData.Add(val);
                    node.DataItems.Add(dataItem);
                }

                #endregion
            }

            // Handle optional second table holding tanks
            if (_resultFile.ResultTables.Count <= 1) return;
            {
                var dataTable = _resultFile.ResultTables[1];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Create new node result dataset item of type: Tank
                    var dataRow = dataTable.Rows[i];
                    // Tank rows use the same id and coordinate lookup as junctions.
                    var newNode = CreateNodeDataset(dataRow);
                    (newNode as EpanetNode).Type = NodeType.Tank;

                    // Add new mike node
                    _resultData.Nodes.Add(newNode);

                    object[] itemArray = dataRow.ItemArray;

                    // Items
                    var itemTypeGroup = ItemTypeGroup.NodeItem;
                    var itemName = dataRow.Table.Columns[1].ColumnName;
                    int groupCnt = i;

                    // Dataitem: Node Water level
                    var dataItem = new DataItem(false)
                    {
                        Quantity = new Quantity(itemName, itemName, eumItem.eumIHead, eumUnit.eumUdimensionless),
                        ItemTypeGroup = itemTypeGroup,
                        NumberWithinGroup = groupCnt
                    };
                    // An unparsable level is stored as 0.
                    float.TryParse(itemArray[1] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out float val);
                    dataItem.TimeData.Add(val);
                    newNode.DataItems.Add(dataItem);
                }
            }
        }

        /// <summary> Unit of pressure. </summary>
        /// <param name="original">True for source epanet unit else target unit.</param>
        private eumUnit PressureUnit(bool original = true)
        {
            // Source and target units are chosen by flow unit index: indices 0 to 4 map to PSI, 5
            // to 9 to metres of water, and any other index to undefined.
            switch (!_unitConvert || original ? _resultFile.FlowUnit : _targetFlowUnitSystem)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    return eumUnit.eumUPSI;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return eumUnit.eumUmeterOfWater;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary> Unit of water demand. </summary>
        /// <param name="original">True for source epanet unit else target unit.</param>
        internal eumUnit WaterDemandUnit(bool original = true)
        {
            // The flow unit index maps one to one to a demand unit; the same table is used for the
            // source and the target.
            switch (!_unitConvert || original ? _resultFile.FlowUnit : _targetFlowUnitSystem)
            {
                case 0:
                    return eumUnit.eumUft3PerSec;
                case 1:
                    return eumUnit.eumUgalPerMin;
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
                    // An unknown index gives an undefined unit; when source and target are both
                    // undefined they compare equal, so no converter is built.
                    return eumUnit.eumUUnitUndefined;
            }
        }
    }
}
