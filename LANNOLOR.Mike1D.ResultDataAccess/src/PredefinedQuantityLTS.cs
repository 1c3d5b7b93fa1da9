using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Predefined quantities in LTS results
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum PredefinedQuantityLTS
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [EnumMember]
        Undefined,
        /// <summary>
        /// Totla outflow
        /// </summary>
        [EnumMember]
        TotalOutflow,
        /// <summary>
        /// Total emission
        /// </summary>
        [EnumMember]
        TotalEmission,
        /// <summary>
        /// Outlets outflow
        /// </summary>
        [EnumMember]
        OutletsOutflow,
        /// <summary>
        /// Pumps outflow
        /// </summary>
        [EnumMember]
        PumpsOutflow,
        /// <summary>
        /// Weirs outflow
        /// </summary>
        [EnumMember] 
        WeirsOutflow,
        /// <summary>
        /// Orifices outflow
        /// </summary>
        [EnumMember]
        OrificesOutflow,
        /// <summary>
        /// Values outflow
        /// </summary>
        [EnumMember]
        ValvesOutflow,
        /// <summary>
        /// Spills outflow
        /// </summary>
        [EnumMember]
        SpillOutflow
    }
}
