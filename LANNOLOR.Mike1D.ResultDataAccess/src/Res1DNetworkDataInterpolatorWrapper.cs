/*
 * Gives the value of one quantity at one moment of a result set, looked up either by reach name
 * and chainage or by node id. Both lookup dictionaries are built on first use from the result's
 * reaches and nodes. Reaches that share a name are grouped, and each reach with a data item for
 * the quantity gets its own interpolator. That interpolator finds the chainage among the grid
 * points listed in the item's IndexList and interpolates in space and time. All interpolators read
 * ExtrapolationDistance live from the wrapper. The lazy dictionaries and the interval hint kept
 * per reach are unsynchronized mutable state.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Not threadsafe
    /// </summary>
    public class Res1DNetworkDataInterpolatorWrapper : INetworkDataInterpolator<double>
    {
        private readonly IResultData _results;

        /// <summary>
        /// Selects ordinal case-insensitive or case-sensitive key comparison for both the
        /// reach-name and node-id dictionaries.
        /// </summary>
        private readonly bool _ignoreCase;
        private readonly IQuantity _quantity;
        /// <summary>
        /// Values are blended between time step _timeInterval-1 and step _timeInterval as
        /// (1-f)*v[step-1] + f*v[step], with f the fraction. For example, f=0.25, v0=10 and v1=20
        /// give 12.5.
        /// </summary>
        private readonly int _timeInterval;
        private readonly double _timeFraction;

        private Dictionary<string, Res1DNetworkReachIdValue> _reachIdDictionary;
        private Dictionary<string, IRes1DNode> _nodeIdDictionary;

        /// <summary>
        /// Chainage tolerance within which a point just outside a reach, or beside a single stored
        /// value, still gets a value. Single-reach interpolators read it on every call, so a change
        /// applies to later queries.
        /// </summary>
        private double _extrapolationDistance = 0.01;
        public double ExtrapolationDistance
        {
            get => _extrapolationDistance;
            set => _extrapolationDistance = value;
        }

        internal Res1DNetworkDataInterpolatorWrapper(IResultData results, IQuantity quantity, int timeInterval, double timeFraction, bool? ignoreCase = true)
        {
            _results = results;
            // A null ignoreCase falls back to the result set's own IgnoreCase setting; omitting
            // the argument gives true.
            _ignoreCase = ignoreCase ?? results.IgnoreCase ;
            _quantity = quantity;
            _timeInterval = timeInterval;
            _timeFraction = timeFraction;
        }
        #region Implementation of IDataInterpolator<double>
        public bool GetValue(ILocation location, out double val)
        {
            // The dictionary is built once and never rebuilt, so reaches added to the results
            // afterwards are not seen.
            if (_reachIdDictionary == null)
                _reachIdDictionary = BuildReachIdDictionary();

            // location.ID is matched against reach names, not reach ids. An unknown name gives 0
            // and false.
            if (_reachIdDictionary.TryGetValue(location.ID, out var reachValue))
            {
                return reachValue.GetValue(location.Chainage, out val);
            }
            val = 0;
            return false;
        }

        /// <summary>
        /// Groups reaches by name under the chosen comparer. A reach with no data item for the
        /// quantity still registers its name, so the entry for that name can be empty, and its
        /// GetValue then returns false. Entries keep the order of _results.Reaches, which decides
        /// search order later.
        /// </summary>
        private Dictionary<string, Res1DNetworkReachIdValue> BuildReachIdDictionary()
        {
            var stringComparer = _ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

            var result = new Dictionary<string, Res1DNetworkReachIdValue>(stringComparer);
            foreach (IRes1DReach reach in _results.Reaches)
            {
                if (!result.TryGetValue(reach.Name, out var reachValue))
                {
                    reachValue = new Res1DNetworkReachIdValue();
                    result.Add(reach.Name, reachValue);
                }

                IDataItem dataItem=reach.GetDataItem(_quantity);
                if (dataItem != null)
                {
                    var reachSingleValue = new Res1DNetworkSingleReachValue(dataItem, 
                        reach, _timeInterval, _timeFraction, this);
                    reachValue._reachValues.Add(reachSingleValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Node lookup: builds the id dictionary once, then blends element 0 of the node's data
        /// item between the two time steps. A node without the quantity, or an unknown id, gives 0
        /// and false.
        /// </summary>
        public bool GetValue(string nodeId, out double val)
        {
            if (_nodeIdDictionary == null)
            {
                var stringComparer = _ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

                _nodeIdDictionary = new Dictionary<string, IRes1DNode>(stringComparer);
                foreach (var node in _results.Nodes)
                    _nodeIdDictionary.Add(node.Id, node);
            }

            if (_nodeIdDictionary.TryGetValue(nodeId, out var nodeValue))
            {
                var dataItem = nodeValue.GetDataItem(_quantity);
                if (dataItem == null)
                {
                    val = 0;
                    return false;
                }
                // The placeholder is only kept when its weight is zero. With fraction 0 the step
                // _timeInterval is not read, and with fraction 1 the step _timeInterval-1 is not
                // read, so no step past either end is touched.
                double valTendToFirstVar = -1E-30;
                double valTendToSecondVal = -1E-30;
                if (_timeFraction < 1)
                    valTendToFirstVar = dataItem.GetValue(_timeInterval - 1, 0);
                if (_timeFraction > 0)
                    valTendToSecondVal = dataItem.GetValue(_timeInterval, 0);
                val = (1 - _timeFraction) * valTendToFirstVar + _timeFraction * valTendToSecondVal;
                return true;
            }

            val = 0;
            return false;
        }

        /// <summary>
        /// This data has no value that is not tied to a node or reach, so both global lookups throw
        /// NotSupportedException.
        /// </summary>
        public bool GetGlobalValue(out double val)
        {
            throw new NotSupportedException("Res1D Network value does not have a global value");
        }

        public bool GetGlobalValue(string id, out double val)
        {
            throw new NotSupportedException("Res1D Network value does not have a global value");
        }
        #endregion

        #region Implementation of INetworkReachDataWrapper
        /// <summary>
        /// Returns the grouped interpolator for a reach name, or null if the name is unknown. It
        /// shares the lazily built dictionary with GetValue.
        /// </summary>
        public IReachDataInterpolator<double> GetReachData(string reachId)
        {
            if (_reachIdDictionary == null)
                _reachIdDictionary = BuildReachIdDictionary();

            if (_reachIdDictionary.TryGetValue(reachId, out var reachValue))
            {
                return reachValue;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Interpolator for all reaches sharing one name. It asks its per-reach interpolators in turn,
    /// filled in by BuildReachIdDictionary through _reachValues.
    /// </summary>
    internal class Res1DNetworkReachIdValue : IReachDataInterpolator<double>
    {
        #region Implementation of IReachDataWrapper<double>
        /// <summary>
        /// Two passes. The first gives the value from the first reach whose span contains the
        /// chainage exactly, with tolerance 0. The second accepts any reach that returns a value,
        /// which covers a chainage within ExtrapolationDistance outside a span. With
        /// directionPositive the search runs from the last added reach back, so for three reaches
        /// the order is 2, 1, 0; otherwise it runs 0, 1, 2.
        /// </summary>
        public bool GetValue(double chainage, out double val, bool directionPositive)
        {
            for (int i = 0; i < _reachValues.Count; i++)
            {
                var searchIndex = directionPositive ? _reachValues.Count - 1 - i : i;

                var parDataItemSet = _reachValues[searchIndex];

                if (parDataItemSet.Span.ContainsChainage(chainage, 0))
                {
                    return parDataItemSet.GetValue(chainage, out val);
                }
            }
            for (int i = 0; i < _reachValues.Count; i++)
            {
                var searchIndex = directionPositive ? _reachValues.Count - 1 - i : i;
                
                if (_reachValues[searchIndex].GetValue(chainage, out val))
                {
                    return true;
                }
            }

            val = 0;
            return false;
        }

        /// <summary>
        /// Defaults to searching from the last added reach backwards.
        /// </summary>
        public bool GetValue(double chainage, out double val)
        {
            return GetValue(chainage, out val, true);
        }
        #endregion

        #region Implementation of IReachDataWrapper
        internal List<Res1DNetworkSingleReachValue> _reachValues = new List<Res1DNetworkSingleReachValue>();

        #endregion
    }

    /// <summary>
    /// Interpolator for one reach's data item at one moment. It first locates the chainage among
    /// the indexed grid points, then interpolates linearly in space and then in time. Outside the
    /// indexed points it holds the end value, within the extrapolation tolerance.
    /// </summary>
    internal class Res1DNetworkSingleReachValue : IReachDataInterpolator<double>
    {
        // The dataItem time fraction
        // timeInterval-1          timeInterval
        //                 ^  ^
        //                 |              |
        //                 | <---        |    DataItem time fraction (the same for all dataItems in the same time interval)
        //                 |              |
        //                 +--+           |
        //                 |              |
        //        _timeFraction           |    Time fraction of the current time
        //                 +--+           |
        //                 |              1

        private readonly IDataItem _dataItem;
        private readonly int _timeInterval;
        private readonly double _timeFraction;
        private readonly Res1DNetworkDataInterpolatorWrapper _res1DNetworkDataInterpolatorWrapper;
        /// <summary>
        /// Runs from the chainage of the reach's first grid point to that of its last, under the
        /// reach id. It can be wider than the range of indexed points.
        /// </summary>
        public LocationSpan Span;
        private readonly IndexListSearcher _searcher;
        private double ExtrapolationDistance => _res1DNetworkDataInterpolatorWrapper.ExtrapolationDistance;

        /// <summary>
        /// Interval found on the previous call, passed to MathUtil.GetInterval as a starting hint.
        /// It starts at -1, as the time lookups pass.
        /// </summary>
        private int _lastInterval = -1;

        internal Res1DNetworkSingleReachValue(IDataItem dataItem, IRes1DReach reach, 
            int timeInterval, double timeFraction,
            Res1DNetworkDataInterpolatorWrapper res1DNetworkDataInterpolatorWrapper)
        {
            // Data items that describe their elements without an IndexList are rejected here with
            // NotImplementedException.
            if (dataItem.IndexList == null)
                throw new NotImplementedException("Getting values based on ElementSets");
            _dataItem = dataItem;
            _timeInterval = timeInterval;
            _timeFraction = timeFraction;
            _res1DNetworkDataInterpolatorWrapper = res1DNetworkDataInterpolatorWrapper;

            // Needs at least one grid point, since the first and last are indexed directly.
            double minChainage = reach.GridPoints[0].Chainage;
            double maxChainage = reach.GridPoints[reach.GridPoints.Count - 1].Chainage;
            Span = new LocationSpan(reach.Id, minChainage, maxChainage);

            _searcher = new IndexListSearcher(_dataItem, reach);
        }

        #region Implementation of INetworkReachDataSetWrapper<double>
        public bool GetValue(double chainage, out double val)
        {
            return GetValue(chainage, out val, true);
        }
        public bool GetValue(double chainage, out double val, bool directionPositive)
        {
            double valueTendToFirstSnapshot = -1E-30;
            double valueTendToSecondSnapshot = -1E-30;

            //Use that data are sorted
            //Optimal if data are structured
            if (_searcher.Count == 1)
            {
                if (Math.Abs(_searcher[0] - chainage) < ExtrapolationDistance)
                {
                    if (_timeFraction < 1)
                        valueTendToFirstSnapshot = _dataItem.GetValue(_timeInterval - 1, 0);
                    if (_timeFraction > 0)
                        valueTendToSecondSnapshot = _dataItem.GetValue(_timeInterval, 0);
                    val = (1 - _timeFraction) * valueTendToFirstSnapshot +
                          _timeFraction * valueTendToSecondSnapshot;
                    return true;
                }
                val = 0;
                return false;
            }



            // The branches below treat index 0 as before the first indexed chainage and
            // IndexList.Length as after the last. Any other index lies between entries index-1 and
            // index, with fraction as the weight on entry index.
            var index = MathUtil.GetInterval(chainage, _searcher, out double fraction, _lastInterval);
            _lastInterval = index;

            if (index == 0)
            {
                // Before the first indexed point, element 0 is held constant, as long as the
                // chainage is no more than ExtrapolationDistance below the reach's first grid
                // point chainage.
                if (chainage >= Span.StartChainage - ExtrapolationDistance)
                {
                    if (_timeFraction < 1)
                        valueTendToFirstSnapshot = _dataItem.GetValue(_timeInterval - 1, 0);
                    if (_timeFraction > 0)
                        valueTendToSecondSnapshot = _dataItem.GetValue(_timeInterval, 0);
                    val = (1 - _timeFraction) * valueTendToFirstSnapshot +
                          _timeFraction * valueTendToSecondSnapshot;
                    return true;
                }
                val = 0;
                return false;
            }
            if (index == _dataItem.IndexList.Length)
            {
                // Past the last indexed point, the last element is held constant if the chainage
                // is within ExtrapolationDistance above the reach's last grid point chainage.
                if (chainage <= Span.EndChainage + ExtrapolationDistance)
                {
                    int gridPointIndex = _dataItem.NumberOfElements - 1;
                    if (_timeFraction < 1)
                        valueTendToFirstSnapshot = _dataItem.GetValue(_timeInterval - 1, gridPointIndex);
                    if (_timeFraction > 0)
                        valueTendToSecondSnapshot = _dataItem.GetValue(_timeInterval, gridPointIndex);
                    val = (1 - _timeFraction) * valueTendToFirstSnapshot +
                          _timeFraction * valueTendToSecondSnapshot;
                    return true;
                }
                val = 0;
                return false;
            }

            // Use spatial interpolation
            if (_timeFraction < 1)
            {
                var snapShot0Value1 = _dataItem.GetValue(_timeInterval - 1, index - 1);
                var snapShot0Value2 = _dataItem.GetValue(_timeInterval - 1, index);
                valueTendToFirstSnapshot = (1 - fraction) * snapShot0Value1 + fraction * snapShot0Value2;
            }
            if (_timeFraction > 0)
            {
                var snapShot1Value1 = _dataItem.GetValue(_timeInterval, index - 1);
                var snapShot1Value2 = _dataItem.GetValue(_timeInterval, index);
                valueTendToSecondSnapshot = (1 - fraction) * snapShot1Value1 + fraction * snapShot1Value2;
            }
            val = (1 - _timeFraction) * valueTendToFirstSnapshot + _timeFraction * valueTendToSecondSnapshot;
            return true;
        }
        #endregion

        #region Implementation of INetworkReachDataWrapper

        /// <summary>
        /// Lets MathUtil search the data item's points by chainage. Search position i maps to the
        /// grid point that IndexList[i] refers to, so only points carrying values take part, and
        /// IndexList must be ordered by chainage.
        /// </summary>
        class IndexListSearcher : MathUtil.IDataForSearching
        {
            readonly IDataItem _dataItem;
            readonly IRes1DReach _reach;
            public IndexListSearcher(IDataItem dataItem, IRes1DReach reach)
            {
                _dataItem = dataItem;
                _reach = reach;
            }
            public int Count => _dataItem.IndexList.Length;
            public double this[int index] => _reach.GridPoints[_dataItem.IndexList[index]].Chainage;
        }

        #endregion
    }
}
