using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>Time Series Data Items/Columns</summary>
    public interface ITsItemData
    {
        /// <summary>The data array</summary>
        Array DataArray { get; set; }
    }

    /// <summary>Time Series Data Items/Columns</summary>
    public interface ITsItemData<T> : ITsItemData
    {
        ///<summary>The data list</summary>
        IList<T> Data { get; }

        ///<summary>Access data at time step index</summary>
        T GetData(int timeStepIndex);

        /// <summary>
        /// Get value
        /// </summary>
        /// <param name="time">The time</param>
        T GetValue(DateTime time);

        /// <summary>
        /// Get value
        /// </summary>
        /// <param name="time">The time</param>
        /// <param name="lastInterval">The last interval</param>
        T GetValue(DateTime time, ref int lastInterval);

        /// <summary>
        /// Get accumulated value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        T GetAccumulatedValue(DateTime start, DateTime end);

        /// <summary>
        /// Get accumulated value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        /// <param name="lastInterval">The last interval</param>
        T GetAccumulatedValue(DateTime start, DateTime end, ref int lastInterval);

        /// <summary>
        /// Get mean value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        T GetMeanValue(DateTime start, DateTime end);

        /// <summary>
        /// Get mean value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        /// <param name="lastInterval">The last interval</param>
        T GetMeanValue(DateTime start, DateTime end, ref int lastInterval);

        /// <summary>
        /// Get max value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        T GetMaxValue(DateTime start, DateTime end);

        /// <summary>
        /// Get max value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        /// <param name="lastInterval">The last interval</param>
        T GetMaxValue(DateTime start, DateTime end, ref int lastInterval);

        /// <summary>
        /// Get min value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        T GetMinValue(DateTime start, DateTime end);

        /// <summary>
        /// Get min value
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="end">The end time</param>
        /// <param name="lastInterval">The last interval</param>
        T GetMinValue(DateTime start, DateTime end, ref int lastInterval);
    }
}
