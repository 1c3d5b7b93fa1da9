/*
 * Where an AD component lives; ADAdditionalOutput gives both sediment scopes no additional output.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ADScope
    {
        [EnumMember] Water,
        [EnumMember] Surface,
        [EnumMember] Fixed,
        [EnumMember] NonCohesiveSediment,
        [EnumMember] CohesiveSediment
    }
}
