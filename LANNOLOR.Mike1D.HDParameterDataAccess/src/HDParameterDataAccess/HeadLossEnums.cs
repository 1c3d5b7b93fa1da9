using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// The values are persisted and visible through COM. Keep the numbers stable.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true), Guid("565A4D7F-7C02-482c-97BB-21C3A4DD34FD")]
    public enum HeadLossCalculationMethod
    {
        /// <summary>
        /// Classic method
        /// </summary>
        [EnumMember]
        Classic=0,
        /// <summary>
        /// Ignore all head losses
        /// </summary>
        [EnumMember]
        NoHeadLosses=1,
        /// <summary>
        /// Head losses are calculated from the mean velocity energy (Q²/A²)
        /// </summary>
        [EnumMember]
        MeanEnergyApproach=2
    }

    /// <summary>
    /// No explicit numbers are given, so the values follow the declaration order. Reordering or
    /// inserting members changes stored data and COM values.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true), Guid("9DA3380B-7CA6-480f-9F2C-61D186E274E5")]
    public enum LossCoefficientTypes
    {
        /// <summary>
        /// Not set
        /// </summary>
        [EnumMember]
        Unknown,
        /// <summary>
        /// The K-method shows losses based on velocity height in inlet. Onnly valid for abovewater structures
        /// </summary>
        [EnumMember]
        Km,
        /// <summary>
        /// Headloss in crossectional narrowing.
        /// H = (C_expansion * (ΔQ/A1)^2) /2/g
        /// </summary>
        [EnumMember]
        ContractionHLC,
        /// <summary>
        /// Total headloss coefficient.
        /// H = (LossCoefficient_total * (Q/A)^2) /2/g
        /// </summary>
        [EnumMember]
        TotalHLC
    }
}
