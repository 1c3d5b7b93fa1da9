using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using LANNOLOR.EPANetWrapper;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Exception raised by the result file wrappers when a native call returns a code other than
    /// F_NO_ERROR; Error keeps that code so callers can branch on it instead of parsing the
    /// message.
    /// </summary>
    public class EPANetResultFileException : Exception
    {
        public EPANetError Error { get; set; }
        public EPANetResultFileException(EPANetError err, string s) : base(s)
        {
            this.Error = err;
        }
        public EPANetResultFileException(EPANetError err, string s, Exception inner) : base(s, inner)
        {
            this.Error = err;
        }
    }

    /// <summary>
    /// Wraps one binary .out result file. Usage order is OpenFile, then ReadResultFileHeader, then
    /// the Read*Data methods, then CloseFile; until the header is read, the lists stay null and the
    /// header-backed properties return zero.
    /// </summary>
    public class EPANetResultFile
    {
        #region Private variables
        private IntPtr _fileHandle;
        private IntPtr _headerHandle;
        private EPANetResultHeaderInfo _headerInfo;
        private int _numberOfItems;
        private int _numberOfTimesteps;
        private List<PumpEnegyStatistic> _pumpsStatistic;
        private List<NodeItem> _nodeitems;
        private List<LinkItem> _linkitems;
        private List<TankItem> _tankitems;
        #endregion

        //Warning message
        public string ResultFileWarning { get; private set; }

        #region   Public Properties

        /// <summary>
        /// Pumps energy utilization statistics
        /// </summary>
        public List<PumpEnegyStatistic> PumpsStatistic => _pumpsStatistic;

        /// <summary>
        /// Maximum demand charge incurred over the entire analysis period.
        /// </summary>
        public float PeakDemandCost { get; private set; }

        /// <summary>
        /// Nodes items information
        /// </summary>
        public List<NodeItem> NodeItems => _nodeitems;

        /// <summary>
        /// Links items information
        /// </summary>
        public List<LinkItem> LinkItems => _linkitems;

        /// <summary>
        /// Tank items information
        /// </summary>
        public List<TankItem> TankItems => _tankitems;
        #endregion

        private readonly string _filePath;
        public string FilePath => _filePath;

        public EPANetResultFile(string filePath)
        {
            _filePath = filePath;
        }

        public bool IsOpen()
        {
            // A non-zero file handle is the only marker of an open file; CloseFile resets it so a
            // second CloseFile does nothing.
            return _fileHandle != IntPtr.Zero;
        }

        public void OpenFile()
        {
            // Checked here so a missing path throws FileNotFoundException rather than a native
            // open error code.
            if (!System.IO.File.Exists(_filePath))
            {
                throw new FileNotFoundException(_filePath);
            }
            // Throws EPANetResultFileException with the path appended when the native open fails;
            // the handle field is written through the out parameter.
            EpanetResultFileWrapper.EpanetResultFileOpen(_filePath, out _fileHandle);
        }

        public void CloseFile()
        {
            if (_fileHandle != IntPtr.Zero)
            {
                // Header and file handles are released together by one native call, so both fields
                // are cleared afterwards to keep later calls from reusing freed handles.
                EpanetResultFileWrapper.EpanetResultClose(_headerHandle, _fileHandle);
                _fileHandle = IntPtr.Zero;
                _headerHandle = IntPtr.Zero;
            }
        }

        #region Properties

        /// <summary>
        /// Get number of items.
        /// </summary>
        /// <remarks>There are 5 quantity result lists for nodes and links. A list is returned for each node or link in the network.</remarks>
        public int ItemNo => _numberOfItems;

        /// <summary>
        /// Get total number of periods.
        /// </summary>
        public int NoOfTimeSteps => _numberOfTimesteps;

        /// <summary>
        /// Get total number of nodes.
        /// </summary>
        public int NoOfNodes => _headerInfo.Number_Nodes;

        /// <summary>
        /// Get total number of links.
        /// </summary>
        public int NoOfLinks => _headerInfo.Number_Links;

        /// <summary>
        /// Get the reporting time step of water network model.
        /// </summary>
        public int TimeStep => _headerInfo.Reporting_Time_Step;

        /// <summary>
        /// Calculates the duration of the model simulation, in seconds
        /// </summary>
        public int Duration => _headerInfo.Simulation_Duration;

        /// <summary>
        /// The number of seconds into the simulation when output starts to be recorded.
        /// </summary>
        public int StartTime => _headerInfo.Reporting_Start_Time;

        /// <summary>
        /// Pressure Units Option
        /// </summary>
        public int Pressure_Units_Option => _headerInfo.Pressure_Units_Option;
        /// <summary>
        /// Flow Quantity Units Option
        /// </summary>
        public int Flow_Units_Option => _headerInfo.Flow_Units_Option;
        /// <summary>
        /// Water Quality Option
        /// </summary>
        public int Water_Quality_Option => _headerInfo.Water_Quality_Option;

        /// <summary>
        /// WQ Source Tracing Node Index.
        /// </summary>
        public int WQ_SourceTracing_NodeIndex => _headerInfo.Index_Node;

        /// <summary>
        /// Retrieves the path of the input ile 
        /// </summary>
        /// <returns></returns>
        public string GetInpFilePath()
        {
            // Returns null when the header holds no input name, or when neither the stored path
            // nor a same-named .inp next to the result file exists.
            string inpfile = null;
            var input_path = _headerInfo.Name_Input_File;
            if (input_path != null)
            {
                // The header stores the name as a fixed-size byte array decoded with the system
                // default code page; unused bytes are NUL and are trimmed off.
                inpfile = System.Text.Encoding.Default.GetString(input_path);
                inpfile = inpfile.TrimEnd('\0');
                if (!File.Exists(inpfile))
                {
                    //result and input file should share the same directory and name 
                    inpfile = Path.ChangeExtension(_filePath, "inp");
                    if (!File.Exists(inpfile))
                    {
                        inpfile = null;
                    }
                }
            }
            return inpfile;
        }
        #endregion

        /// <summary>
        /// Reads the header and fills counts, prolog lists and, when includeDynPart is 1, the peak
        /// demand cost and pump statistics. Does nothing and returns F_NO_ERROR if the file is not
        /// open. The returned code is not thrown, so callers must check it.
        /// </summary>
        public EPANetError ReadResultFileHeader(int includeDynPart = 1)
        {
            EPANetError error = EPANetError.F_NO_ERROR;
            if (_fileHandle != IntPtr.Zero)
            {
                error = EpanetResultFileWrapper.EpanetResultFileReadHeader(_fileHandle, includeDynPart, out _headerHandle);

                if (_headerHandle != IntPtr.Zero)
                {
                    // The header structure is copied byte by byte out of native memory; the managed
                    // struct layout must match the native header exactly or every field read after it
                    // is shifted.
                    int size = Marshal.SizeOf(typeof(EPANetResultHeaderInfo));
                    byte[] headerByte = new byte[size];
                    Marshal.Copy(_headerHandle, headerByte, 0, size);
                    _headerInfo = ByteToStructure<EPANetResultHeaderInfo>(headerByte);

                    _numberOfItems = EpanetResultFileWrapper.EpanetResultGetItemNo(_headerHandle);
                    _numberOfTimesteps = EpanetResultFileWrapper.EpanetResultNoOfPeriod(_fileHandle);
                    // Energy data is only read with the dynamic part; otherwise PeakDemandCost
                    // stays 0 and PumpsStatistic stays null.
                    if (includeDynPart == 1)
                    {
                        PeakDemandCost = EpanetResultFileWrapper.GetPeakDemandCost(_headerHandle);
                        _pumpsStatistic = EpanetResultFileWrapper.GetPumpenergyUseInfo(_headerHandle);
                    }
                    // Expected period count from duration and reporting step; a mismatch with the
                    // stored count only sets a warning and does not fail.
                    int numberOfPeriod = EpanetResultFileWrapper.GetNumberOfSimulationPeriod(_headerHandle);
                    ResultFileWarning = (_numberOfTimesteps == numberOfPeriod)? null : "Number of simulation steps is not consistent with actually output steps";
                  
                    //If .out file is from older version with issues in building the EPANetResultEngine object, 
                    //numberOfPeriods deducted from header  is more accurate.
                    if (_numberOfTimesteps == 0)
                    {
                        _numberOfTimesteps = numberOfPeriod;
                    }

                }

                //prolog section data
                _nodeitems = EpanetResultFileWrapper.GetPrologNodeItems(_headerHandle);
                _linkitems = EpanetResultFileWrapper.GetPrologLinkItems(_headerHandle);
                _tankitems = EpanetResultFileWrapper.GetPrologTankItems(_headerHandle);
            }
            return error;
        }

        /// <summary>
        /// Converts a raw byte buffer to a struct by staging it in unmanaged memory. The buffer
        /// must hold at least Marshal.SizeOf(T) bytes or Marshal.Copy throws.
        /// </summary>
        public static T ByteToStructure<T>(byte[] dataBuffer)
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
                // Freed in finally so the staging buffer is released even when the copy or
                // conversion throws.
                Marshal.FreeHGlobal(allocIntPtr);
            }
            return (T)structure;
        }



        /// <summary>
        /// Method to return the values for the item at the specified timestep
        /// </summary>
        /// <param name="itemNo">The index of the item</param>
        /// <param name="indexOfTimestep">The timestep index for the values</param>
        /// <returns>An array of values</returns>
        public float[] ReadItemTimestepData(int itemNo, int indexOfTimestep)
        {
            // Returns one value per element for the given step, or null when the item has no
            // elements.
            return EpanetResultFileWrapper.GetItemTimestepValues(_fileHandle, _headerHandle, itemNo, indexOfTimestep);
        }

        /// <summary>
        /// Method to return all the values for the item
        /// </summary>
        /// <param name="itemNo">The index of the item</param>
        /// <returns>An array of values. Values are returned per timestep for the specified item</returns>       
        public float[] ReadItemData(int itemNo)
        {
            // Returns elements times steps values ordered step by step, or null when either count
            // is zero.
            return EpanetResultFileWrapper.GetItemValues(_fileHandle, _headerHandle, itemNo);
        }
    }
}
