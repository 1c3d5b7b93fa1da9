/*
 * Reads one item of a dfs0 file over a time window into parallel arrays of times and values. For
 * calendar time axes the file's own start and end decide whether the window overlaps the data at
 * all. For other axes the requested start time is taken as time zero of the file. A search from
 * the relative start time finds the first time step, and steps are then read in order until a read
 * fails or a step lies after the end time. The file is closed before each return.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>
    /// Util class for reading target data.
    /// </summary>
    public static class TargetData
    {
        /// <summary>
        /// Native method to read dfs0-file with target data.
        /// </summary>
        /// <param name="filePath">Filepath for the dfs0-file</param>
        /// <param name="itemNo">Item (column no.) in the dfs0-file with the data to be read</param>
        /// <param name="startTime">Start time for reading</param>
        /// <param name="endTime">End time for reading</param>
        /// <param name="obsTime">Output. Times of data</param>
        /// <param name="obsValues">Output. Observed values</param>
        /// <returns>Indication of success</returns>
        public static bool GetTargetData(
            string filePath, 
            int itemNo, 
            DateTime startTime, 
            DateTime endTime, 
            out DateTime[] obsTime, 
            out double[] obsValues)
        {
            // filePath is passed by ref, and the same variable is then used to open the file.
            if (!Util.FileExists(ref filePath))
                throw new System.IO.FileNotFoundException("dfs0 file with observed data missing", filePath);

            var dfsFile = DfsFileFactory.DfsGenericOpen(filePath);
            var timeAxis = dfsFile.FileInfo.TimeAxis;

            DateTime fileStart;
            DateTime fileEnd;
            double startRelTime, endRelTime;
            // The start and end times are converted to times relative to the axis so they can be
            // compared with step times read from the file.
            if (timeAxis.IsCalendar())
            {
                if (timeAxis is IDfsNonEqCalendarAxis nonEqCalendarAxis)
                {
                    fileStart = nonEqCalendarAxis.StartDateTime;
                    fileEnd = nonEqCalendarAxis.EndDateTime();
                }
                else if (timeAxis is IDfsEqCalendarAxis eqCalendarAxis)
                {
                    fileStart = eqCalendarAxis.StartDateTime;
                    fileEnd = eqCalendarAxis.EndDateTime();
                }
                else throw new Exception("Unknown calendar type time axis: " + timeAxis?.GetType());

                // If the requested window lies wholly before or after the file period, the method
                // reports failure with null outputs.
                if (startTime > fileEnd || fileStart > endTime)
                {
                    dfsFile.Close();
                    obsTime = null;
                    obsValues = null;
                    return false;
                }

                startRelTime = timeAxis.ToRelativeTime(startTime);
                endRelTime = timeAxis.ToRelativeTime(endTime);
            }
            else
            {
                // A non-calendar axis carries no dates, so the requested start is used as the file
                // start and only the window length is converted.
                fileStart = startTime;
                startRelTime = 0.0;
                endRelTime = timeAxis.ToRelativeTime((endTime - startTime).TotalSeconds);
            }

            // Search for start
            var tstep = dfsFile.Search(startRelTime);
            // A negative search result is turned into a step index by bitwise complement; for
            // example, -3 becomes 2.
            if (tstep < 0)
                tstep = ~tstep;

            // The start lies after the last step, so there is nothing to read.
            if (tstep == timeAxis.NumberOfTimeSteps)
            {
                dfsFile.Close();
                obsTime = null;
                obsValues = null;
                return false;
            }

            var obsTimeList = new List<DateTime>();
            var obsValueList = new List<double>();
            var itemData = dfsFile.CreateEmptyItemData(itemNo);
            for (var t = tstep; t < timeAxis.NumberOfTimeSteps; t++)
            {
                // Reading stops at the first failed read or the first step later than the end
                // time; steps exactly at the end time are kept.
                if (!dfsFile.ReadItemTimeStep(itemData, t) || itemData.Time > endRelTime)
                    break;
                obsTimeList.Add(fileStart.AddSeconds(itemData.TimeInSeconds(timeAxis)));
                // Only the first value of the item's data for each step is taken.
                obsValueList.Add(Convert.ToDouble(itemData.Data.GetValue(0)));
            }

            dfsFile.Close();

            obsTime = obsTimeList.ToArray();
            obsValues = obsValueList.ToArray();

            // If no step was read, the outputs are empty arrays rather than null, and the result
            // is false.
            return obsTime.Length > 0;
        }
    }
}
