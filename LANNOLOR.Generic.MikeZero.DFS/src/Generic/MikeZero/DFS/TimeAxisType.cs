using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Time axis representation types defined for all dfs files.
    /// </summary>
    [Guid("038A7002-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    public enum TimeAxisType
    {
        /// <summary>
        /// Not defined type. Should not occur
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Time units are equidistant
        /// </summary>
        TimeEquidistant = 1,
        /// <summary>
        /// Time units are non equidistant
        /// </summary>
        TimeNonEquidistant = 2,
        /// <summary>
        /// Calendar axis with equidistant time units
        /// </summary>
        CalendarEquidistant = 3,
        /// <summary>
        /// Calendar axis with non equidistant time units
        /// </summary>
        CalendarNonEquidistant = 4
    };
}
