using LANNOLOR.EPANetWrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Class with static methods for accessing the EPANet Results unmanaged dll functions
    /// </summary>
    public static class EpanetResultFileWrapper
    {
        #region Return code information

        /// <summary>
        /// Maps a native error code to a readable message; F_NO_ERROR gives an empty string and any
        /// unlisted code gives "Unknown error".
        /// </summary>
        public static string EPANetErrorToString(this EPANetError error)
        {
            switch (error)
            {
                case EPANetError.F_NO_ERROR :
                    return string.Empty;
                case EPANetError.F_END_OF_FILE :
                    return "End of file was reached";
                case EPANetError.F_FAIL_DATA:
                    return "Failed reading/writing data from/to the file. File is corrupt, not a EPANet result file or handled incorrectly, or data is invalid";
                case EPANetError.F_FAIL_ILLEGEAL_TSTEP:
                    return "The time step number is out of range";
                case EPANetError.F_FAIL_ILLEGEAL_ITEM:
                    return "The item number is out of range";
                case EPANetError.F_ERR_MALLOC :
                    return "Error allocating memory";
                case EPANetError.F_ERR_READ :
                    return "Error reading file. Common reasons: File has zero size, file is open in write-only mode, disc is corrupt";
                case EPANetError.F_ERR_WRITE :
                    return "Error writing data to disc. Common reasons: Disc is full, filename is invalid, not enough available memory (for write buffers)";                
                case EPANetError.F_ERR_OPEN :
                    return "Error opening file. Filename is invalid, or header could not be read (corrupt, or not a EPANet result file)";
                case EPANetError.F_ERR_CLOSE :
                    return "Error closing file";
                case EPANetError.F_ERR_INVALID_FILE :
                    return "Error invalid file.";
                case EPANetError.F_ERR_FLUSH :
                    return "Error flushing data to disc. Disc/quota may be full"; 
                case EPANetError.F_ERR_SEEK :
                    return "Error seeking in file. File has been truncated or disc is corrupt"; 
                case EPANetError.F_ERR_ITEMNO :
                    return "An item number is out of range";
                case EPANetError.F_ERR_INDEX :
                    return "An index number is out of range";
                case EPANetError.F_ERR_DTYPE :
                    return "A data type does not match (internal error). File is most likely corrupt";
                case EPANetError.F_ERR_DATA :
                    return "Error in file data, file is most likely corrupt";
                case EPANetError.F_ERR_DATE_FORMAT :
                    return "Date format is invalid. Must be YYYY-MM-dd";
                case EPANetError.F_ERR_TIME_FORMAT :
                    return "Time format is invalid. Must be hh:mm:ss";
                case EPANetError.F_ERR_SIZE :
                    return "A size does not match (internal error). File is most likely corrupt";
                case EPANetError.F_ERR_TAG :
                    return "Error reading LANNOLOR DFS tag (LANNOLOR_). Most likely file is not a EPANet result file";
                case EPANetError.F_ERR_READONLY :
                    return "Trying to write to a file in read-only mode";                
                case EPANetError.F_ERR_SKIP :
                    return " Error skipping a logical block (internal error). Most likely file is corrupt";                
                case EPANetError.F_ERR_APPTAG :
                    return " Error reading LANNOLOR DFS API tag (DFS_). Most likely file is not a EPANet result file";
                case EPANetError.F_ERR_AXIS :
                    return "Wrong axis type number (internal error). Most likely the file is corrupt";                                
                case EPANetError.F_ERR_CTYPE :
                    return "Error reading logical block type (internal error). Most likely the file is corrupt";                                                
                case EPANetError.F_ERR_EUM :
                    return "EUM unit and type does not match";
                case EPANetError.F_ERR_NOT_DTX :
                    return "File is not a dtx file, though loaded as such"; 
                case EPANetError.F_ERR_PLUGIN :
                    return "Plugin extension error"; 
                case EPANetError.F_ERR_MAGICNUM :
                    return "File is not saved properly. Most likely the engine is not completed properly. Please see the summmary file for details.";
               default :
                    return "Unknown error";
            }
        }

        /// <summary>
        /// Throws on any non-zero code; the message carries the readable text followed by the enum
        /// name in brackets.
        /// </summary>
        internal static void CheckReturnCode(int rc)
        {
            if (rc != (int)EPANetError.F_NO_ERROR)            
            {
                EPANetError err = (EPANetError) rc;
                string s = EPANetErrorToString(err);
                throw new EPANetResultFileException(err, s + " (" + err  + ")");                
            }
        }

        /// <summary>
        /// Same as the overload above, with extra context such as a file path appended after a
        /// colon.
        /// </summary>
        internal static void CheckReturnCode(int rc, string add)
        {
            if (rc != (int)EPANetError.F_NO_ERROR)
            {
                EPANetError err = (EPANetError)rc;
                string s = EPANetErrorToString(err);
                throw new EPANetResultFileException(err, s + " (" + err + "): " + add);
            }
        }
        
        /// <summary>
        /// Despite its name, returns true only for F_NO_ERROR; every other code, including
        /// F_END_OF_FILE, gives false.
        /// </summary>
        internal static bool CheckEOF(int rc)
        {
            EPANetError err = (EPANetError)rc;
            if (err == EPANetError.F_NO_ERROR )
                return true;
            return false;
        }

        #endregion

        #region Result file
    
       /// <summary>
        /// Open the result file(*.out file), aquire the file handle.
        /// </summary>
        /// <param name="pathname">File name and/or path of the result file to open[in] </param>
        /// <param name="fileHandleRtn">Handle for the opened result file. [out]    </param>
        /// <returns>Error code</returns>
       public static void EpanetResultFileOpen(string pathname, out IntPtr fileHandleRtn)
        {
            EpanetResultFileWrapper.CheckReturnCode(EPANetResultDllAccess.epanetResultFileOpen(pathname, out fileHandleRtn), pathname);            
        }

        /// <summary>
        /// Read the result file header.
        /// </summary>
        /// <param name="fileHandle">File handle [in]    </param>
        /// <param name="includeDynamicPart">Whether to include dynamic part in the result file header[in]    </param>
        /// <param name="headerHandleRtn">Result file header handle [out]  </param>
        /// <returns></returns>
        public static EPANetError EpanetResultFileReadHeader(IntPtr fileHandle, int includeDynamicPart, out IntPtr headerHandleRtn)
        {
           // Unlike open and close, the header read code is returned rather than thrown, so a
           // failed read surfaces only through the caller's check.
           return (EPANetError)EPANetResultDllAccess.epanetResultFileReadHeader(fileHandle, includeDynamicPart, out headerHandleRtn);
        }
    
        /// <summary>
        /// Close the open result file(with a following .out file close)
        /// </summary>
        /// <param name="fileHandle">Handle to close </param>
        /// <returns>Error code</returns>
        public static void EpanetResultClose(IntPtr headerHandleRtn, IntPtr fileHandleRtn)
        {
            // Releases both handles in one native call, so the header handle must come from this
            // same file handle.
            EpanetResultFileWrapper.CheckReturnCode(EPANetResultDllAccess.epanetResultFileClose(headerHandleRtn, fileHandleRtn));
        }

        /// <summary>
        /// Get item nos, which are usually 5 result quantity lists for link and node each
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Number of result values</returns>
        /// <remarks>Multiple results are founded on each quantity, but only put as one result in the .out result file engine. Correspondingly, 
        /// 5 quantity result list and node time series is extracted for each node and link. Number of result values = 5+Number of nodes + number of links</remarks>
        public static int EpanetResultGetItemNo(IntPtr headerHandleRtn)
        {         
            return EPANetResultDllAccess.getNoOfItems(headerHandleRtn);
        }

        /// <summary>
        /// Get total number of periods.
        /// </summary>
        /// <param name="fileHandle">Handle to result file</param>
        /// <returns>Number of periods</returns>
        public static int EpanetResultNoOfPeriod(IntPtr fileHandleRtn)
        {
            return EPANetResultDllAccess.getResultNumberOfPeriod(fileHandleRtn);
        }

        /// <summary>
        /// Get reporting time step of the water distribution network.
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Reporting time step</returns>
        public static int GetReportingTimestep(IntPtr headerHandleRtn)
        {
            return EPANetResultDllAccess.getReportingTimestep(headerHandleRtn);           
        }

        /// <summary>
        /// Get reporting start time of the water distribution network
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Reporting time step</returns>
        public static int GetReportingStartTime(IntPtr headerHandleRtn)
        {
            return EPANetResultDllAccess.getReportingStartTime(headerHandleRtn);
        }

        /// <summary>
        /// Get result element numbers from result item: 
        /// for node result, it is node numbers in result item(and result file header);  
        /// for links result, it is links numbers in result item(and result file header). 
        /// These is no overlap of number when combining.
        /// </summary>
        /// <param name="headerHandle">result file header handle</param>
        /// <param name="itemNo">item in the result file</param>
        /// <returns>an integer as number of item elements</returns>
        public static int GetResultNumberOfItemElements(IntPtr headerHandle, int itemNo)
        {
            return EPANetResultDllAccess.getResultNumberOfItemElements(headerHandle, itemNo);
        }

        /// <summary>
        /// Calculates the duration of the model simulation, in seconds
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Duration in seconds</returns>
        public static int GetSimulationDuration(IntPtr headerHandleRtn)
        {
            return EPANetResultDllAccess.getSimulationDuration(headerHandleRtn);
        }

        /// <summary>
        /// Gets the number of hydraulic simulation steps(including steady states)
        /// Based on the duration and report time step
        /// For node and link, it also includes the intermediate steps(should be used with caution)
        /// </summary>
        /// <param name="headerHandleRtn"></param>
        /// <returns></returns>
        public static int GetNumberOfSimulationPeriod(IntPtr headerHandleRtn)
        {
            // Periods are counted inclusive of the start: a duration of 86400 s with a 3600 s step
            // gives 86400 / 3600 + 1 = 25. Integer division drops any partial final step.
            int duration = EPANetResultDllAccess.getSimulationDuration(headerHandleRtn);
            int repStep = EPANetResultDllAccess.getReportingTimestep(headerHandleRtn);
            // A zero or negative step yields 0 instead of dividing by zero.
            if (repStep > 0)
                return duration / repStep + 1;
            else
                return 0;
        }

        /// <summary>
        /// Get values by item Rtn. 
        /// This method reads the entire data for the item as a single call, so count should be at least as large as length of dimension [element numbers] X [number of periods].
        /// Values are ordered by step then element.
        /// Values = [e1t1, e2t1, ... , ent1, e1t2, ...  ..., entm]
        /// </summary>
        /// <param name="fileHandle">Handle to result file </param>
        /// <param name="headerHandle">Handle to result file header</param>
        /// <param name="itemNo">item(series) number</param>
        /// <returns>All values for requested item</returns>
        public static float[] GetItemValues(IntPtr fileHandle, IntPtr headerHandle, int itemNo)
        {
            // The buffer is sized from the element count and period count, so the native call must
            // write no more than count * nSteps floats.
            int count = EPANetResultDllAccess.getResultNumberOfItemElements(headerHandle, itemNo);
            int nSteps = EPANetResultDllAccess.getResultNumberOfPeriod(fileHandle);

            float[] values = null;
            if (count > 0 && nSteps > 0)
            {
                IntPtr outArray = IntPtr.Zero;
                try
                {
                    int sizeOfSingle = Marshal.SizeOf(typeof(float));
                    // The byte size is computed in long, since for example 100000 elements times
                    // 10000 steps times 4 bytes overflows int.
                    outArray = Marshal.AllocHGlobal(new IntPtr((long)count * nSteps * sizeOfSingle));
                    EPANetResultDllAccess.getItemValues(fileHandle, headerHandle, itemNo, outArray);
                    values = new float[checked(count * nSteps)];
                    Marshal.Copy(outArray, values, 0, (count * nSteps));
                }
                finally
                {
                    // Native memory is always released, including when the native read or the copy
                    // throws.
                    if (outArray != IntPtr.Zero)
                        Marshal.FreeHGlobal(outArray);
                }
            }
            return values;
        }

        /// <summary>
        /// Get values by item Rtn and timestep.
        /// Values are ordered by element ID/index.
        /// Values = [v1, v2, ..., vnEleID]
        /// </summary>
        /// <param name="fileHandle">Handle to result file</param>
        /// <param name="headerHandle">Handle to result file header</param>       
        /// <param name="itemNo">Item in the result file</param>
        /// <param name="indexOfTimestep">Timestep number</param>
        /// <returns>All values for requested item at the given timestep</returns>
        public static float[] GetItemTimestepValues(IntPtr fileHandle, IntPtr headerHandle, int itemNo, int indexOfTimestep)
        {
            int count = EPANetResultDllAccess.getResultNumberOfItemElements(headerHandle, itemNo);
            
            float[] values = null;
            if (count > 0)
            {
                IntPtr outArray = IntPtr.Zero;
                try
                {
                    int sizeOfSingle = Marshal.SizeOf(typeof(float));
                    // Room for one float per element of the item at one step, for example 50 nodes
                    // gives 200 bytes.
                    outArray = Marshal.AllocHGlobal(count * sizeOfSingle);
                    // The native return code is checked, so a bad step index throws rather than
                    // returning whatever the buffer holds.
                    CheckReturnCode(EPANetResultDllAccess.getItemTimeStepValues(fileHandle, headerHandle, itemNo, indexOfTimestep, outArray));
                    values = new float[count];
                    Marshal.Copy(outArray, values, 0, count);
                }
                finally
                {
                    if (outArray != IntPtr.Zero)
                        Marshal.FreeHGlobal(outArray);
                }
            }
            return values;
        }

        /// <summary>
        /// Convert value based on prolog quantityUnitsOption
        /// </summary>
        /// <param name="quantityUnits">QuantityUnitsOption: FlowQuantityUnits & PressureQuantityUnits</param>
        /// <param name="value">output quantityUnits</param>
        /// <returns>QuantityUnit</returns>
        public static string UnitConvertion(QuantityUnitsOption quantityUnits, int value)
        {            
            // Returns null for an option kind or code not listed below.
            string unit=null;
            switch (quantityUnits)
            {
                case QuantityUnitsOption.FlowQuantityUnits:
                    switch (value)
                    {
                        case (int)HydraulicFlowUnitsOption.CFS:
                            unit = "cfs";
                            break;
                        case (int)HydraulicFlowUnitsOption.GPM:
                            unit = "gpm";
                            break;
                        case (int)HydraulicFlowUnitsOption.MGD:
                            unit = "mgd";
                            break;
                        case (int)HydraulicFlowUnitsOption.IMGD:
                            unit = "imp. mgd";
                            break;
                        case (int)HydraulicFlowUnitsOption.AFD:
                            unit = "acre-ft/d";
                            break;
                        case (int)HydraulicFlowUnitsOption.LPS:
                            unit = "l/s";
                            break;
                        case (int)HydraulicFlowUnitsOption.LPM:
                            unit = "l/min";
                            break;
                        case (int)HydraulicFlowUnitsOption.MLD:
                            unit = "ml/day";
                            break;
                        case (int)HydraulicFlowUnitsOption.CMH:
                            unit = "cm/h";
                            break;
                        case (int)HydraulicFlowUnitsOption.CMD:
                            unit = "cm/day";
                            break;                   
                    }
                    break;
                case QuantityUnitsOption.PressureQuantityUnits:
                    switch (value)
                    {
                        case (int)PressureQuantityUnits.PSI:
                            unit = "psi";
                            break;
                        case (int)PressureQuantityUnits.KPA:
                            unit = "kPa";
                            break;
                        case (int)PressureQuantityUnits.MCOL:
                            unit = "m";
                            break;
                    }
                    break;
            }
            return unit;
        }

        //Helper function to convert an unmanaged string(utf-8) to a managed version 
        internal static string ConvertUTF8ToUnicode(IntPtr ptr, int byteCount)
        {
            // byteCount is the length in bytes of the UTF-8 name, not a character count; names are
            // not expected to be NUL-terminated.
            byte[] utfBytes= new byte[byteCount];
            Marshal.Copy(ptr, utfBytes, 0, byteCount);
            byte[] unicodeBytes = System.Text.Encoding.Convert(Encoding.UTF8, Encoding.Unicode, utfBytes);
            return Encoding.Unicode.GetString(unicodeBytes);
        }

        /// <summary>
        /// Get Node Items in the prolog section, which is correspondent with that in the result file header.
        /// </summary>
        /// <param name="headerHandle"></param>
        /// <returns>a list of node items if successful; otherwise, an empty list</returns>
        public static List<NodeItem> GetPrologNodeItems(IntPtr headerHandle)
        {
            // Entries whose native read fails are skipped, so list positions can differ from
            // native node indices when any read fails.
            List<NodeItem> nodeitems = new List<NodeItem>();
            int noOfNodes = EPANetResultDllAccess.epanetResultFileGetNoOfNodes(headerHandle);

            for (int nodeIndex = 0; nodeIndex < noOfNodes; nodeIndex++)
            {
                IntPtr nodeName;
                int nameSize;
                float elevation;

                // Node indices passed to the native side are zero based.
                int returncode = EPANetResultDllAccess.epanetResultFileGetPrologNodeItem(headerHandle, nodeIndex, out nodeName, out nameSize,
                    out elevation);
               if (returncode == (int)EPANetError.F_NO_ERROR)
                    nodeitems.Add(new NodeItem() { ID_String = ConvertUTF8ToUnicode(nodeName, nameSize), Elevation = elevation });
            }
            return nodeitems;
        }

        /// <summary>
        /// Get Link Items in the prolog section, which is correspondent with that in the result file header.
        /// </summary>
        /// <param name="headerHandle"></param>
        /// <returns>a list of link items if successful; otherwise, an empty list </returns>
        public static List<LinkItem> GetPrologLinkItems(IntPtr headerHandle)
        {
            // As with nodes, failed entries are skipped and later items shift down in the list.
            List<LinkItem> linkitems = new List<LinkItem>();
            int noOfLinks = EPANetResultDllAccess.epanetResultFileGetNoOfLinks(headerHandle);
            try

            {
                for (int linkIndex = 0; linkIndex < noOfLinks; linkIndex++)
                {
                    IntPtr linkName;
                    int nameSize, fromIndex, toIndex, typeIndex;
                    float length, diameter;

                    int returncode = EPANetResultDllAccess.epanetResultFileGetPrologLinkItem(headerHandle, linkIndex, out linkName, out nameSize,
                        out fromIndex, out toIndex, out typeIndex, out length, out diameter);
                    if (returncode == (int)EPANetError.F_NO_ERROR)
                        linkitems.Add(new LinkItem()
                        {
                            ID_String = ConvertUTF8ToUnicode(linkName, nameSize),
                            Index_Head = fromIndex,
                            Index_Tail = toIndex,
                            Type_Code = typeIndex,
                            Length = length,
                            Diameter = diameter
                        });
                }
            }
            catch (Exception)
            {
                throw;
            }
            return linkitems;
        }

        /// <summary>
        /// Get Tank Items in the prolog section, which is correspondent with that in the result file header.
        /// </summary>
        /// <param name="headerHandle"></param>
        /// <returns>a list of Tank items if successful; otherwise, an empty list</returns>
        public static List<TankItem> GetPrologTankItems(IntPtr headerHandle)
        {
            List<TankItem> tankitems = new List<TankItem>();
            // Each tank refers to its node through Node_Index rather than a name.
            int noOfTanks = EPANetResultDllAccess.epanetResultFileGetNoOfTanks(headerHandle);

            for (int tankIndex = 0; tankIndex < noOfTanks; tankIndex++)
            {
                int nodeIndex;
                float area;
                int returncode = EPANetResultDllAccess.epanetResultFileGetPrologTankItem(headerHandle, tankIndex,out nodeIndex, out area);
                if (returncode == (int)EPANetError.F_NO_ERROR)
                    tankitems.Add(new TankItem() { Node_Index = nodeIndex, Cross_Sectional_Area = area });
            }
            return tankitems;
        }
        #endregion

        #region Test methods

        public static int GetResultFileNoOfNodes(IntPtr resultHeaderHandle)
        {
            return EPANetResultDllAccess.epanetResultFileGetNoOfNodes(resultHeaderHandle);
        }

        public static int GetResultFileNoOfLinks(IntPtr resultHeaderHandle)
        {
            return EPANetResultDllAccess.epanetResultFileGetNoOfLinks(resultHeaderHandle);
        }

        public static int GetResultFileNoOfTanks(IntPtr resultHeaderHandle)
        {
            return EPANetResultDllAccess.epanetResultFileGetNoOfTanks(resultHeaderHandle);
        }
        #endregion


        private static T ByteToStructure<T>(byte[] dataBuffer)
        {
            object structure = null;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr allocIntPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(dataBuffer, 0, allocIntPtr, size);
                structure = Marshal.PtrToStructure(allocIntPtr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(allocIntPtr);
            }
            return (T)structure;
        }

        #region New API function since V2.0

        /// <summary>
        /// Maximum demand charge incurred over the entire analysis period.
        /// </summary>
        /// <param name="resultHeaderHandle">Result file handle</param>
        /// <returns>Max. demand charge, [$].</returns>
        public static float GetPeakDemandCost(IntPtr resultHeaderHandle)
        {
            
            // Both energy readers fetch the same native structure; the pointer is not released
            // here.
            IntPtr energyUsePointer = IntPtr.Zero;
            EPANetResultDllAccess.getenergyUseInfo(resultHeaderHandle, out energyUsePointer);
            // PtrToStructure on a zero pointer would fail, so this relies on the header having
            // been read with the dynamic part.
            EnergyUse energy = Marshal.PtrToStructure<EnergyUse>(energyUsePointer);
            return energy.PeakDemandCost;
        }

        /// <summary>
        /// Get the energy used by each pump during simulation.
        /// </summary>
        /// <param name="resultHeaderHandle">Result file handle</param>
        /// <returns>Structure containing pump energy utilization statistics.</returns>
        public static List<PumpEnegyStatistic> GetPumpenergyUseInfo(IntPtr resultHeaderHandle)
        {
            List<PumpEnegyStatistic> pumpEnegyStatistics = new List<PumpEnegyStatistic>();

            IntPtr energyUsePointer = IntPtr.Zero;
            EPANetResultDllAccess.getenergyUseInfo(resultHeaderHandle, out energyUsePointer);
            EnergyUse energy = Marshal.PtrToStructure<EnergyUse>(energyUsePointer);

            // Pump records are laid out back to back in native memory; record i starts at i times
            // the managed struct size, so the struct layout must match the native record size.
            int count = energy.PumpsNumber;
            IntPtr pumps= energy.PumpsEnegyStatistic;

            int size = Marshal.SizeOf<PumpEnegyStatistic>();
            for (int i = 0; i < count; i++)
            {
                pumpEnegyStatistics.Add(Marshal.PtrToStructure<PumpEnegyStatistic>(IntPtr.Add(pumps, size*i)));
            }
            return pumpEnegyStatistics;
        }
        #endregion
    }

}
