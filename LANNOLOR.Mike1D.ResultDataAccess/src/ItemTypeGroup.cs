using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Item type group
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    [Guid("1ED2879C-B7DA-48eb-982E-D3DD9AADB30A")]
    public enum ItemTypeGroup
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [EnumMember]
        Undefined = -1,
        /// <summary>
        /// Global item
        /// </summary>
        [EnumMember]
        GlobalItem = 0,
        /// <summary>
        /// Node item
        /// </summary>
        [EnumMember]
        NodeItem = 1,
        /// <summary>
        /// Reach item
        /// </summary>
        [EnumMember]
        ReachItem = 2,
        /// <summary>
        /// Catchment item
        /// </summary>
        [EnumMember]
        CatchmentItem = 3,
        /// <summary>
        /// Reach structure item
        /// </summary>
        [EnumMember]
        ReachStructureItem = 4,
        /// <summary>
        /// Catchment surface item (Developer mode)
        /// </summary>
        [EnumMember]
        CatchmentSurfaceItem = 5
    }
}
