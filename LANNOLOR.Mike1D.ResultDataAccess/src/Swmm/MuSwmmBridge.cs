using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess.Swmm
{
    /// <summary>
    /// Reader of a stormwater model binary result file (.out).
    /// <para>
    /// Layout, all little endian: a prologue of seven 4 byte integers (magic number, version, flow
    /// unit code, number of subcatchments, nodes, links and pollutants), the ids (length and
    /// characters), the pollutant unit codes, the input properties, the codes of the reported
    /// variables of subcatchments, nodes, links and the system, the start date (8 byte days since
    /// 30-12-1899) and the report step (seconds). Then per period an 8 byte date followed by 4 byte
    /// values of every subcatchment, node, link and system variable. The file ends with six
    /// integers: the offsets of ids, properties and results, the number of periods, an error code
    /// and the magic number.
    /// </para>
    /// Subcatchments become catchments, nodes become nodes and links become reaches of one grid
    /// point; system variables become global data items.
    /// </summary>
    public class MuSwmmBridge : IResultReadBridge
    {
        private const int MagicNumber = 516114522;

        private readonly ResultData _resultData;
        private IConnection _connection;
        private BinaryReader _reader;
        private int _numberOfTimeSteps;
        private int _resultsOffset;
        private int _nSubcatch, _nNodes, _nLinks, _nPolluts;
        private int _nSubcatchVars, _nNodeVars, _nLinkVars, _nSysVars;
        private bool _metric;
        private DateTime _startTime;
        // The data item of each variable of each element, null where the variable is not read
        private IDataItem[] _subcatchItems, _nodeItems, _linkItems, _sysItems;

        /// <summary>Constructor</summary>
        public MuSwmmBridge(ResultData resultData)
        {
            _resultData = resultData;
            _connection = resultData.Connection;
        }

        /// <inheritdoc />
        public IConnection Connection { set { _connection = value; } }

        /// <inheritdoc />
        public IFilter Filter { set { } }

        /// <inheritdoc />
        public int NumberOfTimeSteps => _numberOfTimeSteps;

        /// <inheritdoc />
        public event Action<int> TimeStepReadEvent;

        /// <inheritdoc />
        public void Connect(IDiagnostics diagnostics)
        {
            Finish();
            _reader = new BinaryReader(File.OpenRead(_connection.FilePath.FullFilePath), Encoding.ASCII);
        }

        /// <inheritdoc />
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);
            ReadData(diagnostics);
        }

        /// <inheritdoc />
        public void ReadHeader(IDiagnostics diagnostics)
        {
            var r = _reader;
            r.BaseStream.Seek(-6 * 4, SeekOrigin.End);
            int idsOffset = r.ReadInt32();
            r.ReadInt32(); // properties offset
            _resultsOffset = r.ReadInt32();
            _numberOfTimeSteps = r.ReadInt32();
            r.ReadInt32(); // error code
            int magicEnd = r.ReadInt32();

            r.BaseStream.Seek(0, SeekOrigin.Begin);
            int magic = r.ReadInt32();
            if (magic != MagicNumber || magicEnd != MagicNumber)
                throw new InvalidDataException("Not a stormwater model result file: " + _connection.FilePath.Path);
            r.ReadInt32(); // version
            int flowUnits = r.ReadInt32();
            _metric = flowUnits >= 3;
            _nSubcatch = r.ReadInt32();
            _nNodes = r.ReadInt32();
            _nLinks = r.ReadInt32();
            _nPolluts = r.ReadInt32();

            r.BaseStream.Seek(idsOffset, SeekOrigin.Begin);
            var subcatchIds = ReadIds(_nSubcatch);
            var nodeIds = ReadIds(_nNodes);
            var linkIds = ReadIds(_nLinks);
            var pollutIds = ReadIds(_nPolluts);
            for (int i = 0; i < _nPolluts; i++) r.ReadInt32(); // pollutant units

            // Input properties: a count, the codes and the values, for subcatchments, nodes and links
            SkipProperties(_nSubcatch);
            SkipProperties(_nNodes);
            SkipProperties(_nLinks);

            _nSubcatchVars = SkipCodes();
            _nNodeVars = SkipCodes();
            _nLinkVars = SkipCodes();
            _nSysVars = SkipCodes();

            _startTime = DateTime.FromOADate(r.ReadDouble());
            r.ReadInt32(); // report step
            _resultData.StartTime = _startTime;

            eumUnit flowUnit = FlowUnit(flowUnits);
            eumUnit lengthUnit = _metric ? eumUnit.eumUmeter : eumUnit.eumUfeet;
            eumUnit velocityUnit = _metric ? eumUnit.eumUmeterPerSec : eumUnit.eumUfeetPerSec;

            // Subcatchments: rainfall and runoff
            _subcatchItems = new IDataItem[_nSubcatch * _nSubcatchVars];
            for (int i = 0; i < _nSubcatch; i++)
            {
                var catchment = new Res1DCatchment { Id = subcatchIds[i], CatchmentName = subcatchIds[i] };
                _resultData.Catchments.Add(catchment);
                AddItem(catchment.DataItems, _subcatchItems, i * _nSubcatchVars + 0, _nSubcatchVars > 0, ItemTypeGroup.CatchmentItem, i,
                    new Quantity("Rainfall", "Rainfall", eumItem.eumIRainfallIntensity, _metric ? eumUnit.eumUmillimeterPerHour : eumUnit.eumUinchPerHour));
                AddItem(catchment.DataItems, _subcatchItems, i * _nSubcatchVars + 4, _nSubcatchVars > 4, ItemTypeGroup.CatchmentItem, i,
                    new Quantity("CatchmentDischarge", "Runoff", eumItem.eumIDischarge, flowUnit));
            }

            // Nodes: depth, head, total inflow and flooding
            _nodeItems = new IDataItem[_nNodes * _nNodeVars];
            for (int i = 0; i < _nNodes; i++)
            {
                var node = new Res1DNode { Id = nodeIds[i] };
                _resultData.Nodes.Add(node);
                AddItem(node.DataItems, _nodeItems, i * _nNodeVars + 0, _nNodeVars > 0, ItemTypeGroup.NodeItem, i,
                    new Quantity("WaterDepth", "Water Depth", eumItem.eumIWaterDepth, lengthUnit));
                AddItem(node.DataItems, _nodeItems, i * _nNodeVars + 1, _nNodeVars > 1, ItemTypeGroup.NodeItem, i,
                    new Quantity("WaterLevel", "Water level", eumItem.eumIWaterLevel, lengthUnit));
                AddItem(node.DataItems, _nodeItems, i * _nNodeVars + 4, _nNodeVars > 4, ItemTypeGroup.NodeItem, i,
                    new Quantity("TotalInflow", "Total inflow", eumItem.eumIDischarge, flowUnit));
                AddItem(node.DataItems, _nodeItems, i * _nNodeVars + 5, _nNodeVars > 5, ItemTypeGroup.NodeItem, i,
                    new Quantity("Flooding", "Flooding", eumItem.eumIDischarge, flowUnit));
            }

            // Links: flow, depth and velocity, on a reach of one grid point
            _linkItems = new IDataItem[_nLinks * _nLinkVars];
            for (int i = 0; i < _nLinks; i++)
            {
                var reach = new Res1DReach { Id = linkIds[i], Name = linkIds[i], StartNodeIndex = -1, EndNodeIndex = -1 };
                reach.GridPoints.Add(new Res1DQGridPoint { Chainage = 0 });
                _resultData.Reaches.Add(reach);
                AddItem(reach.DataItems, _linkItems, i * _nLinkVars + 0, _nLinkVars > 0, ItemTypeGroup.ReachItem, i,
                    new Quantity("Discharge", "Discharge", eumItem.eumIDischarge, flowUnit));
                AddItem(reach.DataItems, _linkItems, i * _nLinkVars + 1, _nLinkVars > 1, ItemTypeGroup.ReachItem, i,
                    new Quantity("WaterDepth", "Water Depth", eumItem.eumIWaterDepth, lengthUnit));
                AddItem(reach.DataItems, _linkItems, i * _nLinkVars + 2, _nLinkVars > 2, ItemTypeGroup.ReachItem, i,
                    new Quantity("FlowVelocity", "Flow velocity", eumItem.eumIFlowVelocity, velocityUnit));
            }

            // System: total runoff and outfall flow
            _sysItems = new IDataItem[_nSysVars];
            AddItem(_resultData.GlobalData.DataItems, _sysItems, 4, _nSysVars > 4, ItemTypeGroup.GlobalItem, 0,
                new Quantity("SystemRunoff", "System runoff", eumItem.eumIDischarge, flowUnit));
            AddItem(_resultData.GlobalData.DataItems, _sysItems, 11, _nSysVars > 11, ItemTypeGroup.GlobalItem, 1,
                new Quantity("SystemOutflow", "System outflow", eumItem.eumIDischarge, flowUnit));

            _resultData.GenerateDerivedProperties();
        }

        /// <inheritdoc />
        public void ReadData(IDiagnostics diagnostics)
        {
            var r = _reader;
            r.BaseStream.Seek(_resultsOffset, SeekOrigin.Begin);
            for (int t = 0; t < _numberOfTimeSteps; t++)
            {
                var time = DateTime.FromOADate(r.ReadDouble());
                // Dates are stored in days, so they are rounded to the second
                time = new DateTime((time.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
                if (t < _resultData.TimesList.Count)
                    _resultData.TimesList[t] = time;
                else
                    _resultData.TimesList.Add(time);
                ReadValues(_subcatchItems, t);
                ReadValues(_nodeItems, t);
                ReadValues(_linkItems, t);
                ReadValues(_sysItems, t);
                TimeStepReadEvent?.Invoke(t);
                _resultData.TriggerTimeStepEvent(t);
            }
            _resultData.EndTime = _numberOfTimeSteps > 0 ? _resultData.TimesList[_numberOfTimeSteps - 1] : _startTime;
        }

        /// <inheritdoc />
        public void Finish()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        private void ReadValues(IDataItem[] items, int t)
        {
            for (int i = 0; i < items.Length; i++)
            {
                float value = _reader.ReadSingle();
                var item = items[i];
                if (item?.TimeData == null)
                    continue;
                if (item.TimeData.NumberOfTimeSteps <= t)
                    item.TimeData.Expand(t, 1);
                item.TimeData.SetValue(t, 0, value);
            }
        }

        private static void AddItem(IDataItems dataItems, IDataItem[] items, int index, bool present, ItemTypeGroup group, int numberWithinGroup, IQuantity quantity)
        {
            if (!present)
                return;
            var dataItem = new DataItem(group == ItemTypeGroup.ReachItem)
            {
                ItemTypeGroup = group,
                NumberWithinGroup = numberWithinGroup,
                Quantity = quantity,
            };
            if (group == ItemTypeGroup.ReachItem)
                dataItem.IndexList = new[] { 0 };
            dataItems.Add(dataItem);
            items[index] = dataItem;
        }

        private static eumUnit FlowUnit(int flowUnits)
        {
            switch (flowUnits)
            {
                case 0: return eumUnit.eumUft3PerSec;
                case 1: return eumUnit.eumUGalPerMin;
                case 2: return eumUnit.eumUMgalPerDay;
                case 3: return eumUnit.eumUm3PerSec;
                case 4: return eumUnit.eumUliterPerSec;
                case 5: return eumUnit.eumUMlPerDay;
            }
            throw new InvalidDataException("Unknown flow unit code " + flowUnits);
        }

        private string[] ReadIds(int count)
        {
            var ids = new string[count];
            for (int i = 0; i < count; i++)
            {
                int length = _reader.ReadInt32();
                ids[i] = new string(_reader.ReadChars(length));
            }
            return ids;
        }

        private void SkipProperties(int numberOfElements)
        {
            int numberOfProperties = _reader.ReadInt32();
            _reader.BaseStream.Seek(4 * numberOfProperties + 4 * numberOfProperties * numberOfElements, SeekOrigin.Current);
        }

        private int SkipCodes()
        {
            int count = _reader.ReadInt32();
            _reader.BaseStream.Seek(4 * count, SeekOrigin.Current);
            return count;
        }
    }
}
