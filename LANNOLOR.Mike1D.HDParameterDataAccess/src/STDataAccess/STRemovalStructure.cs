/*
 * Describes one serializable removal structure on a reach: its weir formulation, reach ID,
 * reduction factor and efficiency table, stored under fixed data contract names.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class STRemovalStructure
    {
        [DataMember(Name = "WeirType")] public STWeirFormulation WeirType;

        [DataMember(Name = "StructureReachID")]
        public string StructureReachID;

        [DataMember(Name = "ReductionFactor")] public double ReductionFactor;
        [DataMember(Name = "EfficiencyTable")] public XYTable EfficiencyTable;
    }
}
