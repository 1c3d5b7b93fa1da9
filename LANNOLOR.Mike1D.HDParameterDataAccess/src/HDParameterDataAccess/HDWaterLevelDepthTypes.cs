/*
 * Water level depth choice: Default is 0 and FlushIn is 1, serialized by name.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum HDWaterLevelDepthTypes
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        FlushIn = 1
    }
}
