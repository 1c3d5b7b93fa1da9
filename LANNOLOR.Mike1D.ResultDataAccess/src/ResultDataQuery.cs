/*
 * Answers time-series questions about result data by id. A ResultDataSearch finds the node, reach
 * or catchment, FindDataItem picks the data item whose quantity Id matches case-insensitively, and
 * an element index selects one grid point. The series is returned as a float array. A missing
 * object or quantity gives null for series and float.MinValue for single values. Times come from
 * the result data's TimesList, which the interpolation and sums index in step with the data items.
 */
using LANNOLOR.Mike1D.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class ResultDataQuery
    {
        protected IResultData _resultData;
        protected ResultDataSearch _searcher;

        public ResultDataQuery(IResultData resultData) : this(resultData, null)
        {
        }

        /// <summary>
        /// ignoreCase is passed to the searcher unchanged; the one-argument constructor passes
        /// null. Quantity matching in FindDataItem always ignores case, whatever this is set to.
        /// </summary>
        public ResultDataQuery(IResultData resultData, bool? ignoreCase)
        {
            _resultData = resultData;
            _searcher = new ResultDataSearch(resultData, ignoreCase);
        }

        public float[] GetNodeValues(string nodeId, string quantityId)
        {
            IRes1DNode node = _searcher.FindNode(nodeId);
            if (node == null)
                return null;

            IDataItem dataItem = FindDataItem(node, quantityId);
            if (dataItem == null)
                return null;

            // Element 0 is the only value of a node's scalar data item.
            return dataItem.CreateTimeSeriesData(0);
        }
        
        public float[] GetReachValues(string reachName, double chainage, string quantityId)
        {
            IRes1DReach reach = _searcher.FindReach(reachName, chainage);
            if (reach == null)
                return null;

            IDataItem dataItem = FindDataItem(reach, quantityId);
            if (dataItem == null)
                return null;

            // Picks the element whose grid point chainage is nearest the requested one, since the
            // exact chainage may not hold a result point.
            int elementIndex = FindClosestElement(reach, chainage, dataItem);
            
            return dataItem.CreateTimeSeriesData(elementIndex);
        }

        public float[] GetReachStartValues(string reachName, string quantityId)
        {
            IList<IRes1DReach> reaches = _searcher.FindReaches(reachName);
            if (reaches == null)
                return null;

            // Uses the first reach the searcher returns for this name and its first element.
            IDataItem dataItem = FindDataItem(reaches[0], quantityId);
            if (dataItem == null)
                return null;

            return dataItem.CreateTimeSeriesData(0);
        }
        
        public float[] GetReachEndValues(string reachName, string quantityId)
        {
            IList<IRes1DReach> reaches = _searcher.FindReaches(reachName);
            if (reaches == null)
                return null;

            // Uses the last reach returned for the name and the last element of its data item.
            IDataItem dataItem = FindDataItem(reaches[reaches.Count - 1], quantityId);
            if (dataItem == null)
                return null;

            return dataItem.CreateTimeSeriesData(dataItem.NumberOfElements - 1);
        }

        /// <summary>
        /// For each time step, adds every element of every matching data item across all reaches
        /// with this name. Reaches without the quantity are skipped, and null is returned only if
        /// none has it. For example, reaches with 3 and 2 elements add 5 values per step. The sum
        /// is kept in float.
        /// </summary>
        public float[] GetReachSumValues(string reachName, string quantityId)
        {
            IList<IRes1DReach> reaches = _searcher.FindReaches(reachName);
            if (reaches == null)
                return null;

            List<IDataItem> dataItems = new List<IDataItem>();
            
            foreach (IRes1DReach reach in reaches)
            {
                IDataItem dataItem = FindDataItem(reach, quantityId);
                if (dataItem != null)
                    dataItems.Add(dataItem);
            }

            if (dataItems.Count == 0)
                return null;

            float[] values = new float[_resultData.NumberOfTimeSteps];
            
            for (int timeIndex = 0; timeIndex < _resultData.NumberOfTimeSteps; timeIndex++)
            {
                float sum = 0;
                
                foreach (var dataItem in dataItems)
                {
                    for (int i = 0; i < dataItem.NumberOfElements; i++)
                    {
                        sum += dataItem.GetValue(timeIndex, i);
                    }
                }

                values[timeIndex] = sum;
            }

            return values;
        }

        /// <summary>
        /// Returns float.MinValue when the reach, the quantity or an in-range time is missing.
        /// </summary>
        public float GetReachValue(string reachName, double chainage, string quantityId, DateTime time)
        {
            IRes1DReach reach = _searcher.FindReach(reachName, chainage);
            if (reach == null)
                return float.MinValue;

            IDataItem dataItem = FindDataItem(reach, quantityId);
            if (dataItem == null)
                return float.MinValue;

            int elementIndex = FindClosestElement(reach, chainage, dataItem);

            return TimeInterpolate(time, dataItem, elementIndex);
        }

        public float[] GetCatchmentValues(string catchmentId, string quantityId)
        {
            IRes1DCatchment catchment = _searcher.FindCatchment(catchmentId);
            if (catchment == null)
                return null;

            IDataItem dataItem = FindDataItem(catchment, quantityId);
            if (dataItem == null)
                return null;

            return dataItem.CreateTimeSeriesData(0);
        }
        
        public DateTime[] GetDateTimes()
        {
            return _resultData.TimesList.ToArray();
        }

        public string[] GetDateTimesAsStrings(string format = "u")
        {
            // The default "u" format is the standard universal sortable date/time pattern.
            return _resultData.TimesList.Select(t => t.ToString(format)).ToArray();
        }
        
        /// <summary>
        /// Linear scan that returns the first data item whose quantity Id matches with an ordinal,
        /// case-insensitive comparison.
        /// </summary>
        public IDataItem FindDataItem(IRes1DDataSet dataSet, string quantityId)
        {
            for (int i = 0; i < dataSet.DataItems.Count; i++)
            {
                IDataItem candidate = dataSet.DataItems[i];

                if (StringComparer.OrdinalIgnoreCase.Equals(candidate.Quantity.Id, quantityId))
                    return candidate;
            }

            return null;
        }

        /// <summary>
        /// IndexList maps each element to its grid point, so distances use the grid point that the
        /// element actually stores. Strict less-than keeps the earlier element on ties, and -1
        /// comes back when the item has no elements. For example, elements at chainages 0, 50 and
        /// 100 and a request for 70 give distances 70, 20 and 30, so element 1 is chosen.
        /// </summary>
        public int FindClosestElement(IRes1DReach reach, double chainage, IDataItem dataItem)
        {
            double minDiff = Double.MaxValue;
            int bestIndex = -1;
            for (int elementIndex = 0; elementIndex < dataItem.NumberOfElements; elementIndex++)
            {
                double diff = Math.Abs(reach.GridPoints[dataItem.IndexList[elementIndex]].Chainage - chainage);
                if (diff < minDiff)
                {
                    minDiff = diff;
                    bestIndex = elementIndex;
                }
            }

            return bestIndex;
        }

        public float TimeInterpolate(DateTime time, IDataItem dataItem, int elementIndex)
        {
            // With a single time step nothing can be interpolated, so only an exact time match
            // gives a value.
            if (_resultData.TimesList.Count == 1)
            {
                if (_resultData.TimesList[0] == time)
                    return dataItem.GetValue(0, elementIndex);
                return float.MinValue;
            }
            
            double fraction;
            int interval = MathUtil.GetInterval(time, _resultData.TimesList, out fraction);

            // Interval 0 or Count means the time lies outside the stored range. Unlike the
            // clamping ITimeData.GetValue extension, this returns float.MinValue there.
            if (interval == 0 || interval == _resultData.TimesList.Count)
                return float.MinValue;

            float firstValue = dataItem.GetValue(interval - 1, elementIndex);
            float secondValue = dataItem.GetValue(interval, elementIndex);

            // Linear blend where fraction is the weight of the later step; fraction 0.4 gives
            // 0.6*first + 0.4*second.
            return (float)((1.0 - fraction)*firstValue + fraction*secondValue);
        }
    }
}
