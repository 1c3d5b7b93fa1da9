using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A wrapper class utility for wrapping a set of quantity proxies into one.
    /// </summary>
    public class QuantityProxySetWrapper<TQuantityProxy> : IQuantityProxy 
        where TQuantityProxy : class, IQuantityProxy
    {
        #region Protected Fields

        /// <summary>
        /// Backing proxy field.
        /// </summary>
        protected IEnumerable<TQuantityProxy> _proxies;
        /// <summary>
        /// Backing quantities this wrapper class has created from the active proxies.
        /// </summary>
        protected List<IQuantity> _offers;
        /// <summary>
        /// Backing quantities this wrapper class has created from the active proxies.
        /// </summary>
        protected List<IQuantity> _accepts;
        /// <summary>
        /// Backing proxies this wrapper is currently active with.
        /// </summary>
        protected List<KeyValuePair<TQuantityProxy, int>> _offeredProxies;
        /// <summary>
        /// Backing proxies this wrapper is currently active with.
        /// </summary>
        protected List<KeyValuePair<TQuantityProxy, int>> _acceptedProxies;

        #endregion

        #region Construction
        /// <summary>
        /// Creates a multiplexed proxy based on the input proxies.
        /// </summary>
        protected QuantityProxySetWrapper() { }

        /// <summary>
        /// Creates a multiplexed proxy based on the input proxies.
        /// </summary>
        public QuantityProxySetWrapper(IEnumerable<TQuantityProxy> proxies)
        {
            // The enumerable is stored, not copied, and is enumerated lazily on the first Offers
            // or Accepts call.
            _proxies = proxies;
        }

        #endregion

        #region Quantity Proxy Extended List Interface

        /// <summary>
        /// Gets the offering quantities.
        /// </summary>
        public IList<IQuantity> Offers()
        {
            // Built once and cached; proxies added to the source enumerable afterwards are not
            // seen.
            if (_offers == null)
            {
                BuildOffers();
            }

            return _offers;
        }

        /// <summary>
        /// Gets the accepting quantities.
        /// </summary>
        public IList<IQuantity> Accepts()
        {
            if (_accepts == null)
            {
                BuildAccepts();
            }

            return _accepts;
        }
        #endregion

        private void BuildOffers()
        {
            // Gets the getters and aggregates these behind the delegate (allocating zero.)
            _offers = new List<IQuantity>();
            _offeredProxies = new List<KeyValuePair<TQuantityProxy, int>>();

            foreach (var proxy in _proxies)
            {
                if (proxy != null)
                {
                    // Each entry stores its proxy and local index, so the position in the combined
                    // list maps back to the owning proxy's own index.
                    AddToOffers(proxy, proxy.Offers());
                }
            }
            // Trimmed because the lists stay fixed after building.
            _offers.TrimExcess();
            _offeredProxies.TrimExcess();
        }

        /// <summary>
        /// Initialize local builder caches
        /// </summary>
        public void Initialize()
        {
            // Gets the getters and aggregates these behind the delegate (allocating zero.)
            _offers = new List<IQuantity>();
            // Call before the Add methods when there is no source enumerable; otherwise the lists
            // are null and Add throws.
            _offeredProxies = new List<KeyValuePair<TQuantityProxy, int>>();
            _accepts = new List<IQuantity>();
            _acceptedProxies = new List<KeyValuePair<TQuantityProxy, int>>();
        }

        /// <summary>
        /// Add an additional proxy offer to the set.
        /// </summary>
        public void AddToOffers(TQuantityProxy proxy)
        {
            
            // Indices restart at 0 for each proxy, so the stored pair is local to that proxy.
            int index = 0;
            foreach (var quantity in proxy.Offers())
            {
                _offers.Add(quantity);
                _offeredProxies.Add(new KeyValuePair<TQuantityProxy, int>(proxy, index));
                index++;
            }
        }
        /// <summary>
        /// Add an additional proxy offer to the set.
        /// </summary>
        public void AddToOffers(TQuantityProxy proxy, IList<IQuantity> quantities)
        {

            int index = 0;
            foreach (var quantity in quantities)
            {
                _offers.Add(quantity);
                _offeredProxies.Add(new KeyValuePair<TQuantityProxy, int>(proxy, index));
                index++;
            }
        }

        /// <summary>
        /// Add an additional proxy accepts to the set, assuming the accepted
        /// quantities conforms with the pre-specified quantities.
        /// </summary>
        public void AddToAccepts(TQuantityProxy proxy, IList<IQuantity> quantities)
        {
            // A proxy with no accepts adds nothing, whereas AddToOffers would throw on a null
            // list.
            if (quantities == null)
            {
                return;
            }

            int index = 0;
            foreach (var quantity in quantities)
            {
                _accepts.Add(quantity);
                _acceptedProxies.Add(new KeyValuePair<TQuantityProxy, int>(proxy, index));
                index++;
            }
        }

        private void BuildAccepts()
        {
            // Creates the setters and aggregates these behind the delegate (allocating zero.)
            _accepts = new List<IQuantity>();
            _acceptedProxies = new List<KeyValuePair<TQuantityProxy, int>>();
            foreach (var proxy in _proxies)
            {
                if (proxy != null)
                {
                    AddToAccepts(proxy, proxy.Accepts());
                }
            }
            _accepts.TrimExcess();
            _acceptedProxies.TrimExcess();
        }
    }
}
