/*
 * Network data whose values are double arrays, interpolated by InterpolatableDoubleArray. The
 * constructor's flag, true unless given, is passed to that interpolator and is also stored and
 * serialized, so the property can read it back.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class NetworkDataDoubleArray : NetworkData<double[]>
    {
        #region Constructors
        [DataMember(Name = "FailOnLengthDifferences")]
        private readonly bool _failOnLengthDifferences = true;

        public NetworkDataDoubleArray() : base(new InterpolatableDoubleArray(true))
        {
            _failOnLengthDifferences = true;
        }

        public NetworkDataDoubleArray(bool failOnLengthDifferences) : base(new InterpolatableDoubleArray(failOnLengthDifferences))
        {
            _failOnLengthDifferences = failOnLengthDifferences;
        }

        public bool FailOnLengthDifferences
        {
            get
            {
                return _failOnLengthDifferences;
            }
        }
        #endregion
    }
}
