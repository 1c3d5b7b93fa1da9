using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A wrapper class utility for wrapping a set of quantity proxies into one.
    /// </summary>
    public class DoubleProxySetWrapper : QuantityProxySetWrapper<IDoubleProxy>, IDoubleFractionProxy
    {
        /// <summary>
        /// Creates a multiplexed proxy based on the input proxies.
        /// </summary>
        public DoubleProxySetWrapper() { }

        /// <summary>
        /// Creates a multiplexed proxy based on the input proxies.
        /// </summary>
        public DoubleProxySetWrapper(IEnumerable<IDoubleProxy> proxies)
            : base(proxies) { }

        #region Double Proxy Extended List Interface

        /// <summary>
        /// Value getter for the specific quantity.
        /// </summary>
        public Func<double> ValueGetter(int quantityIndex)
        {
            // Combined index to proxy and local index; out of range throws.
            var kvp = _offeredProxies[quantityIndex];
            return kvp.Key.ValueGetter(kvp.Value);
        }

        /// <summary>
        /// Value getter for the specific quantity.
        /// </summary>
        public Func<double, double> ValueFractionGetter(int quantityIndex)
        {
            var kvp = _offeredProxies[quantityIndex];
            var kvpFrac = kvp.Key as IDoubleFractionProxy;
            // Null when the owning proxy has no fraction getter.
            return kvpFrac != null ? kvpFrac.ValueFractionGetter(kvp.Value) : null;
        }

        /// <summary>
        /// Value setter for the specific quantity index.
        /// </summary>
        public Action<double> ValueSetter(int quantityIndex)
        {
            // Uses the accepts mapping, so the index must come from Accepts(), not Offers().
            var kvp = _acceptedProxies[quantityIndex];
            return kvp.Key.ValueSetter(kvp.Value);
        }

        #endregion
    }
}
