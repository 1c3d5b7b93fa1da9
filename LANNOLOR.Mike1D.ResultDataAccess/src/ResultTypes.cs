using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result types
    /// </summary>
    [ComVisible(true)]
    [Guid("8CA226B3-CD41-489D-A824-7D57747FE1E5")]
    public enum ResultTypes
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// HD
        /// </summary>
        HD = 1,
        /// <summary>
        /// RR
        /// </summary>
        RR = 2,
        /// <summary>
        /// HDRR
        /// </summary>
        HDRR = 3,
        /// <summary>
        /// LTS events
        /// </summary>
        LTSEvents = 10,
        /// <summary>
        /// LTS annual
        /// </summary>
        LTSAnnual = 11,
        /// <summary>
        /// LTS monthly
        /// </summary>
        LTSMonthly = 12,
    }
}
