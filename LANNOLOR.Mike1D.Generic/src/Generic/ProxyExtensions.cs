using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Extensions to retrieve specific getters and setters.
    /// </summary>
    public static class ProxyExtensions
    {
        #region Static Methods

        /// <summary>
        /// Gets a value getter for the specific quantity in the proxy. Returns null if not found.
        /// </summary>
        public static Func<double> Getter(this IDoubleProxy proxy, IQuantity quantity)
        {
            if (proxy == null) return null;

            // IndexOf uses the quantity's own equality, so the first offer with the same item (or
            // an undefined item) and the same base id wins; later duplicates are never reached
            // here.
            var getIndex = proxy.Offers().IndexOf(quantity);

            // A negative index means no offer matched; the getter is built only for the found
            // index.
            return getIndex < 0 ? null : proxy.ValueGetter(getIndex);
        }

        /// <summary>
        /// Gets a value and time getter for the specific quantity in the proxy. Returns null if not found.
        /// </summary>
        /// <remarks>
        /// Since cross sections are not handled all Hydrodynamic data live on the original underlying grid.
        /// Therefore e.g. discharge etc returns the actual specialized Quantity known by LANNOLOR.Mike1D.Generic.Quantity.
        /// This may not be the same instance as the quantity given as input if found in the bridge module...
        /// </remarks>
        public static Func<DateTime, double> Getter(this IDoubleTimeProxy proxy, IQuantity quantity, out IQuantity actualQuantity)
        {
            // Set before the null check so the out parameter is always assigned, even when the
            // proxy is null.
            actualQuantity = null;

            if (proxy == null) return null;

            var offers = proxy.TimeOffers();
            var getIndex = offers.IndexOf(quantity);

            if (getIndex < 0)
                return null;

            // Hands back the proxy's own instance, which may carry a different unit or description
            // than the requested one, because equality ignores units.
            actualQuantity = offers[getIndex];
            return proxy.TimeValueGetter(getIndex);
        }

        /// <summary>
        /// Gets all value getters for the specific quantity in the proxy. Returns an empty list if no getter exists.
        /// </summary>
        public static List<KeyValuePair<IQuantity, Func<double>>> Getters(this IDoubleProxy proxy, IQuantity quantity)
        {
            // A null proxy gives null, not the empty list the summary promises, so callers must
            // check for both.
            if (proxy == null) return null;

            var getters = new List<KeyValuePair<IQuantity, Func<double>>>();

            var offers = proxy.Offers();
            for (var i = 0; i < offers.Count; i++)
            {
                var offeredQuantity = offers[i];
                // Collects every matching offer rather than only the first, so duplicates yield
                // several getters.
                if (offeredQuantity == null || !offeredQuantity.Equals(quantity)) continue;

                var getter = new KeyValuePair<IQuantity, Func<double>>(offeredQuantity, proxy.ValueGetter(i));
                getters.Add(getter);
            }

            return getters;
        }

        /// <summary>
        /// Gets all value getters with fractions for the specific quantity in the proxy. Returns an empty list if no getter exists.
        /// </summary>
        public static List<KeyValuePair<IQuantity, Func<double, double>>> GettersFraction(this IDoubleProxy proxy, IQuantity quantity)
        {
            if (proxy == null) return null;

            var getters = new List<KeyValuePair<IQuantity, Func<double, double>>>();

            var offers = proxy.Offers();
            for (var i = 0; i < offers.Count; i++)
            {
                var offeredQuantity = offers[i];
                if (offeredQuantity == null || !offeredQuantity.Equals(quantity)) continue;

                Func<double, double> valueDelegate = null;
                
                // get the more specific getter
                var fractionalProxy = proxy as IDoubleFractionProxy;
                // A proxy without fraction support still adds an entry, but its delegate is null;
                // callers must check the value, not just the list length.
                if (fractionalProxy != null)
                {
                    valueDelegate = fractionalProxy.ValueFractionGetter(i);
                }

                var getter = new KeyValuePair<IQuantity, Func<double, double>>(offeredQuantity, valueDelegate);
                getters.Add(getter);
            }

            return getters;
        }

        /// <summary>
        /// Gets a value getter for the specific quantity in the proxy. Returns null if not found. 
        /// </summary>
        /// <remarks>
        /// Wraps proxies as they are have to be boxed as upcast to the interface to be called through "proxy.ValueGetter(...)"
        /// </remarks>
        public static Func<double> GetterUnboxed(this IDoubleProxy proxy, IQuantity quantity)
        {
            if (proxy == null) return null;

            var getIndex = proxy.Offers().IndexOf(quantity);

            return getIndex < 0 ? null : proxy.ValueGetter(getIndex);
        }

        /// <summary>
        /// Gets a value setter for the specific quantity in the proxy. Returns null if not found.
        /// </summary>
        public static Action<double> Setter(this IDoubleProxy proxy, IQuantity quantity)
        {
            // Setters are looked up in Accepts, not Offers; the two lists can differ in order and
            // content.
            var setIndex = proxy != null ? proxy.Accepts().IndexOf(quantity) : -1;

            return setIndex < 0 ? null : proxy.ValueSetter(setIndex);
        }

        /// <summary>
        /// Gets an array or enumerable of value getters for the specific quantity in the proxy.
        /// Returns null if not found.
        /// </summary>
        /// <param name="proxy">The proxy to look for the getter.</param>
        /// <param name="quantity">The quantity to lookup.</param>
        /// <param name="indexList">
        /// Optional indexing list or array for individual element scatter gathering. Could be element id's or indices into 
        /// a partially returned data set.
        /// </param>
        public static IVectorGetter<double> Getter(this IDoubleReachProxy proxy, IQuantity quantity, out int[] indexList)
        {
            IQuantity actualQuantity;
            // The discarded actual quantity is resolved anyway; use the other overload when the
            // delivered unit matters.
            return Getter(proxy, quantity, out indexList, out actualQuantity);
        }

        /// <summary>
        /// Gets an array or enumerable of value getters for the specific quantity in the proxy.
        /// Returns null if not found.
        /// </summary>
        /// <param name="proxy">The proxy to look for the getter.</param>
        /// <param name="quantity">The quantity to lookup.</param>
        /// <param name="indexList">
        /// Optional indexing list or array for individual element scatter gathering. Could be element id's or indices into 
        /// a partially returned data set.
        /// </param>
        /// <param name="actualQuantity">The actual quantity delivered. Could be for example a cross-sectional quantity derived from a reach quantity.</param>
        public static IVectorGetter<double> Getter(this IDoubleReachProxy proxy, IQuantity quantity, out int[] indexList, out IQuantity actualQuantity)
        {
            if (proxy == null)
            {
                indexList = null;
                // On failure the requested quantity is echoed back, so actualQuantity is never
                // null here unless the input was.
                actualQuantity = quantity;
                return null;
            }
            var getIndex = proxy.Offers().IndexOf(quantity);

            if (getIndex >= 0)
            {
                // Offers() is called twice; with a wrapper the list is built once and cached, so
                // both calls see the same list.
                actualQuantity = proxy.Offers()[getIndex];
                return proxy.ValueGetter(getIndex, out indexList);
            }

            indexList = null;
            actualQuantity = quantity;
            return null;
        }

        /// <summary>
        /// Gets an array or enumerable of value setters for the specific quantity in the proxy.
        /// Returns null if not found.
        /// </summary>
        /// <param name="proxy">The proxy to look for the getter.</param>
        /// <param name="quantity">The quantity to lookup.</param>
        /// <param name="indexList">
        /// Optional indexing list or array for individual element set operations. Could be node id's or indices into 
        /// a partially accepting data set.
        /// </param>
        public static IDoubleVectorGetSet Setter(this IDoubleReachProxy proxy, IQuantity quantity, out int[] indexList)
        {
            // The out list is set by the proxy on success and forced to null otherwise, so it is
            // always assigned.
            var setIndex = proxy != null ? proxy.Accepts().IndexOf(quantity) : -1;

            if (setIndex >= 0)
                return proxy.ValueSetter(setIndex, out indexList);

            indexList = null;
            return null;
        }

        /// <summary>
        /// Gets an array or enumerable of value getters for the specific quantity in the proxy.
        /// Returns null if not found.
        /// </summary>
        /// <param name="proxy">The proxy to look for the getter.</param>
        /// <param name="quantity">The quantity to lookup.</param>
        /// <param name="elementSet">
        /// Optional indexing definition, either a node definition or a reach (in reach index) definition.
        /// </param>
        public static IVectorGetter<double> Getter(this IDoubleElementSetProxy proxy, IQuantity quantity, out IElementSetDefinition elementSet)
        {
            var getIndex = proxy != null ? proxy.Offers().IndexOf(quantity) : -1;
            if (getIndex >= 0)
            {
                return proxy.ValueGetter(getIndex, out elementSet);
            }

            elementSet = null;
            return null;
        }

        /// <summary>
        /// Gets an array or enumerable of value setters for the specific quantity in the proxy.
        /// Returns null if not found.
        /// </summary>
        /// <param name="proxy">The proxy to look for the getter.</param>
        /// <param name="quantity">The quantity to lookup.</param>
        /// <param name="elementSet"> 
        /// Optional indexing definition, either a node definition or a reach (in reach index) definition.
        /// </param>
        public static IDoubleVectorGetSet Setter(this IDoubleElementSetProxy proxy, IQuantity quantity, out IElementSetDefinition elementSet)
        {
            var setIndex = proxy != null ? proxy.Accepts().IndexOf(quantity) : -1;

            if (setIndex >= 0)
                return proxy.ValueSetter(setIndex, out elementSet);

            elementSet = null;
            return null;
        }

        /// <summary>
        /// Gets a time value getter for the specific quantity in the proxy. Returns null if not found. 
        /// </summary>
        public static Func<DateTime, double> TimeValueGetter(this IDoubleTimeProxy proxy, IQuantity quantity)
        {
            if (proxy == null) return null;

            var getIndex = proxy.TimeOffers().IndexOf(quantity);

            return getIndex < 0 ? null : proxy.TimeValueGetter(getIndex);
        }

        /// <summary>
        /// Sets a double value on the setters in index order (if IList) or enumerator (if IEnumerable.).
        /// </summary>
        public static void SetValues(this IDoubleVectorSetter setter, double[] vals)
        {
            // The setter must accept indices 0 to vals.Length-1; an empty array sets nothing.
            for (var i = 0; i < vals.Length; i++)
            {
                setter.SetValue(i, vals[i]);
            }
        }
        #endregion
    }
}
