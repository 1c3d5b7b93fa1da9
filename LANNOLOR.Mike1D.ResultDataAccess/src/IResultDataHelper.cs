using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IResultDataHelper
    /// </summary>
    [ComVisible(true)]
    [Guid("2CD4AC78-77FA-4175-AA26-A4F301CCA328")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultDataHelper
    {
        /// <summary>
        /// Quantities on nodes
        /// </summary>
        /// <param name="resultData">The result  data.</param>
        IQuantities QuantitiesOnNodes(ResultData resultData);

        /// <summary>
        /// Quantities on reaches
        /// </summary>
        /// <param name="resultData">The result  data.</param>
        IQuantities QuantitiesOnReaches(ResultData resultData);

        /// <summary>
        /// Quantities on catchments
        /// </summary>
        /// <param name="resultData">The result  data.</param>
        IQuantities QuantitiesOnCatchments(ResultData resultData);

        /// <summary>
        /// Quantities global
        /// </summary>
        /// <param name="resultData">The result  data.</param>
        IQuantities QuantitiesGlobal(ResultData resultData);

        /// <summary>
        /// INetworkDataSetDouble data into INetworkReachDataDouble array
        /// </summary>
        /// <param name="networkData">The network  data.</param>
        INetworkReachDataDouble[] NetworkDataReachDataToArray(INetworkDataDouble networkData);

        /// <summary>
        /// INetworkReachDataDouble data into IReachLocationValueDouble array
        /// </summary>
        /// <param name="reachData">The reach  data.</param>
        IReachLocationValueDouble[] ReachDataValuesToArray(INetworkReachDataDouble reachData);

        /// <summary>
        /// INetworkDataSetDouble data into INetworkReachDataDouble array
        /// </summary>
        /// <param name="networkData">The network  data.</param>
        IEnumerator NetworkDataReachData(INetworkDataDouble networkData);

        /// <summary>
        /// INetworkReachDataDouble data into IReachLocationValueDouble array
        /// </summary>
        /// <param name="reachData">The reach  data.</param>
        IEnumerator ReachDataValues(INetworkReachDataDouble reachData);

        /// <summary>
        /// Builds a search object bound to the given result data, for finding nodes, reaches and
        /// catchments by id or name.
        /// </summary>
        IResultDataSearch CreateSearcher(IResultData resultData);
    }
}
