using LANNOLOR.EPANetResult.EpanetResultWrapper;
using LANNOLOR.EPANetWrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Class with static methods for accessing the EPANet Results unmanaged dll functions
    /// </summary>
    public static class ResxResultFileWrapper
    {
        #region Result file
    
       /// <summary>
        /// Open the result file(*.out file), aquire the file handle.
        /// </summary>
        /// <param name="pathname">File name and/or path of the result file to open[in] </param>
        /// <param name="fileHandleRtn">Handle for the opened result file. [out]    </param>
        /// <returns>Error code</returns>
       public static void ResxResultFileOpen(string pathname, out IntPtr fileHandleRtn)
        {
            // Open errors are reported through the shared EPANet error codes and messages.
            EpanetResultFileWrapper.CheckReturnCode(ResxResultDllAccess.resxResultFileOpen(pathname, out fileHandleRtn), pathname);            
        }

        /// <summary>
        /// Read the result file header.
        /// </summary>
        /// <param name="fileHandle">File handle [in]    </param>
        /// <param name="includeDynamicPart">Whether to include dynamic part in the result file header[in]    </param>
        /// <param name="headerHandleRtn">Result file header handle [out]  </param>
        /// <returns></returns>
        public static EPANetError ResxResultFileReadHeader(IntPtr fileHandle, int includeDynamicPart, out IntPtr headerHandleRtn)
        {
            // Returned unchecked; this method does not throw on a failed read.
            return (EPANetError)ResxResultDllAccess.resxResultFileReadHeader(fileHandle, includeDynamicPart, out headerHandleRtn);
        }
    
        /// <summary>
        /// Close the open result file(with a following .out file close)
        /// </summary>
        /// <param name="fileHandle">Handle to close </param>
        /// <returns>Error code</returns>
        public static void ResxResultClose(IntPtr headerHandleRtn, IntPtr fileHandleRtn)
        {
            EpanetResultFileWrapper.CheckReturnCode(ResxResultDllAccess.resxResultFileClose(headerHandleRtn, fileHandleRtn));
        }

        /// <summary>
        /// Get item nos, which are usually 5 result quantity lists for link and node each
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Number of result values</returns>
        /// <remarks>Multiple results are founded on each quantity, but only put as one result in the .out result file engine. Correspondingly, 
        /// 5 quantity result list and node time series is extracted for each node and link. Number of result values = 5+Number of nodes + number of links</remarks>
        public static int ResxResultGetItemNo(IntPtr headerHandleRtn)
        {         
            return ResxResultDllAccess.getResxNoOfItems(headerHandleRtn);
        }

        /// <summary>
        /// Get total number of periods.
        /// </summary>
        /// <param name="fileHandle">Handle to result file</param>
        /// <returns>Number of periods</returns>
        public static int ResxResultNoOfPeriod(IntPtr headerHandleRtn)
        {
            return ResxResultDllAccess.getResxNumberOfPeriod(headerHandleRtn);
        }

        /// <summary>
        /// Get reporting time step of the water distribution network.
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Reporting time step</returns>
        public static int GetResxReportingTimestep(IntPtr headerHandleRtn)
        {
            return ResxResultDllAccess.getResxReportingTimestep(headerHandleRtn);           
        }

        /// <summary>
        /// Get reporting start time of the water distribution network
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Reporting time step</returns>
        public static int GetResxReportingStartTime(IntPtr headerHandleRtn)
        {
            return ResxResultDllAccess.getResxReportingStartTime(headerHandleRtn);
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
        public static int GetResxNumberOfItemElements(IntPtr headerHandle, int itemNo)
        {
            return ResxResultDllAccess.getResxNumberOfItemElements(headerHandle, itemNo);
        }

        /// <summary>
        /// Calculates the duration of the model simulation, in seconds
        /// </summary>
        /// <param name="headerHandleRtn">Handle to result file header</param>
        /// <returns>Duration in seconds</returns>
        public static int GetResxSimulationDuration(IntPtr headerHandleRtn)
        {
            return ResxResultDllAccess.getResxSimulationDuration(headerHandleRtn);
        }

        /// <summary>
        /// Gets the number of hydraulic simulation steps(including steady states)
        /// Based on the duration and report time step
        /// For node and link, it also includes the intermediate steps(should be used with caution)
        /// </summary>
        /// <param name="headerHandleRtn"></param>
        /// <returns></returns>
        public static int GetResxNumberOfSimulationPeriod(IntPtr headerHandleRtn)
        {
            // Same inclusive count as the .out reader: duration / step + 1, or 0 when the step is
            // not positive.
            int duration = ResxResultDllAccess.getResxSimulationDuration(headerHandleRtn);
            int repStep = ResxResultDllAccess.getResxReportingTimestep(headerHandleRtn);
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
        public static float[] GetResxItemValues(IntPtr fileHandle, IntPtr headerHandle, int itemNo)
        {
            int count = ResxResultDllAccess.getResxNumberOfItemElements(headerHandle, itemNo);
            // The step count comes from the header handle, unlike the .out reader, which asks the
            // file handle.
            int nSteps = ResxResultDllAccess.getResxNumberOfPeriod(headerHandle);

            float[] values = null;
            if (count > 0 && nSteps > 0)
            {
                IntPtr outArray = IntPtr.Zero;
                try
                {
                    int sizeOfSingle = Marshal.SizeOf(typeof(float));
                    // The buffer must hold count * nSteps floats because the native call fills the
                    // whole item in one pass.
                    outArray = Marshal.AllocHGlobal(new IntPtr((long)count * nSteps * sizeOfSingle));
                    ResxResultDllAccess.getResxItemValues(fileHandle, headerHandle, itemNo, outArray);
                    values = new float[checked(count * nSteps)];
                    Marshal.Copy(outArray, values, 0, (count * nSteps));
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
        /// Get values by item Rtn and timestep.
        /// Values are ordered by element ID/index.
        /// Values = [v1, v2, ..., vnEleID]
        /// </summary>
        /// <param name="fileHandle">Handle to result file</param>
        /// <param name="headerHandle">Handle to result file header</param>       
        /// <param name="itemNo">Item in the result file</param>
        /// <param name="indexOfTimestep">Timestep number</param>
        /// <returns>All values for requested item at the given timestep</returns>
        public static float[] GetResxItemTimestepValues(IntPtr fileHandle, IntPtr headerHandle, int itemNo, int indexOfTimestep)
        {
            int count = ResxResultDllAccess.getResxNumberOfItemElements(headerHandle, itemNo);
            
            float[] values = null;
            if (count > 0)
            {
                IntPtr outArray = IntPtr.Zero;
                try
                {
                    int sizeOfSingle = Marshal.SizeOf(typeof(float));
                    outArray = Marshal.AllocHGlobal(count * sizeOfSingle);
                    // The native return code is checked, so a bad step index throws rather than
                    // returning whatever the buffer holds.
                    EpanetResultFileWrapper.CheckReturnCode(ResxResultDllAccess.getResxItemTimeStepValues(fileHandle, headerHandle, itemNo, indexOfTimestep, outArray));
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
        /// Get Junction Items in the prolog section, which is correspondent with that in the result file header.
        /// </summary>
        /// <param name="headerHandle"></param>
        /// <returns>a list of node items if successful; otherwise, an empty list</returns>
        public static List<NodeItem> GetResxPrologJunctionItems(IntPtr headerHandle)
        {
            List<NodeItem> nodeitems = new List<NodeItem>();
            // Junctions and tanks are separate prolog lists, selected by PrologItemType.
            int noOfNodes = ResxResultDllAccess.resxResultFileGetNoOfItem(headerHandle,PrologItemType.Junction);

            for (int nodeIndex = 0; nodeIndex < noOfNodes; nodeIndex++)
            {
                IntPtr nodeName;
                int nameSize;

                int returncode = ResxResultDllAccess.resxResultFileGetPrologItem(headerHandle, PrologItemType.Junction, nodeIndex, out nodeName, out nameSize);

                // Failed entries are skipped, so list positions may not match native indices.
                if (returncode == (int)EPANetError.F_NO_ERROR)
                    nodeitems.Add(new NodeItem() { ID_String = EpanetResultFileWrapper.ConvertUTF8ToUnicode(nodeName, nameSize) });
            }
            return nodeitems;
        }

        /// <summary>
        /// Get Tank Items in the prolog section, which is correspondent with that in the result file header.
        /// </summary>
        /// <param name="headerHandle"></param>
        /// <returns>a list of Tank items if successful; otherwise, an empty list</returns>
        public static List<NodeItem> GetResxPrologTankItems(IntPtr headerHandle)
        {
            List<NodeItem> tankItems = new List<NodeItem>();
            int noOfTanks = ResxResultDllAccess.resxResultFileGetNoOfItem(headerHandle, PrologItemType.Tank);

            for (int tankIndex = 0; tankIndex < noOfTanks; tankIndex++)
            {
                IntPtr tankName;
                int nameSize;

                int returncode = ResxResultDllAccess.resxResultFileGetPrologItem(headerHandle, PrologItemType.Tank, tankIndex, out tankName, out nameSize);

                if (returncode == (int)EPANetError.F_NO_ERROR)
                    tankItems.Add(new NodeItem() { ID_String = EpanetResultFileWrapper.ConvertUTF8ToUnicode(tankName, nameSize) });
            }
            return tankItems;
        }

        /// <summary>
        /// Get a dictionary consisting of itemIndex(that extracted into binary resx file) and QuantityTypeIndex.
        /// </summary>
        /// <param name="resultHeaderHandle"></param>
        /// <returns>a dictionary containing the item order numer to quantity type index correspondence</returns>
        public static Dictionary<int, ResxItemType> ResxResultItemNoToQuantityType(IntPtr resultHeaderHandle)
        {
            // Item numbers used as keys are 1-based, from 1 to the item count, matching what the
            // native lookup expects.
            Dictionary<int, ResxItemType> items = new Dictionary<int, ResxItemType>();
            var itemcount = ResxResultDllAccess.getResxNoOfItems(resultHeaderHandle);
            for (int i = 0; i < itemcount; i++)
            {
                items.Add(i+1, (ResxItemType)ResxResultDllAccess.getResxResultNumberToQuantityTypeIndex(resultHeaderHandle, i + 1));
            }

            return items;
        }
        #endregion
       
    }

}
