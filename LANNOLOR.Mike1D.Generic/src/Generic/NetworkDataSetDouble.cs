/*
 * Groups several double-valued network data sets, one per quantity, in an ordered list that
 * callers may replace. Lookup by quantity index goes straight to that list. The enumerators
 * present the list either as INetworkData<double> or as INetworkDataDouble.
 */
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic.Collections;

namespace LANNOLOR.Mike1D.Generic
{
    public class NetworkDataSetDouble : INetworkDataSetDouble, INetworkDataSet<double>
    {
        public IList<INetworkDataDouble> Data
        {
            get; set;
        }

        /// <summary>
        /// Cache of the quantities of Data in list order, refilled by Offers.
        /// </summary>
        private readonly Quantities _offers = new Quantities();
        
        public NetworkDataSetDouble()
        {
            Data = new List<INetworkDataDouble>();
        }
        
        public NetworkDataSetDouble(IList<INetworkDataDouble> data)
        {
            Data = data;
        }

        #region INetworkDataSet<double> Members

        public IQuantities Offers()
        {
            // Refilled only when its count differs from Data's, so entries added or removed are
            // picked up but an entry replaced in place is not.
            if (_offers.Count != Data.Count)
            {
                _offers.Clear();
                foreach (var quantity in Data)
                    _offers.Add(quantity.Quantity);
            }

            return _offers;
        }

        IList<IQuantity> INetworkDataSet<double>.Offers()
        {
            // The generic interface gets a fresh list copied from the cached quantities.
            return new List<IQuantity>(Offers());
        }

        public INetworkData<double> NetworkData(int quantityIndex)
        {
            return Data[quantityIndex];
        }

        #endregion

        #region IEnumerable<INetworkData> Members

        public IEnumerator<INetworkData<double>> GetEnumerator()
        {
            return new EnumeratorBaseWrapper<INetworkDataDouble, INetworkData<double>>(Data.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region INetworkDataSetDouble Members

        INetworkDataDouble INetworkDataSetDouble.NetworkData(int quantityIndex)
        {
            return Data[quantityIndex];
        }
        
        IEnumerator<INetworkDataDouble> IEnumerable<INetworkDataDouble>.GetEnumerator()
        {
            return Data.GetEnumerator();
        }
        #endregion
    }
}
