/*
 * Reads the header part of a MOUSE catchment result file and builds catchments and their data
 * items in a ResultData. ReadHeader walks the file blocks in order: time blocks set start time and
 * step count, item blocks define quantity and unit conversion per record type, and each channel
 * block becomes either the time channel or a data item attached to a catchment, which is found or
 * created by its id regardless of case. The two per-channel lists it fills stay aligned with
 * channel order, so values read later reach the right item. ResultTypeToGeometry adds catchment
 * result numbers before deferring to the base mapping.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Reader for a MOUSE catchment result (CRF) file
    /// </summary>
    public class CrfBridge : M11FfBridgeBase
    {
        /// <summary>
        /// Pairs a catchment id with the node id named in its channel block; one pair is recorded
        /// per catchment, when it is first created and only if a node id is present.
        /// </summary>
        public class CrfCatchmentConnection
        {
            public string CatchmentId;
            public string NodeId;

            public CrfCatchmentConnection(string catchmentName, string nodeId)
            {
                CatchmentId = catchmentName;
                NodeId = nodeId;
            }
        }

        /// <summary>
        /// Shared static quantity objects: a channel whose quantity is this exact RunoffQuantity
        /// instance can be retagged as fast or slow runoff, which works because
        /// ResultTypeToGeometry hands out this same instance for discharge.
        /// </summary>
        private static readonly IQuantity RunoffQuantity;
        private static readonly IQuantity RunoffQuantityTot;
        private static readonly IQuantity RunoffQuantityFrc;
        private static readonly IQuantity RunoffQuantitySrc;

        /// <summary>
        /// Raised once per newly created catchment, together with the channel block that caused its
        /// creation.
        /// </summary>
        public event Action<IRes1DCatchment, M11FfBlockReader.ChannelDescriptor> CatchmentCreated;
        public event Action<IDataItem, IRes1DCatchment, M11FfBlockReader.ChannelDescriptor> CatchmentDataItemCreated;
        public List<CrfCatchmentConnection> CatchmentConnections;
        /// <summary>
        /// Maps catchment id, ignoring case, to its index in the result's catchment list, so
        /// channels with the same id share one catchment.
        /// </summary>
        private Dictionary<string, int> _catchmentNameIndices;

        private List<M11FfBlockReader.ItemDescriptor> _itemDescriptors;

        static CrfBridge()
        {
            RunoffQuantity = Quantity.Create(PredefinedQuantity.Discharge);
            RunoffQuantityTot = new Quantity(RunoffQuantity.EumQuantity, RunoffQuantity.Description + "-Total");
            RunoffQuantityFrc = new Quantity(RunoffQuantity.EumQuantity, RunoffQuantity.Description + "-Fast");
            RunoffQuantitySrc = new Quantity(RunoffQuantity.EumQuantity, RunoffQuantity.Description + "-Slow");
        }

        public CrfBridge()
        {
        }

        public CrfBridge(ResultData result) { _resultData = result; }

        public override void ReadHeader(IDiagnostics diagnostics)
        {
            // Initialize

            if (_resultData == null) _resultData = new ResultData();
            // All per-read state is recreated here, so each call starts from empty lists and
            // dictionaries.
            InitializeUnitConversion();
            _catchmentNameIndices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            _itemDescriptors = new List<M11FfBlockReader.ItemDescriptor>();
            _channelDataItemIndices = new List<DataItemIndex>();
            _channelUnitConversion = new List<UnitConversionFactors>();
            CatchmentConnections = new List<CrfCatchmentConnection>();

            // Item definitions keyed by record type; channel blocks look up their quantity and
            // unit conversion here, so an item block must come before any channel that uses its
            // record type, or the lookup throws.
            var itemTypeDataDict = new Dictionary<short, ItemTypeData>();
            // Start reading blocks

            int channelCount = 0;
            // Blocks are read until end of file or the first Real48Block10 block, which ends the
            // descriptor section.
            for (M11FfBlockReader.BlockType blockType; (blockType = _blockReader.GetNextBlockType()) != M11FfBlockReader.BlockType.EndOfFile;)
            {
                if (blockType == M11FfBlockReader.BlockType.TimeBlock2)
                {
                    ReadTimeDescriptor();
                    continue;
                }
                else if (blockType == M11FfBlockReader.BlockType.Real48Block10)
                {
                    // End of item descriptor and label blocks
                    break;
                }

                // Block types not handled below are skipped; the two handled cases read their own
                // content.
                bool mustSkipBlock = true; // Whether to skip block on default

                switch (blockType)
                {
                        // Item description blocks
                    case M11FfBlockReader.BlockType.ItemBlock0:
                        mustSkipBlock = false;
                        var itemDescr = _blockReader.ReadBlock0ItemDescriptor();
                        _itemDescriptors.Add(itemDescr);
                        var itemTypeData = CreateItemTypeData(itemDescr);
                        // For a repeated record type the first definition is kept; continue moves
                        // on to the next block, although the descriptor has already been added to
                        // the descriptor list.
                        if (itemTypeDataDict.ContainsKey(itemDescr.RecType))
                        {
                            Console.Out.WriteLine("Warning: Duplicate item description neglected");
                            continue;
                        }

                        itemTypeDataDict.Add(itemDescr.RecType, itemTypeData);
                        break;

                    // Data channel description blocks
                    case M11FfBlockReader.BlockType.ChannelBlock1:

                        mustSkipBlock = false;

                        // Every channel, the time channel included, adds one entry to both
                        // per-channel lists, so entry channelCount - 1 belongs to this channel.
                        channelCount++;
                        _channelDataItemIndices.Add(new DataItemIndex());
                        _channelUnitConversion.Add(UnitConversionFactors.Default());

                        var chanDescr = _blockReader.ReadBlock1ChannelDescriptor(true);
                        var itemTypeData1 = itemTypeDataDict[chanDescr.RecType];
                        var quantity = itemTypeData1.Quantity;

                        // Time channel
                        if (chanDescr.RecType == 2)
                        {
                            // The time channel only records its position and time unit; it gets no
                            // data item and keeps the default list entries.
                            _timeChannelIndex = channelCount - 1;
                            _timeUnitSeconds = chanDescr.DivReal[0];
                            break;
                        }

                        // Predefined results add to catchment data item array.
                        int ncatchment = 0;
                        var catchmentId = chanDescr.ChannelStr;
                        string nodeId = null;

                        // Skip a leading block of real values, if present
                        int offset = 0;
                        // When the first extra block is a block of reals, the id strings start one
                        // position later; with 4 extra blocks led by Real48Block6, offset is 1,
                        // the catchment id comes from block 1 and the node id from block 2.
                        if (chanDescr.NrXRec > 1)
                        {
                            if (chanDescr.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block6 ||
                                chanDescr.ExtraBlocks[0].Key == M11FfBlockReader.BlockType.Real48Block10)
                                offset++;
                        }

                        // Extended channel strings if present
                        if (chanDescr.NrXRec >= 2 + offset)
                        {
                            // A block that is not a string leaves the channel string as catchment
                            // id.
                            catchmentId = chanDescr.ExtraBlocks[offset].Value as string ?? catchmentId;
                            nodeId = chanDescr.ExtraBlocks[1 + offset].Value as string;

                            // With at least six extra blocks past the offset, a text block reading
                            // "MIKEURBANBegin" is searched for; the catchment id is read one block
                            // after it and the node id three blocks after it, and the search stops
                            // at the first match or when fewer than three blocks follow it.
                            if (chanDescr.NrXRec >= 6 + offset)
                            {
                                for (var i = offset; i < chanDescr.NrXRec; i++)
                                {
                                    if (chanDescr.ExtraBlocks[i].Key != M11FfBlockReader.BlockType.TextBlock8)
                                        continue;
                                    var value = (string) chanDescr.ExtraBlocks[i].Value;
                                    if (!"MIKEURBANBegin".Equals(value, StringComparison.OrdinalIgnoreCase))
                                        continue;
                                    if (i + 3 >= chanDescr.NrXRec)
                                        break;
                                    catchmentId = chanDescr.ExtraBlocks[i + 1].Value as string ?? catchmentId;
                                    nodeId = chanDescr.ExtraBlocks[i + 3].Value as string ?? nodeId;
                                    break;
                                }
                            }
                        }

                        IRes1DCatchment catchment;
                        // An existing catchment is reused, so the connection below is recorded
                        // only for the first channel of each catchment.
                        if (_catchmentNameIndices.TryGetValue(catchmentId, out ncatchment))
                        {
                            catchment = _resultData.Catchments[ncatchment];
                        }
                        else
                        {
                            catchment = new Res1DCatchment()
                            {
                                Id = catchmentId,
                                Shape = ElementSetDefinition.CreateIdElementSet(catchmentId)
                            };
                            _resultData.Catchments.Add(catchment);
                            ncatchment = _resultData.Catchments.Count-1;
                            _catchmentNameIndices.Add(catchment.Id, ncatchment);
                            if (CatchmentCreated != null)
                                CatchmentCreated.Invoke(catchment, chanDescr);
                            if (!string.IsNullOrEmpty(nodeId))
                                CatchmentConnections.Add(new CrfCatchmentConnection(catchmentId, nodeId));
                        }

                        // Reference comparison against the shared runoff instance; channel names
                        // ending in FRC or SRC, in any case, become fast or slow runoff, and
                        // others stay plain discharge.
                        if (quantity == RunoffQuantity)
                        {
                            if (chanDescr.ChannelStr.EndsWith("FRC", StringComparison.OrdinalIgnoreCase))
                                quantity = RunoffQuantityFrc;
                            else if (chanDescr.ChannelStr.EndsWith("SRC", StringComparison.OrdinalIgnoreCase))
                                quantity = RunoffQuantitySrc;
                        }

                        // Each channel gets its own scalar data item; NumberWithinGroup holds the
                        // catchment's index in the result's catchment list.
                        var item = new DataItem(false)
                                       {
                                           ItemTypeGroup = ItemTypeGroup.CatchmentItem,
                                           NumberWithinGroup = ncatchment,
                                           Quantity = quantity
                                       };
                        catchment.DataItems.Add(item);

                        if (CatchmentDataItemCreated != null)
                            CatchmentDataItemCreated.Invoke(item, catchment, chanDescr);

                        _channelDataItemIndices[channelCount - 1].DataItem = item;
                        _channelDataItemIndices[channelCount - 1].Index = -1; // Needs a GetValue from Q-array
                        // Unit conversion comes from the item definition of this channel's record
                        // type.
                        _channelUnitConversion[channelCount - 1] = itemTypeData1.UnitConversionFactors;
                        break;
                }

                if (mustSkipBlock) SkipBlock();
            }
            // End time is start time plus the time unit in seconds times the simulated span; a
            // unit of 60 and a span of 120 put it 7200 seconds after start, and if either is not
            // positive the end equals the start.
            if (_timeUnitSeconds > 0 && _simTimeSpan > 0)
            {
                _resultData.EndTime = _resultData.StartTime.AddSeconds(_timeUnitSeconds*_simTimeSpan);
            }
            else
            { 
                _resultData.EndTime = _resultData.StartTime;
            }
            _resultData.GenerateDerivedProperties();

        }

        private void ReadTimeDescriptor()
        {
            _timeDescriptor = _blockReader.ReadBlock2TimeDescriptor();
            _resultData.StartTime = _timeDescriptor.StartTime;
            // The step count is stored as a real; adding 0.1 before truncating turns a stored
            // 99.9999 into 100.
            _numTimeSteps = (int) (_timeDescriptor.DivReal[0] + 0.1);
            _simTimeSpan = _timeDescriptor.DivReal[1];

            // Record type 1 is equidistant, so the step is the span over the number of intervals:
            // a span of 3600 with 5 steps gives 900. Type 2 keeps no fixed step, and any other
            // type is rejected.
            if (_timeDescriptor.RecType == 1) // Equidistant time
            {
                _timeStep = _simTimeSpan/(_numTimeSteps - 1);
            } else if (_timeDescriptor.RecType != 2) // Neither equidistant nor non-equidistant time
            {
                throw new System.IO.InvalidDataException("Unknown time step definition");
            }

            // Extra blocks of the time descriptor are read here, which also moves the block reader
            // past them.
            _timeDescriptor.ExtraBlocks = _blockReader.ReadExtraBlocks(_timeDescriptor.NrXRec);
        }

        protected override GeometryType ResultTypeToGeometry(int resNum, out IQuantity quantity)
        {
            var res = GeometryType.Undefined;
            var iqty = PredefinedQuantity.Undefined;
            quantity = null;

            // Extra quantities def not in M11.
            switch (resNum)
            {
                case 200:
                    res = GeometryType.None;
                    iqty = PredefinedQuantity.Discharge;
                    break;
                case 106:
                    res = GeometryType.None;
                    quantity = new Quantity(eumItem.eumIWaterLevel, "Storage Height");
                    break;
                case 302:
                    res = GeometryType.None;
                    quantity = new Quantity("Rainfall", "Rainfall", eumItem.eumIRainfallIntensity, eumUnit.eumUmillimeterPerHour);
                    break;
            }
            // A quantity built inside the switch is returned as it is.
            if (quantity != null) return res;
            if (quantity == null && iqty != PredefinedQuantity.Undefined)
            {
                // Discharge returns the shared RunoffQuantity instance so the runoff split in
                // ReadHeader can recognise it.
                quantity = iqty == PredefinedQuantity.Discharge ? RunoffQuantity : LANNOLOR.Mike1D.Generic.Quantity.Create(iqty);
                return res;
            }

            // Any other result number falls back to the base class mapping.
            return base.ResultTypeToGeometry(resNum, out quantity);
        }

    }
}
