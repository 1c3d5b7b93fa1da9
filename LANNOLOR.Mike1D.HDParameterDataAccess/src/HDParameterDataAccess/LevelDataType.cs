/*
 * Whether a value is read as a level (0) or a depth (1).
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum LevelDataType
    {
        [EnumMember] Level = 0,
        [EnumMember] Depth = 1
    }
}
