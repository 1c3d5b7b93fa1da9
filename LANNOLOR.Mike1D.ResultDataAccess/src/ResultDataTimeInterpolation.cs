using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

// ReSharper disable once CheckNamespace
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Class used to create proxy objects from the data items in a data set.
    /// The proxies will then return interpolated values for given times and grid points.
    /// </summary>
    public class ResultDataTimeInterpolator : IDoubleNetworkProxy
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultData">A result data to interpolate</param>
        public ResultDataTimeInterpolator(IResultData resultData)
        {
            // The times list is held by reference, so later changes to it in the result data are
            // seen here.
            _times = resultData.TimesList;
        }
        
        /// <summary>
        /// The next value getter returned from <see cref="GetProxy(INetworkNode)"/>, <see cref="GetProxy(INetworkReach, int)"/>, <see cref="GetProxy(INetworkReach)"/>
        /// will return a value from the TimeInterval and TimeInterval + 1
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="fraction"></param>
        public void SetTimeInterval(int interval, double fraction)
        {
            // Resets the buffered time so the next GetInterval call by time computes anew instead
            // of returning this manual interval.
            _bufferDateTime = DateTime.MinValue;
            _bufferIndex = interval;
            _bufferFraction = fraction;
        }
        
        /// <summary>
        /// The next value getter returned from <see cref="GetProxy(INetworkNode)"/>, <see cref="GetProxy(INetworkReach, int)"/>, <see cref="GetProxy(INetworkReach)"/>
        /// will return a linearly interpolated value between the times before and after the DateTime time.
        /// </summary>
        /// <param name="time"></param>
        public void SetTime(DateTime time)
        {
            double fraction;
            // Only the buffered side effect is wanted; the results are dropped.
            GetInterval(time, out fraction);
        }

        // If the same time as the buffered we return it
        private DateTime _bufferDateTime = DateTime.MinValue;
        private int _bufferIndex;
        private double _bufferFraction;

        /// <summary>
        /// Index of the time interval used to retrieve values
        /// </summary>
        public int TimeInterval
        {
            get { return _bufferIndex; }
        }

        /// <summary>
        /// Time fraction within TimeInterval, between 0 and 1, used to retrieve values
        /// </summary>
        public double TimeFraction
        {
            get { return _bufferFraction; }
        }

        /// <summary>
        /// Get the corresponding index of the before step in the times of the data set.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="fraction">The fraction of the 2 steps that makes out the time</param>
        /// <returns></returns>
        public int GetInterval(DateTime time, out double fraction)
        {
            // Repeated calls with the same time reuse the last result without searching again.
            if (time == _bufferDateTime)
            {
                fraction = _bufferFraction;
                return _bufferIndex;
            }

            // The last index is passed as a start hint, which helps when times are requested in
            // increasing order.
            var result = MathUtil.GetInterval(time, _times, out fraction, _lastIndex);
            _lastIndex = result;
            _bufferIndex = result;
            _bufferFraction = fraction;
            _bufferDateTime = time;
            return result;
        }

        /// <summary>
        /// The times of the result data
        /// </summary>
        protected IReadOnlyList<DateTime> _times;
        /// <summary>
        /// -1 means no search has been done yet.
        /// </summary>
        private int _lastIndex = -1;
        /// <summary>
        /// Shared empty list returned by every proxy's Accepts, since these proxies are read only.
        /// </summary>
        private static readonly List<IQuantity> _empty = new List<IQuantity>(0);

        /// <summary>
        /// Get a proxy allowing to interpolate values at the data item times
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public IDoubleProxy GetProxy(INetworkNode node)
        {
            return new DataItemProxy((IRes1DNode)node, this);
        }

        /// <summary>
        /// Get a proxy allowing to interpolate values at the data item grid point times
        /// </summary>
        /// <param name="reach"></param>
        /// <param name="gridPointIndex"></param>
        /// <returns></returns>
        public IDoubleProxy GetProxy(INetworkReach reach, int gridPointIndex)
        {
            return new DataItemProxy((IRes1DReach)reach, gridPointIndex, this);
        }

        /// <summary>
        /// Get a proxy allowing to interpolate values at the data item grid point times
        /// </summary>
        /// <param name="reach"></param>
        /// <returns></returns>
        public IDoubleReachProxy GetProxy(INetworkReach reach)
        {
            return new DataItemReachProxy((IRes1DReach)reach, this);
        }

        /// <summary>
        /// Generic element set access is not offered; an empty proxy is returned.
        /// </summary>
        public IDoubleElementSetProxy GetProxyReachGeneric(INetworkReach reach)
        {
            return new EmptyDoubleElementSetProxy();
        }

        public IDoubleElementSetProxy GetProxy()
        {
            return new EmptyDoubleElementSetProxy();
        }
        
        /// <summary>
        /// Read only proxy for one node, or for one grid point of a reach when _gridPointIndex is
        /// not negative.
        /// </summary>
        private class DataItemProxy : IDoubleProxy, IQuantityProxy
        {
            private readonly ResultDataTimeInterpolator _interpolator;
            private readonly IRes1DDataSet _dataSet;
            private readonly int _gridPointIndex;
            private int[] _offerMap;
            private List<IQuantity> _offers;

            public DataItemProxy(IRes1DDataSet dataSet, ResultDataTimeInterpolator interpolator)
            {
                _dataSet = dataSet;
                _interpolator = interpolator;
                // -1 marks a node proxy, so every data item applies with element 0.
                _gridPointIndex = -1;
            }

            public DataItemProxy(IRes1DReach reach, int gridPointIndex, ResultDataTimeInterpolator interpolator)
            {
                _dataSet = reach;
                _gridPointIndex = gridPointIndex;
                _interpolator = interpolator;
            }

            public IList<IQuantity> Offers()
            {
                // Built once on first call. For a grid point, only data items whose IndexList
                // holds that grid point are offered.
                if (_offers == null)
                {
                    _offers = new List<IQuantity>();
                    if (_gridPointIndex < 0)
                    {
                        foreach (var dataItem in _dataSet.DataItems)
                        {
                            _offers.Add(dataItem.Quantity);
                        }
                    }
                    else
                    {
                        var olist = new List<int>();
                        for (int i = 0; i < _dataSet.DataItems.Count; i++)
                        {
                            var item = _dataSet.DataItems[i];
                            // BinarySearch needs IndexList sorted ascending; items with no
                            // IndexList are skipped for grid points.
                            if (item.IndexList != null && item.IndexList.BinarySearch(_gridPointIndex) >= 0)
                            {
                                olist.Add(i);
                                _offers.Add(item.Quantity);
                            }
                        }

                        // Maps an offer position back to its data item index; ValueGetter needs
                        // Offers called first for grid points.
                        _offerMap = olist.ToArray();
                    }
                }

                return _offers;
            }

            public IList<IQuantity> Accepts()
            {
                return _empty;
            }

            public Func<double> ValueGetter(int quantityIndex)
            {
                // Node case: quantityIndex indexes DataItems directly and element 0 is read.
                if (_gridPointIndex < 0)
                {
                    var interpolator = new DataItemElmtTimeInterpolator(_interpolator, _dataSet.DataItems[quantityIndex].TimeData, 0);
                    return interpolator.GetValue;
                }

                quantityIndex = _offerMap[quantityIndex];

                var item = _dataSet.DataItems[quantityIndex];
                // The element index is the grid point's position within the item's IndexList, not
                // the grid point index itself.
                int elmtIndex = item.IndexList.BinarySearch(_gridPointIndex);

                var interpolator2 = new DataItemElmtTimeInterpolator(_interpolator, item.TimeData, elmtIndex);
                return interpolator2.GetValue;
            }

            public Action<double> ValueSetter(int quantityIndex)
            {
                // Result data is only read through these proxies.
                throw new NotSupportedException();
            }
        }

        private class DataItemReachProxy : IDoubleReachProxy, IQuantityProxy
        {
            private readonly ResultDataTimeInterpolator _interpolator;
            private readonly IRes1DReach _reach;
            private List<IQuantity> _offers;

            public DataItemReachProxy(IRes1DReach reach, ResultDataTimeInterpolator interpolator)
            {
                _reach = reach;
                _interpolator = interpolator;
            }

            public IList<IQuantity> Offers()
            {
                if (_offers == null)
                {
                    _offers = new List<IQuantity>();
                    foreach (var dataItem in _reach.DataItems)
                    {
                        _offers.Add(dataItem.Quantity);
                    }
                }

                return _offers;
            }

            public IList<IQuantity> Accepts()
            {
                return _empty;
            }

            public IVectorGetter<double> ValueGetter(int quantityIndex, out int[] indexList)
            {
                var interpolator = new DataItemTimeInterpolator(_interpolator, _reach.DataItems[quantityIndex].TimeData);
                // The caller receives the item's grid point indices to map vector elements to grid
                // points.
                indexList = _reach.DataItems[quantityIndex].IndexList;

                return interpolator;
            }

            public IDoubleVectorGetSet ValueSetter(int quantityIndex, out int[] indexList)
            {
                throw new NotSupportedException();
            }
        }
    }
    
    /// <summary>
    /// Allowing to retrieve a value from an IDataItemValues, interpolating to the given time
    /// </summary>
    public class DataItemValueTimeInterpolator
    {
        private readonly ResultDataTimeInterpolator _interpolator;
        private readonly IReadOnlyList<double> _timeData;

        public DataItemValueTimeInterpolator(ResultDataTimeInterpolator interpolator, IReadOnlyList<double> timeData)
        {
            _interpolator = interpolator;
            _timeData = timeData;
        }

        /// <summary>
        /// Get the value interpolated to the given time
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public double GetValue(DateTime time)
        {
            double t;
            var index = _interpolator.GetInterval(time, out t);

            // Index 0 and indices past the last step have no pair of steps to blend, so 0 is
            // returned instead of a value.
            if (index == 0 || index >= _timeData.Count)
            {
                return 0.0;
            }

            // Linear blend of steps index-1 and index, e.g. t=0.25 between 10 and 20 gives 12.5.
            return (1 - t)*_timeData[index - 1] + t * _timeData[index];
        }

        /// <summary>
        /// Get the value from the current time set with the ResultDataTimeInterpolator
        /// </summary>
        /// <returns></returns>
        public double GetValue()
        {
            // Uses the interval set beforehand by SetTime or SetTimeInterval, with no search.
            int index = _interpolator.TimeInterval;
            double t = _interpolator.TimeFraction;
            if (index == 0 || index >= _timeData.Count)
            {
                return 0.0;
            }

            return (1 - t) * _timeData[index - 1] + t * _timeData[index];
        }
    }

    /// <summary>
    /// Allowing to retrieve a value from an IDataItemValues, interpolating to the given time
    /// </summary>
    public class DataItemElmtTimeInterpolator
    {
        private readonly ResultDataTimeInterpolator _interpolator;
        private readonly ITimeData _timeData;
        private readonly int _elmtIndex;

        public DataItemElmtTimeInterpolator(ResultDataTimeInterpolator interpolator, ITimeData timeData, int elmtIndex)
        {
            _interpolator = interpolator;
            _timeData = timeData;
            _elmtIndex = elmtIndex;
        }

        /// <summary>
        /// Get the value interpolated to the given time
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public double GetValue(DateTime time)
        {
            double t;
            var index = _interpolator.GetInterval(time, out t);

            // Outside the stored steps 0 is returned, which cannot be told apart from a real zero.
            if (index == 0 || index >= _timeData.NumberOfTimeSteps)
            {
                return 0.0;
            }

            return (1 - t) * _timeData.GetValue(index - 1, _elmtIndex) + t * _timeData.GetValue(index, _elmtIndex);
        }

        /// <summary>
        /// Get the value from the current time set with the ResultDataTimeInterpolator
        /// </summary>
        /// <returns></returns>
        public double GetValue()
        {
            var index = _interpolator.TimeInterval;
            double t = _interpolator.TimeFraction;
            

            if (index == 0 || index >= _timeData.NumberOfTimeSteps)
            {
                return 0.0;
            }

            return (1 - t) * _timeData.GetValue(index - 1, _elmtIndex) + t * _timeData.GetValue(index, _elmtIndex);
        }
    }

    /// <summary>
    /// Allowing to retrieve values from an IDataItemValues, interpolating to the given time
    /// </summary>
    public class DataItemTimeInterpolator : IVectorGetter<double>
    {
        private readonly ResultDataTimeInterpolator _interpolator;
        private readonly ITimeData _timeData;

        public DataItemTimeInterpolator(ResultDataTimeInterpolator interpolator, ITimeData timeData)
        {
            _interpolator = interpolator;
            _timeData = timeData;
        }

        /// <summary>
        /// Get the value interpolated to the given time
        /// </summary>
        /// <param name="time"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool GetValues(DateTime time, double[] values)
        {
            double t;
            var index = _interpolator.GetInterval(time, out t);

            // False means the time lies outside the stored steps and values was not written.
            if (index == 0 || index >= _timeData.NumberOfTimeSteps)
            {
                return false;
            }

            // values must hold at least NumberOfElements entries.
            for (int i = 0; i < _timeData.NumberOfElements; i++)
            {
                double value = (1 - t)*_timeData.GetValue(index - 1, i) + t*_timeData.GetValue(index, i);
                values[i] = value;
            }

            return true;
        }

        /// <summary>
        /// Get the value from the current time set with the ResultDataTimeInterpolator
        /// </summary>
        /// <returns></returns>
        public bool GetValues(double[] values)
        {
            var index = _interpolator.TimeInterval;
            double t = _interpolator.TimeFraction;
            if (index == 0 || index >= _timeData.NumberOfTimeSteps)
            {
                return false;
            }

            for (int i = 0; i < _timeData.NumberOfElements; i++)
            {
                double value = (1 - t) * _timeData.GetValue(index - 1, i) + t * _timeData.GetValue(index, i);
                values[i] = value;
            }

            return true;
        }

        /// <summary>
        /// The size of the vector/array of values
        /// </summary>
        public int ElementCount
        {
            get { return _timeData.NumberOfElements; }
        }

        /// <summary>
        /// Get the value from the current time set with the ResultDataTimeInterpolator and the element index/grid point
        /// </summary>
        /// <param name="elmtIndex"></param>
        /// <returns></returns>
        public double GetValue(int elmtIndex)
        {
            var index = _interpolator.TimeInterval;
            double t = _interpolator.TimeFraction;
            if (index == 0 || index >= _timeData.NumberOfTimeSteps)
            {
                return 0.0;
            }

            return (1 - t) * _timeData.GetValue(index - 1, elmtIndex) + t * _timeData.GetValue(index, elmtIndex);
        }
    }
}
