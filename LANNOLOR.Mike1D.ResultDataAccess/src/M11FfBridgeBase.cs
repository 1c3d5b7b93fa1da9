using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Base of the readers of flat block result files (<see cref="CrfBridge"/>, <see cref="PrfBridge"/>).
    /// <para>
    /// The file is a sequence of 122 byte blocks read by <see cref="M11FfBlockReader"/>: a time
    /// descriptor, item descriptors (one per result number), and one channel descriptor per stored
    /// series, which the derived class turns into the network and its data items in
    /// <see cref="ReadHeader"/>. The first <see cref="M11FfBlockReader.BlockType.Real48Block10"/>
    /// block starts the data: for each time step the value of every channel in channel order,
    /// 20 values a block, each time step starting a new block.
    /// </para>
    /// </summary>
    public abstract class M11FfBridgeBase : IResultReadBridge
    {
        /// <summary>
        /// Where the values of one channel go: a data item, and the element in it, or -1 for the
        /// single value of a scalar item.
        /// </summary>
        protected class DataItemIndex
        {
            public IDataItem DataItem;
            public int Index = -1;
        }

        protected ResultData _resultData;
        protected readonly M11FfBlockReader _blockReader = new M11FfBlockReader();
        protected IConnection _connection;

        /// <summary>One entry per channel, in file order, including the time channel</summary>
        protected List<DataItemIndex> _channelDataItemIndices;
        /// <summary>One entry per channel, in file order</summary>
        protected List<UnitConversionFactors> _channelUnitConversion;

        /// <summary>Index of the time channel, or -1 when there is none</summary>
        protected int _timeChannelIndex = -1;
        /// <summary>Seconds of one time unit of the time channel and of the time descriptor</summary>
        protected double _timeUnitSeconds = 1;
        protected M11FfBlockReader.TimeDescriptor _timeDescriptor;
        protected int _numTimeSteps;
        /// <summary>Simulated time span, in time units</summary>
        protected double _simTimeSpan;
        /// <summary>Time step of equidistant files, in time units</summary>
        protected double _timeStep;

        protected double _unitFactorZ;
        protected double _unitFactorXy;
        protected double _unitFactorChainage;
        protected double _unitFactorLength;
        protected double _unitFactorDischarge;
        protected eumUnit _userUnitDischarge;

        /// <inheritdoc />
        public IConnection Connection
        {
            set { _connection = value; }
        }

        /// <inheritdoc />
        public IFilter Filter
        {
            set { }
        }

        /// <inheritdoc />
        public int NumberOfTimeSteps => _numTimeSteps;

        /// <inheritdoc />
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Opens the file of the connection
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            _blockReader.Connect(_connection.FilePath.FullFilePath);
        }

        /// <summary>
        /// Reads header and data
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);
            ReadData(diagnostics);
        }

        /// <summary>
        /// Reads the descriptor blocks and builds the network and its data items, leaving the
        /// reader at the first data block.
        /// </summary>
        public abstract void ReadHeader(IDiagnostics diagnostics);

        /// <summary>
        /// Reads the values of every time step. Times come from the time channel when there is
        /// one, otherwise from the equidistant time step of the time descriptor.
        /// </summary>
        public virtual void ReadData(IDiagnostics diagnostics)
        {
            int numberOfChannels = _channelDataItemIndices.Count;
            var values = new double[numberOfChannels];
            var block = new double[20];
            int t = 0;
            while (_blockReader.GetNextBlockType() == M11FfBlockReader.BlockType.Real48Block10)
            {
                for (int c = 0; c < numberOfChannels; c += block.Length)
                {
                    _blockReader.ReadBlock10Real48(block);
                    Array.Copy(block, 0, values, c, System.Math.Min(block.Length, numberOfChannels - c));
                }

                double timeInUnits = _timeChannelIndex >= 0 ? values[_timeChannelIndex] : t * _timeStep;
                DateTime time = _resultData.StartTime.AddSeconds(timeInUnits * _timeUnitSeconds);
                if (t < _resultData.TimesList.Count)
                    _resultData.TimesList[t] = time;
                else
                    _resultData.TimesList.Add(time);

                for (int c = 0; c < numberOfChannels; c++)
                {
                    var dataItemIndex = _channelDataItemIndices[c];
                    var dataItem = dataItemIndex.DataItem;
                    if (dataItem == null || dataItem.TimeData == null)
                        continue;
                    if (dataItem.TimeData.NumberOfTimeSteps <= t)
                        dataItem.TimeData.Expand(t, 1);
                    float value = (float)_channelUnitConversion[c].Convert(values[c]);
                    dataItem.TimeData.SetValue(t, dataItemIndex.Index < 0 ? 0 : dataItemIndex.Index, value);
                }

                TimeStepReadEvent?.Invoke(t);
                _resultData.TriggerTimeStepEvent(t);
                t++;
            }
            _numTimeSteps = t;
        }

        /// <summary>
        /// Closes the file
        /// </summary>
        public void Finish()
        {
            _blockReader.Finish();
        }

        /// <summary>
        /// Values in the file are in SI units, so all geometry factors are 1 and there is no user
        /// unit for discharge.
        /// </summary>
        protected void InitializeUnitConversion()
        {
            _unitFactorZ = 1;
            _unitFactorXy = 1;
            _unitFactorChainage = 1;
            _unitFactorLength = 1;
            _unitFactorDischarge = 1;
            _userUnitDischarge = eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Skips the current block
        /// </summary>
        protected void SkipBlock()
        {
            _blockReader.SkipBlock();
        }

        /// <summary>
        /// The quantity and network element of an item descriptor, from its result number. An
        /// unknown result number gives a global item with the descriptor's text as quantity.
        /// </summary>
        protected ItemTypeData CreateItemTypeData(M11FfBlockReader.ItemDescriptor itemDescriptor)
        {
            IQuantity quantity;
            var geometryType = ResultTypeToGeometry(itemDescriptor.RecType, out quantity);
            if (geometryType == GeometryType.Undefined || quantity == null && geometryType != GeometryType.Time)
            {
                var text = string.IsNullOrEmpty(itemDescriptor.TypeText) ? "Result" + itemDescriptor.RecType : itemDescriptor.TypeText;
                quantity = new Quantity(eumQuantity.UnDefined, text) { Description = text };
                geometryType = GeometryType.None;
            }
            return new ItemTypeData { Quantity = quantity, GeometryType = geometryType };
        }

        /// <summary>
        /// Result numbers of the channels: 2 time; 100 water level and 200 discharge at a grid
        /// point; 101 water level at a node; 400 to 405 discharge of a pump, valve, curb, weir,
        /// all weirs and orifice. Any other number is undefined.
        /// </summary>
        protected virtual GeometryType ResultTypeToGeometry(int resNum, out IQuantity quantity)
        {
            quantity = null;
            switch (resNum)
            {
                case 2:
                    return GeometryType.Time;
                case 100:
                    quantity = LANNOLOR.Mike1D.Generic.Quantity.Create(PredefinedQuantity.WaterLevel);
                    return GeometryType.Pipe;
                case 200:
                    quantity = LANNOLOR.Mike1D.Generic.Quantity.Create(PredefinedQuantity.Discharge);
                    return GeometryType.Pipe;
                case 101:
                    quantity = LANNOLOR.Mike1D.Generic.Quantity.Create(PredefinedQuantity.WaterLevel);
                    return GeometryType.Node;
                case 400:
                case 401:
                case 402:
                case 403:
                case 404:
                case 405:
                    quantity = LANNOLOR.Mike1D.Generic.Quantity.Create(PredefinedQuantity.Discharge);
                    return GeometryType.Pump + (resNum - 400);
            }
            return GeometryType.Undefined;
        }

        /// <summary>
        /// A channel of no network element becomes a data item of the global data
        /// </summary>
        protected void HandleGlobalUnknownChannel(M11FfBlockReader.ChannelDescriptor channelDescriptor, IQuantity quantity, int channelCount, UnitConversionFactors unitConversionFactors)
        {
            var dataItem = new DataItem(false)
            {
                ItemTypeGroup = ItemTypeGroup.GlobalItem,
                NumberWithinGroup = _resultData.GlobalData.DataItems.Count,
                Quantity = new Quantity(quantity, quantity.Id + ":" + channelDescriptor.ChannelStr),
            };
            _resultData.GlobalData.DataItems.Add(dataItem);
            _channelDataItemIndices[channelCount - 1].DataItem = dataItem;
            _channelDataItemIndices[channelCount - 1].Index = -1;
            _channelUnitConversion[channelCount - 1] = unitConversionFactors;
        }
    }
}
