/*
 * COM-visible helpers for callers that cannot use the generic .NET API directly. They list the
 * distinct quantities stored on nodes, reaches, catchments or global data, and turn network reach
 * data into arrays or plain enumerators. They also create a searcher for a result data object.
 * Every method only reads its arguments and keeps no state between calls.
 */
using LANNOLOR.Mike1D.Generic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#pragma warning disable IDE0060 // Remove unused parameter

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// ClassInterfaceType.None hides the class interface, so COM clients reach these members only
    /// through IResultDataHelper; the fixed Guid keeps the class identity stable for registration.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E214D3C3-F725-4191-8569-E391F1CB9968")]
    public class ResultDataHelper : IResultDataHelper
    {
        /// <summary>
        /// Quantities are kept in first-seen order; Contains on the Quantities collection decides
        /// what counts as a duplicate. The next three methods do the same for reaches, catchments
        /// and global data.
        /// </summary>
        public IQuantities QuantitiesOnNodes(ResultData resultData)
        {
            var list = new Quantities();
            foreach (IRes1DNode node in resultData.Nodes)
            {
                foreach (IDataItem dataItem in node.DataItems)
                {
                    if (!list.Contains(dataItem.Quantity))
                        list.Add(dataItem.Quantity);
                }
            }

            return list;
        }

        public IQuantities QuantitiesOnReaches(ResultData resultData)
        {
            var list = new Quantities();
            foreach (IRes1DReach reach in resultData.Reaches)
            {
                foreach (IDataItem dataItem in reach.DataItems)
                {
                    if (!list.Contains(dataItem.Quantity))
                        list.Add(dataItem.Quantity);
                }
            }

            return list;
        }

        public IQuantities QuantitiesOnCatchments(ResultData resultData)
        {
            var list = new Quantities();
            foreach (IRes1DCatchment catchment in resultData.Catchments)
            {
                foreach (IDataItem dataItem in catchment.DataItems)
                {
                    if (!list.Contains(dataItem.Quantity))
                        list.Add(dataItem.Quantity);
                }
            }

            return list;
        }

        public IQuantities QuantitiesGlobal(ResultData resultData)
        {
            var list = new Quantities();
            foreach (IDataItem dataItem in resultData.GlobalData.DataItems)
            {
                if (!list.Contains(dataItem.Quantity))
                    list.Add(dataItem.Quantity);
            }

            return list;
        }

        /// <summary>
        /// Copies the reach data into a new array, so later changes to the network data do not
        /// change the returned array's length.
        /// </summary>
        public INetworkReachDataDouble[] NetworkDataReachDataToArray(INetworkDataDouble networkData)
        {
            var list = new List<INetworkReachDataDouble>();

            foreach (var reachData in networkData.ReachData)
            {
                list.Add(reachData);
            }

            return list.ToArray();
        }

        public IReachLocationValueDouble[] ReachDataValuesToArray(INetworkReachDataDouble reachData)
        {
            var list = new List<IReachLocationValueDouble>();

            foreach (var locationValue in reachData.Values)
            {
                list.Add(locationValue);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Unlike the array methods, this returns the collection's own enumerator, so it reflects
        /// the data as it is while being enumerated.
        /// </summary>
        public IEnumerator NetworkDataReachData(INetworkDataDouble networkData)
        {
            return networkData.ReachData.GetEnumerator();
        }

        public IEnumerator ReachDataValues(INetworkReachDataDouble reachData)
        {
            return reachData.Values.GetEnumerator();
        }

        public IResultDataSearch CreateSearcher(IResultData resultData)
        {
            return new ResultDataSearch(resultData);
        }



    }
}
