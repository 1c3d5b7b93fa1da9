/*
 * Blends two doubles linearly by the weight of the second. For example, bRatio 0.25 between 10 and
 * 20 gives 0.75*10 + 0.25*20 = 12.5, and CanInterpolate always allows it.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class InterpolatableDouble : IInterpolatable<double>
    {
        public bool CanInterpolate(double bRatio, double aValue, double bValue)
        {
            return true;
        }

        public double Interpolate(double bRatio, double aValue, double bValue)
        {
            return ((1.0 - bRatio) * aValue + bRatio * bValue);
        }
    }
}
