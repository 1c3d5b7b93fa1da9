/*
 * Network data that turns interpolation on at construction, using the interpolator the caller
 * supplies. The two factories build double and double-array versions; the double-array one passes
 * false to InterpolatableDoubleArray, unlike NetworkDataDoubleArray's default.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class NetworkDataInterp<T> : NetworkData<T>
    {
        #region Constructors

        public NetworkDataInterp(IInterpolatable<T> interpolator) : base(interpolator)
        {
            CanInterpolate = true;
        }

        #endregion

        #region helper methods
        public static NetworkDataInterp<double> CreateDouble()
        {
            return new NetworkDataInterp<double>(new InterpolatableDouble());
        }

        public static NetworkDataInterp<double[]> CreateDoubleArray()
        {
            return new NetworkDataInterp<double[]>(new InterpolatableDoubleArray(false));
        }
        #endregion
    }
}
