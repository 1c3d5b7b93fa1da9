using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result data search
    /// </summary>
    [ComVisible(true)]
    [Guid("38303530-BAD3-41EF-A6B1-65E3EF4A4D73")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [System.Obsolete("Use ResultDataSearch class directly")]
    public interface IResultDataSearch
    {
        /// <summary>
        /// The result data
        /// </summary>
        IResultData ResultData { get; } 

        /// <summary>
        /// Finds the node.
        /// </summary>
        /// <param name="nodeId">The node id.</param>        
        IRes1DNode FindNode(string nodeId);

        /// <summary>
        /// Finds the reaches.
        /// </summary>
        /// <param name="reachName">Name of the reach.</param>       
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Reaches")]
        IEnumerable FindReaches(string reachName);

        /// <summary>
        /// Finds the reach.
        /// </summary>
        /// <param name="reachName">Name of the reach.</param>
        /// <param name="chainage">The chainage.</param>
        IRes1DReach FindReach(string reachName, double chainage);

        /// <summary>
        /// Finds the reach.
        /// </summary>
        /// <param name="reachName">Name of the reach.</param>
        /// <param name="chainage">The chainage.</param>
        /// <param name="downstream">if set to <c>true</c>  search downstream.</param>
        IRes1DReach FindReach(string reachName, double chainage, bool downstream);

        /// <summary>
        /// Finds the catchment.
        /// </summary>
        /// <param name="catchmentId">The catchment id.</param>
        IRes1DCatchment FindCatchment(string catchmentId);
    }
}
