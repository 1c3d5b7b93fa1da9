/*
 * Extension helpers that work on result data, its data items and their time data. They test the
 * HD/RR save flags and decide whether a filter loads every time step. They allocate time data for
 * the items a filter includes, collect unique quantities, and group data items. They remove a time
 * step from every item together with the time list, interpolate between stored steps, and pick a
 * unit provider. Collecting, grouping and removal all walk nodes, reaches, catchments and then
 * global data in that fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
#pragma warning disable CS0618 // Type or member is obsolete
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Mike1D.Generic;


namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public static class ResultDataExtensions
    {
        /// <summary>
        /// HDRR counts as both HD and RR, so SaveHD and SaveRR are both true for it.
        /// </summary>
        public static bool SaveHD(this ResultSpecification resultSpecification)
        {
            return resultSpecification.ResultType == ResultTypes.HD || resultSpecification.ResultType == ResultTypes.HDRR;
        }

        public static bool SaveRR(this ResultSpecification resultSpecification)
        {
            return resultSpecification.ResultType == ResultTypes.RR || resultSpecification.ResultType == ResultTypes.HDRR;
        }

        /// <summary>
        /// Returns true only when the quantity was appended; a quantity that What already contains
        /// is left alone, so repeated calls never duplicate it.
        /// </summary>
        public static bool WhatAddUnique(this ResultSpecification resultSpecification, IQuantity quantity)
        {
            if (resultSpecification.What.Contains(quantity))
                return false;

            resultSpecification.What.Add(quantity);
            return true;
        }

        /// <summary>
        /// True when there is no filter or the filter does no time filtering. A Filter can also
        /// count as loading all times when it keeps every step (LoadStep 1) and has a single period
        /// that spans the whole result. For example, a result from hour 0 to hour 12 with a period
        /// from hour 0 to hour 24 gives true. An IFilter that is not a Filter but has TimeFilter
        /// set always gives false.
        /// </summary>
        public static bool FilterLoadsAllTimes(this IResultData resultData)
        {
            var filter = resultData.Parameters.Filter;
            var loadAll = filter == null || !filter.TimeFilter;

            var extendedFilter = filter as Filter;

            if (extendedFilter != null && extendedFilter.TimeFilter && extendedFilter.LoadStep == 1 && extendedFilter.Periods.Count == 1)
            {
                IPeriod period = extendedFilter.Periods[0];
                if (resultData.StartTime >= period.StartTime && resultData.EndTime <= period.EndTime)
                    loadAll = true;
            }

            return loadAll;
        }

        public static void InitializeTimeData(this IResultData resultData, int timestepCapacity = -1)
        {
            // Null Parameters or a null filter means every data item gets new time data.
            IFilter filter = resultData.Parameters?.Filter;

            // Zero or a negative capacity uses the constructors without a capacity; a positive
            // value is passed on as the number of time steps to reserve.
            if (timestepCapacity <= 0)
            {
                foreach (IDataItem dataItem in resultData.DataItems)
                {
                    // Items the filter excludes keep whatever TimeData they already had.
                    if ((filter == null || filter.Include(dataItem)))
                    {
                        if (dataItem.VectorData)
                            dataItem.TimeData = new TimeDataVectorTS(dataItem.NumberOfElements);
                        else
                            dataItem.TimeData = new TimeDataValue();
                    }
                }             
            }
            else
            {
                foreach (IDataItem dataItem in resultData.DataItems)
                {
                    if ((filter == null || filter.Include(dataItem)))
                    {
                        if (dataItem.VectorData)
                            dataItem.TimeData = new TimeDataVectorTS(dataItem.NumberOfElements, timestepCapacity);
                        else
                            dataItem.TimeData = new TimeDataValue(timestepCapacity);
                    }
                }
            }
        }

        /// <summary>
        /// Afterwards each grid point's PointIndex equals its position in the list; a reach with
        /// null GridPoints is left untouched.
        /// </summary>
        public static void UpdateGridPointIndices(this IRes1DReach reach)
        {
            if (reach.GridPoints == null)
                return;

            for (var i = 0; i < reach.GridPoints.Count; i++)
            {
                reach.GridPoints[i].PointIndex = i;
            }
        }

        /// <summary>
        /// Checks whether the node is an instance of IRes1DSewerNode
        /// </summary>
        /// <param name="node">Node to check</param>
        /// <returns><c>true</c> if node is an instance of IRes1DSewerNode</returns>
        public static bool HasVolume(this IRes1DNode node)
        {
            return node is IRes1DSewerNode;
        }

        /// <summary>
        /// Gets collection of unique quantities in the result data, including global data
        /// </summary>
        /// <param name="resultData">Result data to search</param>
        /// <param name="descriptionUnique">If <c>true</c>, description should be unique. If <c>false</c> Id should be unique</param>
        /// <returns>Collection of quantities</returns>
        public static IQuantities Quantities(this IResultData resultData, bool descriptionUnique)
        {
            Quantities quantities = new Quantities();
            Quantities(resultData, descriptionUnique, quantities);
            return quantities;
        }

        /// <summary>
        /// With descriptionUnique false the comparer stays null and the set uses the default
        /// equality of IQuantity, which is the Id-unique case described above.
        /// </summary>
        internal static void Quantities(this IResultData resultData, bool descriptionUnique, IQuantities quantities)
        {
            IEqualityComparer<IQuantity> comparer = null;
            if (descriptionUnique)
                comparer = Generic.Quantity.ComparerDescription();

            Quantities(resultData, comparer, quantities);
        }

        /// <summary>
        /// The set records the quantities already seen; the first occurrence wins, so quantities
        /// receives them in encounter order: nodes, reaches, catchments, global data. For example,
        /// with a description comparer, two quantities with different Ids but the same description
        /// yield only the one met first.
        /// </summary>
        internal static void Quantities(this IResultData resultData, IEqualityComparer<IQuantity> comparer, IQuantities quantities)
        {
            HashSet<IQuantity> set;
            if (comparer != null)
                set = new HashSet<IQuantity>(comparer);
            else
                set = new HashSet<IQuantity>();

            foreach (IRes1DNode node in resultData.Nodes)
            {
                foreach (IDataItem dataItem in node.DataItems)
                {
                    if (!set.Contains(dataItem.Quantity))
                    {
                        set.Add(dataItem.Quantity);
                        quantities.Add(dataItem.Quantity);
                    }
                }
            }

            foreach (IRes1DReach reach in resultData.Reaches)
            {
                foreach (IDataItem dataItem in reach.DataItems)
                {
                    if (!set.Contains(dataItem.Quantity))
                    {
                        set.Add(dataItem.Quantity);
                        quantities.Add(dataItem.Quantity);
                    }
                }
            }

            foreach (IRes1DCatchment catchment in resultData.Catchments)
            {
                foreach (IDataItem dataItem in catchment.DataItems)
                {
                    if (!set.Contains(dataItem.Quantity))
                    {
                        set.Add(dataItem.Quantity);
                        quantities.Add(dataItem.Quantity);
                    }
                }
            }

            foreach (IDataItem dataItem in resultData.GlobalData.DataItems)
            {
                if (!set.Contains(dataItem.Quantity))
                {
                    set.Add(dataItem.Quantity);
                    quantities.Add(dataItem.Quantity);
                }
            }
        }

        /// <summary>
        /// Groups data items with the DataItem.InstanceComparer comparer. Items that this comparer
        /// treats as equal share one DataItems list, and the pair takes its quantity from the first
        /// of them. Pairs appear in first-seen order across nodes, reaches, catchments and global
        /// data.
        /// </summary>
        public static List<Pair<IQuantity, DataItems>> QuantityDataItems(this IResultData resultData)
        {
            List<Pair<IQuantity, DataItems>> list = new List<Pair<IQuantity, DataItems>>();

            Dictionary<IDataItem, DataItems> cache = new Dictionary<IDataItem, DataItems>(DataItem.InstanceComparer);

            foreach (IRes1DNode node in resultData.Nodes)
            {
                foreach (IDataItem dataItem in node.DataItems)
                {
                    DataItems di;
                    if (!cache.TryGetValue(dataItem, out di))
                    {
                        di = new DataItems();
                        cache.Add(dataItem, di);
                        list.Add(new Pair<IQuantity, DataItems>(dataItem.Quantity, di));
                    }

                    di.Add(dataItem);
                }
            }

            foreach (IRes1DReach reach in resultData.Reaches)
            {
                foreach (IDataItem dataItem in reach.DataItems)
                {
                    DataItems di;
                    if (!cache.TryGetValue(dataItem, out di))
                    {
                        di = new DataItems();
                        cache.Add(dataItem, di);
                        list.Add(new Pair<IQuantity, DataItems>(dataItem.Quantity, di));
                    }

                    di.Add(dataItem);
                }
            }

            foreach (IRes1DCatchment catchment in resultData.Catchments)
            {
                foreach (IDataItem dataItem in catchment.DataItems)
                {
                    DataItems di;
                    if (!cache.TryGetValue(dataItem, out di))
                    {
                        di = new DataItems();
                        cache.Add(dataItem, di);
                        list.Add(new Pair<IQuantity, DataItems>(dataItem.Quantity, di));
                    }

                    di.Add(dataItem);
                }
            }

            foreach (IDataItem dataItem in resultData.GlobalData.DataItems)
            {
                DataItems di;
                if (!cache.TryGetValue(dataItem, out di))
                {
                    di = new DataItems();
                    cache.Add(dataItem, di);
                    list.Add(new Pair<IQuantity, DataItems>(dataItem.Quantity, di));
                }

                di.Add(dataItem);
            }
            
            return list;
        }

        /// <summary>
        /// Removes the step from TimesList and from the TimeData of every data item in all four
        /// sets, so that index i still means the same time everywhere. The index must lie in
        /// 0..NumberOfTimeSteps-1.
        /// </summary>
        public static void RemoveTimestep(this IResultData resultData, int timestepIndex)
        {
            if (timestepIndex < 0 || timestepIndex >= resultData.NumberOfTimeSteps)
                throw new IndexOutOfRangeException();

            resultData.TimesList.RemoveAt(timestepIndex);

            foreach (IRes1DNode node in resultData.Nodes)
            {
                foreach (IDataItem dataItem in node.DataItems)
                {
                    // Each item's TimeData must be non-null here; the loops do not skip items.
                    dataItem.TimeData.RemoveAt(timestepIndex);
                }
            }

            foreach (IRes1DReach reach in resultData.Reaches)
            {
                foreach (IDataItem dataItem in reach.DataItems)
                {
                    dataItem.TimeData.RemoveAt(timestepIndex);
                }
            }

            foreach (IRes1DCatchment catchment in resultData.Catchments)
            {
                foreach (IDataItem dataItem in catchment.DataItems)
                {
                    dataItem.TimeData.RemoveAt(timestepIndex);
                }
            }

            foreach (IDataItem dataItem in resultData.GlobalData.DataItems)
            {
                dataItem.TimeData.RemoveAt(timestepIndex);
            }
        }

        /// <summary>
        /// The interval follows the convention where 0 lies at or before the first step and
        /// NumberOfTimeSteps lies after the last; those ends clamp to the first or last stored
        /// value. Otherwise the result blends steps interval-1 and interval, with fraction as the
        /// weight of the later one. For example, interval 3 and fraction 0.25 give 0.75*v[2] +
        /// 0.25*v[3].
        /// </summary>
        public static double GetValue(this ITimeData data, int interval, double fraction, int elementIndex)
        {
            if (interval == 0)
                return data.GetValue(0, elementIndex);

            if (interval == data.NumberOfTimeSteps)
                return data.GetValue(data.NumberOfTimeSteps - 1, elementIndex);

            double value1 = data.GetValue(interval - 1, elementIndex);
            double value2 = data.GetValue(interval, elementIndex);

            return (1.0 - fraction) * value1 + fraction * value2;
        }

        /// <summary>
        /// Maps the configured unit system to a unit provider. Automatic is first replaced by the
        /// caller's choice. A null return means no conversion.
        /// </summary>
        internal static IUnitProvider GetUnitProvider(this IResultDataParameters resultDataParameters, UnitSystem automaticUnitSystem = UnitSystem.User)
        {
            // Automatic is replaced before the switch. If the caller also passes Automatic as the
            // fallback, no case matches and the method throws below.
            UnitSystem unitSystem = resultDataParameters.UnitSystem;
            if (unitSystem == UnitSystem.Automatic)
                unitSystem = automaticUnitSystem;

            switch (unitSystem)
            {
                case UnitSystem.Default:
                    return UserUnitDefaults.GetSIUnitProvider();
                // The user's own unit provider; without one set, null keeps the units as stored.
                case UnitSystem.User:
                    return resultDataParameters.UnitProvider;
                case UnitSystem.UBG:
                    return UserUnitDefaults.GetUBGUnitProvider();
                case UnitSystem.US:
                    return UserUnitDefaults.GetUSUnitProvider();
                case UnitSystem.Engine:
                    return UserUnitDefaults.GetEngineUnitProvider();
                case UnitSystem.NoConversion:
                    return null;
            }

            // Reached only for a value with no case, such as an integer cast to UnitSystem or an
            // Automatic fallback.
            throw new ArgumentOutOfRangeException("unitSystem", "Unknown unit system: " + unitSystem);
        }

        /// <summary>
        /// Makes sure steps timestepIndex to timestepIndex+length-1 exist by appending steps at the
        /// end. The start may equal the current count but not exceed it, so no gap of missing steps
        /// can form. For example, with 5 steps, index 3 and length 4, two steps are added to reach
        /// 7. Existing steps are never changed, and a range already covered adds nothing.
        /// </summary>
        public static void Expand(this ITimeData timeData, int timestepIndex, int length)
        {
            if (timestepIndex > timeData.NumberOfTimeSteps)
                throw new ArgumentException(string.Format("Expanding time data failed. Cannot expand time data from {0} when there is only {1} time steps of data. Expansion must grow incrementally", timestepIndex, timeData.NumberOfTimeSteps));

            while (timestepIndex + length > timeData.NumberOfTimeSteps)
            {
                timeData.Add();
            }
        }
    }
}
