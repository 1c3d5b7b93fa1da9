using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A wrapper class utility for wrapping a set of quantity proxies into one.
    /// </summary>
    public class DoubleVectorProxySetWrapper : QuantityProxySetWrapper<IDoubleVectorProxy>, IDoubleVectorProxy
    {
        /// <summary>
        /// Creates a multiplexed proxy based on the input proxies.
        /// </summary>
        protected DoubleVectorProxySetWrapper() { }

        /// <summary>
        /// Creates a multiplexed proxy based on the input proxies.
        /// </summary>
        public DoubleVectorProxySetWrapper(IEnumerable<IDoubleVectorProxy> proxies)
            : base(proxies) { }

        #region Double Proxy Extended List Interface

        /// <summary>
        /// Value getter for the specific quantity.
        /// </summary>
        public IVectorGetter<double> ValueGetter(int quantityIndex)
        {
            // The combined index comes from Offers() and resolves to the owning proxy's local
            // index.
            var kvp = _offeredProxies[quantityIndex];
            return kvp.Key.ValueGetter(kvp.Value);
        }

        /// <summary>
        /// Value setter for the specific quantity index.
        /// </summary>
        public IDoubleVectorGetSet ValueSetter(int quantityIndex)
        {
            // The index must come from Accepts(), which has its own ordering.
            var kvp = _acceptedProxies[quantityIndex];
            return kvp.Key.ValueSetter(kvp.Value);
        }

        #endregion
    }
}
