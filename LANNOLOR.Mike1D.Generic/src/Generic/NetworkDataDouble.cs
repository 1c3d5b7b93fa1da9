/*
 * Adapts NetworkData<double>, built with InterpolatableDouble as its interpolator, to the
 * INetworkDataDouble interface family. The interface members are implemented explicitly and return
 * thin wrappers around the base data. Node pairs wrap the base node map. Reach data wraps each
 * NetworkReachDataSet<double> in a private adapter that forwards its calls. That adapter in turn
 * wraps each stored ReachLocationValue<double> to give the double-typed value view.
 */
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic.Collections;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class NetworkDataDouble : NetworkData<double>, INetworkDataDouble
    {
        #region Constructors
        public NetworkDataDouble() : base(new InterpolatableDouble()) { }
        
        #endregion
        
        #region INetworkData<double> Members

        /// <summary>
        /// Exposes the base class's node value map through StringDoubleEnumerable.
        /// </summary>
        IEnumerable<IStringDoublePair> INetworkDataDouble.NodeIdValuePairs => new StringDoubleEnumerable(_nodeValueMap);


        #endregion

        #region INetworkDataDouble Members
        
        INetworkReachDataDouble INetworkDataDouble.GetReachData(string reachId)
        {
            // A missing reach stays null instead of being wrapped; the base lookup runs once for
            // the test and once more for the wrap.
            return GetReachData(reachId) == null ? null : new NetworkReachDataDouble(GetReachData(reachId));
        }

        /// <summary>
        /// Each reach data set from the base ReachData is mapped through
        /// NetworkReachDataDouble.Create.
        /// </summary>
        IEnumerable<INetworkReachDataDouble> INetworkDataDouble.ReachData => new EnumerableWrapper<NetworkReachDataSet<double>, INetworkReachDataDouble>(this.ReachData, NetworkReachDataDouble.Create);

        #endregion

        #region Nested type: NetworkReachDataDouble

        /// <summary>
        /// Forwards each INetworkReachDataDouble member to the wrapped reach data set, so adds and
        /// global value writes made here change that set.
        /// </summary>
        private class NetworkReachDataDouble : INetworkReachDataDouble
        {
            private readonly NetworkReachDataSet<double> _values;

            public NetworkReachDataDouble(NetworkReachDataSet<double> reachDataSet)
            {
                _values = reachDataSet;
            }

            #region INetworkReachData Members
            
            public string ReachId
            {
                get { return _values.ReachId; }
            }

            public bool IsGlobal()
            {
                return _values.IsGlobal();
            }

            public double GlobalValue
            {
                get
                {
                    return _values.GlobalValue;
                }
                set
                {
                    _values.GlobalValue = value;
                }
            }

            public bool Add(double chainage, double value)
            {
                return _values.Add(chainage, value);
            }

            public bool Add(double startChainage, double endChainage, double value)
            {
                return _values.Add(startChainage, endChainage, value);
            }

            public IList<ReachLocationValue<double>> ChainageSortedValues
            {
                get
                {
                    return _values.ChainageSortedValues;
                }
            }

            public IEnumerable<IReachLocationValue<double>> Values
            {
                get
                {
                    return _values.Values;
                }
            }
            
            #endregion

            public static INetworkReachDataDouble Create(NetworkReachDataSet<double> networkReachData)
            {
                return new NetworkReachDataDouble(networkReachData);
            }
            
            #region INetworkReachDataDouble Members
            /// <summary>
            /// The double-typed view walks ChainageSortedValues, which reads a sorted list that a
            /// global reach does not have, and wraps each entry as it is enumerated.
            /// </summary>
            IEnumerable<IReachLocationValueDouble> INetworkReachDataDouble.Values =>
                new EnumerableWrapper<ReachLocationValue<double>, IReachLocationValueDouble>(ChainageSortedValues, CreateReachLocationValueWrapper);

            #endregion
            
            private static IReachLocationValueDouble CreateReachLocationValueWrapper(ReachLocationValue<double> reachLocationValue)
            {
                return new ReachLocationValueWrapper(reachLocationValue);
            }
            

            #region Nested type: ChainageValueWrapper

            /// <summary>
            /// Exposes one stored value as IReachLocationValueDouble; chainages, span flag and
            /// value are read from the wrapped entry on each access.
            /// </summary>
            private class ReachLocationValueWrapper : IReachLocationValueDouble
            {
                private ReachLocationValue<double> _val;

                public ReachLocationValueWrapper(ReachLocationValue<double> val)
                {
                    _val = val;
                }

                public double StartChainage => _val.StartChainage;

                public double EndChainage => _val.EndChainage;

                public double Value
                {
                    get
                    {
                        return _val.Value;
                    }
                    set
                    {
                        _val.Value = value;
                    }
                }

                /// <summary>
                /// Reports a positive direction for every entry, whatever the wrapped value's own
                /// direction.
                /// </summary>
                bool IReachLocationValue<double>.DirectionPositive => true;

                public bool IsSpan => _val.IsSpan;
                
            }
            #endregion
        }
        #endregion
    }
}
