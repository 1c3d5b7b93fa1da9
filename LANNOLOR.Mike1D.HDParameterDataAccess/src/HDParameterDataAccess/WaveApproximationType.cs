/*
 * Wave approximation schemes with fixed values 0 to 5. Each member carries a DescriptionAttribute
 * with display text that reflection can read, while data contract serialization stores the member
 * name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum WaveApproximationType
    {
        [EnumMember, Description("Fully Dynamic Higher Order ")]
        FullyDynamicHighOrder = 0,
        [EnumMember, Description("Fully Dynamic")]
        FullyDynamic = 1,
        [EnumMember, Description("Diffusive Wave")]
        DiffusiveWave = 2,
        [EnumMember, Description("Kinematic Wave")]
        KinematicWave = 3,
        [EnumMember, Description("Fully Dynamic M11")]
        FullyDynamicM11 = 4,
        [EnumMember, Description("Fully Dynamic implicit MU scheme")]
        FullyDynamicImplicitFriction = 5
    }
}
