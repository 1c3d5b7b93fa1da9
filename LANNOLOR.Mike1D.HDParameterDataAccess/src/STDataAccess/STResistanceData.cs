/*
 * Three serialized enums for ST settings: fall velocity source, resistance source and skin
 * friction type. Each numbers its members from 0, and data contract serialization stores member
 * names, so a rename changes the stored form.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.STDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum STFallVelocityType
    {
        [EnumMember]
        UserDefined = 0,
        [EnumMember]
        Rubey = 1
    }

    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum STResistanceType
    {
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        Computed = 1,
        [EnumMember]
        Specified = 2
    }

    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum STSkinFrictionType
    {
        [EnumMember]
        TotalFriction = 0,
        [EnumMember]
        LawWallFullDepth = 1,
        [EnumMember]
        LawWallSkinFriction = 2
    }
}
