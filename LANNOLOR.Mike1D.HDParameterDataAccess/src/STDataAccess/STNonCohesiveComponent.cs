using System.Runtime.Serialization;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    /// A non-cohesive sediment fraction, carried as bed load and/or suspended load depending on
    /// its bed and suspension models; NoModel switches a load off.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class STNonCohesiveComponent : STBaseComponent
    {
        [DataMember(Name = "GrainDiameter")]
        private NetworkDataDouble _grainDiameter = new NetworkDataDouble();

        public override ADScope Scope
        {
            get { return ADScope.NonCohesiveSediment; }
        }

        /// <summary>
        /// Grain diameter in metres.
        /// </summary>
        public NetworkDataDouble GrainDiameter
        {
            get { return _grainDiameter; }
            set { _grainDiameter = value; }
        }

        /// <summary>
        /// Bed load transport model.
        /// </summary>
        [DataMember(Name = "STBedModel")]
        public NonCohesiveSTBedSuspModel STBedModel { get; set; }

        /// <summary>
        /// Suspended load transport model.
        /// </summary>
        [DataMember(Name = "STSuspModel")]
        public NonCohesiveSTBedSuspModel STSuspModel { get; set; }

        public new bool HasBedLoad
        {
            get { return STBedModel != NonCohesiveSTBedSuspModel.NoModel; }
        }

        public new bool HasSuspLoad
        {
            get { return STSuspModel != NonCohesiveSTBedSuspModel.NoModel; }
        }
    }
}
