using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result loading types
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    [Guid("C3AFDAC5-750D-44a4-B190-EC86DCB61108")]
    internal enum LoadTypes
    {
        /// <summary>
        /// Load entire result
        /// </summary>
        [EnumMember]
        All = 0,
        /// <summary>
        /// Load only header - closed storage if possible
        /// </summary>
        [EnumMember]
        Header = 1,
        /// <summary>
        /// Load only header - keep storaeg open if its possible
        /// </summary>
        [EnumMember]
        HeaderKeepOpen = 2,
        /// <summary>
        /// Load only data
        /// </summary>
        [EnumMember]
        Data = 3
    }
}
