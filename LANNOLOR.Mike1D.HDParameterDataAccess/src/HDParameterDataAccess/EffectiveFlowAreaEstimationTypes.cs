/*
 * Choices for estimating effective flow area, with fixed values 0 to 3 where NotSet is 0. The enum
 * is COM-visible under a fixed GUID, so these numbers are part of what COM clients see.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D"), ComVisible(true), Guid("C9E08998-3BB9-410e-A225-CD5042461E46")]
    public enum EffectiveFlowAreaEstimationTypes
    {
        [EnumMember]
        NotSet = 0,
        [EnumMember]
        TotalWettedArea = 1,
        [EnumMember]
        CalculatedEffectiveArea = 2,
        [EnumMember]
        ReducedCalculatedEffectiveArea = 3,
    }
}
