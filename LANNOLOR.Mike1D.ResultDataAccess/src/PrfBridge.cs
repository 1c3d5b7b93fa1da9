/*
 * Builds a 1D network result model of nodes, reaches, grid points, structures and network-level
 * values from the header of a block-structured result file, reading blocks one at a time through
 * the inherited block reader. ReadHeader drives the work: item blocks register record types, the
 * time block sets the time axis, and each channel block is sent by its geometry type to a node,
 * grid-point or structure handler. The grid-point and structure handlers only gather per-reach
 * data in ReachData objects keyed by case-insensitive name, and CreateReaches turns these into
 * reaches once every channel is known. Throughout, a channel's zero-based position in the file
 * indexes the parallel lists _channelDataItemIndices and _channelUnitConversion, which link each
 * channel to a data item, a slot within that item and a unit conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.Generic.Spatial;


namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// ReadHeader stops consuming blocks at end of file or at the first Real48Block10 block,
    /// whichever it meets first.
    /// </summary>
    public class PrfBridge : M11FfBridgeBase
    {
        /// <summary>
        /// Holds what the channels of one reach state about it before the Res1DReach is built; the
        /// first channel seen for a name fixes its node ids and, if it carries the extra real
        /// block, its levels, diameter and length.
        /// </summary>
        private class ReachData
        {
            public string ReachName;
            public string StartNodeId;
            public string EndNodeId;
            public bool IsStructureReach;
            public double StartBottomLevel;
            public double EndBottomLevel;
            public double Diameter;
            public readonly List<GridPointData> GridPoints = new List<GridPointData>();
            /// <summary>
            /// -1 marks an unknown length; CreateReaches treats any value of zero or less as unset
            /// and then derives it from the last grid point's chainage.
            /// </summary>
            public double Length = -1;
        }

        /// <summary>
        /// One location on a reach; ResultTypes and ChannelIndex are parallel lists, so entry n
        /// pairs the record type of the n-th channel at this location with that channel's
        /// zero-based position in the file.
        /// </summary>
        private class GridPointData
        {
            public Res1DGridPoint GridPoint;
            public readonly List<short> ResultTypes = new List<short>();
            public readonly List<int> ChannelIndex = new List<int>();

            public void AddChannel(short resultType, int channelIndex)
            {
                ResultTypes.Add(resultType);
                ChannelIndex.Add(channelIndex);
            }
        }

        /// <summary>
        /// Offset of accumulated result record numbers relative to the normal record numbers.
        /// </summary>
        private const int AcummOfset = 200000;

        /// <summary>
        /// Maps reach names, ignoring case, to positions in the reachDatas list built during
        /// ReadHeader; structure reaches are stored under their name with the structure-type
        /// suffix.
        /// </summary>
        private Dictionary<string, int> _reachNameIndices;
        /// <summary>
        /// Maps node ids, ignoring case, to positions in _resultData.Nodes, so later channels
        /// naming the same id reuse the node created by the first one.
        /// </summary>
        private Dictionary<string, int> _nodeNameIndices;
        
        /// <summary>
        /// Every item descriptor read from item blocks, in file order, including those whose record
        /// type repeats an earlier one.
        /// </summary>
        private List<M11FfBlockReader.ItemDescriptor> _itemDescriptors;

        /// <summary>
        /// Critical levels of manholes and sewer nodes keyed by node id; they are added to the
        /// result's network data only if at least one value was stored.
        /// </summary>
        private NetworkDataDouble _criticalLevels;
        /// <summary>
        /// Created by CreateQfull the first time a reach carries the extra real block; it stays
        /// null otherwise.
        /// </summary>
        private NetworkDataDouble _qFull;

        /// <summary>
        /// Create and initialize _qFull with the quantity RCD_FlowAtQFullCapac.
        /// </summary>
        private void CreateQfull()
        {
            // Create the quantity
            var quantity = Quantity.Create(PredefinedQuantity.RCD_FlowAtQFullCapac);
            // Use the user unit for discharge, if defined.
            if (_userUnitDischarge != LANNOLOR.Generic.MikeZero.eumUnit.eumUUnitUndefined)
                quantity = new Quantity(quantity.Id, quantity.Description, quantity.EumQuantity.Item, _userUnitDischarge); ;
            // Values are added by HandleGridpointChannel after they have been scaled with
            // _unitFactorDischarge.
            _qFull = new NetworkDataDouble() { Quantity = quantity };
            return;
        }

        /// <summary>
        /// Prf reader
        /// </summary>
        public PrfBridge()
        {
            // Only the critical-level container is created up front; _qFull is left null until it
            // is needed.
            _criticalLevels = new NetworkDataDouble
            {
                Quantity = new Quantity("CriticalLevel", "Critical Level", LANNOLOR.Generic.MikeZero.eumItem.eumIWaterLevel)
            };
        }

        /// <summary>
        /// Prf reader
        /// </summary>
        public PrfBridge(ResultData result)
        {
            _criticalLevels = new NetworkDataDouble
            {
                Quantity = new Quantity("CriticalLevel", "Critical Level", LANNOLOR.Generic.MikeZero.eumItem.eumIWaterLevel)
            };
            // Results are written into the supplied object; ReadHeader creates a new ResultData
            // only when none was given.
            _resultData = result;
        }

        /// <summary>
        /// Item blocks must come before any channel block that uses their record type, because the
        /// channel's lookup in itemTypeDataSet throws on an unknown key. Reaches are built only
        /// after the loop, since the grid points of one reach can be spread over many channel
        /// blocks.
        /// </summary>
        public override void ReadHeader(IDiagnostics diagnostics)
        {
            if (_resultData == null) { _resultData = new ResultData(); }

            InitializeUnitConversion();

            // The lookups are rebuilt on each call, so names from an earlier read are not matched
            // again.
            _reachNameIndices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            _nodeNameIndices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            _itemDescriptors = new List<M11FfBlockReader.ItemDescriptor>();
            _channelDataItemIndices = new List<DataItemIndex>();
            _channelUnitConversion = new List<UnitConversionFactors>();

            // Item type data per record type; the first descriptor for a record type wins and
            // later duplicates only raise a warning.
            var itemTypeDataSet = new Dictionary<short, ItemTypeData>();
            // Channel blocks are counted from 1, so channel n is stored at index n-1 of the two
            // per-channel lists.
            var channelCounter = 0;

            var reachDatas = new List<ReachData>();

            M11FfBlockReader.BlockType bt;
            while ((bt = _blockReader.GetNextBlockType()) != M11FfBlockReader.BlockType.EndOfFile)
            {
                if (bt == M11FfBlockReader.BlockType.TimeBlock2)
                {
                    ReadTimeDescriptor();
                    continue;
                }
                // The loop ends at this block, so no later block is examined here.
                if (bt == M11FfBlockReader.BlockType.Real48Block10)
                {
                    break;
                } // time stored after additional data

                // SkipBlock is reached only by block types not matched below; the item and channel
                // cases continue the loop themselves.
                var skipBlock = true;
                switch (bt)
                {
                    case M11FfBlockReader.BlockType.ItemBlock0:
                        skipBlock = false;
                        var itemDescriptor = _blockReader.ReadBlock0ItemDescriptor();
                        _itemDescriptors.Add(itemDescriptor);
                        var itemTypeData = CreateItemTypeData(itemDescriptor);
                        if (itemTypeDataSet.ContainsKey(itemDescriptor.RecType))
                            diagnostics.Warning("BR_WAR_PRFDuplicateItem", itemDescriptor.RecType);
                        else
                            itemTypeDataSet.Add(itemDescriptor.RecType, itemTypeData);
                        continue;
                    case M11FfBlockReader.BlockType.ChannelBlock1:
                        skipBlock = false;
                        channelCounter++;
                        // Placeholder entries are added before dispatch, so every channel,
                        // including a time channel or a skipped node, keeps its slot at index
                        // channelCounter-1.
                        _channelDataItemIndices.Add(new DataItemIndex());
                        _channelUnitConversion.Add(UnitConversionFactors.Default());
                        var channelDescriptor = _blockReader.ReadBlock1ChannelDescriptor(true);
                        var itemTypeDatum = itemTypeDataSet[channelDescriptor.RecType];
                        var resultQuantity = itemTypeDatum.Quantity;
                        var geometryType = itemTypeDatum.GeometryType;

                        switch (geometryType)
                        {
                            case GeometryType.None:
                                HandleGlobalUnknownChannel(channelDescriptor, resultQuantity, channelCounter, itemTypeDatum.UnitConversionFactors);
                                continue;

                            case GeometryType.Time:
                                // The time channel gets no data item; only its index and the time
                                // unit in seconds from DivReal[0] are kept, and that unit later
                                // scales the simulation span into EndTime.
                                _timeChannelIndex = channelCounter-1;
                                _timeUnitSeconds = channelDescriptor.DivReal[0];
                                continue;

                            case GeometryType.Pipe:
                                // Grid-point channels only collect ReachData here; reaches are
                                // created once all blocks are read.
                                HandleGridpointChannel(channelDescriptor, channelCounter, reachDatas);
                                continue;

                            case GeometryType.Node:
                                HandleNodeChannel(channelDescriptor, channelCounter, resultQuantity, itemTypeDatum.UnitConversionFactors);
                                continue;

                            case GeometryType.Pump:
                            // All structure kinds share one handler; AllWeirs receives the generic
                            // name suffix there.
                            case GeometryType.Valve:
                            case GeometryType.Curb:
                            case GeometryType.Weir:
                            case GeometryType.AllWeirs:
                            case GeometryType.Orifice:
                                HandleStructureChannel(channelDescriptor, geometryType, channelCounter, reachDatas);
                                continue;

                            default: // File format error - unexpected geometry type
                                throw new ArgumentOutOfRangeException();
                        }
                }

                if (skipBlock)
                    SkipBlock();
            }

            // This runs after the loop because a reach's grid points and end nodes can be defined
            // by channels anywhere in the header.
            CreateReaches(reachDatas,itemTypeDataSet,diagnostics);

            // Add network data
            if (_criticalLevels?.HasValues == true)
                _resultData.NetworkDatas.Add(_criticalLevels);
            if (_qFull?.HasValues == true)
                _resultData.NetworkDatas.Add(_qFull);
            // Example: a time unit of 60 seconds and a span of 120 give an end time 7200 seconds,
            // two hours, after the start.
            _resultData.EndTime = _resultData.StartTime.AddSeconds(_timeUnitSeconds * _simTimeSpan);
            // This is called last, so the derived properties see every node, reach and network
            // data set.
            _resultData.GenerateDerivedProperties();
        }

        private void ReadTimeDescriptor()
        {
            _timeDescriptor = _blockReader.ReadBlock2TimeDescriptor();
            _resultData.StartTime = _timeDescriptor.StartTime;
            // DivReal[0] holds the number of time steps as a real; adding 0.1 before truncating
            // turns a stored 11.9999 into 12 rather than 11.
            _numTimeSteps = (int)(_timeDescriptor.DivReal[0] + 0.1);
            _simTimeSpan = _timeDescriptor.DivReal[1];

            // Record type 1 means equidistant steps: a span of 3600 with 7 stored steps gives a
            // step of 600, since n values bound n-1 intervals. Record type 2 keeps no fixed step,
            // and any other type stops the read.
            if (_timeDescriptor.RecType == 1){
                _timeStep = _simTimeSpan / (_numTimeSteps - 1);
            }
            else if (_timeDescriptor.RecType != 2){
                throw new InvalidDataException("Unknown time step definition");
            }
            // The descriptor's extra records are read at once, so the block reader moves past
            // them.
            _timeDescriptor.ExtraBlocks = _blockReader.ReadExtraBlocks(_timeDescriptor.NrXRec);
        }

        /// <summary>
        /// Finds or creates the node a channel belongs to and binds the channel to a new scalar
        /// node data item. The id comes from, in rising priority, the trimmed channel string, a
        /// text block right after the optional coordinate block, and the block that follows the
        /// last MIKEURBANBegin marker.
        /// </summary>
        private void HandleNodeChannel(M11FfBlockReader.ChannelDescriptor channelDescriptor, int channelCount, IQuantity quantity, UnitConversionFactors ucFactor)
        {
            var irec = 0;
            double[] xyzbot = null;
            // An optional first Real48Block6 holds bottom level, ground level, x and y in that
            // order; irec then points past it.
            if (channelDescriptor.NrXRec > 0){
                if (channelDescriptor.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block6){
                    xyzbot = (double[])channelDescriptor.ExtraBlocks[0].Value;
                    irec++;
                }
            }

            var nodeName = channelDescriptor.ChannelStr.Trim();
            if (channelDescriptor.NrXRec > irec)
            { // id or urban name
                if (channelDescriptor.ExtraBlocks[irec].Key == M11FfBlockReader.BlockType.TextBlock8){
                    nodeName = (string)channelDescriptor.ExtraBlocks[irec].Value;
                    irec++;
                }
                for (var i = irec; i < channelDescriptor.NrXRec; i++)
                {
                    // The node id may follow the MIKEURBANBegin marker.
                    if (channelDescriptor.ExtraBlocks[i].Key == M11FfBlockReader.BlockType.TextBlock8 && StringComparer.OrdinalIgnoreCase.Equals("MIKEURBANBegin", (string)channelDescriptor.ExtraBlocks[i].Value))
                    {
                        i++;
                        nodeName = (string)channelDescriptor.ExtraBlocks[i].Value;
                    }
                }
            }

            nodeName = nodeName.Trim();
            if (string.IsNullOrEmpty(nodeName)){
                throw new InvalidDataException("Could not extract valid id of node from file");
            }

            IRes1DNode node = null;
            int nodeIndex;

            // A second channel for the same id, for example another quantity at a node already
            // seen, reuses the node and only adds another data item.
            if (_nodeNameIndices.TryGetValue(nodeName, out nodeIndex))
            {
                node = _resultData.Nodes[nodeIndex];
            }
            else
            { // create node
                // DivInts[1] selects the node kind: 0 plain node, 1 manhole, 2 sewer node, 3
                // outlet. Any other value creates nothing, and the channel keeps its placeholder
                // data item index.
                var pipeHydha = channelDescriptor.DivInts[1];
                switch (pipeHydha)
                {
                    case 0: // node
                        node = new Res1DNode(){Id = nodeName};
                        break;
                    case 1: // manhole
                        var manhole = new Res1DManhole();
                        manhole.Id = nodeName;
                        // DivReal[1] is the critical level; it is stored on the node and also,
                        // keyed by id, in the critical-level network data.
                        manhole.CriticalLevel = channelDescriptor.DivReal[1] * _unitFactorZ;
                        _criticalLevels.AddValue(manhole.Id, channelDescriptor.DivReal[1] * _unitFactorZ);
                        if (xyzbot != null){
                            manhole.BottomLevel  = xyzbot[0] * _unitFactorZ;
                            manhole.GroundLevel  = xyzbot[1] * _unitFactorZ;
                            manhole.XCoordinate  = xyzbot[2] * _unitFactorXy;
                            manhole.YCoordinate  = xyzbot[3] * _unitFactorXy;
                        }
                        node = manhole;
                        break;
                    case 2: // sewer node
                        var sewerNode = new Res1DSewerNode();
                        sewerNode.Id = nodeName;
                        sewerNode.CriticalLevel = channelDescriptor.DivReal[1] * _unitFactorZ;
                        _criticalLevels.AddValue(nodeName, channelDescriptor.DivReal[1] * _unitFactorZ);
                        if (xyzbot != null)
                        {
                            sewerNode.BottomLevel = xyzbot[0] * _unitFactorZ;
                            sewerNode.GroundLevel = xyzbot[1] * _unitFactorZ;
                            sewerNode.XCoordinate = xyzbot[2] * _unitFactorXy;
                            sewerNode.YCoordinate = xyzbot[3] * _unitFactorXy;
                        }
                        node = sewerNode;
                        break;
                    case 3: // outlet
                        var outlet = new Res1DOutlet();
                        outlet.Id = nodeName;
                        if (xyzbot != null){
                            outlet.BottomLevel  = xyzbot[0] * _unitFactorZ;
                            outlet.GroundLevel  = xyzbot[1] * _unitFactorZ;
                            outlet.XCoordinate  = xyzbot[2] * _unitFactorXy;
                            outlet.YCoordinate  = xyzbot[3] * _unitFactorXy;
                        }
                        node = outlet;
                        break;
                    default:
                        Console.Out.WriteLine("Node = {0} skipped", channelDescriptor.ChannelStr);
                        break;
                }
                if (node != null)
                {
                    node.Id = nodeName;
                    _resultData.Nodes.Add(node);
                    // The index is the node's position in _resultData.Nodes and becomes the data
                    // item's NumberWithinGroup.
                    nodeIndex = _resultData.Nodes.Count - 1;
                    _nodeNameIndices.Add(node.Id, nodeIndex);
                }
            }

            if (node != null)
            {
                var dataItem = new DataItem(false){ItemTypeGroup = ItemTypeGroup.NodeItem, NumberWithinGroup = nodeIndex, Quantity = quantity };
                node.DataItems.Add(dataItem);
                // The channel's slot is tied to the new item together with the conversion factors
                // of its item type.
                _channelDataItemIndices[channelCount - 1].DataItem = dataItem;
                _channelDataItemIndices[channelCount - 1].Index = -1; // scalar
                _channelUnitConversion[channelCount - 1] = ucFactor;
            }
        }

        /// <summary>
        /// Records a pipe channel against its reach and against a grid point at its chainage;
        /// DivReal holds chainage, diameter and bottom level, each scaled here, and DivInts[1]
        /// holds the profile kind.
        /// </summary>
        private void HandleGridpointChannel(M11FfBlockReader.ChannelDescriptor channelDescriptor, int channelCount, List<ReachData> reachDatas)
        {
            var irec = 0;
            var iprf = channelDescriptor.DivInts[1];
            var chainage = channelDescriptor.DivReal[0] * _unitFactorChainage;
            var diameter = channelDescriptor.DivReal[1] * _unitFactorLength;
            var z = channelDescriptor.DivReal[2] * _unitFactorZ;

            double[] more = null;
            // A leading Real48Block6 or Real48Block10 marks reach-level data that takes two extra
            // blocks, so the name search starts at index 2; with one extra block or none, nothing
            // is read here.
            if (channelDescriptor.NrXRec > 1){
                if (channelDescriptor.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block6 || channelDescriptor.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block10){
                    more = (double[])channelDescriptor.ExtraBlocks[0].Value;
                    irec += 2; // both blocktype6 and 10
                }
            }

            string reachName = null;
            string startNodeId = null;
            string endNodeId = null;
            ReadNameToFromNode(channelDescriptor, irec, out reachName, out startNodeId, out endNodeId);

            if (reachName == null)
            {
                throw new InvalidDataException("Could not find name and to-from node definition for reach");
            }

            ReachData reachData;
            int reachDataIndex;
            // Only the first channel of a reach fixes its node ids and reach-level values; later
            // channels with the same name, ignoring case, reuse that entry.
            if (!_reachNameIndices.TryGetValue(reachName, out reachDataIndex))
            { // create reach
                reachData = new ReachData{ReachName = reachName, StartNodeId = startNodeId, EndNodeId = endNodeId};
                reachDatas.Add(reachData);
                reachDataIndex = reachDatas.Count - 1;
                _reachNameIndices.Add(reachName, reachDataIndex);
                if (more != null)
                {
                    // The array is read as [0] start bottom, [1] end bottom, [2] diameter, [3]
                    // length and [5] full-capacity discharge; [4] is not read.
                    reachData.StartBottomLevel = more[0] * _unitFactorZ;
                    reachData.EndBottomLevel = more[1] * _unitFactorZ;
                    reachData.Diameter = more[2] * _unitFactorLength;
                    reachData.Length = more[3] * _unitFactorChainage;
                    var qFull = more[5] * _unitFactorDischarge;
                    if (_qFull == null){
                        CreateQfull();
                    }
                    _qFull.AddGlobalReachValue(reachName, qFull);
                }
            }
            else
            {
                reachData = reachDatas[reachDataIndex];
            }

            // Channels whose converted chainages differ by less than 0.1 share one grid point, for
            // example 50.00 and 50.05; the first channel there decides the grid point's kind and
            // Z.
            var matching = reachData.GridPoints.Find(match => Math.Abs(chainage-match.GridPoint.Chainage) < 0.1);
            if (matching == null)
            { // create gridpoint
                Res1DGridPoint newGridPoint;
                // Record type 200 gives a Res1DQGridPoint, 100 gives a Res1DHGridPoint carrying a
                // cross section, and any other type gives a plain Res1DGridPoint.
                if (channelDescriptor.RecType == 200)
                    newGridPoint = new Res1DQGridPoint();
                else if (channelDescriptor.RecType == 100)
                    newGridPoint = new Res1DHGridPoint();
                else
                    newGridPoint = new Res1DGridPoint();

                newGridPoint.Chainage = chainage;
                newGridPoint.Z = z;
                
                if (channelDescriptor.RecType == 100)
                {
                    var gridPoint = (Res1DHGridPoint) newGridPoint;
                    // Every iprf value falls to the default case, giving a circular section with
                    // the channel's scaled diameter.
                    switch (iprf)
                    {
                        default: // regular circular cross section
                            gridPoint.CrossSection = new Res1DCircularCrossSection{Diameter = diameter};
                            break;
                    }
                }

                matching = new GridPointData {GridPoint = newGridPoint};
                reachData.GridPoints.Add(matching);
            }
            // The stored channel index is zero-based, matching the per-channel lists.
            matching.AddChannel(channelDescriptor.RecType, channelCount - 1);
        }

        private void HandleStructureChannel(M11FfBlockReader.ChannelDescriptor channelDescriptor, GeometryType geometryType, int channelCounter, List<ReachData> reachDatas)
        {
            double chainage;
            // Both branches place the structure at half its scaled structural length from
            // DivReal[0], so a weir of length 4 sits at chainage 2.
            if (geometryType == GeometryType.Pump)
            {
                // structural length
                var pumpLength = channelDescriptor.DivReal[0] * _unitFactorChainage;
                chainage = 0.5 * pumpLength;
            }
            else
            {
                // structural length
                var length = channelDescriptor.DivReal[0] * _unitFactorChainage;

                chainage = 0.5 * length;
            }

            var irec = 0;
            double[] others = null;
            // Uses the same two-block reach-level layout as pipes; here the array only supplies
            // coordinates for a created outlet node.
            if (channelDescriptor.NrXRec > 1)
            {
                if (channelDescriptor.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block6 || channelDescriptor.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block10)
                {
                    others = (double[])channelDescriptor.ExtraBlocks[0].Value;
                    irec += 2;
                }
            }

            string reachName = null;
            string startNodeId = null;
            string endNodeId = null;
            ReadNameToFromNode(channelDescriptor, irec, out reachName, out startNodeId, out endNodeId);

            if (reachName == null)
            {
                throw new InvalidDataException("Could not find name and to-from node definition for reach");
            }
            var type = "Structure";
            switch (geometryType)
            {
                case GeometryType.Pump:
                    type = "Pump";
                    break;
                case GeometryType.Valve:
                    type = "Valve";
                    break;
                case GeometryType.Curb:
                    type = "Curb";
                    break;
                case GeometryType.Weir:
                    type = "Weir";
                    break;
                case GeometryType.Orifice:
                    type = "Orifice";
                    break;
            }
            // The suffix keeps a structure apart from a pipe of the same name, so P1 with a pump
            // becomes P1_Pump; AllWeirs keeps the default Structure.
            reachName    = reachName + "_" + type;


            ReachData reachData;
            int reachDataIndex;
            if (!_reachNameIndices.TryGetValue(reachName, out reachDataIndex))
            { // create reach
                reachData = new ReachData{ReachName = reachName, StartNodeId = startNodeId, EndNodeId = endNodeId, IsStructureReach = true};
                reachDatas.Add(reachData);
                reachDataIndex = reachDatas.Count - 1;
                _reachNameIndices.Add(reachName, reachDataIndex);

                // An empty end node, or one given as 0, gets a new outlet node named from the
                // reach, with bottom, ground, x and y from the extra block when present; this
                // happens only when the reach is first created.
                if (string.IsNullOrEmpty(endNodeId) || endNodeId == "0")
                {
                    var newNode = new Res1DStructureOutlet {Id = "External Structure node:" + reachName};
                    if (others != null)
                    {
                        newNode.BottomLevel = others[0] * _unitFactorZ;
                        newNode.GroundLevel = others[1] * _unitFactorZ;
                        newNode.XCoordinate = others[2] * _unitFactorXy;
                        newNode.YCoordinate = others[3] * _unitFactorXy;
                    }
                    _resultData.Nodes.Add(newNode);
                    var nodeIndex = _resultData.Nodes.Count - 1;
                    _nodeNameIndices.Add(newNode.Id, nodeIndex);
                    reachData.EndNodeId = newNode.Id;
                }
            }
            else
            {
                reachData = reachDatas[reachDataIndex];
            }

            var matching = reachData.GridPoints.Find(match => Math.Abs(chainage - match.GridPoint.Chainage) < 0.1);
            if (matching == null)
            { // create gridpoint
                // The structure grid point's Z is the mean of the reach's stored start and end
                // bottom levels.
                var newStructureGridPoint = new Res1DStructureGridPoint{Chainage = chainage, Z = 0.5*(reachData.StartBottomLevel + reachData.EndBottomLevel)};
                matching = new GridPointData {GridPoint = newStructureGridPoint};
                reachData.GridPoints.Add(matching);
            }
            // Each channel at this location adds one Res1DStructure entry; the as-check skips this
            // when the matched grid point is of another kind.
            var structureGridPoint = matching.GridPoint as Res1DStructureGridPoint;
            if (structureGridPoint != null)
                structureGridPoint.Structures.Add(new Res1DStructure{Type=type, Id = reachName});
            matching.AddChannel(channelDescriptor.RecType, channelCounter - 1);
        }

        /// <summary>
        /// Finds reach name, from node and to node among the extra blocks from irec on. With three
        /// to five blocks after irec they are taken in that order, so irec 2 and NrXRec 5 use
        /// blocks 2, 3 and 4; with six or more, the three blocks after the first MIKEURBANBegin
        /// text are used. Fewer than three blocks, or no marker, leave all three null, which the
        /// callers turn into an InvalidDataException.
        /// </summary>
        private static void ReadNameToFromNode(M11FfBlockReader.ChannelDescriptor channelDescriptor, int irec, out string reachName, out string startNodeId, out string endNodeId)
        {
            reachName = null;
            startNodeId = null;
            endNodeId = null;
            if (channelDescriptor.NrXRec >= 3+irec)
            { // Old M1D type files - name, -from, -to comes sequentially
                if (channelDescriptor.NrXRec < 6+irec)
                {
                    reachName = (string)channelDescriptor.ExtraBlocks[irec].Value;
                    startNodeId = (string)channelDescriptor.ExtraBlocks[1 + irec].Value;
                    endNodeId = (string)channelDescriptor.ExtraBlocks[2 + irec].Value;
                }
                else 
                {
                    for (var i = irec; i < channelDescriptor.NrXRec; i++)
                    {
                        if (channelDescriptor.ExtraBlocks[i].Key == M11FfBlockReader.BlockType.TextBlock8)
                        {
                            var word = (string)channelDescriptor.ExtraBlocks[i].Value;
                            if (StringComparer.OrdinalIgnoreCase.Equals("MIKEURBANBegin", word))
                            { // Urban 1D & 2D - name, -from, -to comes after MIKEURBANBegin
                                i++; // step to new word
                                reachName = (string)channelDescriptor.ExtraBlocks[i].Value;
                                i++; // step to new word
                                startNodeId = (string)channelDescriptor.ExtraBlocks[i].Value;
                                i++; // step to new word
                                endNodeId = (string)channelDescriptor.ExtraBlocks[i].Value;
                                break;
                            }
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each ReachData, in creation order, into a Res1DReach that is added to the result
        /// even when its nodes are missing; such reaches keep node index -1 and get no geometry or
        /// grid point coordinates, but they still get grid points and data items.
        /// </summary>
        private void CreateReaches(List<ReachData> reachDatas, Dictionary<short, ItemTypeData> itemTypeDataSet, IDiagnostics diagnostics)
        {

            for (var i = 0; i < reachDatas.Count; i++)
            {
                var success = true;
                var reachData = reachDatas[i];

                Res1DReach reach;
                if (!reachData.IsStructureReach)
                    reach = new Res1DReach();
                else
                    reach = new Res1DStructureReach();

                reach.Name = reachData.ReachName;
                // Appending the one-based position keeps ids distinct even for repeated names, so
                // the third entry, named P1, gets the id P13.
                reach.Id = reachData.ReachName + (i + 1);
                _resultData.Reaches.Add(reach);

                int nodeIndex;
                // Node ids are looked up ignoring case; a miss is reported as an error but does
                // not stop the read.
                if (!_nodeNameIndices.TryGetValue(reachData.StartNodeId, out nodeIndex))
                {
                    diagnostics.Error(new DiagnosticItemID("RD_ERR_PRFMissingNetworkData"));
                    reach.StartNodeIndex = -1;
                    success = false;
                }
                else
                {
                    reach.StartNodeIndex = nodeIndex;
                }
                if (!_nodeNameIndices.TryGetValue(reachData.EndNodeId, out nodeIndex))
                {
                    diagnostics.Error(new DiagnosticItemID("RD_ERR_PRFMissingNetworkData"));
                    reach.EndNodeIndex = -1;
                    success = false;
                }
                else
                {
                    reach.EndNodeIndex = nodeIndex;
                }

                // sort by chainage in case gridpoints are disordered
                reachData.GridPoints.Sort(delegate(GridPointData a, GridPointData b)
                { return a.GridPoint.Chainage.CompareTo(b.GridPoint.Chainage); });

                // If gridpoints but no Length defined, compute length from last gridpoint
                if (reachData.Length <= 0d)
                {
                    // A reach without the extra block takes its length from the largest chainage
                    // and its end levels from the Z of the first and last grid points; with no
                    // grid points it gets no geometry.
                    if (reachData.GridPoints.Count > 0)
                    {
                        reachData.Length = reachData.GridPoints.Last().GridPoint.Chainage;
                        reachData.StartBottomLevel = reachData.GridPoints.First().GridPoint.Z;
                        reachData.EndBottomLevel = reachData.GridPoints.Last().GridPoint.Z;
                    }
                    else
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    // success is true only when both node lookups hit, so neither index is -1
                    // here.
                    var startNode = _resultData.Nodes[reach.StartNodeIndex];
                    var endNode = _resultData.Nodes[reach.EndNodeIndex];
                    // The geometry is a straight two-point line between the node coordinates, with
                    // bottom levels as Z and the measure running from 0 to the reach length.
                    reach.DigiPoints.Add(Coordinate.CreateXYZM(startNode.XCoordinate, startNode.YCoordinate, reachData.StartBottomLevel, 0));
                    reach.DigiPoints.Add(Coordinate.CreateXYZM(endNode.XCoordinate, endNode.YCoordinate, reachData.EndBottomLevel, reachData.Length));
                }

                // create data items
                var itemSet = new List<short>();
                // itemSet lists the distinct record types in order of first appearance over the
                // sorted grid points; indexesSet[k] collects the positions of the grid points that
                // have values for itemSet[k].
                var indexesSet = new List<List<int>>();
                for (var j = 0; j < reachData.GridPoints.Count; j++)
                {
                    foreach (var resultType in reachData.GridPoints[j].ResultTypes)
                    {
                        if (itemSet.Contains(resultType))
                            continue;

                        itemSet.Add(resultType);
                        indexesSet.Add(new List<int>());
                    }
                }
                foreach (var resultType in itemSet)
                {
                    var itemType = itemTypeDataSet[resultType];
                    // Data items are added in itemSet order, so reach.DataItems[k] belongs to
                    // itemSet[k] as long as the reach starts with no data items.
                    var dataItem = new DataItem(true) {ItemTypeGroup = ItemTypeGroup.ReachItem, NumberWithinGroup = i, Quantity = itemType.Quantity};
                    reach.DataItems.Add(dataItem);
                }

                var geometry = reach.DigiPoints;

                // finally create the grid points
                for (int j = 0; j < reachData.GridPoints.Count; j++)
                {
                    var gridPointData = reachData.GridPoints[j];
                    var gridPoint = gridPointData.GridPoint;

                    if (success)
                    {
                        // update x, y
                        var interpolatedCoordinate = geometry.LocateAlong(gridPoint.Chainage);
                        // X and Y come from the chainage located along the two-point geometry;
                        // without geometry they stay unset.
                        gridPoint.X = interpolatedCoordinate.X;
                        gridPoint.Y = interpolatedCoordinate.Y;
                    }
                    // add gridpoint to reach
                    reach.GridPoints.Add(gridPoint);

                    // handle data indexes for reach result data items
                    for (int k = 0; k < itemSet.Count; k++)
                    {
                        var resultCode = itemSet[k];
                        var itemType = itemTypeDataSet[resultCode];
                        // A grid point that lacks this record type is left out of the item's index
                        // list.
                        var idx = gridPointData.ResultTypes.IndexOf(resultCode);
                        if (idx < 0)
                            continue;
                        var dataItem = reach.DataItems[k];
                        var channelIndex = gridPointData.ChannelIndex[idx];
                        // Example: with types [100, 200], grid point 0 having 100, grid point 1
                        // having 200 and grid point 2 having both, item 100 gets IndexList [0, 2],
                        // and the type 100 channel at grid point 2 gets Index 1; item 200 gets [1,
                        // 2].
                        indexesSet[k].Add(j);
                        _channelDataItemIndices[channelIndex].DataItem = dataItem;
                        _channelDataItemIndices[channelIndex].Index = indexesSet[k].Count-1;
                        // The channel's conversion changes from the default to its item type's
                        // factors only here, once the channel is placed on a reach.
                        _channelUnitConversion[channelIndex] = itemType.UnitConversionFactors;
                    }
                }

                // The index lists become arrays only after every grid point has been processed.
                for (var j = 0; j < reach.DataItems.Count; j++)
                {
                    ((DataItem)reach.DataItems[j]).IndexList = indexesSet[j].ToArray();
                }
            }
        }

        /// <summary>
        /// Accumulated results use record numbers above the offset; removing it maps them to their
        /// normal type, so 200100 becomes 100 and shares that type's geometry and quantity. A value
        /// of exactly 200000 is passed on unchanged.
        /// </summary>
        protected override GeometryType ResultTypeToGeometry(int resNum, out IQuantity quantity)
        {
            if (resNum > AcummOfset)
            {
                resNum -= AcummOfset;
            }

            return base.ResultTypeToGeometry(resNum, out quantity);
        }
    }
}
