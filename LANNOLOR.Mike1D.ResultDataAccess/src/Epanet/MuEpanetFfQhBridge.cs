using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
#pragma warning disable 1591

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// The result reader for Epanet flow-head results 
    /// </summary>
    /// <seealso cref="IResultReadBridge" />
    /// <seealso cref="IResultBridge" />
    /// <seealso cref="IEpanetResultReadBridge" />
    public class MuEpanetFfQhBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        private CsvResultFileReader _resultFile;
        private EpanetInpFileReader _inpFileReader;
        private readonly IResultData _resultData;
        private bool _unitConvert;
        private UnitConverter _flowCnvter;
        private UnitConverter _pressureCnvter;
        private IConnection _connection = new Connection();
        private int _targetFlowUnitSystem = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="MuEpanetFfQhBridge" /> class.
        /// </summary>
        /// <param name="result">The result data.</param>
        public MuEpanetFfQhBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;
        }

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

        /// <summary>
        /// Occurs after a time step has been read.
        /// </summary>
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public IConnection Connection
        {
            get { return _connection; }
            set
            {
                // A changed connection forces a new Connect, because the old reader is dropped.
                if (_connection.Equals(value)) return;
                _connection = value;
                _resultFile = null;
            }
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
        /// Gets or sets the result filter.
        /// </summary>
        /// <value>The result filter.</value>
        /// <remarks>
        /// Currently not being used for EPANET import.
        /// </remarks>
        public IFilter Filter { get; set; }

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
            // With no .inp file next to the result file, nodes have no coordinates.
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

            // Converters must be ready before nodes are built, because values are converted as
            // they are added.
            HandleUnitSystem();
            HandleResultData();
        }

        /// <summary>
        /// Reads the result file data.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void ReadData(IDiagnostics diagnostics)
        {
            if (_resultFile == null || !_resultFile.IsOpen()) return;
            HandleResultData();
        }

        /// <summary>
        /// Finish reading result file. To be called after last call to <see cref="ReadData" />.
        /// </summary>
        public void Finish()
        {
            if (_resultFile != null && _resultFile.IsOpen())
                _resultFile.CloseFile();
        }

        /// <summary> Handle unit system. </summary>
        internal void HandleUnitSystem()
        {
            // Initially no unit conversion
            _unitConvert = false;

            // No conversion unless a user defined target unit system is given
            if (_resultData.Parameters.UnitSystem != UnitSystem.User || !_resultData.Connection.Options.ContainsKey("TargetUnitSystem")) return;
            
            _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];
            switch (_targetFlowUnitSystem)
            {
                // Map combined unit systems to a single flow unit
                case 10:
                case 12:
                    _targetFlowUnitSystem = 5;
                    break;
                case 11:
                    _targetFlowUnitSystem = 0;
                    break;
            }
            
            // Conversion is only switched on when the mapped target differs from the file's flow
            // unit.
            if (_targetFlowUnitSystem != -1 && _targetFlowUnitSystem != _resultFile.FlowUnit)
                _unitConvert = true;
            
            _flowCnvter = null;
            _pressureCnvter = null;
            // _unitConvert must already be set here, because FlowUnit(false) reads the target
            // system only when it is on.
            if (FlowUnit() != FlowUnit(false)) _flowCnvter = new UnitConverter((int)FlowUnit(), (int)FlowUnit(false));
            if (PressureUnit() != PressureUnit(false)) _pressureCnvter = new UnitConverter((int)PressureUnit(), (int)PressureUnit(false));
        }

		/// <summary>
		/// Handle result data.
		/// </summary>
		private void HandleResultData()
        {
            _resultData.Reaches.Clear();
            _resultData.Nodes.Clear();
            _resultData.TimesList.Clear();

            // Set current flow- and pressure unit for evaluation if required
            FlowUnitOption = _resultFile.FlowUnit;
            PressureUnitOption = _resultFile.PressureUnitOption;

            // Read value rows and convert to node dictionary
            var nodeVals = ExtractNodeValsFromFile(out string flowID, out string pressureID);
          
            // Create nodes
            CreateNodes(nodeVals, flowID, pressureID);
        }

		/// <summary>
		/// Extract the node values from the data table.
        /// </summary>
        private Dictionary<string, SortedList<float, float>> ExtractNodeValsFromFile(out string flowID, out string pressureID)
        {
            var nodeVals = new Dictionary<string, SortedList<float, float>>();
            flowID = pressureID = null;
            // Each row is one point on a node's curve; several rows can share a node id.
            var dataTable = _resultFile.ResultTables[0];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                var dataRow = dataTable.Rows[i];
                object[] itemArray = dataRow.ItemArray;
                var nodeId = itemArray[0] as string;
                // Nodes are created in dictionary key order, not guaranteed to be the order of the
                // rows in the file.
                if (!nodeVals.ContainsKey(nodeId)) nodeVals.Add(nodeId, new SortedList<float, float>());
                var times = nodeVals[nodeId];
                var flowFound = float.TryParse(itemArray[1] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out float flow);
                var pressureFound = float.TryParse(itemArray[2] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out float pressure);
                // Rows whose flow or pressure fails to parse are dropped. A second row with the
                // same flow for the same node replaces the earlier pressure.
                if(flowFound && pressureFound) times[flow] = pressure;
                // Column names are the same for every row, so taking them from the first row is
                // enough; an empty table leaves both null.
                if (string.IsNullOrEmpty(flowID)) flowID = dataRow.Table.Columns[1].ColumnName;
                if (string.IsNullOrEmpty(pressureID)) pressureID = dataRow.Table.Columns[2].ColumnName;

            }
            return nodeVals;
        }

        /// <summary>
        ///  Create nodes.
        /// </summary>
        private void CreateNodes(Dictionary<string, SortedList<float, float>> nodeVals, string flowID, string pressureID)
        {
            // With no rows, no column names are found, so no nodes are created.
            if (string.IsNullOrEmpty(flowID) || string.IsNullOrEmpty(pressureID)) return;
            var flowQuantity = new Quantity(flowID, flowID, eumItem.eumIWaterDemand, FlowUnit(false));
            var pressureQuantity = new Quantity(pressureID, pressureID, eumItem.eumIPressure, PressureUnit(false));
            foreach (var nodeId in nodeVals.Keys)
            {
                var node = CreateNodeDataset(nodeId);
                _resultData.Nodes.Add(node);
                var flowItem = new DataItem(false) { Quantity = flowQuantity, ItemTypeGroup = ItemTypeGroup.NodeItem };
                var pressureItem = new DataItem(false) { Quantity = pressureQuantity, ItemTypeGroup = ItemTypeGroup.NodeItem };
                // Points are kept in ascending flow order, because SortedList sorts by key. For
                // example, rows with flow 20, 5 and 10 come out as 5, 10 and 20, each with its own
                // pressure.
                for (var t = 0; t < nodeVals[nodeId].Count; t++)
                {
                    var flowVal = nodeVals[nodeId].Keys[t];
                    var pressureVal = nodeVals[nodeId].Values[t];
                    // Each curve point is stored as a "time" entry, so the time series holds flow
                    // and pressure pairs even though NumberOfTimeSteps reports 1 and TimesList
                    // stays empty.
                    flowItem.TimeData.Add((_flowCnvter == null) ? flowVal : Convert.ToSingle(_flowCnvter.Convert(flowVal)));
                    pressureItem.TimeData.Add((_pressureCnvter == null) ? pressureVal : Convert.ToSingle(_pressureCnvter.Convert(pressureVal)));
                }
                node.DataItems.Add(flowItem);
                node.DataItems.Add(pressureItem);
            }
        }

        /// <summary>
        /// Create new node item from data row.
        /// </summary>
        /// <returns>Node dataset item.</returns>
        private IRes1DNode CreateNodeDataset(string nodeId)
        {
            // Create new node result dataset item of type: Unknown
            var node = new EpanetNode { Id = nodeId };
            if (_inpFileReader == null) return node;
            var c = _inpFileReader.GetNodeCoordinate(nodeId);
            if (c == null) return node;
            node.XCoordinate = c.X;
            node.YCoordinate = c.Y;
            return node;
        }

        /// <summary> Unit of pressure. </summary>
        /// <param name="original">True for source epanet unit else target unit.</param>
        private eumUnit PressureUnit(bool original = true)
        {
            // Pressure follows the flow unit index: indices 0 to 4 give PSI, 5 to 9 give metres of
            // water.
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

        /// <summary> Unit of flow. </summary>
        /// <param name="original">True for source epanet unit else target unit.</param>
        internal eumUnit FlowUnit(bool original = true)
        {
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
                    return eumUnit.eumUUnitUndefined;
            }
        }
    }
}
