using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using LANNOLOR.EPANetWrapper;

namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Wraps one binary .rsx result file, following the same open, read header, read data and close
    /// order as EPANetResultFile. Junctions and tanks are both kept as NodeItem, with names only.
    /// </summary>
    public class ResxResultFile
    {
        #region Private variables
        private IntPtr _fileHandle;
        private IntPtr _headerHandle;
        private ResxResultHeaderInfo _headerInfo;
        private int _numberOfItems;
        private int _numberOfTimesteps;
        private List<NodeItem> _nodeitems;
        private List<NodeItem> _tanks;
        #endregion

        //Warning message
        public string ResultFileWarning { get; private set; }        

        #region   Public Properties

        /// <summary>
        /// Node items information
        /// </summary>
        public List<NodeItem> NodeItems => _nodeitems;

        /// <summary>
        /// Tank items information
        /// </summary>
        public List<NodeItem> TankItems => _tanks;

        private readonly string _filePath;
        public string FilePath => _filePath;

        #endregion
        public ResxResultFile(string filePath)
        {
            _filePath = filePath;
        }

        public bool IsOpen()
        {
            return _fileHandle != IntPtr.Zero;
        }

        public void OpenFile()
        {
            if (!System.IO.File.Exists(_filePath))
            {
                throw new FileNotFoundException(_filePath);
            }
            // Native open failures throw EPANetResultFileException with the path added.
            ResxResultFileWrapper.ResxResultFileOpen(_filePath, out _fileHandle);
        }

        public void CloseFile()
        {
            if (_fileHandle != IntPtr.Zero)
            {
                ResxResultFileWrapper.ResxResultClose(_headerHandle, _fileHandle);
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
        public int NoOfNodes { get; private set; }

        /// <summary>
        /// Get total number of tanks.
        /// </summary>
        public int NoOfTanks { get; private set; }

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
        /// Flow Quantity Units Option
        /// </summary>
        public int Flow_Units_Option => _headerInfo.Flow_Units_Option;

        /// <summary>
        /// Volume Units Option
        /// </summary>
        public int Volume_Units_Option => _headerInfo.Volume_Units_Option;

        /// <summary>
        /// A dictionary consisting of item and its corresponding quantity type. 
        /// This property is only available when 1 (included) is passed to readResultFileHeader() method    
        /// </summary>
        public Dictionary<int, ResxItemType> ResultItemNoType { get; private set; }

        #endregion

        /// <summary>
        /// Unlike the .out reader, the header read code is discarded here and nothing is returned,
        /// so a failed read shows only as zero or empty results.
        /// </summary>
        public void ReadResultFileHeader(int includeDynPart = 1)
        {
            if (_fileHandle != IntPtr.Zero)
            {
                ResxResultFileWrapper.ResxResultFileReadHeader(_fileHandle, includeDynPart, out _headerHandle);

                if (_headerHandle != IntPtr.Zero)
                {
                    int size = Marshal.SizeOf(typeof(ResxResultHeaderInfo));
                    byte[] headerByte = new byte[size];
                    // The header structure is copied from native memory once the handle is known
                    // not to be zero.
                    Marshal.Copy(_headerHandle, headerByte, 0, size);
                    _headerInfo = EPANetResultFile.ByteToStructure<ResxResultHeaderInfo>(headerByte);

                    _numberOfItems = ResxResultFileWrapper.ResxResultGetItemNo(_headerHandle);
                    // For this format the period count is read from the header handle, not from
                    // the file handle.
                    _numberOfTimesteps = ResxResultFileWrapper.ResxResultNoOfPeriod(_headerHandle);
                    ResultItemNoType = ResxResultFileWrapper.ResxResultItemNoToQuantityType(_headerHandle);
                    int numberOfPeriod = ResxResultFileWrapper.GetResxNumberOfSimulationPeriod(_headerHandle);
                    // Only a warning is set on mismatch; reading goes on.
                    ResultFileWarning = (_numberOfTimesteps == numberOfPeriod) ? null : "Number of simulation steps is not consistent with actually output steps";

                    // If .rsx file is from older version with issues in building the ResxResultEngine object, 
                    // numberOfPeriods deducted from header  is more accurate.
                    if (_numberOfTimesteps == 0)
                    {
                        _numberOfTimesteps = numberOfPeriod;
                    }

                    // Prolog section data
                    _nodeitems = ResxResultFileWrapper.GetResxPrologJunctionItems(_headerHandle);
                    _tanks = ResxResultFileWrapper.GetResxPrologTankItems(_headerHandle);
                    // Node and tank counts come from the successfully read prolog entries, not
                    // from a header field.
                    NoOfNodes = _nodeitems.Count;
                    NoOfTanks = _tanks.Count;
                }
            }
        }

        public float[] ReadItemTimestepData(int itemNo, int indexOfTimestep)
        {
            return ResxResultFileWrapper.GetResxItemTimestepValues(_fileHandle, _headerHandle, itemNo, indexOfTimestep);
        }
    }
}
