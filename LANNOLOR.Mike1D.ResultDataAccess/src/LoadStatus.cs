using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result data load status
    /// </summary>
    public enum LoadStatus
    {
        /// <summary>
        /// Nothing loaded
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Header loaded - connection closed
        /// </summary>
        [EnumMember]
        Header = 1,
        /// <summary>
        /// All data loaded
        /// </summary>
        [EnumMember]
        All = 2
    }
}
