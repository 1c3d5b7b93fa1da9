/*
 * Four serialized numbers that describe dispersion at a location: a factor, an exponent, and lower
 * and upper coefficient bounds. ADComponentData keeps them per network location, and
 * ADDispersionParametersInterpolatable blends two sets field by field. No ranges are enforced, and
 * all four start at zero.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ADDispersionParameters
    {
        [DataMember(Name = "Factor")] private double _factor;

        [DataMember(Name = "Exponent")] private double _exponent;

        [DataMember(Name = "MinimumCoefficient")] private double _minimumCoefficient;

        [DataMember(Name = "MaximumCoefficient")] private double _maximumCoefficient;

        public double Factor
        {
            get => _factor;
            set => _factor = value;
        }

        public double Exponent
        {
            get => _exponent;
            set => _exponent = value;
        }

        public double MinimumCoefficient
        {
            get => _minimumCoefficient;
            set => _minimumCoefficient = value;
        }

        public double MaximumCoefficient
        {
            get => _maximumCoefficient;
            set => _maximumCoefficient = value;
        }
    }
}
