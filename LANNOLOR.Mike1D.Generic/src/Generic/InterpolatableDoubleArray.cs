/*
 * Interpolates double arrays element by element, returning an input array itself when the ratio is
 * exactly 0 or 1. When the lengths differ, the constructor flag decides between throwing and
 * picking the nearer array.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class InterpolatableDoubleArray : IInterpolatable<double[]>
    {
        [DataMember(Name = "FailOnLengthDifferences")]
        private readonly bool _failOnLengthDifferences;

        public InterpolatableDoubleArray(bool failOnLengthDifferences)
        {
            _failOnLengthDifferences = failOnLengthDifferences;
        }

        public bool CanInterpolate(double bRatio, double[] aValue, double[] bValue)
        {
            return aValue.Length == bValue.Length;
        }

        public double[] Interpolate(double bRatio, double[] aValue, double[] bValue)
        {
            // These shortcuts return the caller's array, not a copy, and skip the length check, so
            // arrays of differing length are accepted at 0 and 1 even when failing was requested.
            if (bRatio == 0.0) return aValue;
            if (bRatio == 1.0) return bValue;

            if (aValue.Length == bValue.Length)
            {
                var res = new double[aValue.Length];
                for (var i = 0; i < aValue.Length; i++) res[i] = (1.0 - bRatio) * aValue[i] + bRatio * bValue[i];
                return res;
            }

            if (_failOnLengthDifferences)
                throw new Mike1DException("Arrays have different lengths, interpolation not possible");
            // Exactly 0.5 picks aValue here, whereas InterpolatableClosest picks bValue at 0.5.
            return bRatio > 0.5 ? bValue : aValue;
        }
    }
}
