using System.Runtime.Serialization;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    /// A cohesive sediment fraction. It is always carried in suspension and never as bed load.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class STCohesiveComponent : STBaseComponent
    {
        [DataMember(Name = "ErosionExponent")]
        private NetworkDataDouble _erosionExponent = new NetworkDataDouble();

        public override ADScope Scope
        {
            get { return ADScope.CohesiveSediment; }
        }

        /// <summary>
        /// Exponent of the erosion formula, expected between 1 and 5.
        /// </summary>
        public NetworkDataDouble ErosionExponent
        {
            get { return _erosionExponent; }
            set { _erosionExponent = value; }
        }
    }
}
