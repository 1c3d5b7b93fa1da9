using System;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Spatial filter type enum
    /// </summary>
    [Flags]
    public enum Res1DSpatialFilterTypeEnum
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// First
        /// </summary>
        First = 1,

        /// <summary>
        /// Last
        /// </summary>
        Last = 2,

        /// <summary>
        /// All
        /// </summary>
        All = 4,
    }
}
