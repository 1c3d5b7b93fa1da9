using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    /// The values are persisted and have gaps, at 1 and 4. Reuse no number for a different model.
    /// NoModel is -1, so the default 0 means PassingSerialized, not NoModel.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum NonCohesiveSTBedSuspModel
    {
        // do not change the order/value of the enums

        /// <summary>
        ///  NoModel
        /// </summary>
        [EnumMember]
        NoModel = -1,
        /// <summary>
        ///  No sand transport
        /// </summary>
        [EnumMember]
        PassingSerialized = 0,
        /// <summary>
        /// EngelundFredsoe
        /// </summary>
        [EnumMember]
        EngelundFredsoe = 2,
        /// <summary>
        /// VanRijn
        /// </summary>
        [EnumMember]
        VanRijn = 3,
        /// <summary>
        /// MeyerPeterMuller
        /// </summary>
        [EnumMember]
        MeyerPeterMuller = 5,
        /// <summary>
        /// SatoKikkawaAshida
        /// </summary>
        [EnumMember]
        SatoKikkawaAshida = 6,
        /// <summary>
        /// AshidaMichiue
        /// </summary>
        [EnumMember]
        AshidaMichiue = 7,
        /// <summary>
        /// LaneKalinske
        /// </summary>
        [EnumMember]
        LaneKalinske = 8,
        /// <summary>
        /// ATM
        /// </summary>
        [EnumMember]
        ATM = 9,
        /// <summary>
        /// EngelundHansen
        /// </summary>
        [EnumMember]
        EngelundHansen = 10,
        /// <summary>
        /// AckersWhite
        /// </summary>
        [EnumMember]
        AckersWhite = 11,
        /// <summary>
        /// YangSand
        /// </summary>
        [EnumMember]
        YangSand = 12,
        /// <summary>
        /// YangGravel
        /// </summary>
        [EnumMember]
        YangGravel = 13,
        /// <summary>
        /// WilcockCrowe
        /// </summary>
        [EnumMember]
        WilcockCrowe = 14,
        /// <summary>
        /// SmartJaeggi
        /// </summary>
        [EnumMember]
        SmartJaeggi = 15,
        /// <summary>
        /// Parker
        /// </summary>
        [EnumMember]
        Parker = 16,
        /// <summary>
        /// GarciaParker
        /// </summary>
        [EnumMember]
        GarciaParker = 17
    }
}
