/*
 * Holds one quantity's values along one reach. A reach is either global, with a single reach-wide
 * value and a null sorted list, or it keeps point and span values ordered by chainage and
 * direction. Add uses the ContainsValue overloads to refuse entries that would collide with
 * existing ones. GetValue finds a chainage by binary search, then falls back to linear
 * interpolation between neighbours or to the nearest value within the owner's extrapolation
 * distance. Two private array properties carry the list through DataContract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class NetworkReachDataSet<T> : IReachDataInterpolator<T>, INetworkReachData<T>
    {
        /// <summary>
        /// Back reference to the owner. It is not a data member, and both ExtrapolationDistance and
        /// GetValue's interpolation check read it, so it has to be assigned before lookups.
        /// </summary>
        internal NetworkData<T> _networkData;
        [DataMember(Name = "ReachId")]
        private readonly string _reachId;
        [DataMember(Name = "Interpolator")]
        private readonly IInterpolatable<T> _interpolator;
        /// <summary>
        /// If the reach has a single value that is independent of chainage, this is the value.
        /// </summary>
        [DataMember(Name = "ReachGlobalValue")]
        private T _reachGlobalValue;

        /// <summary>
        /// This is the collection of values at different chainages on this reach.
        /// </summary>
        private SortedList<SortKey, ReachLocationValue<T>> _chainageSortedValues;

        /// <summary>
        /// A global reach never gets a sorted list, and that null list is what IsGlobal tests; only
        /// deserialization can replace it later.
        /// </summary>
        internal NetworkReachDataSet(string reachId, bool reachGlobal, IInterpolatable<T> interpolator, NetworkData<T> networkData)
        {
            _networkData = networkData;
            _reachId = reachId;
            _interpolator = interpolator;

            if (!reachGlobal)
                _chainageSortedValues = new SortedList<SortKey, ReachLocationValue<T>>();
        }

        private bool ChainageCloseTo(double chainage, int index)
        {
            return ChainageCloseTo(chainage, index, ExtrapolationDistance);
        }

        /// <summary>
        /// For a span the test is delegated to LocationSpan.ContainsChainage with the tolerance;
        /// for a point it is the distance to the start chainage. Example: a point at 100 with
        /// epsilon 5 matches 96 and 105 but not 94.
        /// </summary>
        private bool ChainageCloseTo(double chainage, int index, double epsilon)
        {
            var reachLocationValue = _chainageSortedValues.Values[index];
            var keyChainage = reachLocationValue.StartChainage;

            if (reachLocationValue.IsSpan)
            {
                return LocationSpan.ContainsChainage(chainage, keyChainage, reachLocationValue.EndChainage, epsilon);
            }
            
            if (System.Math.Abs(keyChainage - chainage) <= epsilon)
                return true;
            
            return false;
        }

        /// <summary>
        /// Reach Id
        /// </summary>
        public string ReachId 
        {
            get { return _reachId; }
        }

        /// <summary>
        /// Chainages (including spans) of valuesa and their values themselves
        /// </summary>
        public IList<ReachLocationValue<T>> ChainageSortedValues
        {
            // Reads the sorted list directly, so it must not be called on a global reach, whose
            // list is null.
            get
            {
                return _chainageSortedValues.Values;
            }
        }

        /// <summary>
        /// Point chainages (including spans) of valuesa and their values themselves
        /// </summary>
        public IEnumerable<IReachLocationValue<T>> Values
        {
            get
            {
                return _chainageSortedValues.Values;
            }
        }

        /// <summary>
        /// Returns true if the quantity is global for the whole reach (and does not depend on chainage)
        /// </summary>
        public bool IsGlobal()
        {
            return _chainageSortedValues == null;
        }

        /// <summary>
        /// Sets or gets the global value for the reach.
        /// </summary>
        public T GlobalValue
        {
            get
            {
                return  _reachGlobalValue;
            }
            set
            {
                _reachGlobalValue = value;
            }
        }
        
        internal double ExtrapolationDistance 
        {
            // Read from the owning network data on each call, so a change there takes effect on
            // the next lookup.
            get { return _networkData.ExtrapolationDistance; }
        }

        /// <summary>
        /// Adds a value of the quantity for a span of chainages. An exception is thrown if IsGlobal() returns true.
        /// Returns false if a value already exists within the span, otherwise true.
        /// </summary>
        public bool Add(double startChainage, double endChainage, T value)
        {
            // Spans are always keyed with a positive direction. A span and a positive point at the
            // same start chainage therefore share a key. ContainsValue catches that as an exact
            // match before SortedList.Add, which would throw on a duplicate key.
            if (IsGlobal())
                throw new System.Exception("Can not add value: Reach already has a global value");

            if (ContainsValue(startChainage, endChainage))
                return false;

            _chainageSortedValues.Add(new SortKey(startChainage, true), new ReachLocationValue<T>(startChainage, endChainage, value));
            return true;
        }

        public bool Add(double chainage, T value)
        {
            return Add(chainage, value, true);
        }

        public bool Add(double chainage, T value, bool directionPositive)
        {
            if (IsGlobal())
                throw new System.Exception("Can not add value: Reach already has a global value");

            // The direction chooses both the key and which side of a span end counts as occupied.
            if (ContainsValue(chainage, directionPositive? Direction.PositiveOrNone : Direction.NegativeOrNone))
                return false;

            _chainageSortedValues.Add(new SortKey(chainage, directionPositive), new ReachLocationValue<T>(chainage, value, directionPositive));
            return true;
        }
        
        public bool ContainsValue(double chainage, Direction direction)
        {
            // A global reach reports every location as occupied; Add throws for such a reach
            // before calling this.
            if (IsGlobal())
                return true;
            if (_chainageSortedValues.Count == 0)
                return false;

            var index = _chainageSortedValues.Keys.BinarySearch(new SortKey(chainage, direction.HasFlag(Direction.Positive)));
            
            if (index >= 0)
                return true;

            // Only the exact key and the left neighbour are checked, since the left neighbour is
            // the only entry that could reach over this chainage.
            var position = ~index;
            
            if (position > 0)
            {
                var iLow = position - 1;
                var leftVal = _chainageSortedValues.Values[iLow];
                
                var leftLocation = leftVal.StartChainage;
                if (leftVal.IsSpan)
                {
                    // A span on the left covers the chainage up to its end; exactly at the end it
                    // counts only when the direction carries the Negative flag. Example: with a
                    // span 10 to 20, chainage 15 is contained, and 20 is contained only for a
                    // negative direction.
                    if (chainage <= leftVal.EndChainage)
                        if (chainage == leftVal.EndChainage)
                            return direction.HasFlag(Direction.Negative);
                        else
                            return true;
                }
                else if (chainage <= leftLocation && direction.HasFlag(Direction.Negative))
                    return true;
            }

            return false;
        }

        public bool ContainsValue(double startChainage, double endChainage)
        {
            if (IsGlobal())
                return true;
            if (_chainageSortedValues.Count == 0)
                return false;

            // Searches with a positive key at the start chainage, then compares against the
            // nearest entry on each side only: spans by LocationSpan.OverLaps, points by position
            // and direction.
            var index = _chainageSortedValues.Keys.BinarySearch(new SortKey(startChainage, true));
            
            if (index >= 0)
                return true;

            var position = ~index;
            
            if (position > 0)
            {
                var iLow = position - 1;
                var leftVal = _chainageSortedValues.Values[iLow];
                
                var leftLocation = leftVal.StartChainage;
                if (leftVal.IsSpan)
                {
                    if (LocationSpan.OverLaps(startChainage, endChainage, leftLocation, leftVal.EndChainage)) return true;
                }
                else
                {
                    // At equal chainage a negative point sorts left of the positive search key and
                    // fails both tests, so it may share the span's start chainage.
                    if (startChainage < leftLocation) return true;
                    if (startChainage <= leftLocation && leftVal.DirectionPositive) return true;
                }
            }

            if (position < _chainageSortedValues.Count)
            {
                var rightVal = _chainageSortedValues.Values[position];
                
                var rightLocation = rightVal.StartChainage;
                if (rightVal.IsSpan)
                {
                    if (LocationSpan.OverLaps(startChainage, endChainage, rightLocation, rightVal.EndChainage)) return true;
                }
                else
                {
                    // A point on the right blocks the span if it lies before the end, or at the
                    // end facing negative. Example: a span 10 to 20 is refused next to a negative
                    // point at 20 but accepted next to a positive one.
                    if (rightLocation < endChainage) return true;
                    if (rightLocation <= endChainage && !rightVal.DirectionPositive) return true;
                }
            }

            return false;
        }

        public bool GetValue(double chainage, out T val)
        {
            return GetValue(chainage, out val, true);
        }
        public bool GetValue(double chainage, out T val, bool directionPositive)
        {
            if (IsGlobal())
            {
                val = GlobalValue;
                return true;
            }

            var sortedList = _chainageSortedValues;
            if (sortedList.Count == 0)
            {
                val = default(T);
                return false;
            }
            
            // With a single entry there is nothing to interpolate against, so only the tolerance
            // test is used.
            if (sortedList.Count == 1)
            {
                if (ChainageCloseTo(chainage, 0))
                {
                    val = sortedList.Values[0].Value;
                    return true;
                }

                val = default(T);
                return false;
            }

            var chainageList = sortedList.Keys;
            var iHigh = sortedList.Count - 1;

            // The key carries the requested direction, so at a chainage holding both a negative
            // and a positive value the matching one is returned.
            var index = chainageList.BinarySearch(new SortKey(chainage, directionPositive));
            
            if (index >= 0)
            {
                val = sortedList.Values[index].Value;
                return true;
            }

            var position = ~index;

            // Before the first entry, the first value is extended backwards by up to
            // ExtrapolationDistance. Example: first value at 100 with a distance of 5: chainage 96
            // returns it, and chainage 94 fails.
            if (position == 0)
            {
                //before first
                var firstVal = sortedList.Values[0];
                if (chainage >= firstVal.StartChainage - ExtrapolationDistance)
                {
                    val = firstVal.Value;
                    return true;
                }
                
                val = default(T);
                return false;
            }
            // after last
            if (position == iHigh + 1)
            {
                // Past the last entry, a span still matches inside it or within the tolerance, and
                // a point matches within the tolerance.
                if (ChainageCloseTo(chainage, iHigh))
                {
                    val = sortedList.Values[iHigh].Value;
                    return true;
                }
                
                val = default(T);
                return false;
            }

            var leftVal  = sortedList.Values[position - 1];
            var rightVal = sortedList.Values[position];
            
            var leftChainage  = leftVal.StartChainage;
            var rightChainage = rightVal.StartChainage;

            // Equal chainages can appear here when the stored entry has the opposite direction to
            // the key searched for.
            if (leftChainage == chainage)
            {
                val = leftVal.Value;
                return true;
            }

            // A span to the left that still covers the chainage gives its value unchanged.
            if (leftVal.IsSpan && chainage <= leftVal.EndChainage)
            {
                val = leftVal.Value;
                return true;
            }
            
            if (rightChainage == chainage)
            {
                val = rightVal.Value;
                return true;
            }
            
            // Interpolation is linear in chainage. It runs from the left entry's start, or from
            // its end when it is a span, to the right entry's start. Example: points at 100 and
            // 200 with chainage 125 give factor 0.25. A span 100 to 150 with the next value at 250
            // and chainage 175 also gives 0.25.
            if (_networkData.CanInterpolate)
            {
                if (!leftVal.IsSpan)
                {
                    var factor = (chainage - leftChainage) / (rightChainage - leftChainage);
                    // The interpolator may refuse a pair; in that case the nearest-value fallback
                    // below is tried.
                    if (_interpolator.CanInterpolate(factor, leftVal.Value, rightVal.Value))
                    {
                        val = _interpolator.Interpolate(factor, leftVal.Value, rightVal.Value);
                        return true;
                    }
                }
                else
                {
                    var leftChainageEnd = leftVal.EndChainage;
                    var rightChainageBeg = rightVal.StartChainage;
                    var factor = (chainage - leftChainageEnd) / (rightChainageBeg - leftChainageEnd);
                    if (_interpolator.CanInterpolate(factor, leftVal.Value, rightVal.Value))
                    {
                        val = _interpolator.Interpolate(factor, leftVal.Value, rightVal.Value);
                        return true;
                    }
                }
            }

            // When interpolation is off or refused, the left entry wins if both neighbours lie
            // within the tolerance.
            if (ChainageCloseTo(chainage, position - 1))
            {
                val = leftVal.Value;
                return true;
            }
            if (ChainageCloseTo(chainage, position))
            {
                val = rightVal.Value;
                return true;
            }
            
            val = default(T);
            return false;
        }

        /// <summary>
        /// Reads the older layout stored under the name Values. The getter returns null and
        /// EmitDefaultValue is false, so this member is never written back. The array's keys are
        /// ignored, and each sort key is rebuilt from its value.
        /// </summary>
        [DataMember(Name = "Values", EmitDefaultValue = false)]
        private KeyValuePair<double, ReachLocationValue<T>>[] __chainageSortedValuesOld
        {
            get
            {
                return null;
            }
            set
            {
                // If ReachValues has already filled the list, the legacy entry is skipped.
                if (_chainageSortedValues != null)
                    return;

                if (value == null)
                    _chainageSortedValues = null;
                else
                {
                    _chainageSortedValues = new SortedList<SortKey, ReachLocationValue<T>>(value.Length);
                    foreach(var keyValuePair in value)
                    {
                        var reachLocationValue = keyValuePair.Value;
                        var directionPositive = reachLocationValue.IsSpan || reachLocationValue.DirectionPositive; // old data is positive
                        _chainageSortedValues.Add(new SortKey(reachLocationValue.StartChainage, directionPositive), reachLocationValue);
                    }
                }
            }
        }
        
        /// <summary>
        /// The current serialized form. The getter copies the values in sorted order, or gives null
        /// for a global reach. The setter rebuilds the sorted list, and a null array makes the
        /// reach global.
        /// </summary>
        [DataMember(Name = "ReachValues")]
        private ReachLocationValue<T>[] __chainageSortedValues
        {
            get
            {
                if (_chainageSortedValues == null)
                    return null;

                var arr = new ReachLocationValue<T>[_chainageSortedValues.Count];
                for (int i = 0; i < _chainageSortedValues.Count; i++)
                    arr[i] = _chainageSortedValues.Values[i];

                return arr;
            }
            set
            {
                if (value == null)
                    _chainageSortedValues = null;
                else
                {
                    _chainageSortedValues = new SortedList<SortKey, ReachLocationValue<T>>(value.Length);

                    foreach (var loc in value)
                    {
                        var directionPositive = loc.IsSpan || loc.DirectionPositive; // old data is positive
                        // Spans get a positive key, as in Add; SortedList.Add throws if two
                        // entries map to the same key.
                        _chainageSortedValues.Add(new SortKey(loc.StartChainage, directionPositive), loc);
                    }
                }
            }
        }
        
        /// <summary>
        /// Orders by chainage, then puts a negative direction before a positive one at equal
        /// chainage, e.g. (50, negative) &lt; (50, positive) &lt; (51, negative). Two values can
        /// therefore share a chainage only if their directions differ.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("M = {Chainage}, D = {DirectionPositive}")]
        private struct SortKey : System.IComparable<SortKey>
        {
            public double Chainage;
            public bool DirectionPositive;
            
            public SortKey(double chainage, bool directionPositive)
            {
                Chainage = chainage;
                DirectionPositive = directionPositive;
            }
            
            public int CompareTo(SortKey other)
            {
                var chainageCompare = Chainage.CompareTo(other.Chainage);
                if (chainageCompare == 0)
                {
                    if (DirectionPositive == other.DirectionPositive)
                        return 0;
                    else if (DirectionPositive)
                        return 1;
                    else
                        return -1;
                }

                return chainageCompare;
            }
        }
    }
}
