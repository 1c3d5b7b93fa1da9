/*
 * Exposes a list of network data items as a set indexed by quantity position, where Offers lists
 * each item's quantity in the same order as Data.
 */
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    public class NetworkDataSet<T> : INetworkDataSet<T>
    {
        private readonly List<IQuantity> _offers = new List<IQuantity>();
        public List<INetworkData<T>> Data { get; set; }

        public IList<IQuantity> Offers()
        {
            // The quantity list is rebuilt only when its count differs from Data's count; with an
            // equal count, the list built earlier is returned as it is.
            if (_offers.Count != Data.Count) //Optimize
            {
                _offers.Clear();
                foreach (var nd in Data) _offers.Add(nd.Quantity);
            }

            // Callers get a read-only wrapper, so they cannot change the cached list.
            return _offers.AsReadOnly();
        }

        public INetworkData<T> NetworkData(int quantityIndex)
        {
            return Data[quantityIndex];
        }

        public IEnumerator<INetworkData<T>> GetEnumerator()
        {
            return (IEnumerator<INetworkData<T>>) Data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
