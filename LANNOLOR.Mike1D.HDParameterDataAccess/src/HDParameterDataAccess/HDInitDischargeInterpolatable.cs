/*
 * Blends two initial discharges at a point between an upstream and a downstream location; every
 * pair is accepted, and natural flow at either end takes precedence over a numeric blend.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class HDInitDischargeInterpolatable : IInterpolatable<HDInitDischarge> 
	{
        public bool CanInterpolate(double bRatio, HDInitDischarge aValue, HDInitDischarge bValue)
        {
            return true;
        }

        public HDInitDischarge Interpolate(double dsratio, HDInitDischarge usvalue, HDInitDischarge dsvalue)
        {
            // Linear weighting by the downstream ratio: with dsratio 0.25, upstream 10 and
            // downstream 20, the result is 0.75*10 + 0.25*20 = 12.5.
            double discharge = (1 - dsratio) * usvalue.Discharge + dsratio * dsvalue.Discharge;
            if (usvalue.UseNaturalFlow || dsvalue.UseNaturalFlow)
            {
                return HDInitDischarge.CreateNaturalFlow();
            }
            return HDInitDischarge.Create(discharge);
        }
    }
}
