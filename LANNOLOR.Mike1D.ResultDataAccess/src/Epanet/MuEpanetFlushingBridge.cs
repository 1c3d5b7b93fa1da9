/*
 * Turns a fire-flow flushing result CSV into result data with one pipe (reach) record and one node
 * record per table row, all at a single time step. Connect builds and opens a CsvResultFileReader.
 * ReadHeader then reads the file, decides from the connection options whether values must be
 * converted into a target flow-unit system, and rebuilds reaches, nodes and the time list in
 * IResultData. Column layouts depend on the integer version text of the file: pipe rows gain two
 * columns from Version1 and node rows gain one from Version2. GetPipeResultData and
 * GetNodeResultData expose the same tables as typed DataTables with per-column units, sharing the
 * converters set up by HandleUnitSystem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.ResultDataAccess.Epanet;
using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Implements both bridge interfaces over one reader. Connect must run before ReadHeader, Read
    /// or the Get...ResultData methods, because they use _flushingResultFile without creating it;
    /// ReadData alone returns early when the reader is missing.
    /// </summary>
    public class MuEpanetFlushingBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        /// <summary>
        /// Created by Connect and discarded when Connection changes; its ResultTables and FlowUnit
        /// drive every parse and every unit decision below.
        /// </summary>
        CsvResultFileReader _flushingResultFile;
        /// <summary>
        /// Target that HandleResultData clears and refills; it is set only through the constructor
        /// that takes IResultData.
        /// </summary>
        IResultData _resultData;
        IFilter _filter;
        /// <summary>
        /// Version is compared as an integer. A null version, or one that is not an integer, is
        /// treated as the oldest layout.
        /// </summary>
        private const int Version1 = 20200332;  //小于20200332都属于旧版本
        /// <summary>
        /// Pipe columns switch layout at Version1 and node columns at Version2, so a file numbered
        /// between the two uses the newer pipe layout and the older node layout.
        /// </summary>
        private const int Version2 = 20200511;  //大于等于20200511属于新版本
        
        /// <summary>
        /// Set only by HandleUnitSystem. While false, DoUnitConversion returns every value
        /// unchanged and each unit helper reports the file's own unit even when asked for the
        /// output unit.
        /// </summary>
        private bool _unitConvert;  //是否进行单位转换
        //Epanet的结果单位与MIKE单位相差标记
        private UnitConverter _nodeDemandCnvter;  //节点需水量转换器
        /// <summary>
        /// Each converter goes from the file's unit to the output unit for its quantity. It stays
        /// null when both units are equal, which DoUnitConversion treats as no conversion.
        /// </summary>
        private UnitConverter _volumeCnvter;  //体积转换器
        private UnitConverter _nodePressureCnvter;  //节点压力转换器
        private UnitConverter _linkVelocityCnvter;  //管线流速转换器
        private UnitConverter _linkDiameterCnvter;  //管线直径转换器
        private UnitConverter _linkLengthCnvter;  //管线长度转换器
        
        /// <summary>
        /// Column indexes whose pipe-table cells stay strings in GetPipeResultData: the id and the
        /// flowOr and sterilantStatus columns. The Version1 layout has two extra numeric columns
        /// before them, so 6 and 11 become 8 and 13.
        /// </summary>
        private HashSet<int> version0PipeStrCols = new HashSet<int>() { 0, 6, 11 };  //0.0版本管段结果文件表头下str类型的列
        private HashSet<int> version1PipeStrCols = new HashSet<int>() { 0, 8, 13 };  //1.0版本管段结果文件表头下str类型的列
        /// <summary>
        /// Node string columns are the id, the time texts and the final check column; the
        /// RequiredDuration time added in the newer layout moves the last one from 10 to 11.
        /// </summary>
        private HashSet<int> version0NodeStrCols = new HashSet<int>() { 0, 1, 2, 3, 10 };    //0.0版本节点结果文件表头下str类型的列
        private HashSet<int> version2NodeStrCols = new HashSet<int>() { 0, 1, 2, 3, 4, 11 };  //2.0版本节点结果文件表头下str类型的列
        /// <summary>
        /// Starts as a new Connection so that the setter's Equals call has a receiver before any
        /// assignment.
        /// </summary>
        IConnection _connection = new Connection();
        /// <summary>
        /// 数据源类
        /// </summary>
        public IConnection Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                // Assigning an equal connection keeps the current reader and its loaded tables.
                if (_connection.Equals(value))
                    return;

                _connection = value;

                // Dropping the reader makes the next Connect open the new file path rather than
                // the old one.
                _flushingResultFile = null;
            }
        }

        /// <summary>
        /// -1 means no target system. Otherwise it holds a flow-unit code from 0 to 9, read from
        /// the TargetUnitSystem option, which is the same code set the unit helpers switch on.
        /// </summary>
        private int _targetFlowUnitSystem = -1; //结果流量单位，需手动和epanetunits类型保持同步
        /// <summary>
        /// Copied from the reader on every HandleResultData, so these reflect the last file that
        /// was read.
        /// </summary>
        public int FlowUnitOption { get; private set;}
        public int PressureUnitOption { get; private set;}
        public string SourceTracingNode { get; private set; } //清洗分析中不相关
        /// <summary>
        /// Null until Connect has created the reader; after that it is whatever version text the
        /// reader found in the file.
        /// </summary>
        public string Version
        {
            get
            {
                if (_flushingResultFile != null)
                    return _flushingResultFile.Version;
                return null;
            }
        }
        public IFilter Filter
        {
            set { _filter = value; }
        }

        /// <summary>
        /// Returns false for a null or non-numeric version, so such files take the old column
        /// layouts. For example, "20200511" passes for both Version1 and Version2, while "20200400"
        /// passes only for Version1.
        /// </summary>
        private bool IsVersionAtLeast(int version)
        {
            int fileVersion;
            return Version != null && int.TryParse(Version, out fileVersion) && fileVersion >= version;
        }
        public IResultData ResultData
        {
            get { return _resultData; }
        }

        /// <summary>
        /// Flushing results hold one state, matching the single entry that HandleResultData puts in
        /// TimesList.
        /// </summary>
        public int NumberOfTimeSteps
        {
            get { return 1; }
        }
        #region Ctr
        /// <summary>
        /// Leaves _resultData null. HandleUnitSystem, HandleResultData and GetStartTime all
        /// dereference it, so reading goes through the other constructor.
        /// </summary>
        public MuEpanetFlushingBridge() { }
        public MuEpanetFlushingBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;  //to avoid conversion of separator charachter
        }
        #endregion 
        #region api methods
        /// <summary>
        /// Repeated calls reuse the existing reader and only reopen the file when it is closed.
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            if (_flushingResultFile == null)
            {
                // The two separators are the same header names that HandleResultData and the
                // Get...ResultData methods look for in column 0 to pick the pipe and node tables.
                _flushingResultFile = new CsvResultFileReader(_connection.FilePath.FullFilePath)
                {
                    TableSeparators = new HashSet<string>() {"PipeID", "OutletID"}
                };
            }
            if (!_flushingResultFile.IsOpen())
                _flushingResultFile.OpenFile();
        }

        /// <summary>
        /// Delegates to ReadHeader, which already fills the reaches, nodes and time list.
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);
            var errors = diagnostics.ErrorCountRecursive;
        }

        /// <summary>
        /// Returns quietly if Connect has not run or Finish has closed the file. The file is
        /// re-read only when no tables are loaded, and then the results are rebuilt from the
        /// tables.
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            //to avoid event call twice
            if (_flushingResultFile == null || (!_flushingResultFile.IsOpen()))
                return;
            if (_flushingResultFile.ResultTables.Count == 0)
                _flushingResultFile.ReadFile();

            HandleResultData();
        }

        /// <summary>
        /// Needs Connect first, because the reader is used here without a null check.
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            //default value
            _flushingResultFile.TargetSectionCategory = ResultCategoryNo.FireFlowFlushing;
            // Reads even when tables are already loaded. The category is set before the read so
            // that the read targets the fire-flow flushing section.
            _flushingResultFile.ReadFile();

            // Unit setup runs after the file is read and before HandleResultData, because
            // CreateDataItem converts each value with the flag and converters set in this step.
            HandleUnitSystem();
            HandleResultData();
        }

        /// <summary>
        /// Leaves the reader object and its tables in place, so a later Connect reopens the same
        /// file.
        /// </summary>
        public void Finish()
        {
            if (_flushingResultFile != null && _flushingResultFile.IsOpen())
                _flushingResultFile.CloseFile();
        }

        public event Action<int> TimeStepReadEvent;
        #endregion
        /// <summary>
        /// 生成Res1d管线结果表格
        /// </summary>
        /// <param name="unitInfo"></param>
        /// <returns></returns>
        public DataTable GetPipeResultData(out IDictionary<int, eumUnit> unitInfo)
        {
            unitInfo = new Dictionary<int, eumUnit>(); //单位信息
            // Returns null when the path is empty or when no table starts with PipeID; unitInfo is
            // then left empty.
            if (!string.IsNullOrEmpty(_connection.FilePath.FullFilePath))
            {
                // Loads the file on demand. If ReadHeader has not run, _unitConvert is still false
                // and every value passes through unconverted.
                if (_flushingResultFile.ResultTables.Count == 0)
                    _flushingResultFile.ReadFile();
                var resultTable = new DataTable();
                var sourceTable =
                    _flushingResultFile.ResultTables.FirstOrDefault(
                        item => item.Columns.IndexOf("PipeID") == 0);
                if (sourceTable==null)
                {
                    return null;
                }
                // Every column keeps its source name. Only the version's string columns are typed
                // string; all others are float.
                for (var i = 0; i < sourceTable.Columns.Count; i++)
                {
                    var colType = typeof(float);
                    if (IsVersionAtLeast(Version1))
                    {
                        if (version1PipeStrCols.Contains(i))
                        {
                            colType = typeof(string); //水质(源头或均匀)
                        }
                    }
                    else
                    {
                        //0.0版本
                        if (version0PipeStrCols.Contains(i))
                        {
                            //string类型列的索引
                            colType = typeof(string);   //单向流：Y or N  粗糙度系数：C or D
                        }
                    }
                    var column = new DataColumn(sourceTable.Columns[i].ColumnName, colType);
                    resultTable.Columns.Add(column);
                }
                
                // Keys are column indexes in resultTable. Old layout: diameter 1, length 2,
                // velocity 3, velocity change 4, shear stress 5. The Version1 layout inserts flow
                // at 3 and head loss at 4, pushing the rest to 5, 6 and 7.
                int unitIdx = 1;
                unitInfo.Add(unitIdx++, DiameterUnit(false));  //diameter(m)
                unitInfo.Add(unitIdx++, LengthUnit(false));  //length(m)
                if (IsVersionAtLeast(Version1))  //版本兼容，老旧版本在前端上传结果文件时强制更新，还是耦合在一起比较好
                {
                    unitInfo.Add(unitIdx++, FlowUnit(false));  //ABSFlow
                    unitInfo.Add(unitIdx++, HeadUnit(false)); //headloss
                }
                unitInfo.Add(unitIdx++, VelocityUnit(false));  //velocity
                unitInfo.Add(unitIdx++, VelocityUnit(false));  //speedChg
                // Shear stress is listed as N/m² because its values are never converted.
                unitInfo.Add(unitIdx++, eumUnit.eumUNewtonPerSqrMeter);

                // Cells are read in the file's column order, so k must advance exactly as the
                // layout chosen above. A cell that is not a parsable string becomes 0 through the
                // failed TryParse.
                for (int i = 0; i < sourceTable.Rows.Count; i++)
                {
                    int k = 0;
                    var row = resultTable.Rows.Add();
                    float value;
                    var rowItems = sourceTable.Rows[i].ItemArray;
                    row[k] = rowItems[k];k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    // Converted from the file's diameter unit to the output unit given in
                    // unitInfo. For example, a file in LPS with target GPM turns 100 mm into about
                    // 3.94 inch.
                    row[k] = DoUnitConversion(value, eumItem.eumIDiameter);//diameter(m)
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = DoUnitConversion(value, eumItem.eumILength);//length(m)
                    k++;
                    if (IsVersionAtLeast(Version1))  //版本兼容，老旧版本在前端上传结果文件时强制更新，还是老版比较合适
                    {
                        float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                        row[k] = DoUnitConversion(value, eumItem.eumIDischarge); //ABSFlow
                        k++;
                        float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                        // DoUnitConversion has no head-loss branch, so this value is returned as
                        // read.
                        row[k] = DoUnitConversion(value, eumItem.eumIHeadLoss); //headloss
                        k++;
                    }
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = DoUnitConversion(value, eumItem.eumIFlowVelocity);//velocity
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    // The velocity change column uses the same velocity converter as the velocity
                    // column.
                    row[k] = DoUnitConversion(value, eumItem.eumIFlowVelocity);//speedChg
                    k++;

                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    // Shear stress and the remaining numeric columns are stored without unit
                    // conversion.
                    row[k] = value;//shearStrss
                    k++;
                    
                    // Copied as text, because this is a string column (index 6 or 8, depending on
                    // the layout).
                    row[k] = rowItems[k];  //flowOr
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = value;  //minCriteriaTime
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = value;  //minCriteriaPecent
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = value;  //timeReachMinCriteria
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = value;  //percentMinCriteria
                    k++;
                    // The last column (index 11 or 13) is copied as text.
                    row[k] = rowItems[k]; //sterilantStatus
                }
                return resultTable;
            }
            return null;
        }

        /// <summary>
        /// 生成节点结果表格
        /// </summary>
        /// <param name="unitInfo"></param>
        /// <returns></returns>
        public DataTable GetNodeResultData(out IDictionary<int, eumUnit> unitInfo)
        {
            unitInfo = new Dictionary<int, eumUnit>(); //单位信息
            // Returns null when the path is empty or when no table starts with OutletID, leaving
            // unitInfo empty.
            if (!string.IsNullOrEmpty(_connection.FilePath.FullFilePath))
            {
                if (_flushingResultFile.ResultTables.Count == 0)
                    _flushingResultFile.ReadFile();
                var resultTable = new DataTable();
                var sourceTable =
                    _flushingResultFile.ResultTables.FirstOrDefault(
                        item => item.Columns.IndexOf("OutletID") == 0);
                if (sourceTable==null)
                {
                    return null;
                }
                for (var i = 0; i < sourceTable.Columns.Count; i++)
                {
                    var colType = typeof(float);
                    if (IsVersionAtLeast(Version2))
                    {
                        if (version2NodeStrCols.Contains(i))
                        {
                            colType = typeof(string); 
                        }
                    }
                    else
                    {
                        //0.0版本
                        if (version0NodeStrCols.Contains(i))
                        {
                            colType = typeof(string);
                        }
                    }
                    var column = new DataColumn(sourceTable.Columns[i].ColumnName, colType);
                    resultTable.Columns.Add(column);
                }

                // Pressures start after the id and time columns: index 4 in the old layout and 5
                // once RequiredDuration is present. For example, Version2 gives staticP 5,
                // residualP 6, avgDis 7 and watVol 8.
                int unitIdx = (IsVersionAtLeast(Version2)) ? 5 : 4;
                unitInfo.Add(unitIdx++, PressureUnit(false));  //staticP
                unitInfo.Add(unitIdx++, PressureUnit(false));  //residualP
                unitInfo.Add(unitIdx++, FlowUnit(false));  //avgDis
                unitInfo.Add(unitIdx++, VolumeUnit(false)); //watVol
                for (int i = 0; i < sourceTable.Rows.Count; i++)
                {
                    var row = resultTable.Rows.Add();
                    float value;
                    var rowItems = sourceTable.Rows[i].ItemArray;
                    int k = 0;
                    // The id and time texts are copied as strings; node times are turned into
                    // minutes only in HandleNodeResultData.
                    row[k] = rowItems[k];k++;
                    row[k] = rowItems[k];k++;
                    row[k] = rowItems[k];k++;
                    row[k] = rowItems[k];k++;
                    if (IsVersionAtLeast(Version2))
                    {
                        row[k] = rowItems[k];k++;
                    }

                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = DoUnitConversion(value, eumItem.eumIPressure);//staticP
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = DoUnitConversion(value, eumItem.eumIPressure);//residualP
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = DoUnitConversion(value, eumItem.eumIDischarge);//avgDis
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = DoUnitConversion(value, eumItem.eumIWaterVolume);//watVol
                    k++;

                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    // Flushing success and flushing velocity are stored as read, with no unit
                    // conversion.
                    row[k] = value;//avgFlushSuc
                    k++;
                    float.TryParse(rowItems[k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    row[k] = value;//avgFlushVel
                    k++;
                    // The check column stays text and is not carried into the result-data nodes.
                    row[k] = rowItems[k]; //chkValide:是否通过合格性检验
                }
                return resultTable;
            }
            return null;
        }

        /// <summary>
        /// 计算与输出单位系统的关系
        /// </summary>
        internal void HandleUnitSystem()
        {
            // Cleared first so that any early return leaves conversion off. Converters from an
            // earlier call may remain, but they are ignored while the flag is false.
            _unitConvert = false;
            // Conversion is considered only for the Default unit system and only when the
            // connection carries a TargetUnitSystem option.
            if (_resultData.Parameters.UnitSystem != UnitSystem.Default || !_resultData.Connection.Options.ContainsKey("TargetUnitSystem"))
                return;

            // The option value is unboxed directly to int, so it must be stored as an int.
            _targetFlowUnitSystem = (int)_resultData.Connection.Options["TargetUnitSystem"];
            // Conversion is needed only when a target is given and it differs from the file's flow
            // code. For example, target 8 (CMH) on a file with code 5 (LPS) turns it on.
            _unitConvert = _targetFlowUnitSystem != -1 && _targetFlowUnitSystem != _flushingResultFile.FlowUnit;
            //计算 Epanet 的结果单位与 Si 相差的标记
            _nodeDemandCnvter = null;
            _volumeCnvter = null;
            _nodePressureCnvter = null;
            _linkVelocityCnvter = null;
            _linkDiameterCnvter = null;
            _linkLengthCnvter = null;
            // With conversion on, true asks for the file unit and false for the target unit, and a
            // converter is built only where they differ. For file 5 and target 8 only flow
            // differs, because both codes map to the same metric units for every other quantity;
            // target 1 (GPM) would create all six converters.
            if (FlowUnit(true) != FlowUnit(false))
                _nodeDemandCnvter = new UnitConverter((int)FlowUnit(true), (int)FlowUnit(false));
            if (VolumeUnit(true) != VolumeUnit(false))
                _volumeCnvter = new UnitConverter((int)VolumeUnit(true), (int)VolumeUnit(false));
            if (PressureUnit(true) != PressureUnit(false))
                _nodePressureCnvter = new UnitConverter((int)PressureUnit(true), (int)PressureUnit(false));
            if (VelocityUnit(true) != VelocityUnit(false))
                _linkVelocityCnvter = new UnitConverter((int)VelocityUnit(true), (int)VelocityUnit(false));
            if (DiameterUnit(true) != DiameterUnit(false))
                _linkDiameterCnvter = new UnitConverter((int)DiameterUnit(true), (int)DiameterUnit(false));
            if (LengthUnit(true) != LengthUnit(false))
                _linkLengthCnvter = new UnitConverter((int)LengthUnit(true), (int)LengthUnit(false));
        }

        /// <summary>
        /// Handles the result data.
        /// </summary>
        private void HandleResultData()
        {
            // Clearing first keeps repeated reads (ReadHeader, then ReadData) from duplicating
            // reaches, nodes and times.
            _resultData.Reaches.Clear();
            _resultData.Nodes.Clear();
            _resultData.TimesList.Clear();
            FlowUnitOption = _flushingResultFile.FlowUnit;
            PressureUnitOption = _flushingResultFile.PressureUnitOption;
            // Start and end are the same instant, giving one time step.
            _resultData.StartTime = GetStartTime();
            _resultData.EndTime = _resultData.StartTime;
            _resultData.TimesList.Add(_resultData.StartTime);

            // Tables are picked by the name of their first column. A missing table is passed as
            // null and skipped by its handler.
            var reachTable = _flushingResultFile.ResultTables.FirstOrDefault(item => item.Columns.IndexOf("PipeID") == 0);
            HandlePipeResultData(reachTable);

            var nodeTable = _flushingResultFile.ResultTables.FirstOrDefault(item => item.Columns.IndexOf("OutletID") == 0);
            HandleNodeResultData(nodeTable);
        }

        private void HandleNodeResultData(DataTable nodeTable)
        {
            if (nodeTable == null)
            {
                return;
            }
            // Splits a time text at ':' and returns the first part × 60 plus the second part, in
            // minutes. For example, "1:30" gives 90 and "2" gives 120. With three or more parts
            // only the first part is used, and parts that fail to parse count as 0.
            Func<string, float> func = t =>
            {
                float sec = 0;
                var tarray = t.Split(':');
                float hour;
                float.TryParse(tarray[0], NumberStyles.Float, CultureInfo.InvariantCulture, out hour);
                if (tarray.Length == 2)
                    float.TryParse(tarray[1], NumberStyles.Float, CultureInfo.InvariantCulture, out sec);
                return sec + hour * 60;
            };
            
            for (int i = 0; i < nodeTable.Rows.Count; i++)
            {
                var rowItems = nodeTable.Rows[i].ItemArray;
                int k = 0;
                // The node id comes from column 0. Each item's NumberWithinGroup is the row index,
                // so node order equals row order.
                var node = createNodeDataSet(rowItems[k++] as string);
                _resultData.Nodes.Add(node as IRes1DNode);

                float value;
                value = func.Invoke(rowItems[k++] as string);
                //altstart as startTime(min)
                var item = CreateDataItem(ItemTypeGroup.NodeItem, i, "Start", value, eumItem.eumIItemUndefined, eumUnit.eumUminute);
                item.Quantity.EumQuantity.Unit = eumUnit.eumUminute;
                node.DataItems.Add(item);
                value = func.Invoke(rowItems[k++] as string);
                //復始 as endTime(min)
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "End", value, eumItem.eumIItemUndefined, eumUnit.eumUminute);
                node.DataItems.Add(item);
                value = func.Invoke(rowItems[k++] as string);
                //def flushing duration , duration
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "Duration", value, eumItem.eumIItemUndefined, eumUnit.eumUminute);
                node.DataItems.Add(item);
                // Only the Version2 layout has the required-duration column, so every later node
                // column shifts by one.
                if (IsVersionAtLeast(Version2)) //需清洗时长
                {
                    value = func.Invoke(rowItems[k++] as string);
                    item = CreateDataItem(ItemTypeGroup.NodeItem, i, "RequiredDuration", value, eumItem.eumIItemUndefined, eumUnit.eumUminute);
                    node.DataItems.Add(item);
                }
                float.TryParse(rowItems[k++] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                // Pressure, discharge and volume are converted inside CreateDataItem and labelled
                // with the helpers' output units, so each value and its unit stay matched.
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "StaticPressure", value, eumItem.eumIPressure, PressureUnit(false));
                node.DataItems.Add(item);
                float.TryParse(rowItems[k++] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "ResidualPressure", value, eumItem.eumIPressure, PressureUnit(false));
                node.DataItems.Add(item);
                float.TryParse(rowItems[k++] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "AvgDischarge", value, eumItem.eumIDischarge, FlowUnit(false));
                node.DataItems.Add(item);
                float.TryParse(rowItems[k++] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "WaterVolume", value, eumItem.eumIWaterVolume, VolumeUnit(false));
                node.DataItems.Add(item);
                float.TryParse(rowItems[k++] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                // Percentage items have no converter and pass through as read.
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "AvgFlushSuccess", value, eumItem.eumIPercentage,
                    eumUnit.eumUpercent);
                node.DataItems.Add(item);
                float.TryParse(rowItems[k++] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.NodeItem, i, "AvgFlushVelocity", value, eumItem.eumIPercentage,
                    eumUnit.eumUpercent);
                node.DataItems.Add(item);
            }
        }

        /// <summary>
        /// 生成res1d管线中的水力结果内容
        /// </summary>
        /// <param name="reachTable">管道表格</param>
        private void HandlePipeResultData(DataTable reachTable)
        {
            if (reachTable == null)
            {
                return;
            }
            for (int i = 0; i < reachTable.Rows.Count; i++)
            {
                var rowItems = reachTable.Rows[i].ItemArray;
                int k = 0;
                // The pipe id is column 0; the ++k reads below start at column 1.
                var reach = createReachDataset(rowItems[0] as string);
                _resultData.Reaches.Add(reach as IRes1DReach);

                float value;
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                // CreateDataItem converts the diameter through eumIDiameter, so the value ends up
                // in DiameterUnit(false).
                var item = CreateDataItem(ItemTypeGroup.ReachItem, i, "Diameter", value, eumItem.eumIDiameter, DiameterUnit(false));
                reach.DataItems.Add(item);
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "Length", value, eumItem.eumILength, LengthUnit(false));
                reach.DataItems.Add(item);
                // The Version1 layout adds flow and head-loss columns at 3 and 4, shifting every
                // later read by two.
                if (IsVersionAtLeast(Version1))
                {
                    float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    item = CreateDataItem(ItemTypeGroup.ReachItem, i, "AbsFlow", value, eumItem.eumIDischarge, FlowUnit(false), "AbsFlow(Ref)"); //MIKE:AbsFlow
                    reach.DataItems.Add(item);
                    float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    // DoUnitConversion has no head-loss branch, so this number is stored as read.
                    item = CreateDataItem(ItemTypeGroup.ReachItem, i, "Headloss1000", value, eumItem.eumIHeadLoss, HeadUnit(false)); //MIKE:Headloss1000
                    //每米的水头损失 0.12998689146837437m/m = 129.98689146837437m/1000m 1000m为固定值，不可转换
                    reach.DataItems.Add(item);
                }
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "Velocity", value, eumItem.eumIFlowVelocity, VelocityUnit(false));
                reach.DataItems.Add(item);

                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                // Velocity change uses the velocity unit, but its item is not FlowVelocity, so
                // it is converted as a velocity before the item is created.
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "VelocityChange", DoUnitConversion(value, eumItem.eumIFlowVelocity), eumItem.eumIRateOfChangeItem, VelocityUnit(false));
                reach.DataItems.Add(item);
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "ShearStress", value, eumItem.eumIShearStress, eumUnit.eumUNewtonPerSqrMeter);
                reach.DataItems.Add(item);
                // Skips the two columns after shear stress. Old layout: shear stress is at 5, k
                // moves to 7, and the next three reads take columns 8, 9 and 10. Version1 layout:
                // shear stress is at 7, and the reads take 10, 11 and 12.
                k += 2;//flowDir表示流向，waterQali表示水质指标
                
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                //MIKE CriteriaPct
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "CriteriaPct", value, eumItem.eumIPercentage,
                    eumUnit.eumUpercent);
                reach.DataItems.Add(item);
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                //MIKE FlushingTime
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "FlushingTime", value, eumItem.eumIItemUndefined,
                    eumUnit.eumUminute);
                reach.DataItems.Add(item);
                float.TryParse(rowItems[++k] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                //MIKE FlushingPct
                item = CreateDataItem(ItemTypeGroup.ReachItem, i, "FlushingPct", value, eumItem.eumIPercentage,
                    eumUnit.eumUpercent);
                reach.DataItems.Add(item);
            }
        }

        /// <summary>
        /// Creates the reach dataset.
        /// </summary>
        /// <param name="pipeId">Id of the pipe.</param>
        /// <returns>IRes1DDataSet.</returns>
        private IRes1DDataSet createReachDataset(string pipeId)
        {
            // Only the name and id come from the file. Node indexes are 0, there is no geometry,
            // and the direction is always positive.
            Res1DTypedReach reach =
                new Res1DTypedReach(TypeCode.Pipe)
                {
                    Name = pipeId,
                    Id = pipeId,
                    StartNodeIndex = 0,
                    EndNodeIndex = 0,
                    DigiPoints = null,
                    DirectionType = DirectionTypes.Positive
                };
            return reach;
        }

        /// <summary>
        /// Creates the node dataset.
        /// </summary>
        /// <param name="nodeId">Id of the node.</param>
        /// <returns>IRes1DDataSet.</returns>
        private IRes1DDataSet createNodeDataSet(string nodeId)
        {
            // Every flushing node is typed as a junction.
            var node = new EpanetNode
            {
                Id = nodeId,
                Type = NodeType.Junction
            };
            return node;
        }

        /// <summary>
        /// 根据相差单位进行单位转换
        /// </summary>
        /// <param name="f"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private float DoUnitConversion(float f, eumItem item)
        {
            // Only six quantities have converters. Any other item, or one whose converter is null,
            // returns f unchanged.
            if (_unitConvert)
            {
                if (item == eumItem.eumIDischarge)
                {
                    if (_nodeDemandCnvter != null)
                        return Convert.ToSingle(_nodeDemandCnvter.Convert(f));
                }
                else if (item == eumItem.eumIPressure)
                {
                    if (_nodePressureCnvter != null)
                        return Convert.ToSingle(_nodePressureCnvter.Convert(f));
                }
                else if (item == eumItem.eumIWaterVolume)
                {
                    if (_volumeCnvter != null)
                        return Convert.ToSingle(_volumeCnvter.Convert(f));
                }
                else if (item == eumItem.eumIFlowVelocity)
                {
                    if (_linkVelocityCnvter != null)
                        return Convert.ToSingle(_linkVelocityCnvter.Convert(f));
                }
                else if (item == eumItem.eumIDiameter)
                {
                    if (_linkDiameterCnvter != null)
                        return Convert.ToSingle(_linkDiameterCnvter.Convert(f));
                }
                else if (item == eumItem.eumILength)
                {
                    if (_linkLengthCnvter != null)
                        return Convert.ToSingle(_linkLengthCnvter.Convert(f));
                }
            }
            return f;
        }

        /// <summary>
        /// 创建结果项信息
        /// </summary>
        /// <param name="itemTypeGroup"></param>
        /// <param name="groupIndex"></param>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <param name="eumItem"></param>
        /// <param name="eumUnit"></param>
        /// <returns></returns>
        private DataItem CreateDataItem(ItemTypeGroup itemTypeGroup, int groupIndex, string id, float value,
            eumItem eumItem, eumUnit eumUnit, string descr=null)
        {
            // The description defaults to the id, and the item holds exactly one value, matching
            // the single time step.
            var item = new DataItem(false)
            {
                Quantity = new Mike1D.Generic.Quantity(id, descr ?? id, eumItem, eumUnit),
                ItemTypeGroup = itemTypeGroup,
                NumberWithinGroup = groupIndex,
            };
            // Conversion is keyed by eumItem, so a caller that passes an item without a converter
            // must convert beforehand, as the velocity-change item does.
            item.TimeData.Add(DoUnitConversion(value, eumItem));
            return item;
        }

        private DateTime GetStartTime()
        {
            var conn = _resultData.Connection;
            // Without a starttime option, the start is today's date at midnight. When the option
            // is present it is cast to DateTime, so it must hold a DateTime.
            var time = DateTime.Today;
            if (conn.Options.ContainsKey("starttime"))
                time = (DateTime)conn.Options["starttime"];
            return time;
        }

        #region unitinformation
        private eumUnit VelocityUnit(bool original = true)
        {
            // original=true, or conversion off, gives the file's unit; otherwise the target's.
            // Codes 0 to 4 map to US customary units, 5 to 9 to metric units, and anything else to
            // undefined.
            var unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem; //CFS:0, GPM:1, MGD:2, IMGD:3, AFD:4, LPS:5, LPM:6, MLD:7, CMH:8, CMD:9
            switch (unitSi)
            {
                case 0: //CFS:0
                case 1: //GPM:1
                case 2: //MGD:2
                case 3: //IMGD:3
                case 4: //AFD:4
                    return eumUnit.eumUfeetPerSec;
                case 5: //LPS:5
                case 6: //LPM:6
                case 7: //MLD:7
                case 8: //CMH:8
                case 9: //CMD:9
                    return eumUnit.eumUmeterPerSec;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        private eumUnit PressureUnit(bool original = true)
        {
            // Pressure follows the flow system: psi for codes 0 to 4 and metres of water for 5 to
            // 9.
            int unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem; //CFS:0, GPM:1, MGD:2, IMGD:3, AFD:4, LPS:5, LPM:6, MLD:7, CMH:8, CMD:9
            switch (unitSi)
            {
                case 0: //CFS:0
                case 1: //GPM:1
                case 2: //MGD:2
                case 3: //IMGD:3
                case 4: //AFD:4
                    return eumUnit.eumUpsi;
                case 5: //LPS:5
                case 6: //LPM:6
                case 7: //MLD:7
                case 8: //CMH:8
                case 9: //CMD:9
                    return eumUnit.eumUmetresOfWater;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        private eumUnit DiameterUnit(bool original = true)
        {
            // Diameter is in inches for codes 0 to 4 and in millimetres for 5 to 9.
            int unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem;
            switch (unitSi)
            {
                case 0: //CFS:0
                case 1: //GPM:1
                case 2: //MGD:2
                case 3: //IMGD:3
                case 4: //AFD:4
                    return eumUnit.eumUinch;
                case 5: //LPS:5
                case 6: //LPM:6
                case 7: //MLD:7
                case 8: //CMH:8
                case 9: //CMD:9
                    return eumUnit.eumUmillimeter;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        private eumUnit LengthUnit(bool original = true)
        {
            // Length is in feet for codes 0 to 4 and in metres for 5 to 9.
            int unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem;
            switch (unitSi)
            {
                case 0: //CFS:0
                case 1: //GPM:1
                case 2: //MGD:2
                case 3: //IMGD:3
                case 4: //AFD:4
                    return eumUnit.eumUfeet;
                case 5: //LPS:5
                case 6: //LPM:6
                case 7: //MLD:7
                case 8: //CMH:8
                case 9: //CMD:9
                    return eumUnit.eumUmeter;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        private eumUnit FlowUnit(bool original = true)
        {
            // Flow is the only helper with a distinct unit for each code, so it is the only
            // quantity that needs a converter between two codes of the same system.
            int unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem;
            switch (unitSi)
            {
                case 0: //CFS:0
                    return eumUnit.eumUft3PerSec;
                case 1: //GPM:1
                    return eumUnit.eumUGalPerMin;
                case 2: //MGD:2
                    return eumUnit.eumUMgalPerDay;
                case 3: //IMGD:3
                    return eumUnit.eumUMgalUKPerDay;
                case 4: //AFD:4
                    return eumUnit.eumUacftPerDay;
                case 5: //LPS:5
                    return eumUnit.eumUliterPerSec;
                case 6: //LPM:6
                    return eumUnit.eumUliterPerMin;
                case 7: //MLD:7
                    return eumUnit.eumUMlPerDay;
                case 8: //CMH:8
                    return eumUnit.eumUm3PerHour;
                case 9: //CMD:9
                    return eumUnit.eumUm3PerDay;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        private eumUnit VolumeUnit(bool original = true)
        {
            // Volume is in cubic feet for codes 0 to 4 and in cubic metres for 5 to 9.
            int unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem;
            switch (unitSi)
            {
                case 0: //CFS:0
                case 1: //GPM:1
                case 2: //MGD:2
                case 3: //IMGD:3
                case 4: //AFD:4
                    return eumUnit.eumUft3;
                case 5: //LPS:5
                case 6: //LPM:6
                case 7: //MLD:7
                case 8: //CMH:8
                case 9: //CMD:9
                    return eumUnit.eumUm3;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        private eumUnit HeadUnit(bool original = true)
        {
            // Head uses the same feet/metre split as LengthUnit.
            int unitSi = !_unitConvert || original ? _flushingResultFile.FlowUnit : _targetFlowUnitSystem;
            switch (unitSi)
            {
                case 0: //CFS:0
                case 1: //GPM:1
                case 2: //MGD:2
                case 3: //IMGD:3
                case 4: //AFD:4
                    return eumUnit.eumUfeet;
                case 5: //LPS:5
                case 6: //LPM:6
                case 7: //MLD:7
                case 8: //CMH:8
                case 9: //CMD:9
                    return eumUnit.eumUmeter;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }
        #endregion
    }
}
