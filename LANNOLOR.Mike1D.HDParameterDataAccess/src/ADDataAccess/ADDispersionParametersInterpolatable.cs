/*
 * Blends two dispersion parameter sets linearly for network data.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ADDispersionParametersInterpolatable : IInterpolatable<ADDispersionParameters>
    {
        #region Public Methods

        /// <summary>
        /// Accepts every pair and ratio, so interpolation is never refused.
        /// </summary>
        public bool CanInterpolate(double bRatio, ADDispersionParameters aValue, ADDispersionParameters bValue)
        {
            return true;
        }

        /// <summary>
        /// Weights b by bRatio and a by 1 - bRatio, and returns a new object. For example, bRatio
        /// 0.25 with Factor 2 and 6 gives 0.75·2 + 0.25·6 = 3. The ratio is not clamped, so values
        /// outside 0 to 1 extrapolate.
        /// </summary>
        public ADDispersionParameters Interpolate(double bRatio, ADDispersionParameters aValue,
            ADDispersionParameters bValue)
        {
            return new ADDispersionParameters
            {
                Factor = (1 - bRatio) * aValue.Factor + bRatio * bValue.Factor,
                Exponent = (1 - bRatio) * aValue.Exponent + bRatio * bValue.Exponent,
                MinimumCoefficient = (1 - bRatio) * aValue.MinimumCoefficient + bRatio * bValue.MinimumCoefficient,
                MaximumCoefficient = (1 - bRatio) * aValue.MaximumCoefficient + bRatio * bValue.MaximumCoefficient
            };
        }

        #endregion
    }
}
