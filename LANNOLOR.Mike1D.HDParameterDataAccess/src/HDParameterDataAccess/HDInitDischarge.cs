/*
 * Value type for an initial discharge: it holds either a fixed discharge or a natural-flow
 * request, and can only be built through its two factories because the constructor is private.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public struct HDInitDischarge
    {
        [DataMember(Name = "UseNaturalFlow")] public bool UseNaturalFlow;
        [DataMember(Name = "Discharge")] public double Discharge;

        private HDInitDischarge(bool useNaturalFlow, double discharge)
        {
            UseNaturalFlow = useNaturalFlow;
            Discharge = discharge;
        }

        public static HDInitDischarge CreateNaturalFlow()
        {
            // Natural flow stores negative infinity as its discharge, so callers need to test
            // UseNaturalFlow before reading Discharge.
            return new HDInitDischarge(true, double.NegativeInfinity);
        }

        public static HDInitDischarge Create(double discharge)
        {
            return new HDInitDischarge(false, discharge);
        }
    }
}
