using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using Coordinate = LANNOLOR.Mike1D.Generic.Spatial.Geometry.Coordinate;
using GeoCoordinate = LANNOLOR.Mike1D.Generic.Spatial.Geometry.Coordinate;
using GeoCoordinateList = LANNOLOR.Mike1D.Generic.Spatial.Geometry.CoordinateList;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DStreamBridge : IResultReadWriteBridge
    {
        protected const float RES1D_VERSION = 3.04f;

        protected ResultData _resultData;
        protected IDfsFile _dfsFile;
        protected Stream _dfsFileStream;
        private IUnitProvider _unitProvider;
        protected IConnection _connection;
        private IFilter _filter;
        protected bool _useUbgUnits;
        protected DateTime _lastTime;
        private int _numberOfTimeSteps;
        protected IDynamicItem[] _dynamicItems;
        private ItemTypeGroup[] _dynamicItemsGroupTypes;
        private int[] _dynamicItemsNumberWithinGroup;
        private Dictionary<int, int[]> _indexListsReadFromStaticData;
        private Dictionary<int, ReachDynamicItemInfo> _reachDynamicItemInfos;
        private float[][] _floatWriteBuffer;

        private const string _stringItemSplitOldVer2 = "_;_";
        
        private double _secondsBetweenFileFlush = 10;
        private DateTime _lastFlushToFile = DateTime.UtcNow;

        private Res1DReadModes _readMode;

        protected bool _useBuffer;
        protected TimeDataBuffer _timeDataBuffer;
        private IDfsStaticItem _lastReadItem;

        private double _progressHeaderItems = 0.1;
        private double _progressHeaderNodes = 0.2;
        private double _progressHeaderReaches = 0.4;
        private double _progressHeaderCatchments = 0.2;
        private double _progressHeaderDynamic = 0.1;

        private float _readFileVersion;

        protected Res1DStreamBridge(ResultData resultData)
        {
            _resultData = resultData;
            _connection = resultData.Connection;
        }

        public Res1DStreamBridge(ResultData resultData, Stream stream)
        {
            _resultData = resultData;
            _dfsFileStream = stream;
        }

        public IConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        public IFilter Filter { set { _filter = value; UpdateContained();} }

        /// <summary>
        /// Minimum number of seconds between two flushes of time step data to the file.
        /// </summary>
        public double SecondsBetweenFileFlush
        {
            get { return _secondsBetweenFileFlush; }
            set { _secondsBetweenFileFlush = value; }
        }

        protected bool[] _contained;

        /// <summary>
        /// Number of values for all contained dynamic items for a single timestep
        /// </summary>
        protected int _timeStepSize;

        private string[] _quantityDescriptions;
        private string[] _dataItemIds;

        protected IDfsItemData<float>[] _predefItemData;

        public void Save()
        {
            if (_dfsFileStream == null && !_connection.FilePath.HasPath)
            {
                throw new Exception("FilePath not defined");
            }

            Write();
        }


        public event Action<int> TimeStepReadEvent;

        protected void TriggerTimeStepReadEvent(int timestepIndex, int restimestepIndex)
        {
            if (TimeStepReadEvent != null)
                TimeStepReadEvent(timestepIndex);
            _resultData.TriggerTimeStepEvent(restimestepIndex);
        }


        /// <summary>
        /// The finalizer closes any file left open and ignores errors, because exceptions cannot
        /// escape a finalizer.
        /// </summary>
        ~Res1DStreamBridge()
        {
            if (_dfsFile != null)
            {
                try
                {
                    _dfsFile.Close();
                }
                catch 
                {
                }
                _dfsFile = null;
            }
        }

        public void Connect(IDiagnostics diagnostics)
        {
            OpenDfsFile();
        }

        public virtual void Read(IDiagnostics parentDiagnostics)
        {
            Diagnostics diagnostics = new Diagnostics(new DiagnosticItemID("RES_TXT_ResultDataFilePath", _connection?.FilePath?.FullDirectoryName ?? "stream"));
            parentDiagnostics.AddChild(diagnostics);

            bool weOpened = OpenDfsFile();

            ReadHeader(diagnostics);

            ReadData(diagnostics);

            if (weOpened)
                CloseDfsFile();
        }

        public void Finish()
        {
            FinalizeFile();
        }


        public void Write()
        {
            if (_dfsFile == null)
                Prepare(null);

            WriteTimeSteps();

            FinalizeFile();
        }

        public void Flush(bool fullFlush)
        {
            if (_dfsFile == null)
                Prepare(null);

            WriteTimeSteps();

            DateTime now = DateTime.UtcNow;
            // Writes flush to disk at most once per SecondsBetweenFileFlush, unless a full flush
            // is asked for; a value of 0 or less turns off timed flushing.
            if (fullFlush || (_secondsBetweenFileFlush > 0 && _lastFlushToFile.AddSeconds(_secondsBetweenFileFlush) < now))
            {
                _dfsFile.FlushTimeStep();
                _lastFlushToFile = now;
            }
        }

        /// <summary>
        /// Writes every time step held in the result data, item by item in the same order as the
        /// dynamic items were declared in CreateFile, since the file's next-item writes depend on
        /// that order.
        /// </summary>
        private void WriteTimeSteps()
        {
            // Write buffers are shared: all single-value items use one array, and vector items of
            // the same size share one array, since each buffer is filled and written before the
            // next item.
            if (_floatWriteBuffer == null)
            {
                float[] singleValueBuffer = new float[1];
                _floatWriteBuffer = new float[_dynamicItems.Length][];
                var vectorBufferTable = new Dictionary<int, float[]>();
                for (int i = 0; i < _dynamicItems.Length; i++)
                {
                    var size = _dynamicItems[i].Size;
                    if (size == 1)
                    {
                        _floatWriteBuffer[i] = singleValueBuffer;
                    }
                    else
                    {
                        float[] buff;
                        if (!vectorBufferTable.TryGetValue(size, out buff))
                        {
                            buff = new float[size];
                            vectorBufferTable.Add(size, buff);
                        }
                        _floatWriteBuffer[i] = buff;
                    }
                }

                vectorBufferTable.Clear();
            }

            // Derived classes can rewind their time source before the full write.
            RewindTime();
            DateTime firstTime = _resultData.StartTime;
            for (int i = 0; i < _resultData.TimesList.Count; i++)
            {
                double secondsFromStart = _resultData.TimesList[i].Subtract(firstTime).TotalSeconds;
                for (int j = 0; j < _dynamicItems.Length; j++)
                {
                    IDynamicItem dynamicItem = _dynamicItems[j];
                    float[] floatBuf = _floatWriteBuffer[j];
                    dynamicItem.GetData(i, floatBuf);
                    _dfsFile.WriteItemTimeStepNext(secondsFromStart, floatBuf);
                }
            }
        }

        protected virtual void RewindTime()
        {
        }

        /// <summary>
        /// Closing can fail on a file with no time steps. That failure is swallowed because there
        /// is nothing useful to keep, but it is rethrown once data has been written.
        /// </summary>
        private void FinalizeFile()
        {
            if (_dfsFile == null)
                return;

            try
            {
                _dfsFile.Close();
            }
            catch (Exception)
            {
                if (_dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps > 0)
                {
                    // some data valid, just re-throw
                    throw;
                }
            }
            
            _dfsFile = null;
            _floatWriteBuffer = null;
        }

        protected void CloseDfsFile()
        {
            FinalizeFile();
        }

        public virtual void Prepare(IDiagnostics diagnostics)
        {
            CreateFile(diagnostics);
        }

        protected static void CreateResultDirectory(IDiagnostics diagnostics, IFilePath filePath)
        {
            if (!Util.CreateDirectoryIfNotExists(filePath.FullDirectoryName))
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_DirectoryNotFound", filePath.Path));
            }
            if (Util.FileExists(filePath) && ((File.GetAttributes(filePath.FullFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileIsReadOnly", filePath.Path));
                return;
            }
        }

        /// <summary>
        /// Builds the file header: dynamic items first, in node, reach, catchment, then global
        /// order, followed by all static items. Readers depend on this order and on _dynamicItems
        /// matching it index for index.
        /// </summary>
        private void CreateFile(IDiagnostics diagnostics)
        {
            if (diagnostics == null)
            {
                diagnostics = new Diagnostics(new DiagnosticItemID("RES_TXT_ResultDataFilePath", _connection?.FilePath?.FullDirectoryName ?? "stream"));
            }

            if (_dfsFile != null)
                return;

            DfsFactory factory = new DfsFactory();

            List<DataItemCollectionInfo> nodeDynamicItemInfos, reachDynamicItemInfos, catchmentDynamicItemInfos;
            CreateDynamicItemInfos(out nodeDynamicItemInfos, out reachDynamicItemInfos, out catchmentDynamicItemInfos);

            int numberOfDynamicItems = nodeDynamicItemInfos.Count;
            numberOfDynamicItems += reachDynamicItemInfos.Count;
            numberOfDynamicItems += catchmentDynamicItemInfos.Count;
            numberOfDynamicItems += _resultData.GlobalData.DataItems.Count;
            // An empty item list is reported, but creation carries on.
            if (numberOfDynamicItems == 0)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_NoItems"));
            }
            _dynamicItems = new IDynamicItem[numberOfDynamicItems];

            DfsBuilder builder = DfsBuilder.Create("MIKE1D result file", "MIKE1D", 304);
            int dataType = (int)_resultData.ResultType;
            builder.SetDataType(dataType);

            if (string.IsNullOrEmpty(_resultData.ProjectionString))
                builder.SetGeographicalProjection(factory.CreateProjection("NON-UTM"));
            else
                builder.SetGeographicalProjection(factory.CreateProjection(_resultData.ProjectionString));

            DateTime startTime = _resultData.StartTime;
            IDfsTemporalAxis timeAxis = factory.CreateTemporalNonEqCalendarAxis(eumUnit.eumUsec, startTime);
            builder.SetTemporalAxis(timeAxis);
            builder.DeleteValueFloat = _resultData.DeleteValue;
            builder.DeleteValueDouble = _resultData.DeleteValue;

            int itemIndex = -1;
            var useUbgUnits = _connection?.Options?.TryGetValue("UBG", false) ?? false;
            foreach (var ngdii in nodeDynamicItemInfos)
            {
                itemIndex++;
                DataItemCollection ndi = new DataItemCollection(ItemTypeGroup.NodeItem, ngdii.DataItems)
                {
                    IndexList = ngdii.Indices
                };
                _dynamicItems[itemIndex] = ndi;
                // Name, unit and value type come from the first data item, so all items grouped
                // under one quantity are assumed to share them.
                IDataItem firstItem = ngdii.DataItems[0];
                var itemName = firstItem.Quantity.Id;
                ndi.QuantityDescription = firstItem.Quantity.Description;

                var eumQuantity = firstItem.Quantity.EumQuantity;
                bool userUnit = useUbgUnits && eumQuantity.HasUserUnit();
                DfsDynamicItemBuilder itemBuilder = builder.CreateDynamicItemBuilder();
                itemBuilder.Set(itemName, eumQuantity, DfsSimpleType.Float);
                itemBuilder.SetValueType(ToDfs(firstItem.Quantity.TimeValueType));
                itemBuilder.SetAxis(factory.CreateAxisDummy(ngdii.DataItems.Count));
                if (userUnit)
                    itemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, firstItem.Quantity.EumQuantity.Unit);
                builder.AddDynamicItem(itemBuilder.GetDynamicItemInfo());
            }

            foreach (var rgdii in reachDynamicItemInfos)
            {
                itemIndex++;
                DataItemReachCollection rdi = new DataItemReachCollection(rgdii.DataItems)
                {
                    IndexList = rgdii.Indices
                };
                _dynamicItems[itemIndex] = rdi;
                IDataItem firstItem = rgdii.DataItems[0];
                var itemName = firstItem.Quantity.Id;
                rdi.QuantityDescription = firstItem.Quantity.Description;
                rdi.ItemId = firstItem.ItemId;

                var eumQuantity = firstItem.Quantity.EumQuantity;
                bool userUnit = useUbgUnits && eumQuantity.HasUserUnit();
                DfsDynamicItemBuilder itemBuilder = builder.CreateDynamicItemBuilder();
                itemBuilder.Set(itemName, eumQuantity, DfsSimpleType.Float);
                itemBuilder.SetValueType(ToDfs(firstItem.Quantity.TimeValueType));
                itemBuilder.SetAxis(factory.CreateAxisDummy(rgdii.Size));
                if (userUnit)
                    itemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, firstItem.Quantity.EumQuantity.Unit);
                builder.AddDynamicItem(itemBuilder.GetDynamicItemInfo());
            }

            foreach (var cgdii in catchmentDynamicItemInfos)
            {
                itemIndex++;
                DataItemCollection cdi = new DataItemCollection(ItemTypeGroup.CatchmentItem, cgdii.DataItems)
                {
                    IndexList = cgdii.Indices
                };
                _dynamicItems[itemIndex] = cdi;
                IDataItem firstItem = cgdii.DataItems[0];
                var itemName = firstItem.Quantity.Id;
                cdi.QuantityDescription = firstItem.Quantity.Description;
                cdi.ItemId = firstItem.ItemId;

                var eumQuantity = firstItem.Quantity.EumQuantity;
                bool userUnit = useUbgUnits && eumQuantity.HasUserUnit();
                DfsDynamicItemBuilder itemBuilder = builder.CreateDynamicItemBuilder();
                itemBuilder.Set(itemName, eumQuantity, DfsSimpleType.Float);
                itemBuilder.SetValueType(ToDfs(firstItem.Quantity.TimeValueType));
                itemBuilder.SetAxis(factory.CreateAxisDummy(cgdii.DataItems.Count));
                if (userUnit)
                    itemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, firstItem.Quantity.EumQuantity.Unit);
                builder.AddDynamicItem(itemBuilder.GetDynamicItemInfo());
            }

            // Only items outside node, reach and catchment groups are written one by one here; the
            // grouped ones were handled above.
            foreach (var netdata in _resultData.DataItems)
            {
                if (netdata.ItemTypeGroup == ItemTypeGroup.NodeItem ||
                    netdata.ItemTypeGroup == ItemTypeGroup.CatchmentItem ||
                    netdata.ItemTypeGroup == ItemTypeGroup.CatchmentSurfaceItem ||
                    netdata.ItemTypeGroup == ItemTypeGroup.ReachItem ||
                    netdata.ItemTypeGroup == ItemTypeGroup.ReachStructureItem)
                    continue;

                itemIndex++;
                _dynamicItems[itemIndex] = new DataItemInstance(netdata);
                var itemName = netdata.Quantity.Id;
                var eumQuantity = netdata.Quantity.EumQuantity;
                bool userUnit = useUbgUnits && eumQuantity.HasUserUnit();

                DfsDynamicItemBuilder itemBuilder = builder.CreateDynamicItemBuilder();
                itemBuilder.Set(itemName, eumQuantity, DfsSimpleType.Float);
                _dynamicItems[itemIndex].QuantityDescription = netdata.Quantity.Description;
                itemBuilder.SetValueType(ToDfs(netdata.Quantity.TimeValueType));
                if (userUnit)
                    itemBuilder.SetUnitConversion(UnitConversionType.FreeConversion, netdata.Quantity.EumQuantity.Unit);
                // The group check above skips reach items, so this reach-axis branch cannot be
                // reached with the groups as they stand.
                if ((netdata.ItemTypeGroup == ItemTypeGroup.ReachItem || netdata.ItemTypeGroup == ItemTypeGroup.ReachStructureItem)
                    && netdata.IndexList != null)
                {
                    Coords[] csArray = GetCoords(_resultData.Reaches[netdata.NumberWithinGroup], netdata.IndexList);
                    itemBuilder.SetAxis(factory.CreateAxisNeqD1(eumUnit.eumUmeter, csArray));
                }
                else if (netdata.NumberOfElements > 1)
                    itemBuilder.SetAxis(factory.CreateAxisDummy(netdata.NumberOfElements));
                else
                    itemBuilder.SetAxis(factory.CreateAxisEqD0());
                builder.AddDynamicItem(itemBuilder.GetDynamicItemInfo());
            }

            // If the file cannot be created, the error is reported and _dfsFile stays null, so
            // later Write or Flush calls will try to prepare it again.
            try
            {
                if(_dfsFileStream != null)
                {
                    // A stream is written once from start to end, so no item statistics can be stored.
                    builder.SetItemStatisticsType(StatType.NoStat);
                    builder.CreateStream(_dfsFileStream);
                }
                else
                    builder.CreateFile(_connection.FilePath.FullFilePath);
            }
            catch (Exception ex)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_CouldNotCreateFile", _connection?.FilePath?.FullFilePath ?? "stream"), ex);
                return;
            }

            // write static data after dynamic items - all in a static stage
            WriteStaticData(builder, diagnostics);

            _dfsFile = builder.GetFile();
        }

        /// <summary>
        /// Same grouping as CreateDynamicItemInfos, but found by scanning every entity for each
        /// quantity, and an index list is set only when there is a gap in the order.
        /// </summary>
        protected void CreateDynamicItemInfosOld(out List<DataItemCollectionInfo> nodeDynamicItemInfos, out List<DataItemCollectionInfo> reachDynamicItemInfos, out List<DataItemCollectionInfo> catchmentDynamicItemInfos)
        {
            nodeDynamicItemInfos = new List<DataItemCollectionInfo>();
            reachDynamicItemInfos = new List<DataItemCollectionInfo>();
            catchmentDynamicItemInfos = new List<DataItemCollectionInfo>();
            foreach (var quantity in _resultData.Quantities(true))
            {
                // ensure ordering of node items from left to right
                List<int> nodeIndices = new List<int>();
                List<IDataItem> nodeDataItems = new List<IDataItem>();
                bool isContinuous = true;
                IDataItem dataItem;
                for (var i = 0; i < _resultData.Nodes.Count; i++)
                {
                    dataItem = _resultData.Nodes[i].GetDataItem(quantity);
                    if (dataItem != null)
                    {
                        nodeIndices.Add(i);
                        nodeDataItems.Add(dataItem);
                        if (i != nodeIndices.Count - 1)
                            isContinuous = false;
                    }
                    else
                        isContinuous = false;
                }
                if (nodeIndices.Count > 0)
                {
                    var ndii = new DataItemCollectionInfo { DataItems = nodeDataItems };
                    if (!isContinuous)
                        ndii.Indices = nodeIndices.ToArray();
                    nodeDynamicItemInfos.Add(ndii);
                }

                // ensure ordering of reach items from left to right
                List<int> reachIndices = new List<int>();
                List<IDataItem> reachDataItems = new List<IDataItem>();
                isContinuous = true;
                var size = 0;
                for (var i = 0; i < _resultData.Reaches.Count; i++)
                {
                    dataItem = _resultData.Reaches[i].GetDataItem(quantity);
                    if (dataItem != null)
                    {
                        size += dataItem.NumberOfElements;
                        reachIndices.Add(i);
                        reachDataItems.Add(dataItem);

                        if (i != reachIndices.Count - 1)
                            isContinuous = false;
                    }
                    else
                        isContinuous = false;
                }
                if (reachIndices.Count > 0)
                {
                    var rgdii = new DataItemCollectionInfo { Size = size, DataItems = reachDataItems };
                    if (!isContinuous)
                        rgdii.Indices = reachIndices.ToArray();
                    reachDynamicItemInfos.Add(rgdii);
                }

                // ensure ordering of catchment items
                List<int> catchmentIndices = new List<int>();
                List<IDataItem> catchmentDataItems = new List<IDataItem>();
                isContinuous = true;
                for (var i = 0; i < _resultData.Catchments.Count; i++)
                {
                    dataItem = _resultData.Catchments[i].GetDataItem(quantity);
                    if (dataItem != null)
                    {
                        catchmentIndices.Add(i);
                        catchmentDataItems.Add(dataItem);

                        if (i != catchmentIndices.Count - 1)
                            isContinuous = false;
                    }
                    else
                        isContinuous = false;
                }
                if (catchmentIndices.Count > 0)
                {
                    var cgdii = new DataItemCollectionInfo { DataItems = catchmentDataItems };
                    if (!isContinuous)
                        cgdii.Indices = catchmentIndices.ToArray();
                    catchmentDynamicItemInfos.Add(cgdii);
                }
            }
        }

        /// <summary>
        /// Groups data items by quantity into one collection per entity kind. An index list is
        /// stored only when the members are not exactly 0..n-1 in order covering every entity. For
        /// example, nodes 0 and 2 out of 3 give Indices [0,2], while all 3 nodes in order give
        /// none.
        /// </summary>
        protected void CreateDynamicItemInfos(
            out List<DataItemCollectionInfo> nodeDynamicItemInfos,
            out List<DataItemCollectionInfo> reachDynamicItemInfos,
            out List<DataItemCollectionInfo> catchmentDynamicItemInfos)
        {
            nodeDynamicItemInfos = new List<DataItemCollectionInfo>();
            reachDynamicItemInfos = new List<DataItemCollectionInfo>();
            catchmentDynamicItemInfos = new List<DataItemCollectionInfo>();
            foreach (var pair in _resultData.QuantityDataItems())
            {
                var dataItems = pair.Value;

                // ensure ordering of node items from left to right
                var nodeIndices = new List<int>();
                var nodeDataItems = new List<IDataItem>();
                var isNodeContinuous = true;
                var reachIndices = new List<int>();
                var reachDataItems = new List<IDataItem>();
                var isReachContinuous = true;
                var size = 0;
                var catchmentIndices = new List<int>();
                var catchmentDataItems = new List<IDataItem>();
                var isCatchmentContinuous = true;
                foreach (var dataItem in dataItems)
                {
                    switch (dataItem.ItemTypeGroup)
                    {
                        case ItemTypeGroup.NodeItem:
                            nodeIndices.Add(dataItem.NumberWithinGroup);
                            nodeDataItems.Add(dataItem);
                            if (dataItem.NumberWithinGroup != nodeIndices.Count - 1) isNodeContinuous = false;
                            break;
                        case ItemTypeGroup.ReachItem:
                        case ItemTypeGroup.ReachStructureItem:
                            size += dataItem.NumberOfElements;
                            reachIndices.Add(dataItem.NumberWithinGroup);
                            reachDataItems.Add(dataItem);
                            if (dataItem.NumberWithinGroup != reachIndices.Count - 1) isReachContinuous = false;
                            break;
                        case ItemTypeGroup.CatchmentItem:
                        case ItemTypeGroup.CatchmentSurfaceItem:
                            catchmentIndices.Add(dataItem.NumberWithinGroup);
                            catchmentDataItems.Add(dataItem);
                            if (dataItem.NumberWithinGroup != catchmentIndices.Count - 1) isCatchmentContinuous = false;
                            break;
                    }
                }
                if (nodeIndices.Count > 0)
                {
                    var ndii = new DataItemCollectionInfo { DataItems = nodeDataItems };
                    if (!isNodeContinuous || nodeIndices.Count != _resultData.Nodes.Count) ndii.Indices = nodeIndices.ToArray();
                    nodeDynamicItemInfos.Add(ndii);
                }
                if (reachIndices.Count > 0)
                {
                    var rgdii = new DataItemCollectionInfo { Size = size, DataItems = reachDataItems };
                    if (!isReachContinuous || reachIndices.Count != _resultData.Reaches.Count) rgdii.Indices = reachIndices.ToArray();
                    reachDynamicItemInfos.Add(rgdii);
                }
                if (catchmentIndices.Count > 0)
                {
                    var cgdii = new DataItemCollectionInfo { DataItems = catchmentDataItems };
                    if (!isCatchmentContinuous || catchmentIndices.Count != _resultData.Catchments.Count) cgdii.Indices = catchmentIndices.ToArray();
                    catchmentDynamicItemInfos.Add(cgdii);
                }
            }
        }

        public static DataValueType ToDfs(TimeValueType timeValueType)
        {
            switch (timeValueType)
            {
                case TimeValueType.Instantaneous:
                    return DataValueType.Instantaneous;
                case TimeValueType.Accumulated:
                    return DataValueType.Accumulated;
                case TimeValueType.StepAccumulated:
                    return DataValueType.StepAccumulated;
                case TimeValueType.MeanStepBackward:
                    return DataValueType.MeanStepBackward;
                case TimeValueType.MeanStepForward:
                    return DataValueType.MeanStepForward;
                default:
                    throw new ArgumentOutOfRangeException(nameof(timeValueType));
            }
        }

        public static TimeValueType FromDfs(DataValueType dataValueType)
        {
            switch (dataValueType)
            {
                case DataValueType.Instantaneous:
                    return TimeValueType.Instantaneous;
                case DataValueType.Accumulated:
                    return TimeValueType.Accumulated;
                case DataValueType.StepAccumulated:
                    return TimeValueType.StepAccumulated;
                case DataValueType.MeanStepBackward:
                    return TimeValueType.MeanStepBackward;
                case DataValueType.MeanStepForward:
                    return TimeValueType.MeanStepForward;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataValueType));
            }
        }

        private void AddStaticItem(DfsBuilder builder, string name, Array arrayData)
        {
            builder.AddStaticItem(name, arrayData);
        }

        private void AddStaticItem(DfsBuilder builder, string name, eumQuantity eumquantity, Array arrayData, bool doUnitConversion = true)
        {
            IDfsStaticItem staticItem = new DfsFactory().CreateStaticItem(name, eumquantity, arrayData);
            if (doUnitConversion && _unitProvider != null)
            {
                eumUnit outUnit = _unitProvider.GetUserUnit(name, eumquantity.Item);
                if (Util.CandoUnitConversion(outUnit, eumquantity.Unit))
                    staticItem.SetUnitConversion(UnitConversionType.FreeConversion, outUnit);
            }
            builder.AddStaticItem(staticItem);
        }

        /// <summary>
        /// Writes every static item in the exact order that ReadStaticData expects. Adding,
        /// removing or reordering an item here needs the same change in the reader and usually a
        /// version bump.
        /// </summary>
        private void WriteStaticData(DfsBuilder builder, IDiagnostics diagnostics)
        {
            eumQuantity nodeYMQuantity = eumQuantity.Create(eumItem.eumIY_coordinate, eumUnit.eumUmeter);
            bool convertGeometry = _resultData.Parameters.ConvertGeometry;
            _unitProvider = _resultData.Parameters.GetUnitProvider(_resultData.UnitSystem);

            AddStaticItem(builder, "Version", new float[] { RES1D_VERSION });
            // The second ResultInfo value is always written as 0.
            AddStaticItem(builder, "ResultInfo", new[] { (int)_resultData.UnitSystem, 0 });

            if (_resultData.ResultType == ResultTypes.LTSEvents)
            {
                DateTime t = _resultData.EndTime;
                AddStaticItem(builder, "SimulationEndTime", new[] { t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second });
            }

            AddStaticItem(builder, "NoDynamicItems", new[] { _dynamicItems.Length });
            if (_dynamicItems.Length > 0)
            {
                int i;
                int[] groupTypes = new int[_dynamicItems.Length];
                int[] numberWithinGroup = new int[_dynamicItems.Length];
                StringBuilder itemIds = null;
                int[] itemIndexListLengths = new int[_dynamicItems.Length];
                StringBuilder quantityDescriptions = null;
                for (i = 0; i < _dynamicItems.Length; i++)
                {
                    groupTypes[i] = (int) _dynamicItems[i].ItemTypeGroup;
                    numberWithinGroup[i] = _dynamicItems[i].NumberWithinGroup;
                    StringAdd(ref itemIds, _dynamicItems[i].ItemId);
                    itemIndexListLengths[i] = 0;
                    DataItemCollectionBase dgibase = _dynamicItems[i] as DataItemCollectionBase;
                    if (dgibase != null && dgibase.IndexList != null)
                        itemIndexListLengths[i] = dgibase.IndexList.Length;
                    StringAdd(ref quantityDescriptions, _dynamicItems[i].QuantityDescription);
                }

                AddStaticItem(builder, "DynamicItemQuantityDescriptions", GetStringBytes(quantityDescriptions));
                AddStaticItem(builder, "DynamicItemGroupTypes", groupTypes);
                AddStaticItem(builder, "DynamicItemNumberWithinGroup", numberWithinGroup);
                AddStaticItem(builder, "DynamicItemIds", GetStringBytes(itemIds));
                AddStaticItem(builder, "DynamicItemIndexListLengths", itemIndexListLengths);
                for (i = 0; i < _dynamicItems.Length; i++)
                {
                    if (itemIndexListLengths[i] > 0)
                    {
                        AddStaticItem(builder, "DynamicItemIndexList", ((DataItemCollectionBase)_dynamicItems[i]).IndexList);
                    }
                }
                // A negative number within group marks a collection; only reach collections get
                // value counts and chainages per reach.
                for (i = 0; i < _dynamicItems.Length; i++)
                {
                    if (numberWithinGroup[i] >= 0)
                        continue;

                    if (_dynamicItems[i].ItemTypeGroup == ItemTypeGroup.ReachItem || _dynamicItems[i].ItemTypeGroup == ItemTypeGroup.ReachStructureItem)
                    {
                        DataItemReachCollection dgri = (DataItemReachCollection)_dynamicItems[i];
                        int[] reachGridPointCount = dgri.GetReachGridPointCount();
                        AddStaticItem(builder, "DynamicItemReachNoVals", reachGridPointCount);
                        float[] chainages, chainagesEnd;
                        dgri.GetStartEndChainages(_resultData, out chainages, out chainagesEnd);
                        AddStaticItem(builder, "DynamicItemReachChainages", eumQuantity.Create(eumItem.eumIChainage, eumUnit.eumUmeter), chainages, convertGeometry);
                    }
                }
            }

            // nodes
            int numberOfNodes = _resultData.Nodes.Count;
            // NoNodes = [no, no_river, no_manhole, no_outlet (incl. structure outlets), no_basin, unused, no_sewer_junction, ...]
            int[] noNodes = new int[10];
            noNodes[0] = numberOfNodes;
            if (numberOfNodes == 0)
                AddStaticItem(builder, "NoNodes", noNodes);
            else
            {
                // NodeTypes
                int[] nodeTypes = new int[numberOfNodes];
                // NodeIDs
                StringBuilder nodeNames = null;
                // NodeXs & NodeYs
                double[] nodeXcoords = new double[numberOfNodes];
                double[] nodeYmcoords = new double[numberOfNodes];
                for (int i = 0; i < numberOfNodes; i++)
                {
                    var node = _resultData.Nodes[i];
                    StringAdd(ref nodeNames, node.Id);
                    nodeXcoords[i] = node.XCoordinate;
                    nodeYmcoords[i] = node.YCoordinate;

                    if (_resultData.Nodes[i] is IRes1DManhole)
                    {
                        noNodes[2]++;
                        nodeTypes[i] = (int)NodeTypes.Manhole;
                    }
                    else if (_resultData.Nodes[i] is IRes1DStructureOutlet)
                    {
                        noNodes[3]++;
                        nodeTypes[i] = (int)NodeTypes.StructureOutlet;
                    }
                    else if (_resultData.Nodes[i] is IRes1DOutlet)
                    {
                        noNodes[3]++;
                        nodeTypes[i] = (int)NodeTypes.Outlet;
                    }
                    else if (_resultData.Nodes[i] is IRes1DBasin)
                    {
                        noNodes[4]++;
                        nodeTypes[i] = (int)NodeTypes.Basin;
                    }
                    else if (_resultData.Nodes[i] is IRes1DSewerJunction)
                    {
                        noNodes[6]++;
                        nodeTypes[i] = (int)NodeTypes.SewerJunction;
                    }
                    else
                    {
                        noNodes[1]++;
                        nodeTypes[i] = (int)NodeTypes.RiverNode;
                    }
                }
                AddStaticItem(builder, "NoNodes", noNodes);
                AddStaticItem(builder, "NodeTypes", nodeTypes);
                AddStaticItem(builder, "NodeIDs", GetStringBytes(nodeNames));
                AddStaticItem(builder, "NodeXs", eumQuantity.Create(eumItem.eumIGeographicalCoordinate, eumUnit.eumUmeter), nodeXcoords, convertGeometry);
                AddStaticItem(builder, "NodeYs", eumQuantity.Create(eumItem.eumIGeographicalCoordinate, eumUnit.eumUmeter), nodeYmcoords, convertGeometry);

                // Manholes
                if (noNodes[2] > 0)
                {
                    int nmh = noNodes[2];
                    var mhBottomLevels = new List<float>(nmh);
                    var mhCriticalLevels = new List<float>(nmh);
                    var mhGroundLevels = new List<float>(nmh);
                    var mhDiameters = new List<float>(nmh);
                    for (int i = 0; i < numberOfNodes; i++)
                    {
                        IRes1DManhole mh = _resultData.Nodes[i] as IRes1DManhole;
                        if (mh != null)
                        {
                            mhBottomLevels.Add((float) mh.BottomLevel);
                            mhCriticalLevels.Add((float) mh.CriticalLevel);
                            mhGroundLevels.Add((float) mh.GroundLevel);
                            mhDiameters.Add((float) mh.Diameter);
                        }
                    }
                    // The level arrays list only the nodes of that type, in node order, matching
                    // the counters used when reading.
                    AddStaticItem(builder, "ManholeBottomLevels", eumQuantity.Create(eumItem.eumIBedLevel, eumUnit.eumUmeter), mhBottomLevels.ToArray(), true);
                    AddStaticItem(builder, "ManholeCriticalLevels", nodeYMQuantity, mhCriticalLevels.ToArray(), true);
                    AddStaticItem(builder, "ManholeGroundLevels", nodeYMQuantity, mhGroundLevels.ToArray(), true);
                    AddStaticItem(builder, "ManholeDiameters", nodeYMQuantity, mhDiameters.ToArray(), true);
                }

                // Outets
                if (noNodes[3] > 0)
                {
                    int noo = noNodes[3];
                    var ouBottomLevels = new List<float>(noo);
                    var ouGroundLevels = new List<float>(noo);
                    for (int i = 0; i < numberOfNodes; i++)
                    {
                        IRes1DOutlet outlet = _resultData.Nodes[i] as IRes1DOutlet;
                        if (outlet != null)
                        {
                            ouBottomLevels.Add((float)outlet.BottomLevel);
                            ouGroundLevels.Add((float)outlet.GroundLevel);
                        }
                    }
                    AddStaticItem(builder, "OutletBottomLevels", eumQuantity.Create(eumItem.eumIBedLevel, eumUnit.eumUmeter), ouBottomLevels.ToArray(), true);
                    AddStaticItem(builder, "OutletGroundLevels", nodeYMQuantity, ouGroundLevels.ToArray(), true);
                }

                // Basins
                if (noNodes[4] > 0)
                {
                    int nb = noNodes[4];
                    var bBottomLevels = new List<float>(nb);
                    var bCriticalLevels = new List<float>(nb);
                    var bGroundLevels = new List<float>(nb);
                    for (int i = 0; i < numberOfNodes; i++)
                    {
                        IRes1DBasin basin = _resultData.Nodes[i] as IRes1DBasin;
                        if (basin != null)
                        {
                            bBottomLevels.Add((float)basin.BottomLevel);
                            bCriticalLevels.Add((float)basin.CriticalLevel);
                            bGroundLevels.Add((float)basin.GroundLevel);
                        }
                    }
                    AddStaticItem(builder, "BasinBottomLevels", eumQuantity.Create(eumItem.eumIBedLevel, eumUnit.eumUmeter), bBottomLevels.ToArray(), true);
                    AddStaticItem(builder, "BasinCriticalLevels", nodeYMQuantity, bCriticalLevels.ToArray(), true);
                    AddStaticItem(builder, "BasinGroundLevels", nodeYMQuantity, bGroundLevels.ToArray(), true);
                }


                // Sewer Junctions
                if (noNodes[6] > 0)
                {
                    int nb = noNodes[6];
                    var sjBottomLevels = new List<float>(nb);
                    var sjGroundLevels = new List<float>(nb);
                    for (int i = 0; i < numberOfNodes; i++)
                    {
                        IRes1DSewerJunction node = _resultData.Nodes[i] as IRes1DSewerJunction;
                        if (node != null)
                        {
                            sjBottomLevels.Add((float) node.BottomLevel);
                            sjGroundLevels.Add((float) node.GroundLevel);
                        }
                    }
                    AddStaticItem(builder, "SewerJunctionBottomLevels",
                        eumQuantity.Create(eumItem.eumIBedLevel, eumUnit.eumUmeter), sjBottomLevels.ToArray(), true);
                    AddStaticItem(builder, "SewerJunctionGroundLevels", nodeYMQuantity, sjGroundLevels.ToArray(), true);
                }
            }

            // reaches
            int numberOfReaches = _resultData.Reaches.Count;
            // NoReaches
            AddStaticItem(builder, "NoReaches", new[] { numberOfReaches });
            if (numberOfReaches > 0)
            {
                // ReachTypes
                int[] reachTypes = new int[numberOfReaches];
                // ReachNames
                StringBuilder reachNames = null;
                // TopoIDs
                StringBuilder topoIDs = null;
                // UpstreamNodeIndices
                int[] upstreamNodeIndices = new int[numberOfReaches];
                // DownstreamNodeIndices
                int[] downstreamNodeIndices = new int[numberOfReaches];
                // Directions
                int[] directions = new int[numberOfReaches];
                // NumberOfDigiPoints
                int[] digiPointCounts = new int[numberOfReaches];
                // NumberOfGridPoints
                int[] gridPointCounts = new int[numberOfReaches];
                for (int r = 0; r < numberOfReaches; r++)
                {
                    var reach = _resultData.Reaches[r];
                    reachTypes[r] = reach is IRes1DStructureReach ? 1 : 0;
                    StringAdd(ref reachNames, reach.Name);
                    StringAdd(ref topoIDs, reach.TopoID);
                    upstreamNodeIndices[r] = reach.StartNodeIndex;
                    downstreamNodeIndices[r] = reach.EndNodeIndex;
                    directions[r] = (int)reach.DirectionType;
                    digiPointCounts[r] = reach.DigiPoints.Count;
                    gridPointCounts[r] = reach.GridPoints.Count;
                }
                AddStaticItem(builder, "ReachTypes", reachTypes);
                AddStaticItem(builder, "ReachNames", GetStringBytes(reachNames));
                AddStaticItem(builder, "TopoIDs", GetStringBytes(topoIDs));
                AddStaticItem(builder, "UpstreamNodeIndices", upstreamNodeIndices);
                AddStaticItem(builder, "DownstreamNodeIndices", downstreamNodeIndices);
                AddStaticItem(builder, "Directions", directions);
                AddStaticItem(builder, "NumberOfDigiPoints", digiPointCounts);
                AddStaticItem(builder, "NumberOfGridPoints", gridPointCounts);
                for (int r = 0; r < numberOfReaches; r++)
                {
                    var reach = _resultData.Reaches[r];
                    if (digiPointCounts[r] > 0)
                    {
                        double[] digiChain = new double[reach.DigiPoints.Count];
                        double[] digiXcoords = new double[reach.DigiPoints.Count];
                        double[] digiYcoords = new double[reach.DigiPoints.Count];
                        for (int i = 0; i < reach.DigiPoints.Count; i++)
                        {
                            digiChain[i] = reach.DigiPoints[i].M;
                            digiXcoords[i] = reach.DigiPoints[i].X;
                            digiYcoords[i] = reach.DigiPoints[i].Y;
                        }
                        AddStaticItem(builder, "dpChainages", eumQuantity.Create(eumItem.eumIChainage, eumUnit.eumUmeter), digiChain, convertGeometry);
                        AddStaticItem(builder, "dpXs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), digiXcoords, convertGeometry);
                        AddStaticItem(builder, "dpYs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), digiYcoords, convertGeometry);
                    }
                    if (gridPointCounts[r] > 0)
                    {
                        int[] gridTypes = new int[reach.GridPoints.Count];
                        double[] chainages = new double[reach.GridPoints.Count];
                        double[] gpXcoords = new double[reach.GridPoints.Count];
                        double[] gpYcoords = new double[reach.GridPoints.Count];
                        float[] gpZ = new float[reach.GridPoints.Count];

                        StringBuilder crossSectionIDs = null;
                        var gpCSNoXYZPoints = new List<int>();
                        var gpCSxs = new List<float>();
                        var gpCSzs = new List<float>();
                        var gpCSNoCoords = new List<int>();
                        var gpCSCoordXs = new List<double>();
                        var gpCSCoordYs = new List<double>();
                        var gpCSCoordMs = new List<double>();
                        var gpCSNoMarkers = new List<int>();
                        var gpCSMarkers = new List<int>();
                        var gpCSMarkersIndices = new List<int>();
                        var csCenterLevels = new List<float>();
                        var csDiameters = new List<float>();
                        var csWidths = new List<float>();
                        var csHeights = new List<float>();
                        var gpCSTypesInt = new List<int>();

                        StringBuilder structureTypes = null;
                        StringBuilder structureIds = null;
                        var structureSubTypeCount = new List<int>();

                        bool isHPoint = false;
                        bool isCircular = false;
                        bool isRectangular = false;
                        bool isPolygon = false;
                        bool hasXzPoints = false;
                        bool isCoordinate = false;
                        bool hasMarkers = false;

                        for (int gp = 0; gp < reach.GridPoints.Count; gp++)
                        {
                            // Type checks go from the most specific down, and the order decides
                            // how a grid point implementing more than one interface is classed.
                            if (reach.GridPoints[gp] is IRes1DRoutingGridPoint)
                                gridTypes[gp] = (int)GridPointTypes.RoutingPoint;
                            else if (reach.GridPoints[gp] is IRes1DHGridPoint)
                                gridTypes[gp] = (int)GridPointTypes.HPoint;
                            else if (reach.GridPoints[gp] is IRes1DStructureGridPoint)
                            {
                                // StructurePoint
                                gridTypes[gp] = (int)GridPointTypes.StructurePoint;
                                var sgp = (IRes1DStructureGridPoint)reach.GridPoints[gp];
                                structureSubTypeCount.Add(sgp.Structures.Count);
                                foreach (var structure in sgp.Structures)
                                {
                                    StringAdd(ref structureTypes, structure.Type);
                                    StringAdd(ref structureIds, structure.Id);
                                }
                            }
                            else if (reach.GridPoints[gp] is IRes1DQGridPoint)
                                gridTypes[gp] = (int)GridPointTypes.QPoint;
                            else
                            {
                                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_UnsupportedGridPointType", reach.GridPoints[gp].ToString()));
                            }
                            chainages[gp] = reach.GridPoints[gp].Chainage;
                            gpXcoords[gp] = reach.GridPoints[gp].X;
                            gpYcoords[gp] = reach.GridPoints[gp].Y;
                            gpZ[gp] = (float)reach.GridPoints[gp].Z;
                            if (reach.GridPoints[gp] is IRes1DHGridPoint)
                            {
                                isHPoint = true;
                                IRes1DCrossSection cs = ((IRes1DHGridPoint)reach.GridPoints[gp]).CrossSection;
                                gpCSTypesInt.Add(GetCrossSectionTypeAsInt(cs));
                                StringAdd(ref crossSectionIDs, cs.ID);
                                if (cs is IRes1DOpenCrossSection)
                                {
                                    isPolygon = true;
                                    hasMarkers = true;
                                    var csOpen = cs as IRes1DOpenCrossSection;
                                    int[] markerNumbers, markerIndices;
                                    GetMarkerArrays(csOpen, out markerNumbers, out markerIndices);
                                    int nm = markerNumbers.Length;
                                    gpCSNoMarkers.Add(nm);
                                    gpCSMarkers.AddRange(markerNumbers);
                                    gpCSMarkersIndices.AddRange(markerIndices);
                                    gpCSNoXYZPoints.Add(csOpen.Points.Count);
                                    foreach (var csoPoint in csOpen.Points)
                                    {
                                        hasXzPoints = true;
                                        gpCSxs.Add((float)csoPoint.X);
                                        gpCSzs.Add((float)csoPoint.Z);
                                    }
                                    // Every open cross section adds a csNoCoords entry (0 when it
                                    // has no coordinates), so the reader can step through them one
                                    // by one.
                                    if (csOpen.Coordinates != null)
                                    {
                                        gpCSNoCoords.Add(csOpen.Coordinates.Count);
                                        foreach (var csoCoord in csOpen.Coordinates)
                                        {
                                            isCoordinate = true;
                                            gpCSCoordXs.Add((float)csoCoord.X);
                                            gpCSCoordYs.Add((float)csoCoord.Y);
                                            gpCSCoordMs.Add((float)csoCoord.M);
                                        }
                                    }
                                    else
                                        gpCSNoCoords.Add(0);
                                }
                                else if (cs is IRes1DClosedPolygonCrossSection)
                                {
                                    isPolygon = true;
                                    var csClosedPolygon = cs as IRes1DClosedPolygonCrossSection;
                                    gpCSNoXYZPoints.Add(csClosedPolygon.Points.Count);
                                    foreach (var csoPoint in csClosedPolygon.Points)
                                    {
                                        hasXzPoints = true;
                                        gpCSxs.Add((float)csoPoint.X);
                                        gpCSzs.Add((float)csoPoint.Z);
                                    }
                                }
                                else if (cs is IRes1DCircularCrossSection)
                                {
                                    isCircular = true;
                                    csCenterLevels.Add((float)((IRes1DCircularCrossSection)cs).CenterLevel);
                                    csDiameters.Add((float)((IRes1DCircularCrossSection)cs).Diameter);
                                }
                                else if (cs is IRes1DEggshapedCrossSection)
                                {
                                    isCircular = true;
                                    csCenterLevels.Add((float)((IRes1DEggshapedCrossSection)cs).CenterLevel);
                                    csDiameters.Add((float)((IRes1DEggshapedCrossSection)cs).Diameter);
                                }
                                else if (cs is IRes1DRectangularCrossSection)
                                {
                                    isRectangular = true;
                                    csWidths.Add((float)((IRes1DRectangularCrossSection)cs).Width);
                                    csHeights.Add((float)((IRes1DRectangularCrossSection)cs).Height);
                                }
                            }
                        }
                        AddStaticItem(builder, "gpTypes", gridTypes);
                        AddStaticItem(builder, "gpChainages", eumQuantity.Create(eumItem.eumIChainage, eumUnit.eumUmeter), chainages, convertGeometry);
                        AddStaticItem(builder, "gpXs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpXcoords, convertGeometry);
                        AddStaticItem(builder, "gpYs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpYcoords, convertGeometry);
                        AddStaticItem(builder, "gpZs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpZ, true);

                        if (structureSubTypeCount.Count > 0)
                        {
                            AddStaticItem(builder, "structureNumberOfSubTypes", structureSubTypeCount.ToArray());
                            AddStaticItem(builder, "structureSubTypes", GetStringBytes(structureTypes));
                            AddStaticItem(builder, "structureIds", GetStringBytes(structureIds));
                        }

                        // Cross section ids and types are written only when the reach has an H
                        // point, which the reader checks through the XZ point flag on grid types.
                        if (isHPoint)
                        {
                            AddStaticItem(builder, "csIDs", GetStringBytes(crossSectionIDs));
                            AddStaticItem(builder, "csTypes", gpCSTypesInt.ToArray());
                        }
                        if (isCircular)
                        {
                            AddStaticItem(builder, "csCenterLevels", nodeYMQuantity, csCenterLevels.ToArray(), true);
                            AddStaticItem(builder, "csDiameters", nodeYMQuantity, csDiameters.ToArray(), true);
                        }
                        if (isRectangular)
                        {
                            AddStaticItem(builder, "csWidths", nodeYMQuantity, csWidths.ToArray(), true);
                            AddStaticItem(builder, "csHeights", nodeYMQuantity, csHeights.ToArray(), true);
                        }
                        if (isPolygon)
                        {
                            AddStaticItem(builder, "csNoPoints", gpCSNoXYZPoints.ToArray());
                            if (hasXzPoints)
                            {
                                AddStaticItem(builder, "csXs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpCSxs.ToArray(), convertGeometry);
                                AddStaticItem(builder, "csZs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpCSzs.ToArray(), true);
                            }
                        }
                        if (isCoordinate)
                        {
                            AddStaticItem(builder, "csNoCoords", gpCSNoCoords.ToArray());
                            AddStaticItem(builder, "csCoordXs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpCSCoordXs.ToArray(), convertGeometry);
                            AddStaticItem(builder, "csCoordYs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpCSCoordYs.ToArray(), convertGeometry);
                            AddStaticItem(builder, "csCoordMs", eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), gpCSCoordMs.ToArray(), convertGeometry);
                        }
                        if (hasMarkers)
                        {
                            AddStaticItem(builder, "csNoMarkers", gpCSNoMarkers.ToArray());
                            if (gpCSMarkers.Count > 0)
                            {
                                AddStaticItem(builder, "csMarkers", gpCSMarkers.ToArray());
                                AddStaticItem(builder, "csMarkerIndices", gpCSMarkersIndices.ToArray());
                            }
                        }
                    }
                }
            }
            
            // catchments
            int numberOfCatchments = _resultData.Catchments.Count;
            // NoCatchments
            AddStaticItem(builder, "NoCatchments", new[] { numberOfCatchments });
            if (numberOfCatchments > 0)
            {
                StringBuilder catchmentIDs = null;
                StringBuilder catchmentNames = null;
                var typeNumberMap = new TypeNumberMap();
                int[] catchmentTypeNumbers = new int[numberOfCatchments];
                float[] catchmentAreas = new float[numberOfCatchments];
                // CatchmentCenters
                double[] catchmentCenterCoords = new double[3 * numberOfCatchments];
                byte[] catchmentHasCenterPoint = new byte[numberOfCatchments];
                // CatchmentNoOfShapePoints
                int[] catchmentNoOfShapePoints = new int[numberOfCatchments];
                for (int i = 0; i < numberOfCatchments; i++)
                {
                    var catchment = _resultData.Catchments[i];
                    catchmentHasCenterPoint[i] = (byte)(_resultData.Catchments[i].CenterPoint != null ? 1 : 0);
                    StringAdd(ref catchmentIDs, _resultData.Catchments[i].Id);
                    StringAdd(ref catchmentNames, _resultData.Catchments[i].CatchmentName);
                    catchmentTypeNumbers[i] = typeNumberMap.GetOrCreateTypeNumber(_resultData.Catchments[i].Type);
                    catchmentAreas[i] = (float)_resultData.Catchments[i].Area;
                    if (catchmentHasCenterPoint[i] == 1)
                    {
                        catchmentCenterCoords[3 * i] = catchment.CenterPoint.X;
                        catchmentCenterCoords[3 * i + 1] = catchment.CenterPoint.Y;
                        catchmentCenterCoords[3 * i + 2] = catchment.CenterPoint.Z;
                    }
                    if (catchment.Shape != null)
                    {
                        catchmentNoOfShapePoints[i] = catchment.Shape.ElementVertexCount;
                    }
                    else
                    {
                        catchmentNoOfShapePoints[i] = 0;
                    }
                }
                AddStaticItem(builder, "CatchmentTypeNames", GetStringBytes(typeNumberMap.TypeNames));
                AddStaticItem(builder, "CatchmentIDs", GetStringBytes(catchmentIDs));
                AddStaticItem(builder, "CatchmentNames", GetStringBytes(catchmentNames));
                AddStaticItem(builder, "CatchmentTypeNumbers", catchmentTypeNumbers);
                AddStaticItem(builder, "CatchmentAreas", eumQuantity.Create(eumItem.eumIArea, eumUnit.eumUm2), catchmentAreas, true);
                AddStaticItem(builder, "CatchmentHasCenterPoints", catchmentHasCenterPoint);
                AddStaticItem(builder, "CatchmentCenters", eumQuantity.Create(eumItem.eumIGeographicalCoordinate, eumUnit.eumUmeter), catchmentCenterCoords, convertGeometry);
                AddStaticItem(builder, "CatchmentNoOfShapePoints", catchmentNoOfShapePoints);
                for (int i = 0; i < numberOfCatchments; i++)
                {
                    if (catchmentNoOfShapePoints[i] > 0)
                    {
                        var catchment = _resultData.Catchments[i];
                        double[] coords = new double[2 * catchmentNoOfShapePoints[i]];
                        for (int j = 0; j < catchmentNoOfShapePoints[i]; j++)
                        {
                            // Only the first element of the shape is written.
                            coords[2 * j] = catchment.Shape[0].GetVertex(j).X;
                            coords[2 * j + 1] = catchment.Shape[0].GetVertex(j).Y;
                        }
                        AddStaticItem(builder, string.Format("CatchmentShapePoints{0}", i), eumQuantity.Create(eumItem.eumIItemGeometry1D, eumUnit.eumUmeter), coords, convertGeometry);
                    }
                }
            }

            //Write out network files always
            AddStaticItem(builder, "NoNetworkData", new[] { _resultData.NetworkDatas.Count });
            if (_resultData.NetworkDatas.Count > 0)
            {
                StringBuilder ids = null;
                StringBuilder descriptions = null;
                int[] canInterpolate = new int[_resultData.NetworkDatas.Count];
                int[] hasGlobalValue = new int[_resultData.NetworkDatas.Count];
                int i = 0;
                foreach (var netData in _resultData.NetworkDatas)
                {
                    StringAdd(ref ids, netData.Quantity.Id);
                    StringAdd(ref descriptions, netData.Quantity.Description);
                    canInterpolate[i] = netData.CanInterpolate ? 1 : 0;
                    hasGlobalValue[i] = netData.HasGlobalValue ? 1 : 0;
                    i++;
                }
                AddStaticItem(builder, "Ids", GetStringBytes(ids));
                AddStaticItem(builder, "Descriptions", GetStringBytes(descriptions));
                AddStaticItem(builder, "CanInterpolate", canInterpolate);
                AddStaticItem(builder, "HasGlobalValue", hasGlobalValue);

                foreach (INetworkData<double> netData in _resultData.NetworkDatas)
                {
                    IQuantity q = netData.Quantity;

                    // GlobalValue and Counts are written for each network data even when it has no
                    // global value, so the reader's item order stays fixed.
                    AddStaticItem(builder, "GlobalValue", q.EumQuantity, new[] { netData.GlobalValue });

                    int reachValuesCount = netData.ReachData.Count();
                    int nodeValuesCount = netData.NodeIdValuePairs.Count();
                    AddStaticItem(builder, "Counts", new[] { reachValuesCount, nodeValuesCount });

                    if (reachValuesCount > 0)
                    {
                        StringBuilder reachIds = null;
                        List<int> noValsInReach = new List<int>();
                        List<double> chains = new List<double>();
                        List<double> chainsEnd = new List<double>();
                        List<double> reachvalues = new List<double>();

                        foreach (INetworkReachData<double> reachData in netData.ReachData)
                        {
                            StringAdd(ref reachIds, reachData.ReachId);
                            if (reachData.IsGlobal())
                            {
                                // -1 marks a reach with one global value: one value and a zero
                                // chainage pair are written, and the reader takes exactly one
                                // value for it.
                                noValsInReach.Add(-1);
                                chains.Add(0);
                                chainsEnd.Add(0);
                                reachvalues.Add(reachData.GlobalValue);
                                continue;
                            }
                            int count = 0;
                            foreach (ReachLocationValue<double> rlv in reachData.Values)
                            {
                                count++;
                                reachvalues.Add(rlv.Value);
                                if (rlv.IsSpan)
                                {
                                    chains.Add(rlv.StartChainage);
                                    chainsEnd.Add(rlv.EndChainage);
                                }
                                else
                                {
                                    chains.Add(rlv.StartChainage);
                                    chainsEnd.Add(rlv.StartChainage);
                                }
                            }

                            noValsInReach.Add(count);
                        }

                        AddStaticItem(builder, "ReachIds", GetStringBytes(reachIds));
                        AddStaticItem(builder, "NoValsInReach", noValsInReach.ToArray());
                        AddStaticItem(builder, "Chainages", eumQuantity.Create(eumItem.eumIChainage, eumUnit.eumUmeter), chains.ToArray(), convertGeometry);
                        AddStaticItem(builder, "ChainagesEnd", eumQuantity.Create(eumItem.eumIChainage, eumUnit.eumUmeter), chainsEnd.ToArray(), convertGeometry);
                        AddStaticItem(builder, "ReachValues", netData.Quantity.EumQuantity, reachvalues.ToArray(), false);
                    }

                    if (nodeValuesCount > 0)
                    {
                        StringBuilder nodeIds = null;
                        List<double> nodevalues = new List<double>();
                        foreach (var kvp in netData.NodeIdValuePairs)
                        {
                            StringAdd(ref nodeIds, kvp.Key);
                            nodevalues.Add(kvp.Value);
                        }

                        AddStaticItem(builder, "NodeIds", GetStringBytes(nodeIds));
                        AddStaticItem(builder, "NodeValues", netData.Quantity.EumQuantity, nodevalues.ToArray(), false);
                    }
                }
            }
        }


        /// <summary>
        /// Turns the named marker properties into numbered pairs, using 1 to 7 for the built-in
        /// markers and leaving out those that are negative. User markers above 7 are taken from the
        /// points themselves.
        /// </summary>
        private static void GetMarkerArrays(IRes1DOpenCrossSection csOpen, out int[] markerNumbers, out int[] pointIndices)
        {
            var markerNrs = new List<int>();
            var markerIndices = new List<int>();
            if (csOpen.LeftLeveeBank >= 0)
            {
                markerNrs.Add(1);
                markerIndices.Add(csOpen.LeftLeveeBank);
            }
            if (csOpen.LowestPoint >= 0)
            {
                markerNrs.Add(2);
                markerIndices.Add(csOpen.LowestPoint);
            }
            if (csOpen.RightLeveeBank >= 0)
            {
                markerNrs.Add(3);
                markerIndices.Add(csOpen.RightLeveeBank);
            }
            if (csOpen.LeftLowFlowBank >= 0)
            {
                markerNrs.Add(4);
                markerIndices.Add(csOpen.LeftLowFlowBank);
            }
            if (csOpen.RightLowFlowBank >= 0)
            {
                markerNrs.Add(5);
                markerIndices.Add(csOpen.RightLowFlowBank);
            }
            if (csOpen.LeftCoordinateMarker >= 0)
            {
                markerNrs.Add(6);
                markerIndices.Add(csOpen.LeftCoordinateMarker);
            }
            if (csOpen.RightCoordinateMarker >= 0)
            {
                markerNrs.Add(7);
                markerIndices.Add(csOpen.RightCoordinateMarker);
            }
            for (int i = 0; i < csOpen.Points.Count; i++)
            {
                IRes1DCrossSectionPoint csPoint = csOpen.Points[i];
                if (csPoint.UserMarker > 7)
                {
                    markerNrs.Add(csPoint.UserMarker);
                    markerIndices.Add(i);
                }
            }
            markerNumbers = markerNrs.ToArray();
            pointIndices = markerIndices.ToArray();
        }

        private static void SetMarkersFromArray(IRes1DOpenCrossSection csOpen, int[] markerNumbers, int[] pointIndices)
        {
            for (int i = 0; i < markerNumbers.Length; i++)
            {
                if (markerNumbers[i] == 1)
                {
                    csOpen.LeftLeveeBank = pointIndices[i];
                }
                else if (markerNumbers[i] == 2)
                {
                    csOpen.LowestPoint = pointIndices[i];
                }
                else if (markerNumbers[i] == 3)
                {
                    csOpen.RightLeveeBank = pointIndices[i];
                }
                else if (markerNumbers[i] == 4)
                {
                    csOpen.LeftLowFlowBank = pointIndices[i];
                }
                else if (markerNumbers[i] == 5)
                {
                    csOpen.RightLowFlowBank = pointIndices[i];
                }
                else if (markerNumbers[i] == 6)
                {
                    csOpen.LeftCoordinateMarker = pointIndices[i];
                }
                else if (markerNumbers[i] == 7)
                {
                    csOpen.RightCoordinateMarker = pointIndices[i];
                }
                else if (markerNumbers[i] > 7)
                {
                    csOpen.Points[pointIndices[i]].UserMarker = markerNumbers[i];
                }
            }
        }

        /// <summary>
        /// The open check comes before closed polygon and circular because of how the interfaces
        /// are assumed to be arranged; an unknown type throws, because the reader could not walk
        /// the arrays past it.
        /// </summary>
        private static int GetCrossSectionTypeAsInt(IRes1DCrossSection crossSection)
        {
            CrossSectionTypes cse;
            if (crossSection == null)
            {
                cse = CrossSectionTypes.NotSet;
            }
            else if (crossSection is IRes1DInterpolatedCrossSection)
            {
                cse = CrossSectionTypes.Interpolated;
            }
            else if (crossSection is IRes1DOpenCrossSection)
            {
                cse =  CrossSectionTypes.Open;
            }
            else if (crossSection is IRes1DClosedPolygonCrossSection)
            {
                cse =  CrossSectionTypes.ClosedPolygon;
            }
            else if (crossSection is IRes1DCircularCrossSection)
            {
                cse =  CrossSectionTypes.Circular;
            }
            else if (crossSection is IRes1DEggshapedCrossSection)
            {
                cse =  CrossSectionTypes.EggShaped;
            }
            else if (crossSection is IRes1DRectangularCrossSection)
            {
                cse = CrossSectionTypes.Rectangular;
            }
            else
            {
                throw new Mike1DException("Res1D not prepared for actual cross section type");
            }
            return (int)cse;
        }

        /// <summary>
        /// Get chainage coordinates for specific grid points on a reach.
        /// </summary>
        /// <param name="reach">
        /// The reach.
        /// </param>
        /// <param name="indexList">
        /// Indices of the grid points on the reach.
        /// </param>
        /// <returns>
        /// The coordinates.
        /// </returns>
        private static Coords[] GetCoords(IRes1DReach reach, int[] indexList)
        {
            var coords = new Coords[indexList.Length];

            for (var j = 0; j < indexList.Length; j++)
            {
                // Only the chainage goes on the axis; the Y and Z coordinates are always 0.
                var pnt = new Coords((float) reach.GridPoints[indexList[j]].Chainage, 0, 0);
                coords[j] = pnt;
            }

            return coords;
        }

        /// <summary>
        /// Numbers not defined in the enum turn into the given default instead of throwing.
        /// </summary>
        private static T ConvertToEnum<T>(int value, T defaultValue)
        {
            if (Enum.IsDefined(typeof(T), value))
            {
                return (T)Enum.ToObject(typeof(T), value);
            }
            
            return defaultValue;
        }

        /// <summary>
        /// A missing static item reads as 0, so absent optional items fall back to defaults without
        /// null checks.
        /// </summary>
        private static int GetInt(IDfsStaticItem staticIntItem, int index)
        {
            return staticIntItem != null ? (int)staticIntItem.Data.GetValue(index) : 0;
        }

        private static byte GetByte(IDfsStaticItem staticIntItem, int index)
        {
            return staticIntItem != null ? (byte)staticIntItem.Data.GetValue(index) : (byte)0;
        }

        private static int[] GetInts(IDfsStaticItem staticItem, int startIndex, int length)
        {
            if (staticItem == null)
                return new int[0];

            int[] res = new int[length];
            int[] staticDum = (int[])staticItem.Data;
            for (int i = 0; i < length; i++)
            {
                res[i] = staticDum[i + startIndex];
            }
            return res;
        } 

        private static double GetDouble(IDfsStaticItem staticDoubleItem, int index)
        {
            return staticDoubleItem != null ? Convert.ToDouble(staticDoubleItem.Data.GetValue(index)) : 0.0;
        }

        protected static float GetFloat(IDfsStaticItem staticFloatItem, int index)
        {
            return staticFloatItem != null ? (float)staticFloatItem.Data.GetValue(index) : 0f;
        }

        private static bool HasNotAllZeros(IDfsStaticItem staticIntItem)
        {
            foreach (var val in ((int[])staticIntItem.Data))
            {
                if (val != 0)
                    return true;
            }
            return false;
        }

        private static bool ContainsIntValue(IDfsStaticItem staticIntItem, int intValue)
        {
            foreach (var val in ((int[])staticIntItem.Data))
            {
                if (val == intValue)
                    return true;
            }

            return false;
        }

        private static bool ContainsValueWithBitSet(IDfsStaticItem staticIntItem, int bitSet)
        {
            foreach (var val in ((int[])staticIntItem.Data))
            {
                if ((val & bitSet) == bitSet)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Joins entries with ';' and wraps each non-null entry in double quotes, doubling any
        /// quote inside it. A null entry adds nothing between separators, so ["a", null] gives
        /// "\"a\";". The first call only creates the builder, which is why one null entry leaves it
        /// empty.
        /// </summary>
        private static void StringAdd(ref StringBuilder baseString,string addition)
        {
            if (baseString == null)
                baseString = new StringBuilder();
            else
                baseString.Append(";");
            if (addition != null)
            {
                addition = addition.Replace(@"""", @"""""");
                baseString.Append('"');
                baseString.Append(addition);
                baseString.Append('"');
            }
        }

        /// <summary>
        /// Encodes a list built by StringAdd. A null builder (nothing added) is written as "0" and
        /// an empty builder (one null entry) as "-", so the reader can tell these apart from real
        /// data.
        /// </summary>
        private static byte[] GetStringBytes(StringBuilder stringBuilder)
        {
            if (stringBuilder == null)
                return Encoding.UTF8.GetBytes("0");
            if (stringBuilder.Length == 0)
                return Encoding.UTF8.GetBytes("-");
            return Encoding.UTF8.GetBytes(stringBuilder.ToString());
        }

        private static byte[] GetStringBytes(string str)
        {
            if (str == null)
                return Encoding.UTF8.GetBytes("0");
            if (str.Length == 0)
                return Encoding.UTF8.GetBytes("-");
            return Encoding.UTF8.GetBytes(str);
        }

        private string[] GetStrings(IDfsStaticItem item)
        {
            if (item == null)
                return null;
            string s = Encoding.UTF8.GetString(item.Data as byte[]);
            if (string.IsNullOrEmpty(s))
                return null;

            // A single "0" marks a list written from a null builder (no entries) and a single "-"
            // marks a list holding one null entry; both are the markers GetStringBytes writes.
            if (s.Length == 1)
            {
                if (s == "0")
                    return null;
                if (s == "-")
                    return new string[]{null};
            }

            // Files of version 2 or lower joined strings with a three-character separator and
            // started the whole string with it, so the first three characters are dropped before
            // splitting.
            if ((int)_readFileVersion <= 2)
            {
                // this is the old format based on _;_ separator which has a bug if there are empty strings 
                s = s.Substring(3);
                return Regex.Split(s, _stringItemSplitOldVer2);
            }
            return StringUtil.SplitQuoted(s, ';', '"', StringSplitOptions.None);
        }

        #region Read

        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics, false);
        }
        public void ReadHeader(IDiagnostics diagnostics, bool keepFileOpen)
        {
            _resultData.TriggerProgressEvent(ResultProgressType.Header, 0, null);
            bool weOpened = OpenDfsFile();
            
            ReadFileInfo(diagnostics);

            ReadStaticData(diagnostics);

            ReadDynamicDataHeader(diagnostics);

            UpdateContained();

            if (!keepFileOpen && weOpened)
            {
                CloseDfsFile();
            }
        }

        public virtual void ReadData(IDiagnostics diagnostics)
        {
            bool weOpened = OpenDfsFile();

            StartBufferedRead();

            int resultTimestepIndex = 0;
            for (int timeStepIndex = 0; timeStepIndex < NumberOfTimeSteps; timeStepIndex++)
            {
                if (ReadTimeStepNext(resultTimestepIndex, timeStepIndex))
                    resultTimestepIndex++;
            }

            StopBufferedRead();

            if (weOpened)
                CloseDfsFile();
        }

        /// <summary>
        /// Starts the buffered read.
        /// </summary>
        /// <returns>
        /// an indication of whether to use buffer 
        /// </returns>
        public bool StartBufferedRead()
        {
            // The buffer holds at most the configured number of steps ("ReadBufferSize", 100 by
            // default), capped at the file's step count, each step sized _timeStepSize.
            _useBuffer = true;
            int bufferSize = _connection?.Options?.TryGetValue("ReadBufferSize", 100) ?? 100;
            if (bufferSize > NumberOfTimeSteps)
                bufferSize = NumberOfTimeSteps;
            if (_timeDataBuffer == null)
            {
                _timeDataBuffer = new TimeDataBuffer();
            }
            _timeDataBuffer.SetupBuffer(_timeStepSize, bufferSize);
            return true;
        }

        /// <summary>
        /// Flushes whatever is left before resetting, so the last partial buffer is not lost.
        /// </summary>
        public void StopBufferedRead(bool deleteBuffer = true)
        {
            TransferBuffer();
            _timeDataBuffer.ResetBuffer(deleteBuffer);
            _useBuffer = false;
        }

        /// <summary>
        /// Reads the next time step.
        /// </summary>
        /// <param name="resultTimestepIndex">
        /// Index of the timestep (starting at zero) in the result data to store into. 
        /// </param>
        /// <param name="timestepIndex">
        /// Index of the timestep (starting at zero) to read next. 
        /// </param>
        /// <returns>
        /// Time step was included and resultTimestepIndex should be incremented
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// resultTimestepIndex index outside time series list
        /// </exception>
        private bool ReadTimeStepNext(int resultTimestepIndex, int timestepIndex)
        {
            // Reads every item of one file time step. Item 0 sets the time and decides filtering,
            // so excluded steps are still read to keep the file position, but their values are
            // dropped.
            int numItemsInFile = _dfsFile.ItemInfo.Count;
            double dfsTime = double.MinValue;
            DateTime dateTime = DateTime.MinValue;
            bool isIncluded = true;

            if (_useBuffer)
            {
                _timeDataBuffer.PrepareTimeStep(resultTimestepIndex);
            }

            for (int iItem = 0; iItem < numItemsInFile; iItem++)
            {
                bool isContained = _contained[iItem];
                // Item data objects are created once per item and reused for every time step.
                if (_predefItemData[iItem] == null)
                    _predefItemData[iItem] = (IDfsItemData<float>)_dfsFile.CreateEmptyItemData(iItem + 1);

                // This method reads as least as fast as IDfsItemData<float>.Data
                // Once the Data property has been requested (it is lazily populated)
                // the time will not be spend in the data read,
                // but instead resizing and/or copying the underlying DfsDataValueArray<float>.
                var itemData = _predefItemData[iItem];
                bool hasData = _dfsFile.ReadItemTimeStep(itemData, timestepIndex);

                // A missing time step (for example a file not closed properly) ends the item loop;
                // the time step is still recorded with whatever was read before.
                if (!hasData) // this may happen if reader or writer does not close file correctly
                {
                    itemData = null;
                    break;
                }

                if (iItem == 0)
                {
                    dfsTime = itemData.Time;
                    dateTime = _resultData.StartTime.AddSeconds(dfsTime);
                    isIncluded = _filter == null || _filter.Include(dateTime, timestepIndex);
                }
                
                if (isIncluded && isContained)
                {
                    var data = itemData.Data;
                    if (!_useBuffer)
                    {
                        _dynamicItems[iItem].AddData(resultTimestepIndex, data);
                    }
                    else
                    {
                        _timeDataBuffer.AddData(data);
                    }
                }
            }

            if (isIncluded)
            {
                // Add dfsTime to list of times
                if (resultTimestepIndex == _resultData.TimesList.Count)
                {
                    _resultData.TimesList.Add(dateTime);
                }
                else if (resultTimestepIndex < _resultData.TimesList.Count)
                {
                    _resultData.TimesList[resultTimestepIndex] = dateTime;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(resultTimestepIndex));
                }

                if (!_useBuffer)
                {
                    TriggerTimeStepReadEvent(timestepIndex, resultTimestepIndex);
                }
                else
                {
                    _timeDataBuffer.FinishTimeStep();

                    // Events and progress fire only when the buffer is flushed, about once per
                    // buffer, not once per step.
                    if (_timeDataBuffer.IsFull)
                    {
                        TransferBuffer();

                        TriggerTimeStepReadEvent(timestepIndex, resultTimestepIndex);
                        _resultData.TriggerProgressEvent(ResultProgressType.Data, (timestepIndex+1)/(double) _numberOfTimeSteps, null);
                    }
                }
            }
            return isIncluded;
        }

        /// <summary>
        /// Hands the buffered steps to each contained item. Buffer rows are laid out per contained
        /// item in file order, each taking Size rows, so startIndex moves on only for contained
        /// items. For example, items of size 1 and 5 use rows 0 and 1 to 5.
        /// </summary>
        protected void TransferBuffer()
        {
            if (_timeDataBuffer.BufferSize == 0)
                return;
            
            int numItemsInFile = _dfsFile.ItemInfo.Count;
            int startIndex = 0;
            for (int iItem = 0; iItem < numItemsInFile; iItem++)
            {
                bool isContained = _contained[iItem];
                if (isContained)
                {
                    // Every buffered block starts at the first result index recorded for it.
                    var tsIndex = _timeDataBuffer.Index[0];
                    _dynamicItems[iItem].AddData(tsIndex, _timeDataBuffer.Buffer, startIndex, _timeDataBuffer.BufferUse);
                    startIndex += _dynamicItems[iItem].Size;
                }
            }
            _timeDataBuffer.ResetBuffer(false);
        }

        public int NumberOfTimeSteps
        {
            get { return _numberOfTimeSteps; }
        }
        #endregion

        #region Dfs handling
        /// <summary>
        /// Open Dfs file for reading.
        /// </summary>
        /// <returns>
        /// Boolean to indicate whether we actually opened the file.
        /// </returns>
        protected virtual bool OpenDfsFile()
        {
            // Returns false when a file is already open, so callers close only files they opened
            // themselves.
            if (_dfsFile != null)
                return false;
            var para = DfsFileFactory.CreateDefaultParameters();
            if (_dfsFileStream != null)
                _dfsFile = DfsFileFactory.DfsGenericOpen(_dfsFileStream, para);
            else
                _dfsFile = DfsFileFactory.DfsGenericOpen(_connection.FilePath.FullFilePath, para);

            // On reopening, the user unit conversions chosen when the header was read are put
            // back, since the new file object has none.
            if (_dynamicItems != null)
            {
                for (int i = 0; i < _dynamicItems.Length; i++)
                {
                    if (_dynamicItems[i] != null)
                    {
                        eumUnit userUnit = _dynamicItems[i].UserUnit;
                        var itemInfo = _dfsFile.ItemInfo[i];
                        if (userUnit != eumUnit.eumUUnitUndefined)
                            itemInfo.SetUnitConversion(UnitConversionType.FreeConversion, userUnit);
                    }
                }
            }
            // The step count is reread because a file being written may have grown since the last
            // read.
            _numberOfTimeSteps = _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps;
            return true;
        }

        #endregion

        #region Read Header
        private void ReadFileInfo(IDiagnostics diagnostics)
        {
            IDfsFileInfo fileInfo = _dfsFile.FileInfo;
            if (fileInfo.ApplicationTitle != "MIKE1D")
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongApplicationTitle", new DiagnosticsValue(fileInfo.ApplicationTitle)));
            if (fileInfo.FileType != FileType.NeqtimeFixedspaceAllitems)
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongFileType", new DiagnosticsValue(fileInfo.FileType.ToString())));
            if (fileInfo.TimeAxis.TimeAxisType != TimeAxisType.CalendarNonEquidistant)
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongTimeAxisType", new DiagnosticsValue(fileInfo.TimeAxis.TimeAxisType.ToString())));
            if (fileInfo.TimeAxis.TimeUnit != eumUnit.eumUsec)
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongTimeUnit", new DiagnosticsValue(fileInfo.TimeAxis.TimeUnit.ToString())));
            _resultData.ProjectionString = fileInfo.Projection.WKTString;
            _resultData.DeleteValue = fileInfo.DeleteValueFloat;

            if (!(fileInfo.TimeAxis is IDfsNonEqCalendarAxis timeAxis))
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongTimeAxisType2", new DiagnosticsValue(fileInfo.TimeAxis.TimeAxisType.ToString())));
                throw new Exception("Wrong time axis type.");
            }

            _resultData.StartTime = timeAxis.StartDateTime;
            _resultData.EndTime = timeAxis.EndDateTime();
            _numberOfTimeSteps = _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps;
        }

        /// <summary>
        /// Gets a value indicating whether the static item is the next to read or not.
        /// </summary>
        /// <param name="name">
        /// Name of thestatic item to check.
        /// </param>
        /// <returns>
        /// match
        /// </returns>
        protected bool PeakStaticItemNext(string name)
        {
            if (_lastReadItem == null)
                _lastReadItem = _dfsFile.ReadStaticItemNext();
            if (_lastReadItem == null)
                return false;
            return _lastReadItem.Name == name;
        }

        /// <summary>
        /// Gets the name of the static item that is next to read or null.
        /// </summary>
        /// <returns>
        /// name
        /// </returns>
        protected string PeakStaticItemNameNext()
        {
            if (_lastReadItem == null)
                _lastReadItem = _dfsFile.ReadStaticItemNext();
            if (_lastReadItem == null)
                return null;
            return _lastReadItem.Name;
        }

        private enum Res1DReadModes
        {
            ReadAndProcessAllItems = 0,
            SkipReadingUnknownItems = 1,
            SkipProcessingMissingItems = 2
        }

        /// <summary>
        /// Static items are stored in a fixed order and read strictly one after another. A peeked
        /// item is kept in _lastReadItem until it is used, so the read order here must match the
        /// write order in WriteStaticData exactly.
        /// </summary>
        protected IDfsStaticItem ReadStaticItemNext(string name, IDiagnostics diagnostics, bool doUnitconversion = true)
        {
            if (_lastReadItem == null)
                _lastReadItem = _dfsFile.ReadStaticItemNext();
            if (_lastReadItem == null)
            {
                if (_readMode == Res1DReadModes.ReadAndProcessAllItems)
                    diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_DidNotFindStaticItem", new DiagnosticsValue(name)));
                else if (_readMode == Res1DReadModes.SkipReadingUnknownItems)
                    diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_DidNotFindStaticItem", new DiagnosticsValue(name)));

                return null;
            }
            if (_lastReadItem.Name != name)
            {
                if (_readMode == Res1DReadModes.ReadAndProcessAllItems)
                    diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongStaticItemName", name, _lastReadItem.Name));
                else if (_readMode == Res1DReadModes.SkipReadingUnknownItems)
                {
                    // assuming new items where appended so we can skip unknown items until we found the item
                    while (_lastReadItem != null && _lastReadItem.Name != name)
                    {
                        _lastReadItem = _dfsFile.ReadStaticItemNext();
                    }

                    if (_lastReadItem == null)
                    {
                        diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_DidNotFindStaticItem", new DiagnosticsValue(name)));
                        throw new Mike1DException("Did not find static item '" + name + "'");
                    }
                }
                else if (_readMode == Res1DReadModes.SkipProcessingMissingItems)
                    return null;
                else
                    throw new System.Exception("Unknown readmode");
            }

            IDfsStaticItem item = _lastReadItem;
            if (doUnitconversion && _unitProvider != null)
            {
                eumUnit outUnit = _unitProvider.GetUserUnit(item.Name, item.Quantity.Item);
                if (Util.CandoUnitConversion(outUnit, item.Quantity.Unit))
                    _lastReadItem.SetUnitConversion(UnitConversionType.FreeConversion, outUnit);
            }

            // Clearing the peeked item is what moves the reader on to the next static item.
            _lastReadItem = null;
            return item;
        }

        private void ConvertUnit(Array staticItemData, eumUnit fromUnit, eumUnit toUnit)
        {
            if (Util.CandoUnitConversion(fromUnit, toUnit))
            {
                if (staticItemData is double[])
                    EUMWrapper.eumConvertItemArrayD((int)fromUnit, (int)toUnit, staticItemData as double[], staticItemData.Length, _dfsFile.FileInfo.DeleteValueDouble);
                else if (staticItemData is float[])
                    EUMWrapper.eumConvertItemArrayF((int)fromUnit, (int)toUnit, staticItemData as float[], staticItemData.Length, _dfsFile.FileInfo.DeleteValueFloat);
            }
        }

        private void ConvertUnit(double[] staticItemData, eumUnit fromUnit, eumUnit toUnit)
        {
            if (fromUnit != eumUnit.eumUUnitUndefined && toUnit != eumUnit.eumUUnitUndefined && fromUnit != toUnit)
            {
                EUMWrapper.eumConvertItemArrayD((int)fromUnit, (int)toUnit, staticItemData, staticItemData.Length, _dfsFile.FileInfo.DeleteValueDouble);
            }
        }

        private void ReadStaticData(IDiagnostics diagnostics)
        {
            double progress = 0;
            double progressDelta = _progressHeaderItems;

            //Version
            var staticItem = ReadStaticItemNext("Version", diagnostics);
            float version = GetFloat(staticItem, 0);
            _readFileVersion = version;
            var dataType = _dfsFile.FileInfo.DataType;
            if (version == 0)
                throw new Mike1DException("Unknown Res1D file version");
            // The read mode follows from the file version: an exact match reads strictly, an older
            // file returns null for items it lacks, and a newer 3.x file skips items it does not
            // know. Any other version is reported as an error, and the mode stays at its default.
            if (version == RES1D_VERSION)
                _readMode = Res1DReadModes.ReadAndProcessAllItems;
            else if (version < RES1D_VERSION)
                _readMode = Res1DReadModes.SkipProcessingMissingItems;
            else if ((int)version == 3)
                _readMode = Res1DReadModes.SkipReadingUnknownItems;
            else
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileVersionWrong", version.ToString("0.00", CultureInfo.InvariantCulture), RES1D_VERSION.ToString("0.00", CultureInfo.InvariantCulture), _connection?.FilePath?.Path ?? "stream"));

            // Files older than 3.02 carry no usable result type in the data type field, so HDRR is
            // assumed.
            if (version < 3.02f)
            {
                _resultData.ResultType = ResultTypes.HDRR;
            }
            else
            {
                _resultData.ResultType = (ResultTypes) dataType;
            }

            bool convertGeometry = _resultData.Parameters.ConvertGeometry;
            NetworkDataDouble bottomLevelsNetworkData = null;
            // Files up to 3.02 store critical levels only on manholes and basins; these are
            // collected here into a "CriticalLevel" network data so that they appear the same way
            // as in newer files.
            if (version <= 3.02f)
            {
                var item = new Quantity("CriticalLevel", "Critical Level", eumItem.eumIWaterLevel);
                item = (Quantity)Util.UpdateQuantityUserUnit(_unitProvider, item);
                bottomLevelsNetworkData = new NetworkDataDouble { Quantity = item };
            }


            //ResultInfo
            if (PeakStaticItemNext("ResultInfo"))
            {
                staticItem = ReadStaticItemNext("ResultInfo", diagnostics);
                _resultData.UnitSystem = (UnitSystem) GetInt(staticItem, 0);
            }

            // The unit provider is set up only after the unit system has been read. Items read
            // before this point (Version, ResultInfo) get no unit conversion.
            _unitProvider = _resultData.Parameters.GetUnitProvider(UnitSystem.User);

            // LTS simulation end time
            if (_resultData.ResultType == ResultTypes.LTSEvents)
            {
                staticItem = ReadStaticItemNext("SimulationEndTime", diagnostics);
                int year = GetInt(staticItem, 0);
                int month = GetInt(staticItem, 1);
                int day = GetInt(staticItem, 2);
                int hour = GetInt(staticItem, 3);
                int minute = GetInt(staticItem, 4);
                int second = GetInt(staticItem, 5);
                _resultData.EndTime = new DateTime(year, month, day, hour, minute, second);
            }

            staticItem = ReadStaticItemNext("NoDynamicItems", diagnostics);
            int noDynamicItems = GetInt(staticItem, 0);
            if (noDynamicItems > 0)
            {
                var itemQuantityDescription = ReadStaticItemNext("DynamicItemQuantityDescriptions", diagnostics);
                _quantityDescriptions = GetStrings(itemQuantityDescription);
                
                var itemGroupTypes = ReadStaticItemNext("DynamicItemGroupTypes", diagnostics);
                var itemNumberWithinGroup = ReadStaticItemNext("DynamicItemNumberWithinGroup", diagnostics);
                var itemIds = ReadStaticItemNext("DynamicItemIds", diagnostics);
                _dataItemIds = GetStrings(itemIds);
                IDfsStaticItem itemIndexListLengths;
                if (version >= 1.1f)
                    itemIndexListLengths = ReadStaticItemNext("DynamicItemIndexListLengths", diagnostics);
                else
                    itemIndexListLengths = ReadStaticItemNext("DynamicItemNodeIndexListLengths", diagnostics);

                _dynamicItemsGroupTypes = new ItemTypeGroup[noDynamicItems];
                _dynamicItemsNumberWithinGroup = new int[noDynamicItems];
                _indexListsReadFromStaticData = new Dictionary<int, int[]>();
                for (var i = 0; i < noDynamicItems; i++)
                {
                    _dynamicItemsGroupTypes[i] = ConvertToEnum(GetInt(itemGroupTypes, i), ItemTypeGroup.Undefined);
                    _dynamicItemsNumberWithinGroup[i] = GetInt(itemNumberWithinGroup, i);
                    int indexListCount = GetInt(itemIndexListLengths, i);
                    if (indexListCount > 0)
                    {
                        var indexListData = ReadStaticItemNext("DynamicItemIndexList", diagnostics);
                        var indexList = GetInts(indexListData, 0, indexListCount);
                        _indexListsReadFromStaticData.Add(i, indexList);
                    }
                }

                _reachDynamicItemInfos = new Dictionary<int, ReachDynamicItemInfo>();
                for (var i = 0; i < noDynamicItems; i++)
                {
                    if (_dynamicItemsNumberWithinGroup[i] >= 0)
                        continue;

                    if (_dynamicItemsGroupTypes[i] == ItemTypeGroup.ReachItem || _dynamicItemsGroupTypes[i] == ItemTypeGroup.ReachStructureItem)
                    {
                        var reachNoVals = ReadStaticItemNext("DynamicItemReachNoVals", diagnostics);
                        var chainagesData = ReadStaticItemNext("DynamicItemReachChainages", diagnostics, convertGeometry);
                        ReachDynamicItemInfo info = new ReachDynamicItemInfo
                        {
                            ReachNoVals = (int[])reachNoVals.Data,
                            Chainages = (float[])chainagesData.Data,
                        };
                        _reachDynamicItemInfos.Add(i, info);
                    }
                }
            }

            progress += progressDelta;
            progressDelta = _progressHeaderNodes;

            //Nodes
            staticItem = ReadStaticItemNext("NoNodes", diagnostics);
            // NoNodes is read without a null check, so it must always be present; the writer
            // always emits it, even when there are no nodes.
            int[] staticInterpreted = (int[])staticItem.Data;
            int numberOfReaches;
            // NoNodes = [no, no_river, no_manhole, no_outlet (incl. structure outlets), no_basin, unused, no_sewer_junction, ...]
            int numberOfNodes = staticInterpreted[0];
            bool isManhole = staticInterpreted[2] > 0;
            bool isOutlet = staticInterpreted[3] > 0;
            bool isBasin = staticInterpreted[4] > 0;
            bool isSewerJunction = staticInterpreted[6] > 0;
            if (numberOfNodes > 0)
            {
                var nodeTypes = ReadStaticItemNext("NodeTypes", diagnostics);
                var nodeIDs = ReadStaticItemNext("NodeIDs", diagnostics);
                var nodeXs = ReadStaticItemNext("NodeXs", diagnostics, convertGeometry);
                var nodeYs = ReadStaticItemNext("NodeYs", diagnostics, convertGeometry);

                IDfsStaticItem mhBottomLevels = (isManhole ? ReadStaticItemNext("ManholeBottomLevels", diagnostics) : null);
                // Critical and ground levels are missing in some older files, so they are peeked
                // for, and a missing critical level falls back to the ground level further down.
                IDfsStaticItem mhCriticalLevels = (isManhole && PeakStaticItemNext("ManholeCriticalLevels") ? ReadStaticItemNext("ManholeCriticalLevels", diagnostics) : null);
                IDfsStaticItem mhGroundLevels = (isManhole && PeakStaticItemNext("ManholeGroundLevels") ? ReadStaticItemNext("ManholeGroundLevels", diagnostics) : null);
                IDfsStaticItem mhDiameters = (isManhole ? ReadStaticItemNext("ManholeDiameters", diagnostics) : null);
                IDfsStaticItem ouBottomLevels = (isOutlet ? ReadStaticItemNext("OutletBottomLevels", diagnostics) : null);
                IDfsStaticItem ouGroundLevels = (isOutlet && PeakStaticItemNext("OutletGroundLevels") ? ReadStaticItemNext("OutletGroundLevels", diagnostics) : null);
                IDfsStaticItem blBottomLevels = (isBasin ? ReadStaticItemNext("BasinBottomLevels", diagnostics) : null);
                IDfsStaticItem blCriticalLevels = (isBasin && PeakStaticItemNext("BasinCriticalLevels") ? ReadStaticItemNext("BasinCriticalLevels", diagnostics) : null);
                IDfsStaticItem blGroundLevels = (isBasin && PeakStaticItemNext("BasinGroundLevels") ? ReadStaticItemNext("BasinGroundLevels", diagnostics) : null);
                IDfsStaticItem sjBottomLevels = (isSewerJunction ? ReadStaticItemNext("SewerJunctionBottomLevels", diagnostics) : null);
                IDfsStaticItem sjGroundLevels = (isSewerJunction && PeakStaticItemNext("SewerJunctionGroundLevels") ? ReadStaticItemNext("SewerJunctionGroundLevels", diagnostics) : null);

                string[] ids = GetStrings(nodeIDs);
                if(ids != null && ids.Length != numberOfNodes)
                {
                    diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_CannotReadNodeIDs", new DiagnosticsValue(_connection?.FilePath?.FullFilePath ?? "stream")));
                    return;
                }

                // Each node type has its own counter into its own level arrays, which hold values
                // only for nodes of that type, in node order. The counters start at -1 and are
                // incremented before use.
                int count_mh = -1;
                int count_outlet = -1;
                int count_basin = -1;
                int count_s = -1;
                for (int i = 0; i < numberOfNodes; i++)
                {
                    double? criticalLevel = null;
                    NodeTypes nodeType = ConvertToEnum(GetInt(nodeTypes, i), NodeTypes.Undefined);
                    IRes1DNode node;
                    switch (nodeType)
                    {
                        case NodeTypes.RiverNode:
                            node = new Res1DNode();
                            break;
                        case NodeTypes.Manhole:
                            count_mh++;
                            // Outlets and structure outlets share the outlet arrays and one
                            // counter, just as the writer counts both in noNodes[3].
                            var manhole = new Res1DManhole { BottomLevel = GetFloat(mhBottomLevels, count_mh), GroundLevel = GetFloat(mhGroundLevels, count_mh), Diameter = GetFloat(mhDiameters, count_mh) };
                            if (mhCriticalLevels != null)
                            {
                                criticalLevel = GetFloat(mhCriticalLevels, count_mh);
                            }
                            manhole.CriticalLevel = criticalLevel ?? manhole.GroundLevel;
                            node = manhole;
                            break;
                        case NodeTypes.Outlet:
                            count_outlet++;
                            node = new Res1DOutlet { BottomLevel = GetFloat(ouBottomLevels, count_outlet), GroundLevel = GetFloat(ouGroundLevels, count_outlet) };
                            break;
                        case NodeTypes.StructureOutlet:
                            count_outlet++;
                            node = new Res1DStructureOutlet { BottomLevel = GetFloat(ouBottomLevels, count_outlet), GroundLevel = GetFloat(ouGroundLevels, count_outlet) };
                            break;
                        case NodeTypes.Basin:
                            count_basin++;
                            var basin = new Res1DBasin { BottomLevel = GetFloat(blBottomLevels, count_basin), GroundLevel = GetFloat(blGroundLevels, count_basin) };
                            if (blCriticalLevels != null)
                            {
                                criticalLevel = GetFloat(blCriticalLevels, count_basin);
                            }
                            basin.CriticalLevel = criticalLevel ?? basin.GroundLevel;
                            node = basin;
                            break;
                        case NodeTypes.SewerJunction:
                            count_s++;
                            node = new Res1DSewerJunction { BottomLevel = GetFloat(sjBottomLevels, count_s), GroundLevel = GetFloat(sjGroundLevels, count_s) };
                            break;
                        default:
                            node = new Res1DNode();
                            break;
                    }

                    if (ids != null)
                        node.Id = ids[i];
                    node.XCoordinate = GetDouble(nodeXs, i);
                    node.YCoordinate = GetDouble(nodeYs, i);
                    _resultData.Nodes.Add(node);

                    // Negative infinity counts as "no critical level" and is left out of the
                    // derived network data.
                    if (bottomLevelsNetworkData != null && criticalLevel != null && criticalLevel.Value != float.NegativeInfinity)
                    {
                        // special solution for version 3.02
                        bottomLevelsNetworkData.AddValue(node.Id, criticalLevel.Value);
                    }

                    // Progress is reported once every 5000 nodes, starting with the first node, to
                    // keep the event rate low on large networks.
                    if (i % 5000 == 0)
                    {
                        _resultData.TriggerProgressEvent(ResultProgressType.Header, progress + ((i + 1) / (double)numberOfNodes) * progressDelta, "Nodes");
                    }
                }
            }

            progress += progressDelta;
            progressDelta = _progressHeaderReaches;

            //Reaches
            staticItem = ReadStaticItemNext("NoReaches", diagnostics);
            numberOfReaches = GetInt(staticItem, 0);
            if (numberOfReaches > 0)
            {
                var reachTypes = ReadStaticItemNext("ReachTypes", diagnostics);
                string[] reachNames = GetStrings(ReadStaticItemNext("ReachNames", diagnostics));
                string[] topoIds = GetStrings(ReadStaticItemNext("TopoIDs", diagnostics));
                var upstreamNodeIndices = ReadStaticItemNext("UpstreamNodeIndices", diagnostics);
                var downstreamNodeIndices = ReadStaticItemNext("DownstreamNodeIndices", diagnostics);
                var directions = ReadStaticItemNext("Directions", diagnostics);
                var numberOfDigiPoints = ReadStaticItemNext("NumberOfDigiPoints", diagnostics);
                var numberOfGridPoints = ReadStaticItemNext("NumberOfGridPoints", diagnostics);

                for (int r = 0; r < numberOfReaches; r++)
                {
                    IRes1DReach reach;
                    if (GetInt(reachTypes, r) == 0)
                        reach = new Res1DReach();
                    else
                        reach = new Res1DStructureReach();
                    // Reach ids are not stored in the file; they are built from the name and the
                    // 1-based position so that they stay unique. For example, the second reach
                    // named "R" becomes "R-2".
                    reach.Id = string.Format("{0}-{1}", reachNames[r], r + 1);
                    reach.Name = reachNames[r];
                    reach.TopoID = topoIds[r];
                    reach.StartNodeIndex = GetInt(upstreamNodeIndices, r);
                    reach.EndNodeIndex = GetInt(downstreamNodeIndices, r);
                    reach.DirectionType = (DirectionTypes)GetInt(directions, r);

                    int digiPointCount = GetInt(numberOfDigiPoints, r);
                    if (digiPointCount > 0)
                    {
                        var digiPointsChainages = ReadStaticItemNext("dpChainages", diagnostics, convertGeometry);
                        var digiPointsXcoords = ReadStaticItemNext("dpXs", diagnostics, convertGeometry);
                        var digiPointsYcoords = ReadStaticItemNext("dpYs", diagnostics, convertGeometry);
                        for (int i = 0; i < digiPointCount; i++)
                        {
                            var chainage = GetDouble(digiPointsChainages, i);
                            var x = GetDouble(digiPointsXcoords, i);
                            var y = GetDouble(digiPointsYcoords, i);

                            ICoordinate pnt = GeoCoordinate.CreateXYM(x, y, chainage);
                            reach.DigiPoints.Add(pnt);
                        }
                    }

                    int gridPointCount = GetInt(numberOfGridPoints, r);
                    if (gridPointCount > 0)
                    {
                        var gpTypes = ReadStaticItemNext("gpTypes", diagnostics);
                        var gpChainages = ReadStaticItemNext("gpChainages", diagnostics, convertGeometry);
                        var gpXcoords = ReadStaticItemNext("gpXs", diagnostics, convertGeometry);
                        var gpYcoords = ReadStaticItemNext("gpYs", diagnostics, convertGeometry);
                        var gpZ = ReadStaticItemNext("gpZs", diagnostics);

                        string[] csIDs = null;
                        IDfsStaticItem csTypes = null;
                        IDfsStaticItem csCenterLevels = null, csDiameters = null;
                        IDfsStaticItem csWidths = null, csHeights = null;
                        IDfsStaticItem csNoXYZpoints = null;
                        IDfsStaticItem csXcoords = null, csZcoords = null;
                        IDfsStaticItem csNoCoords = null;
                        IDfsStaticItem csCoordXs = null, csCoordYs = null, csCoordMs = null;
                        IDfsStaticItem csNoMarkers = null, csMarkerNumbers = null, csMarkerIndices = null;
                        IDfsStaticItem gpStructureSubTypeCount = null;
                        string[] structureTypes = null;
                        string[] structureIds = null;

                        bool hasStructureOnReach = false;
                        // Structure data is written per reach only when the reach has a structure
                        // grid point, so the reader checks this first to decide whether those
                        // items follow.
                        for (int gp = 0; gp < gridPointCount; gp++)
                        {
                            if (ConvertToEnum(GetInt(gpTypes, gp), GridPointTypes.Undefined) ==
                                GridPointTypes.StructurePoint)
                            {
                                hasStructureOnReach = true;
                                break;
                            }
                        }
                        if (hasStructureOnReach)
                        {
                            gpStructureSubTypeCount = ReadStaticItemNext("structureNumberOfSubTypes", diagnostics);
                            structureTypes = GetStrings(ReadStaticItemNext("structureSubTypes", diagnostics));
                            structureIds = GetStrings(ReadStaticItemNext("structureIds", diagnostics));
                        }

                        // Cross section items are present only when some grid point type carries
                        // the XZ point flag, which the H point types are assumed to do.
                        if (ContainsValueWithBitSet(gpTypes, (int)GridPointTypes.PointWithCrossSectionFlag))
                        {
                            csIDs = GetStrings(ReadStaticItemNext("csIDs", diagnostics));
                            csTypes = ReadStaticItemNext("csTypes", diagnostics);

                            bool hasCircularFlag = ContainsValueWithBitSet(csTypes, (int)CrossSectionTypes.CircularFlag);
                            bool hasRectangularFlag = ContainsValueWithBitSet(csTypes, (int)CrossSectionTypes.RectangularFlag);
                            bool hasPolygon = ContainsValueWithBitSet(csTypes, (int)CrossSectionTypes.XzPointFlag);
                            bool hasMarkers = ContainsValueWithBitSet(csTypes, (int)CrossSectionTypes.MarkersFlag);

                            if (hasCircularFlag)
                            {
                                csCenterLevels = ReadStaticItemNext("csCenterLevels", diagnostics);
                                csDiameters = ReadStaticItemNext("csDiameters", diagnostics);
                            }
                            if (hasRectangularFlag)
                            {
                                csWidths = ReadStaticItemNext("csWidths", diagnostics);
                                csHeights = ReadStaticItemNext("csHeights", diagnostics);
                            }
                            if (hasPolygon)
                            {
                                if (PeakStaticItemNext("csNoPoints"))
                                {
                                    csNoXYZpoints = ReadStaticItemNext("csNoPoints", diagnostics);
                                    if (PeakStaticItemNext("csXs"))
                                    {
                                        csXcoords = ReadStaticItemNext("csXs", diagnostics, convertGeometry);
                                        csZcoords = ReadStaticItemNext("csZs", diagnostics);
                                    }
                                }
                            }
                            // csNoCoords is written only when some open cross section has
                            // coordinates, so it has to be peeked.
                            if (PeakStaticItemNext("csNoCoords"))
                            {
                                csNoCoords = ReadStaticItemNext("csNoCoords", diagnostics);
                                csCoordXs = ReadStaticItemNext("csCoordXs", diagnostics, convertGeometry);
                                csCoordYs = ReadStaticItemNext("csCoordYs", diagnostics, convertGeometry);
                                csCoordMs = ReadStaticItemNext("csCoordMs", diagnostics, convertGeometry);
                            }
                            if (hasMarkers)
                            {
                                csNoMarkers = ReadStaticItemNext("csNoMarkers", diagnostics);
                                // csMarkers and csMarkerIndices are written only when at least one
                                // cross section has markers.
                                if (HasNotAllZeros(csNoMarkers))
                                {
                                    csMarkerNumbers = ReadStaticItemNext("csMarkers", diagnostics);
                                    csMarkerIndices = ReadStaticItemNext("csMarkerIndices", diagnostics);
                                }
                            }
                        }
                        // Each of these running pointers walks one flattened array that the writer
                        // filled only for matching cross section types. Every branch below that
                        // consumes entries must advance its own pointer, or every later cross
                        // section on the reach will read shifted data.
                        int csTypesPtr = -1;
                        int csCircPtr = -1;
                        int csRectPtr = -1;
                        int csXyzPtr = -1;
                        int csXzPointPtr = -1;
                        int csCoordsPtr = -1;
                        int coordCount = -1;
                        int markerPtr = -1;
                        int markerStart = 0;
                        int structurePointPtr = 0;
                        int structureCount = 0;
                        for (int gp = 0; gp < gridPointCount; gp++)
                        {
                            int gridType = GetInt(gpTypes, gp);
                            var gridTypesEnum = ConvertToEnum(gridType, GridPointTypes.Undefined);
                            IRes1DGridPoint gridPoint;
                            switch (gridTypesEnum)
                            {
                                case GridPointTypes.InterpolatedHPoint:
                                case GridPointTypes.HPoint:
                                    gridPoint = new Res1DHGridPoint { PointType = gridTypesEnum };
                                    break;
                                case GridPointTypes.QPoint:
                                    gridPoint = new Res1DQGridPoint();
                                    break;
                                case GridPointTypes.RoutingPoint:
                                    gridPoint = new Res1DRoutingGridPoint();
                                    break;
                                case GridPointTypes.StructurePoint:
                                    Res1DStructureGridPoint structurePoint = new Res1DStructureGridPoint();
                                    int noStructures = GetInt(gpStructureSubTypeCount, structurePointPtr);
                                    for (int i = 0; i < noStructures; i++)
                                    {
                                        var type = structureTypes[structureCount];
                                        var id = structureIds != null ? structureIds[structureCount] : null;
                                        id = RefineStructureId(id, reach);
                                        Res1DStructure str = new Res1DStructure() {Type = type, Id = id};
                                        structurePoint.Structures.Add(str);
                                        structureCount++;
                                    }
                                    structurePointPtr++;
                                    gridPoint = structurePoint;
                                    break;
                                default:
                                    gridPoint = new Res1DGridPoint();
                                    diagnostics.Warning(new DiagnosticItemID("BR_ERR_UnsupportedGridPointType", gridType.ToString(CultureInfo.InvariantCulture)));
                                    break;
                            }

                            gridPoint.Chainage = GetDouble(gpChainages, gp);
                            gridPoint.X = GetDouble(gpXcoords, gp);
                            gridPoint.Y = GetDouble(gpYcoords, gp);
                            gridPoint.Z = GetFloat(gpZ, gp);
                            if ((gridType & (int)GridPointTypes.PointWithCrossSectionFlag) == (int)GridPointTypes.PointWithCrossSectionFlag)
                            {
                                IRes1DCrossSection cs = null;
                                csTypesPtr++;
                                var csID = csIDs[csTypesPtr];
                                int csType = GetInt(csTypes, csTypesPtr);
                                CrossSectionTypes crossSectionTypeEnum = ConvertToEnum(csType, CrossSectionTypes.Unknown);
                                switch (crossSectionTypeEnum)
                                {
                                    case CrossSectionTypes.NotSet:
                                        break;
                                    case CrossSectionTypes.Interpolated:
                                        cs = new Res1DInterpolatedCrossSection { ID = csID };
                                        break;
                                    case CrossSectionTypes.Open:
                                        var csOpen = new Res1DOpenCrossSection { ID = csID };
                                        if (csNoXYZpoints != null)
                                        {
                                            csXyzPtr++;
                                            int nXYZ = GetInt(csNoXYZpoints, csXyzPtr);
                                            for (int i = 0; i < nXYZ; i++)
                                            {
                                                csXzPointPtr++;
                                                var x = GetFloat(csXcoords, csXzPointPtr);
                                                var z = GetFloat(csZcoords, csXzPointPtr);
                                                csOpen.Points.Add(new Res1DCrossSectionPoint(x, z));
                                            }
                                        }
                                        if (csNoCoords != null)
                                        {
                                            csCoordsPtr++;
                                            int nCoords = GetInt(csNoCoords, csCoordsPtr);
                                            if (nCoords > 0)
                                            {
                                                csOpen.Coordinates = GeoCoordinateList.Create(CoordinateType.XYM, nCoords);
                                                for (int i = 0; i < nCoords; i++)
                                                {
                                                    coordCount++;
                                                    var x = GetDouble(csCoordXs, coordCount);
                                                    var y = GetDouble(csCoordYs, coordCount);
                                                    var m = GetDouble(csCoordMs, coordCount);
                                                    csOpen.Coordinates.Add(GeoCoordinate.CreateXYM(x, y, m));
                                                }
                                            }
                                        }
                                        // The marker count is read for every open cross section
                                        // because the writer adds one csNoMarkers entry for each
                                        // open section, including those with no markers.
                                        markerPtr++;
                                        int noMarkers = GetInt(csNoMarkers, markerPtr);
                                        if (noMarkers > 0)
                                        {
                                            var markerNumbers = GetInts(csMarkerNumbers, markerStart, noMarkers);
                                            var markerIndices = GetInts(csMarkerIndices, markerStart, noMarkers);
                                            markerStart += noMarkers;
                                            SetMarkersFromArray(csOpen, markerNumbers, markerIndices);
                                        }
                                        cs = csOpen;
                                        break;
                                    case CrossSectionTypes.Circular:
                                        csCircPtr++;
                                        cs = new Res1DCircularCrossSection
                                        {
                                            ID = csID,
                                            CenterLevel = GetFloat(csCenterLevels, csCircPtr),
                                            Diameter = GetFloat(csDiameters, csCircPtr),
                                        };
                                        break;
                                    case CrossSectionTypes.EggShaped:
                                        csCircPtr++;
                                        cs = new Res1DEggshapedCrossSection
                                        {
                                            ID = csID,
                                            CenterLevel = GetFloat(csCenterLevels, csCircPtr),
                                            Diameter = GetFloat(csDiameters, csCircPtr),
                                        };
                                        break;
                                    case CrossSectionTypes.OShaped:
                                        csCircPtr++;
                                        cs = new Res1DCircularCrossSection
                                        {
                                            ID = csID,
                                            CenterLevel = GetFloat(csCenterLevels, csCircPtr),
                                            Diameter = GetFloat(csDiameters, csCircPtr),
                                        };
                                        break;
                                    case CrossSectionTypes.Rectangular:
                                        csRectPtr++;
                                        var rect = new Res1DRectangularCrossSection
                                        {
                                            ID = csID,
                                            Height = GetFloat(csHeights, csRectPtr),
                                            Width = GetFloat(csWidths, csRectPtr),
                                        };
                                        cs = rect;
                                        break;
                                    case CrossSectionTypes.ClosedPolygon:
                                        var csCPoly = new Res1DClosedPolygonCrossSection { ID = csID };
                                        if (csNoXYZpoints != null)
                                        {
                                            csXyzPtr++;
                                            int nXYZ = GetInt(csNoXYZpoints, csXyzPtr);
                                            for (int i = 0; i < nXYZ; i++)
                                            {
                                                csXzPointPtr++;
                                                var x = GetFloat(csXcoords, csXzPointPtr);
                                                var z = GetFloat(csZcoords, csXzPointPtr);
                                                csCPoly.Points.Add(new Res1DCrossSectionPoint(x, z));
                                            }
                                        }
                                        cs = csCPoly;
                                        break;
                                    // When a type is unknown, its flag bits are used only to move
                                    // the pointers past the entries it took up, so the following
                                    // cross sections still line up.
                                    default:
                                        if ((csType & (int)CrossSectionTypes.CircularFlag) ==
                                            (int)CrossSectionTypes.CircularFlag)
                                        {
                                            csCircPtr++;
                                        }
                                        if ((csType & (int)CrossSectionTypes.RectangularFlag) ==
                                            (int)CrossSectionTypes.RectangularFlag)
                                        {
                                            csRectPtr++;
                                        }
                                        if ((csType & (int)CrossSectionTypes.XzPointFlag) ==
                                            (int)CrossSectionTypes.XzPointFlag)
                                        {
                                            if (csNoXYZpoints != null)
                                            {
                                                csXyzPtr++;
                                                int nXYZ = GetInt(csNoXYZpoints, csXyzPtr);
                                                csXzPointPtr += nXYZ;
                                            }
                                        }
                                        if ((csType & (int)CrossSectionTypes.MarkersFlag) ==
                                            (int)CrossSectionTypes.MarkersFlag)
                                        {
                                            markerPtr++;
                                            int skippedMarkers = GetInt(csNoMarkers, markerPtr);
                                            markerStart += skippedMarkers;
                                        }

                                        diagnostics.Warning(new DiagnosticItemID("BR_ERR_UnsupportedXSType", new DiagnosticsValue(crossSectionTypeEnum.ToString())));
                                        break;
                                }

                                if (gridPoint is IRes1DHGridPoint)
                                    ((IRes1DHGridPoint) gridPoint).CrossSection = cs;
                            }

                            reach.GridPoints.Add(gridPoint);
                        }
                    }
                    _resultData.Reaches.Add(reach);

                    if (r % 5000 == 0)
                    {
                        _resultData.TriggerProgressEvent(ResultProgressType.Header, progress + ((r + 1) / (double)numberOfReaches) * progressDelta, "Reaches");
                    }
                }
            }

            progress += progressDelta;
            progressDelta = _progressHeaderCatchments;

            //Catchments
            staticItem = ReadStaticItemNext("NoCatchments", diagnostics);
            int numberOfCatchments = GetInt(staticItem, 0);
            if (numberOfCatchments > 0)
            {
                // CatchmentTypeNames
                staticItem = ReadStaticItemNext("CatchmentTypeNames", diagnostics);
                string[] typeNames = GetStrings(staticItem);

                // CatchmentIDs
                var catchmentIDsStaticItem = ReadStaticItemNext("CatchmentIDs", diagnostics);
                var catchmentIDs = GetStrings(catchmentIDsStaticItem);
                // CatchmentNames
                var catchmentNamesStaticItem = ReadStaticItemNext("CatchmentNames", diagnostics);
                var catchmentNames = GetStrings(catchmentNamesStaticItem);
                // CatchmentTypeNumbers
                var catchmentTypeNumbersStaticItem = ReadStaticItemNext("CatchmentTypeNumbers", diagnostics);
                var catchmentAreasStaticItem = ReadStaticItemNext("CatchmentAreas", diagnostics);
                // CatchmentHasCenterPoints
                var catchmentHasCenterPointsStaticItem = ReadStaticItemNext("CatchmentHasCenterPoints", diagnostics);
                // CatchmentCenters
                var catchmentCentersStaticItem = ReadStaticItemNext("CatchmentCenters", diagnostics, convertGeometry);
                var catchmentNoOfShapePointsStaticItem = ReadStaticItemNext("CatchmentNoOfShapePoints", diagnostics);
                for (var i = 0; i < numberOfCatchments; i++)
                {
                    Coordinate centerPoint = null;
                    if (GetByte(catchmentHasCenterPointsStaticItem, i) == 1)
                    {
                        centerPoint = new Coordinate
                        {
                            X = GetDouble(catchmentCentersStaticItem, 3 * i),
                            Y = GetDouble(catchmentCentersStaticItem, 3 * i + 1),
                            Z = GetDouble(catchmentCentersStaticItem, 3 * i + 2)
                        };
                    }

                    // A missing name falls back to the id. Type numbers index into the list of
                    // type names in the order they first appeared on writing.
                    var catchment = new Res1DCatchment { Id = catchmentIDs[i], CatchmentName = (catchmentNames != null ? catchmentNames[i] : null) ?? catchmentIDs[i], Type = typeNames != null ? typeNames[GetInt(catchmentTypeNumbersStaticItem, i)] : null, Area = GetFloat(catchmentAreasStaticItem, i), CenterPoint = centerPoint,
                        Shape = ElementSetDefinition.CreateIdElementSet(catchmentIDs[i])
                    };
                    _resultData.Catchments.Add(catchment);
                }
                // Shape items are stored after all catchment records and are named with the
                // catchment index, such as "CatchmentShapePoints3".
                for (var i = 0; i < numberOfCatchments; i++)
                {
                    int noOfShapePoints = GetInt(catchmentNoOfShapePointsStaticItem, i);
                    if (noOfShapePoints > 0)
                    {
                        var catchmentShapePointsStaticItem =
                            ReadStaticItemNext(string.Format("CatchmentShapePoints{0}", i), diagnostics, convertGeometry);
                        var csdl = GeoCoordinateList.Create(CoordinateType.XY);
                        for (int pc = 0; pc < noOfShapePoints; pc++)
                        {
                            var x = GetDouble(catchmentShapePointsStaticItem, 2 * pc);
                            var y = GetDouble(catchmentShapePointsStaticItem, 2 * pc + 1);
                            csdl.Add( GeoCoordinate.CreateXY(x,y));
                        }
                        _resultData.Catchments[i].Shape = ElementSetDefinition.CreatePolygonElementSet(CoordinateType.XY, csdl);
                    }

                    if (i % 5000 == 0)
                    {
                        _resultData.TriggerProgressEvent(ResultProgressType.Header, progress + ((i + 1) / (double)numberOfCatchments) * progressDelta, "Catchments");
                    }
                }
            }

            if (bottomLevelsNetworkData != null && bottomLevelsNetworkData.HasValues)
            {
                _resultData.NetworkDatas.Add(bottomLevelsNetworkData);
            }

            staticItem = ReadStaticItemNext("NoNetworkData", diagnostics);
            if (GetInt(staticItem, 0) > 0)
            {
                var ids = ReadStaticItemNext("Ids", diagnostics);
                string[] idStrs = GetStrings(ids);
                var descriptions = ReadStaticItemNext("Descriptions", diagnostics);
                string[] descriptionStrs = GetStrings(descriptions);
                var canInterpolate = ReadStaticItemNext("CanInterpolate", diagnostics);
                var hasGlobalValue = ReadStaticItemNext("HasGlobalValue", diagnostics);

                // The loop runs over the number of descriptions rather than the NoNetworkData
                // count; each entry stores GlobalValue and Counts before its reach and node
                // blocks.
                for (int i = 0; i < descriptionStrs.Length; i++)
                {
                    var globalValue = ReadStaticItemNext("GlobalValue", diagnostics);
                    var counts = ReadStaticItemNext("Counts", diagnostics);
                    int reachCount = GetInt(counts, 0);
                    int nodeCount = GetInt(counts, 1);

                    NetworkDataDouble nwd = new NetworkDataDouble();
                    nwd.CanInterpolate = GetInt(canInterpolate, i) > 0;
                    if (GetInt(hasGlobalValue, i) > 0)
                    {
                        nwd.GlobalValue = GetDouble(globalValue, 0);
                    }
                    var item = new Quantity(globalValue.Quantity.Item, (idStrs != null ? idStrs[i] : descriptionStrs[i])) { Description = descriptionStrs[i] };
                    nwd.Quantity = (Quantity)Util.UpdateQuantityUserUnit(_unitProvider, item);
                    if (reachCount > 0)
                    {
                        var reachIds = ReadStaticItemNext("ReachIds", diagnostics);
                        string[] reachIdStrs = GetStrings(reachIds);
                        var noValsInReach = ReadStaticItemNext("NoValsInReach", diagnostics);
                        var chainages = ReadStaticItemNext("Chainages", diagnostics, convertGeometry);
                        var chainagesEnd = ReadStaticItemNext("ChainagesEnd", diagnostics, convertGeometry);
                        // Reach and node values are read without automatic conversion and are
                        // converted explicitly from the stored unit to the unit chosen by
                        // UpdateQuantityUserUnit.
                        var reachvalues = ReadStaticItemNext("ReachValues", diagnostics, false);
                        ConvertUnit(reachvalues.Data, item.EumQuantity.Unit, nwd.Quantity.EumQuantity.Unit);

                        int vcount = 0;
                        for (int j = 0; j < reachCount; j++)
                        {
                            string id = reachIdStrs[j];
                            int n = GetInt(noValsInReach, j);
                            // A count of -1 marks a reach with a single global value. That value
                            // takes one slot in the values array, and the chainages written for it
                            // are two zeros.
                            if (n == -1)
                            {
                                // global value, noValsInReach[j] is -1 for Reach with id reachIdStrs[j]
                                double globVal = GetDouble(reachvalues, vcount);
                                nwd.AddGlobalReachValue(id, globVal);
                                vcount++;
                                continue;
                            }
                            for (int k = 0; k < n; k++)
                            {
                                double cfrom = GetDouble(chainages, vcount + k);
                                double cto = chainagesEnd != null ? GetDouble(chainagesEnd, vcount + k) : cfrom;
                                double val = GetDouble(reachvalues, vcount + k);
                                if (cfrom == cto)
                                {
                                    nwd.AddValue(new Location(id, cfrom), val);
                                }
                                else
                                {
                                    nwd.AddValue(new LocationSpan(id, cfrom, cto), val);
                                }
                            }
                            vcount += n;
                        }
                    }
                    if (nodeCount > 0)
                    {
                        var nodeIds = ReadStaticItemNext("NodeIds", diagnostics);
                        string[] nodeIdStrs = GetStrings(nodeIds);
                        var nodeValues = ReadStaticItemNext("NodeValues", diagnostics, false);
                        ConvertUnit(nodeValues.Data, item.EumQuantity.Unit, nwd.Quantity.EumQuantity.Unit);

                        for (int j = 0; j < nodeIdStrs.Length; j++)
                        {
                            string id = nodeIdStrs[j];
                            double val = GetDouble(nodeValues, j);
                            nwd.AddValue(id, val);
                        }
                    }
                    _resultData.NetworkDatas.Add(nwd);
                }

                // For files newer than 3.02, critical levels come from the "CriticalLevel" network
                // data, falling back to the ground level.
                if (version > 3.02f)
                {
                    // update critical levels from networkdata values
                    var criticalLevelsNetwork = _resultData.NetworkDatas.FirstOrDefault(nd => nd.Quantity.Id == "CriticalLevel");

                    if (bottomLevelsNetworkData != null)
                    {
                        foreach (IRes1DNode node in _resultData.Nodes)
                        {
                            IRes1DSewerNode sewerNode = node as IRes1DSewerNode;
                            if (sewerNode != null)
                            {
                                double v;
                                if (criticalLevelsNetwork.GetValue(node.Id, out v))
                                {
                                    sewerNode.CriticalLevel = v;
                                }
                                else
                                {
                                    sewerNode.CriticalLevel = sewerNode.GroundLevel;
                                }
                            }
                        }
                    }
                }
            }
         }

        private string RefineStructureId(string structureId, IRes1DReach reach)
        {
            // When a structure reach has no stored structure id, the id is taken as the part of
            // the reach name after its first ':'. For example, "br:weir1" gives "weir1".
            structureId = structureId == null && reach.IsStructureReach && reach.Name.Contains(":") ? reach.Name.Split(new char[]{':'}, 2)[1] : structureId;
            return structureId;
        }

        /// <summary>
        /// Builds one dynamic item per file item, in file order, and records in _contained whether
        /// the filter keeps it. _timeStepSize adds up ElementCount over the contained items so the
        /// time buffer's row count lines up with TransferBuffer.
        /// </summary>
        private void ReadDynamicDataHeader(IDiagnostics diagnostics)
        {
            double progress = _progressHeaderItems + _progressHeaderNodes + _progressHeaderReaches + _progressHeaderCatchments;
            double progressDelta = _progressHeaderDynamic;

            bool convertGeometry = _resultData.Parameters.ConvertGeometry;
            IList<IDfsDynamicItemInfo> itemInfos = _dfsFile.ItemInfo;
            _dynamicItems = new IDynamicItem[itemInfos.Count];
            _contained = new bool[itemInfos.Count];
            _predefItemData = new IDfsItemData<float>[_dfsFile.ItemInfo.Count];

            int[] nodeIndeces = new int[_resultData.Nodes.Count];
            for (int i = 0; i < nodeIndeces.Length; i++)
            {
                nodeIndeces[i] = i;
            }
            int[] reachIndeces = new int[_resultData.Reaches.Count];
            for (int i = 0; i < reachIndeces.Length; i++)
            {
                reachIndeces[i] = i;
            }

            _timeStepSize = 0;

            // The requirement of the structure data format implies that only the first
            // member of each group is checked for identification.
            for (int iitem = 0; iitem < itemInfos.Count; iitem++)
            {
                IDfsDynamicItemInfo itemInfo = itemInfos[iitem];
                if (itemInfo.SpatialAxis.AxisType != SpaceAxisType.NeqD1 &&
                    itemInfo.SpatialAxis.AxisType != SpaceAxisType.EqD1 &&
                    itemInfo.SpatialAxis.AxisType != SpaceAxisType.EqD0)
                {
                    diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_WrongSpatialAxis", new DiagnosticsValue(itemInfo.SpatialAxis.AxisType.ToString())));
                }
                Quantity qi = new Quantity(itemInfo.Quantity, itemInfo.Name);
                qi.TimeValueType = FromDfs(itemInfo.ValueType);
                if (_quantityDescriptions != null)
                    qi.Description = _quantityDescriptions[iitem];
                // Group types and index lists come from ReadStaticData, so this method must run
                // after it.
                var itemgroup = _dynamicItemsGroupTypes[iitem];
                var dataItemId = _dataItemIds != null ? _dataItemIds[iitem] : null;
                _contained[iitem] = false;
                eumUnit userUnit = eumUnit.eumUUnitUndefined;

                if (_unitProvider != null)
                {
                    userUnit = _unitProvider.GetUserUnit(qi.Id, qi.EumQuantity.Item);
                    if (Util.CandoUnitConversion(userUnit, qi.EumQuantity.Unit))
                    {
                        // Setting the conversion on the item info makes the values read later
                        // already be in the user unit, and the quantity is changed to match.
                        itemInfo.SetUnitConversion(UnitConversionType.FreeConversion, userUnit);
                        qi.EumQuantity.Unit = userUnit;
                    }
                }
                switch (itemgroup)
                {
                    case ItemTypeGroup.GlobalItem:
                        DataItem gd = new DataItem(false)
                        {
                            ItemTypeGroup = ItemTypeGroup.GlobalItem,
                            NumberWithinGroup = _dynamicItemsNumberWithinGroup[iitem],
                            ItemId = dataItemId,
                            Quantity = qi,
                        };
                        if (_filter == null || _filter.Include(gd))
                        {
                            _resultData.GlobalData.DataItems.Add(gd);
                            _dynamicItems[iitem] = new DataItemInstance(gd);
                            _contained[iitem] = true;
                        }
                        break;

                    case ItemTypeGroup.NodeItem:
                        int[] indexList;
                        if (_indexListsReadFromStaticData.ContainsKey(iitem))
                            indexList = _indexListsReadFromStaticData[iitem];
                        else
                            indexList = nodeIndeces;

                        var dataItems = new IDataItem[indexList.Length];
                        bool nodeItemContained = false;
                        for (int i = 0; i < indexList.Length; i++)
                        {
                            int nodeIndex = indexList[i];
                            IRes1DNode node = _resultData.Nodes[nodeIndex];
                            DataItem di = new DataItem(false)
                            {
                                ItemTypeGroup = ItemTypeGroup.NodeItem,
                                NumberWithinGroup = nodeIndex,
                                ItemId = dataItemId,
                                Quantity = qi
                            };
                            if (_filter == null || _filter.Include(di))
                            {
                                node.DataItems.Add(di);
                                dataItems[i] = di;
                                nodeItemContained = true;
                            }
                        }

                        if (nodeItemContained)
                        {
                            _dynamicItems[iitem] = new DataItemCollection(ItemTypeGroup.NodeItem, dataItems);
                            _contained[iitem] = true;
                        }
                        break;

                    case ItemTypeGroup.ReachItem:
                    case ItemTypeGroup.ReachStructureItem:
                        List<IDataItem> allDataItems = new List<IDataItem>();

                        // A negative number within group marks one file item holding several
                        // reaches; their per-reach value counts and chainages come from the static
                        // data.
                        if (_dynamicItemsNumberWithinGroup[iitem] < 0)
                        {
                            var info = _reachDynamicItemInfos[iitem];
                            int[] deReachIndeces;
                            if (!_indexListsReadFromStaticData.TryGetValue(iitem, out deReachIndeces))
                                deReachIndeces = reachIndeces;

                            int numberReaches = info.ReachNoVals.Length;
                            int index = 0;
                            for (int i = 0; i < numberReaches; i++)
                            {
                                int noVals = info.ReachNoVals[i];
                                DataItem di = new DataItem(true)
                                {
                                    ItemTypeGroup = itemgroup,
                                    NumberWithinGroup = deReachIndeces[i],
                                    ItemId = dataItemId,
                                    Quantity = qi
                                };
                                IRes1DReach reach = _resultData.Reaches[di.NumberWithinGroup];
                                di.IndexList = new int[noVals];
                                for (int j = 0; j < noVals; j++)
                                {
                                    float chainage = info.Chainages[index + j];
                                    // A chainage that matches no grid point gives -1; this is
                                    // reported and -1 is still stored in the index list.
                                    int idx = reach.GridPointIndexForChainage(chainage);
                                    if (idx < 0)
                                    {
                                        diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_CouldNotFindChainage", new DiagnosticsValue(chainage.ToString(CultureInfo.InvariantCulture)), new DiagnosticsValue(reach.Name)));
                                    }
                                    di.IndexList[j] = idx;
                                }
                                allDataItems.Add(di);
                                index += noVals;
                            }
                        }
                        else
                        {
                            DataItem di = new DataItem(true)
                            {
                                ItemTypeGroup = itemgroup,
                                NumberWithinGroup = _dynamicItemsNumberWithinGroup[iitem],
                                ItemId = dataItemId,
                                Quantity = qi
                            };
                            List<double> chainages = null;
                            if (convertGeometry)
                            {
                                if (_unitProvider != null)
                                {
                                    eumUnit csunit = _unitProvider.GetUserUnit(eumItem.eumIChainage);
                                    if (csunit != eumUnit.eumUUnitUndefined)
                                    {
                                        itemInfo.SetAxisUnitConversion(UnitConversionType.FreeConversion, csunit);
                                    }
                                    else
                                    {
                                        itemInfo.SetAxisUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
                                    }
                                }
                                else if (_useUbgUnits)
                                {
                                    int csunit;
                                    if (EUMWrapper.eumGetItemUserUnit((int) eumItem.eumIChainage, out csunit))
                                    {
                                        itemInfo.SetAxisUnitConversion(UnitConversionType.FreeConversion, (eumUnit)csunit);
                                    }
                                    else
                                    {
                                        itemInfo.SetAxisUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
                                    }
                                }
                            }
                            var neqD1 = itemInfo.SpatialAxis as IDfsAxisNeqD1;
                            if (neqD1 != null)
                            {
                                chainages = new List<double>(neqD1.SizeOfData);
                                for (int i = 0; i < neqD1.SizeOfData; i++)
                                {
                                    var csi = neqD1.Coordinates[i];
                                    chainages.Add( csi.X );
                                }
                            }
                            else
                            {
                                throw new NotImplementedException("Not a NeqD1 axis");
                            }

                            IRes1DReach reach = _resultData.Reaches[di.NumberWithinGroup];
                            if (chainages != null && chainages.Count > 0)
                            {
                                di.IndexList = new int[chainages.Count];
                                for (int k = 0; k < chainages.Count; k++)
                                {
                                    double chainage = chainages[k];
                                    int idx = reach.GridPointIndexForChainage(chainage);
                                    if (idx < 0)
                                    {
                                        diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_CouldNotFindChainage", new DiagnosticsValue(chainage.ToString(CultureInfo.InvariantCulture)), new DiagnosticsValue(reach.Name)));
                                    }
                                    di.IndexList[k] = idx;
                                }
                            }
                            allDataItems.Add(di);
                        }
                        int numContained = 0;
                        bool[] contained = new bool[allDataItems.Count];
                        for (int i = 0; i < allDataItems.Count; i++)
                        {
                            DataItem di = (DataItem) allDataItems[i];
                            IRes1DReach reach = _resultData.Reaches[di.NumberWithinGroup];
                            if (_filter == null || _filter.Include(di))
                            {
                                contained[i] = true;
                                reach.DataItems.Add(di);
                                numContained++;
                            }
                        }

                        if (_dynamicItemsNumberWithinGroup[iitem] < 0)
                        {
                            if (numContained > 0)
                            {
                                DataItemReachCollection reachCollection = new DataItemReachCollection(allDataItems);
                                // Contained is set only when some reaches are filtered out; null
                                // means every reach takes its values.
                                if (numContained != allDataItems.Count)
                                    reachCollection.Contained = contained;
                                _dynamicItems[iitem] = reachCollection;
                                _contained[iitem] = true;
                            }
                        }
                        else
                        {
                            if (numContained > 0)
                            {
                                _dynamicItems[iitem] = new DataItemInstance(allDataItems[0]);
                                _contained[iitem] = true;
                            }
                        }
                        break;

                    case ItemTypeGroup.CatchmentItem:
                    case ItemTypeGroup.CatchmentSurfaceItem:
                        if (_dynamicItemsNumberWithinGroup[iitem] < 0)
                        {
                            int[] deIndexList;
                            if (_indexListsReadFromStaticData.ContainsKey(iitem))
                                deIndexList = _indexListsReadFromStaticData[iitem];
                            else
                            {
                                deIndexList = new int[_resultData.Catchments.Count];
                                for (int i = 0; i < deIndexList.Length; i++)
                                {
                                    deIndexList[i] = i;
                                }
                            }

                            var deItems = new IDataItem[deIndexList.Length];
                            bool itemContained = false;
                            for (int i = 0; i < deIndexList.Length; i++)
                            {
                                int catchmentIndex = deIndexList[i];
                                IRes1DCatchment catchment = _resultData.Catchments[catchmentIndex];
                                DataItem di = new DataItem(false)
                                {
                                    ItemTypeGroup = itemgroup,
                                    NumberWithinGroup = catchmentIndex,
                                    ItemId = dataItemId,
                                    Quantity = qi
                                };
                                if (_filter == null || _filter.Include(di))
                                {
                                    catchment.DataItems.Add(di);
                                    deItems[i] = di;
                                    itemContained = true;
                                }
                            }

                            if (itemContained == true)
                            {
                                // Entries dropped by the filter stay null in deItems so positions
                                // still match file element offsets; collection methods skip null
                                // entries.
                                _dynamicItems[iitem] = new DataItemCollection(ItemTypeGroup.CatchmentItem, deItems);
                                _contained[iitem] = true;
                            }
                        }
                        else
                        {
                            int catchmentIndex = _dynamicItemsNumberWithinGroup[iitem];
                            DataItem di = new DataItem(false)
                            {
                                ItemTypeGroup = itemgroup,
                                NumberWithinGroup = catchmentIndex,
                                ItemId = dataItemId,
                                Quantity = qi
                            };
                            if (_filter == null || _filter.Include(di))
                            {
                                _resultData.Catchments[di.NumberWithinGroup].DataItems.Add(di);
                                _dynamicItems[iitem] = new DataItemInstance(di);
                                _contained[iitem] = true;
                            }
                        }

                        break;
                    default:
                        diagnostics.Warning(new DiagnosticItemID("BR_ERR_ItemNotHandled", new DiagnosticsValue(itemInfo.Name)));
                        _contained[iitem] = false;
                        break;
                }

                if (_dynamicItems[iitem] != null)
                    _dynamicItems[iitem].UserUnit = userUnit;
                
                // Only contained items take space in the per-timestep buffer.
                if (_contained[iitem])
                    _timeStepSize += itemInfo.ElementCount;

                _resultData.TriggerProgressEvent(ResultProgressType.Header, progress + ((iitem + 1) / (double)itemInfos.Count) * progressDelta, "Dynamic Items");
            }

            // Derived properties are generated only once all data items have been attached.
            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Update the contained array according to the filter set.
        /// </summary>
        private void UpdateContained()
        {
            if (_contained == null)
                return;
            if (_filter == null)
                return;
            for (int iitem = 0; iitem < _contained.Length; iitem++)
            {
                var di = _dynamicItems[iitem];
                var ddi = di as DataItemInstance;
                var dgi = di as DataItemCollection;
                var dri = di as DataItemReachCollection;
                if (ddi != null)
                {
                    _contained[iitem] = _filter.Include(ddi.DataItem);
                }
                else if (dgi != null)
                {
                    var tt = dgi.DataItems;
                    dgi.Contained = new bool[tt.Count];
                    bool containedAny = false;
                    for (int iti = 0; iti < tt.Count; iti++)
                    {
                        IDataItem d = tt[iti];
                        if (d != null)
                        {
                            bool included = _filter.Include(d);
                            dgi.Contained[iti] = included;
                            if (included) containedAny = true;
                        }
                    }
                    _contained[iitem] = containedAny;
                }
                else if (dri != null)
                {
                    var tt = dri.DataItems;
                    dri.Contained = new bool[tt.Count];
                    bool containedAny = false;
                    for (int iti = 0; iti < tt.Count; iti++)
                    {
                        IDataItem d = tt[iti];
                        if (d != null)
                        {
                            bool included = _filter.Include(d);
                            dri.Contained[iti] = included;
                            if (included) containedAny = true;
                        }
                    }
                    _contained[iitem] = containedAny;
                }
            }
        }

        /// <summary>
        /// Wraps one data item so it is written and read as one file item; vector items take
        /// NumberOfElements values.
        /// </summary>
        protected class DataItemInstance : IDynamicItem
        {
            private readonly IDataItem _dataItem;

            public DataItemInstance(IDataItem dataItem)
            {
                _dataItem = dataItem;
            }

            public int Size { get { return _dataItem.NumberOfElements; } }

            public void GetData(int timestepIndex, float[] array)
            {
                if (_dataItem.VectorData)
                {
                    int size = _dataItem.NumberOfElements;
                    for (int i = 0; i < size; i++)
                    {
                        array[i] = _dataItem.GetValue(timestepIndex, i);
                    }
                }
                else
                {
                    array[0] = _dataItem.GetValue(timestepIndex, 0);
                }
            }

            public string QuantityDescription { get; set; }
            public eumUnit UserUnit { get; set; }

            public void AddData(int timestepIndex, float[] data)
            {
                if (_dataItem.VectorData)
                {
                    if (timestepIndex == _dataItem.TimeData.NumberOfTimeSteps)
                    {
                        _dataItem.TimeData.Add(data);
                    }
                    else if (timestepIndex < _dataItem.TimeData.NumberOfTimeSteps)
                    {
                        _dataItem.TimeData.SetValues(timestepIndex, data);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                    }
                }
                else
                {
                    if (timestepIndex == _dataItem.TimeData.NumberOfTimeSteps)
                    {
                        _dataItem.TimeData.Add(data[0]);
                    }
                    else if (timestepIndex < _dataItem.TimeData.NumberOfTimeSteps)
                    {
                        _dataItem.TimeData.SetValue(timestepIndex, 0, data[0]);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                    }
                }
            }

            /// <summary>
            /// Buffer rows are element offsets and columns are buffered time steps; for example,
            /// data[start + i, j] is element i at step timestepIndex + j.
            /// </summary>
            public void AddData(int timestepIndex, float[,] data, int dataStartIndex, int numTimeSteps)
            {
                var tds = _dataItem.TimeData;
                if (_dataItem.VectorData)
                {
                    tds.Expand(timestepIndex, numTimeSteps);
                    for (int i = 0; i < _dataItem.NumberOfElements; i++)
                    {
                        for (int j = 0; j < numTimeSteps; j++)
                        {
                            tds.SetValue(timestepIndex + j, i, data[dataStartIndex + i, j]);
                        }
                    }
                }
                else
                {
                    if (timestepIndex > tds.NumberOfTimeSteps)
                    {
                        throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                    }
                    for (int j = 0; j < numTimeSteps; j++)
                    {
                        if (timestepIndex + j == tds.NumberOfTimeSteps)
                        {
                            tds.Add(data[dataStartIndex, j]);
                        }
                        else
                        {
                            tds.SetValue(timestepIndex + j, 0, data[dataStartIndex, j]);
                        }
                    }
                }
            }

            public IDataItem DataItem
            {
                get { return _dataItem; }
            }

            public int NumberWithinGroup
            {
                get { return _dataItem.NumberWithinGroup; }
            }
            public ItemTypeGroup ItemTypeGroup
            {
                get { return _dataItem.ItemTypeGroup; }
            }
            public string ItemId
            {
                get { return _dataItem.ItemId; }
            }
        }

        internal class DataItemCollectionBase
        {
            /// <summary>
            /// The index list.
            /// </summary>
            protected int[] _indexList;

            public string QuantityDescription { get; set; }
            public eumUnit UserUnit { get; set; }
            
            public virtual string ItemId { get; set; }

            public int[] IndexList
            {
                get { return _indexList; }
                set { _indexList = value; }
            }
        }

        /// <summary>
        /// Holds one value per entity for a single-valued quantity. Entries can be null, and such
        /// entries are skipped but still keep their slot in the file arrays.
        /// </summary>
        internal class DataItemCollection : DataItemCollectionBase, IDynamicItem
        {
            private readonly ItemTypeGroup _itemTypeGroup;
            public readonly IList<IDataItem> DataItems;

            public bool[] Contained;

            public DataItemCollection(ItemTypeGroup itemTypeGroup, IList<IDataItem> dataItems)
            {
                _itemTypeGroup = itemTypeGroup;
                DataItems = dataItems;
            }

            public int Size { get { return DataItems.Count; } }

            public double[] GetData(int timestepIndex)
            {
                double[] data = new double[DataItems.Count];
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null)
                        data[i] = dataItem.GetValue(timestepIndex, 0);
                }
                return data;
            }

            public void GetData(int timestepIndex, float[] array)
            {
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null)
                        array[i] = dataItem.GetValue(timestepIndex, 0);
                }
            }

            public void AddData(int timestepIndex, float[] dataSet)
            {
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null && (Contained == null || Contained[i]))
                    {
                        if (dataItem.VectorData == true)
                            throw new Exception("Expected single valued item, found vector item");
                        if (timestepIndex == dataItem.TimeData.NumberOfTimeSteps)
                        {
                            dataItem.TimeData.Add(dataSet[i]);
                        }
                        else if (timestepIndex < dataItem.TimeData.NumberOfTimeSteps)
                        {
                            dataItem.TimeData.SetValue(timestepIndex, 0, dataSet[i]);
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                        }
                    }
                }
            }

            public void AddData(int timestepIndex, float[,] dataSet, int dataStartIndex, int numTimeSteps)
            {
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null && (Contained == null || Contained[i]))
                    {
                        if (dataItem.VectorData)
                            throw new Exception("Expected single valued item, found vector item");
                        var tds = dataItem.TimeData;
                        if (timestepIndex > tds.NumberOfTimeSteps)
                        {
                            throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                        }
                        for (int j = 0; j < numTimeSteps; j++)
                        {
                            if (timestepIndex + j == tds.NumberOfTimeSteps)
                            {
                                tds.Add(dataSet[dataStartIndex + i, j]);
                            }
                            else
                            {
                                tds.SetValue(timestepIndex + j, 0, dataSet[dataStartIndex + i, j]);
                            }
                        }
                    }
                }
            }

            public int NumberWithinGroup
            {
                get { return -1; }
            }
            public ItemTypeGroup ItemTypeGroup
            {
                get { return _itemTypeGroup; }
            }
            public override string ItemId { get; set; }
        }

        /// <summary>
        /// One file item that joins the grid point values of several reaches; Size is the sum of
        /// every reach's element count.
        /// </summary>
        internal class DataItemReachCollection : DataItemCollectionBase, IDynamicItem
        {
            private int _size;
            public readonly List<IDataItem> DataItems;

            public bool[] Contained;

            public DataItemReachCollection(List<IDataItem> dataItems)
            {
                DataItems = dataItems;
                _size = 0;
                for (int i = 0; i < dataItems.Count; i++)
                {
                    _size += dataItems[i].NumberOfElements;
                }
            }

            public int Size { get { return _size; } }

            public int[] GetReachGridPointCount()
            {
                int[] counts = new int[DataItems.Count];
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    counts[i] = dataItem.NumberOfElements;
                }
                return counts;
            }

            public void GetStartEndChainages(IResultData resultData, out float[] chainages, out float[] chainagesEnd)
            {
                // Chainages are taken from the grid points chosen by each item's index list; the
                // end chainages are the same array as the start chainages.
                chainages = new float[_size];
                int j = 0;
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null)
                    {
                        IRes1DReach reach = resultData.Reaches[dataItem.NumberWithinGroup];
                        for (int m = 0; m < dataItem.NumberOfElements; m++)
                        {
                            chainages[j] =  (float)reach.GridPoints[dataItem.IndexList[m]].Chainage;
                            j++;
                        }
                    }
                }
                chainagesEnd = chainages;
            }

            public void GetData(int timestepIndex, float[] array)
            {
                int j = 0;
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null)
                    {
                        for (int k = 0; k < dataItem.NumberOfElements; k++)
                        {
                            array[j] = dataItem.GetValue(timestepIndex, k);
                            j++;
                        }
                    }
                }
            }

            public void AddData(int timestepIndex, float[] dataSet)
            {
                int j = 0;
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null)
                    {
                        // Reaches left out by the filter still move the offset on, so the later
                        // reaches keep their place in the file data.
                        if (Contained == null || Contained[i])
                        {
                            if (timestepIndex == dataItem.NumberOfTimeSteps)
                            {
                                dataItem.TimeData.Add();
                            }

                            for (int n = 0; n < dataItem.NumberOfElements; n++)
                            {
                                dataItem.TimeData.SetValue(timestepIndex, n, dataSet[j]);
                                j++;
                            }
                        }
                        else
                        {
                            j += dataItem.NumberOfElements;
                        }
                    }
                }
            }

            public void AddData(int timestepIndex, float[,] dataSetBuffer, int dataStartIndex, int numTimeSteps)
            {
                int j = dataStartIndex;
                for (int i = 0; i < DataItems.Count; i++)
                {
                    IDataItem dataItem = DataItems[i];
                    if (dataItem != null)
                    {
                        if (Contained == null || Contained[i])
                        {
                            var tds = dataItem.TimeData;
                            tds.Expand(timestepIndex, numTimeSteps);
                            for (int n = 0; n < dataItem.NumberOfElements; n++)
                            {
                                for (int p = 0; p < numTimeSteps; p++)
                                {
                                    tds.SetValue(timestepIndex + p, n, dataSetBuffer[j + n, p]);
                                }
                            }
                        }
                        j += dataItem.NumberOfElements;
                    }
                }
            }

            public int NumberWithinGroup
            {
                get { return -1; }
            }
            public ItemTypeGroup ItemTypeGroup
            {
                get { return ItemTypeGroup.ReachItem; }
            }
            public override string ItemId { get; set; }
        }

        protected class DataItemCollectionInfo
        {
            public int Size;
            public List<IDataItem> DataItems;
            public int[] Indices;
        }

        /// <summary>
        /// Maps catchment type names to type numbers, collecting the type names in order of appearance.
        /// </summary>
        private class TypeNumberMap
        {
            public StringBuilder TypeNames;

            private readonly Dictionary<string, int> _typeNameMap = new Dictionary<string, int>();

            /// <summary>
            /// Type numbers are handed out in order of first appearance, starting at 0, and a null
            /// type name has its own entry.
            /// </summary>
            public int GetOrCreateTypeNumber(string typeName)
            {
                string key = typeName ?? "__NULL__";
                int typeNumber;
                if (!_typeNameMap.TryGetValue(key, out typeNumber))
                {
                    typeNumber = _typeNameMap.Count;
                    _typeNameMap.Add(key, typeNumber);
                    StringAdd(ref TypeNames, typeName);
                }
                return typeNumber;
            }
        }

        /// <summary>
        /// Data converter presenting item and static item quantities in user (UBG) units.
        /// </summary>
        internal class DfsConverterToUbg : IDfsDataConverter
        {
            public void Initialize(IDfsFile dfsFile)
            {
            }

            public IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo)
            {
                if (itemInfo.Quantity.Item != eumItem.eumIItemUndefined)
                {
                    itemInfo.SetUnitConversion(UnitConversionType.UbgConversion, eumUnit.eumUUnitUndefined);
                    return new MyDynamicItemInfo(itemInfo);
                }
                return itemInfo;
            }

            public IDfsItemData Convert(IDfsItemData itemData)
            {
                return itemData;
            }

            public Array Revert(int itemNumber, Array data)
            {
                return data;
            }

            public IDfsStaticItem Convert(IDfsStaticItem staticItem)
            {
                if (staticItem.Quantity.Item != eumItem.eumIItemUndefined)
                {
                    staticItem.SetUnitConversion(UnitConversionType.UbgConversion, eumUnit.eumUUnitUndefined);
                    return new MyStaticItem(staticItem);
                }
                return staticItem;
            }

            public void Revert(ref IDfsStaticItem staticItem, ref Array data)
            {
                var myStaticItem = staticItem as MyStaticItem;
                if (myStaticItem != null)
                {
                    staticItem = myStaticItem.StaticItem;
                }
            }

            private class MyDynamicItemInfo : DfsDynamicItemDecoratorBase
            {
                public MyDynamicItemInfo(IDfsDynamicItemInfo itemInfo) : base(itemInfo)
                {
                }

                public override eumQuantity Quantity
                {
                    get
                    {
                        eumQuantity quantity = base.Quantity;
                        if (quantity.Item == eumItem.eumIItemUndefined)
                            return quantity;
                        int userUnit;
                        EUMWrapper.eumGetItemUserUnit((int)quantity.Item, out userUnit);
                        return eumQuantity.Create(quantity.Item, (eumUnit)userUnit);
                    }
                    set { base.Quantity = value; }
                }
            }

            private class MyStaticItem : DfsStaticItemDecoratorBase
            {
                public MyStaticItem(IDfsStaticItem staticItem) : base(staticItem)
                {
                }

                public override eumQuantity Quantity
                {
                    get
                    {
                        eumQuantity quantity = base.Quantity;
                        if (quantity.Item == eumItem.eumIItemUndefined)
                            return quantity;
                        int userUnit;
                        EUMWrapper.eumGetItemUserUnit((int)quantity.Item, out userUnit);
                        return eumQuantity.Create(quantity.Item, (eumUnit)userUnit);
                    }
                    set { base.Quantity = value; }
                }
            }
        }

        private struct ReachDynamicItemInfo
        {
            public int[] ReachNoVals;
            public float[] Chainages;
        }

        private enum NodeTypes
        {
            Undefined = -1,
            RiverNode = 1,
            Manhole = 2,
            Outlet = 3,
            Basin = 4,
            StructureOutlet = 5,
            SewerJunction = 6
        }

        /// <summary>
        /// The flag bits let the reader tell which arrays a type uses; for example, circular, egg
        /// and O shapes all carry CircularFlag and share the center level and diameter arrays.
        /// </summary>
        private enum CrossSectionTypes
        {
            NotSet = -2,
            Unknown = -1,
            Open = 0x0c00,
            ClosedPolygon = 0x032|XzPointFlag,
            Circular = 0x064|CircularFlag,
            EggShaped = 0x065|CircularFlag,
            OShaped = 0x066|CircularFlag,
            Rectangular = 0x0c8|RectangularFlag,
            Interpolated = 0x3e8,
            XzPointFlag = 0x400,
            MarkersFlag = 0x800,
            CircularFlag = 0x1000,
            RectangularFlag = 0x2000
        }

        // Dynamic item interface
        protected interface IDynamicItem
        {
            int Size { get; }
            void GetData(int timestepIndex, float[] array);
            void AddData(int timestepIndex, float[] data);
            void AddData(int timestepIndex, float[,] data, int dataStartIndex, int numTimeSteps);
            int NumberWithinGroup { get; }
            string ItemId { get; }
            ItemTypeGroup ItemTypeGroup {get;}

            string QuantityDescription { get; set; }
            eumUnit UserUnit { get; set; }
        }
        #endregion
    }
}
