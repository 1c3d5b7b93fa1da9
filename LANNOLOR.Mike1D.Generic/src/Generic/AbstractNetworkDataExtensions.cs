using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// There are three levels of data organization for each quantity of interest: Network data level, reach data level and value data level.
    /// </summary>
    public static class AbstractNetworkDataExtensions
    {
        /// <summary>
        /// Both extensions enumerate the network's point values, giving each value with its
        /// location.
        /// </summary>
        public static IEnumerator<KeyValuePair<INetworkLocation, T>> PointValues<T>(this NetworkData<T> values)
        {
            return new NetworkData<T>.PointValueEnumerator(values);
        }
        
        public static IEnumerable<KeyValuePair<INetworkLocation, T>> NetworkValues<T>(this NetworkData<T> values)
        {
            return new NetworkData<T>.PointValueEnumerable(values);
        }
    }
}
