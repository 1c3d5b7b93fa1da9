/*
 * Integration methods numbered from 1, so RK4 is 2 and RK4QC is 3.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.EcoLabDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum IntegrationMethods
    {
        [EnumMember]
        Euler = 1,
        [EnumMember]
        RK4,
        [EnumMember]
        RK4QC
    }
}
