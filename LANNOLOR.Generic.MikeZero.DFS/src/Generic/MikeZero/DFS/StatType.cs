using System.Runtime.InteropServices;
using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Descriptions of statistical type.
    /// </summary>
    [Guid("038A7003-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    public enum StatType
    {
        /// <summary>
        /// Obsolete
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Regular statistical type.
        /// </summary>
        NoStat = 1,
        /// <summary>
        /// Statistical numbers are value are valid.
        /// </summary>
        RegularStat = 2,
        /// <summary>
        /// Obsolete.
        /// </summary>
        [Obsolete]
        LargevalStat = 3
    };
}
