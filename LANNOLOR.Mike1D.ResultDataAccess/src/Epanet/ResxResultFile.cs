/*
 * Reads a binary EPANET pressure-driven-demand result file: a fixed header, then the ID strings of
 * every network element, then one block of 4-byte floats per time step, then an epilog that ends
 * with a repeat of the magic number. The leading magic number selects the layout: how many element
 * types, how many result items, whether a volume-unit int is present and how long each ID string
 * is. The caller must run OpenFile, then ReadResultFileHeader, then ReadItemTimestepData as many
 * times as needed, then CloseFile. All reads share one FileStream and BinaryReader, and each
 * reader seeks to the position it needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static LANNOLOR.Mike1D.ResultDataAccess.Epanet.ResxResultFile;


namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Class ResxResultFile contain the functions to read the EPANET result file.
    /// </summary>
    public class ResxResultFile
    {
        /// <summary>
        /// Magic numbers found in the first and last int of the file; the later readers compare
        /// against them with == or &gt;=, so their numeric order matters.
        /// </summary>
        internal const int PDDResx = 516110001; 
        internal const int PDDTanksResx = 516110002; 
        internal const int PDDTanksPumpsResx = 516110003; 
        internal const int MagNum16 = 516114521; 
        /// <summary>
        /// MagNum257 shares three element types and seven items with PDDTanksPumpsResx, but it has
        /// 257-byte ID strings.
        /// </summary>
        internal const int MagNum257 = 516120003; 
        /// <summary>
        /// Each result value is stored as a 4-byte float; this is the DataBytes of every item
        /// definition.
        /// </summary>
        internal const int ResxFileDynItemDatabyte = 4; 
        /// <summary>
        /// Byte size of an int in the file: used to seek to the trailing magic number, and
        /// multiplied into the ID byte count that is later divided by 4 again.
        /// </summary>
        internal const int SizeOfIntInC = 4; 

        /// <summary>
        /// Count of result items per time step (2, 4 or 7), set by InitDynItemsDef from the magic
        /// number.
        /// </summary>
        private int _noItem; 
        /// <summary>
        /// Time-step count read from the file after the ID strings; ReadResultFileHeader replaces a
        /// stored 0 with the count derived from duration and step.
        /// </summary>
        private int _noTimeSteps; 
        private List<NodeItem> _nodeItems; 
        private List<NodeItem> _tanks; 
        private List<LinkItem> _pumps; 
        private readonly string _filePath; 

        FileStream _fileStream; 
        BinaryReader _binReader; 

        /// <summary>
        /// One definition per result item in item order, so 1-based item number n is at index n-1.
        /// </summary>
        List<ResxDynItemDef> _resxItemDefs; 
        ResxResultHeaderInfo _headerInfo; 
        /// <summary>
        /// Element counts per type in file order: tanks, junctions, pumps when there are two or
        /// three types, or only junctions when there is one.
        /// </summary>
        List<int> _elemTypeNum; 
        ResultFile _resxResultFile;
        ResxEpilogItem _resxEpilogItem; 
        /// <summary>
        /// All ID strings in file order as one flat list; the type lists are cut from it using the
        /// counts in _elemTypeNum.
        /// </summary>
        List<ResxPrologItems> _prologItems; 

        /// <summary>
        /// Pairs the open stream with the epilog as it was when the file was opened.
        /// </summary>
        public struct ResultFile
        {
            public FileStream PFile;
            public ResxEpilogItem Epilog;
            
            public ResultFile(FileStream pFile, ResxEpilogItem epilog)
            {
                PFile = pFile;
                Epilog = epilog;
            }
        }
        /// <summary>
        /// GetNetworkTypeIndexInFile maps these to a position in the element-type counts, which
        /// depends on the magic number.
        /// </summary>
        public enum ResxPrologItemType
        {
            Undefined = -1,
            Tank,
            Junction,
            Pump
        }
        /// <summary>
        /// Quantity stored by a result item; each quantity belongs to one element type (tanks for
        /// volumes, junctions for demands, pumps for the pump values).
        /// </summary>
        public enum ResxItemType
        {
            Undefined = -1,
            Volume,
            VolumePercentage,
            DemandPDDRequest,
            DemandPDDDelivered,
            PumpEfficiency,
            PumpCost,
            PumpEnergyExpended
        }
        /// <summary>
        /// Maps each 1-based item number to its quantity; it is built in ReadResultFileHeader.
        /// </summary>
        public Dictionary<int, ResxItemType> ResultItemNoType { get; private set; }
        
        public int ItemNo { get { return _noItem; } } 
        public int NoOfTimeSteps { get { return _noTimeSteps; } } 
        public int NoOfNodes { get; private set; } 
        public int NoOfTanks { get; private set; } 
        public int NoOfPumps { get; private set; } 

        /// <summary>
        /// These pass header values through and stay 0 until ReadResultFileHeader has run.
        /// </summary>
        public int TimeStep { get { return _headerInfo.ReportingTimeStep; } } 
        public int Duration { get { return _headerInfo.SimulationDuration; } } 
        public int StartTime { get { return _headerInfo.ReportingStartTime; } } 
        public int FlowUnitsOption { get { return _headerInfo.FlowUnitsOption; } }
        public int VolumeUnitsOption { get { return _headerInfo.VolumeUnitsOption; } }

        /// <summary>
        /// Null when the stored step count matches duration / step + 1; otherwise it holds a
        /// warning text.
        /// </summary>
        public string ResultFileWarning { get; private set; } 

        public List<NodeItem> NodeItems { get { return _nodeItems; } } 
        public List<NodeItem> TankItems { get { return _tanks; } } 
        public List<LinkItem> PumpItems { get { return _pumps; } } 

        public string FilePath { get { return _filePath; } } 
        public ResxEpilogItem ResxEpilogItemData { get { return _resxEpilogItem; } }
        public ResxResultFile(string filePath)
        {
            _filePath = filePath;
        }

    
        /// <summary>
        /// OffsetPerPeriod is the byte offset of this item's block inside one time step's data.
        /// </summary>
        public struct ResxDynItemDef
        {
            public ResxItemType ItemType;
            public int DataBytes;
            public long OffsetPerPeriod;
        }

      
        public struct LinkItem
        {
            public string IDString;
            public int IndexHead;
            public int IndexTail;
            public int TypeCode;
            public float Length;
            public float Diameter;
        }

        public struct NodeItem
        {
            public string IDString;
            public float Elevation;
            
        }
        /// <summary>
        /// ItemValNo is the count of floats read into ItemVals.
        /// </summary>
        public struct ResxEpilogField

        {
            public List<float> ItemVals;
            public int ItemValNo; 
        }

        /// <summary>
        /// MagicNumber is taken from the last four bytes of the file; the field lists are filled
        /// only for magic numbers &gt;= PDDTanksPumpsResx.
        /// </summary>
        public struct ResxEpilogItem
        {
            public List<int> EpilogFieldNumbers;
            public List<ResxEpilogField> EpilogFields;
            public int MagicNumber;
        }

        /// <summary>
        /// ItemIDNo holds the element count of the type group the ID belongs to, not the position
        /// of the ID.
        /// </summary>
        public struct ResxPrologItems
        {
            public string IDString;
            public int ItemIDNo;
        }

        /// <summary>
        /// Fields filled by ResxResultReadHeader in file order; ItemsNo and
        /// NumberNetworkElementType come from the magic number, not from the file.
        /// </summary>
        public struct ResxResultHeaderInfo
        {
            public int MagicNumber;
            public int Version;
            public int NumberNetworkElementType;
            public int FlowUnitsOption;
            public int VolumeUnitsOption;
            public int ReportingStartTime;
            public int ReportingTimeStep;
            public int SimulationDuration;
            public int ItemsNo;
        }

        /// <summary>
        /// Convert EpanetError to string
        /// </summary>
        /// <param name="error">The EpanetError.</param>
        /// <returns>The error code.</returns>
        internal static string EpanetErrorToString(EpanetError error)
        {
            // FNoError maps to an empty string, and any value without a case maps to "Unknown
            // error".
            switch (error)
            {
                case EpanetError.FNoError:
                    return string.Empty;
                case EpanetError.FEndOfFile:
                    return "End of file was reached";
                case EpanetError.FFailData:
                    return "Failed reading/writing data from/to the file. File is corrupt, not a EPANet result file or handled incorrectly, or data is invalid";
                case EpanetError.FFailIllegalTstep:
                    return "The time step number is out of range";
                case EpanetError.FFailIllegalItem:
                    return "The item number is out of range";
                case EpanetError.FErrMalloc:
                    return "Error allocating memory";
                case EpanetError.FErrRead:
                    return "Error reading file. Common reasons: File has zero size, file is open in write-only mode, disc is corrupt";
                case EpanetError.FErrWrite:
                    return "Error writing data to disc. Common reasons: Disc is full, filename is invalid, not enough available memory (for write buffers)";
                case EpanetError.FErrOpen:
                    return "Error opening file. Filename is invalid, or header could not be read (corrupt, or not a EPANet result file)";
                case EpanetError.FErrClose:
                    return "Error closing file";
                case EpanetError.FErrInvalidFile:
                    return "Error invalid file.";
                case EpanetError.FErrFlush:
                    return "Error flushing data to disc. Disc/quota may be full";
                case EpanetError.FErrSeek:
                    return "Error seeking in file. File has been truncated or disc is corrupt";
                case EpanetError.FErrItemno:
                    return "An item number is out of range";
                case EpanetError.FErrIndex:
                    return "An index number is out of range";
                case EpanetError.FErrDtype:
                    return "A data type does not match (internal error). File is most likely corrupt";
                case EpanetError.FErrData:
                    return "Error in file data, file is most likely corrupt";
                case EpanetError.FErrDateFormat:
                    return "Date format is invalid. Must be YYYY-MM-dd";
                case EpanetError.FErrTimeFormat:
                    return "Time format is invalid. Must be hh:mm:ss";
                case EpanetError.FErrSize:
                    return "A size does not match (internal error). File is most likely corrupt";
                case EpanetError.FErrTag:
                    return "Error reading LANNOLOR DFS tag (LANNOLOR_). Most likely file is not a EPANet result file";
                case EpanetError.FErrReadonly:
                    return "Trying to write to a file in read-only mode";
                case EpanetError.FErrSkip:
                    return " Error skipping a logical block (internal error). Most likely file is corrupt";
                case EpanetError.FErrApptag:
                    return " Error reading LANNOLOR DFS API tag (DFS_). Most likely file is not a EPANet result file";
                case EpanetError.FErrAxis:
                    return "Wrong axis type number (internal error). Most likely the file is corrupt";
                case EpanetError.FErrCtype:
                    return "Error reading logical block type (internal error). Most likely the file is corrupt";
                case EpanetError.FErrEum:
                    return "EUM unit and type does not match";
                case EpanetError.FErrNotDtx:
                    return "File is not a dtx file, though loaded as such";
                case EpanetError.FErrPlugin:
                    return "Plugin extension error";
                case EpanetError.FErrMagicnum:
                    return "File is not saved properly. Most likely the engine is not completed properly. Please see the summmary file for details.";
                default:
                    return "Unknown error";
            }
        }

        //check return code and throw exception if error
        internal void CheckReturnCode(int rc)
        {
            // A nonzero code is cast to EpanetError, so the exception text holds both the message
            // and the enum name.
            if (rc != 0)
            {
                EpanetError epanetError = (EpanetError)rc;
                string errorMsg = EpanetErrorToString(epanetError);
                throw new EpanetResultFileException(epanetError, errorMsg + " (" + epanetError.ToString() + ")");
            }
        }

        //check return code and throw exception if error
        internal void CheckReturnCode(int rc, string add)
        {
            // Same as the other overload, with the extra text (the file path at the call sites)
            // added after a colon.
            if (rc != 0)
            {
                EpanetError epanetError = (EpanetError)rc;
                string errorMsg = EpanetErrorToString(epanetError);
                throw new EpanetResultFileException(epanetError, errorMsg + " (" + epanetError.ToString() + "): " + add);
            }
        }

        public bool IsOpen()
        {
            // False before OpenFile; after the stream is disposed CanRead turns false.
            return _fileStream != null && _fileStream.CanRead;
        }

       
        /// <summary>
        /// Checks that the file exists first, so a missing file raises FileNotFoundException and
        /// not an EPANET error.
        /// </summary>
        public void OpenFile()
        {
            if (!File.Exists(_filePath))
                throw new FileNotFoundException(_filePath);

            EpanetError epanetError = ResxResultFileOpenExisting(_filePath);
            CheckReturnCode((int)epanetError,_filePath);
        }

        /// <summary>
        /// Any exception while opening is caught and returned as FErrOpen, which OpenFile turns
        /// into an EpanetResultFileException.
        /// </summary>
        private EpanetError ResxResultFileOpenExisting(string pathName)
        {
            EpanetError errorValue;
            try
            {
                _fileStream = new System.IO.FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.Read);
                _binReader = new BinaryReader(_fileStream);

                // Clears any epilog left from an earlier open, because ReadResultFileHeader fills
                // it only in part for older magic numbers.
                _resxEpilogItem = default(ResxEpilogItem);
                _resxResultFile = new ResultFile(_fileStream, _resxEpilogItem);

                errorValue = EpanetError.FNoError;
            }
            catch (Exception)
            {               
                _fileStream?.Dispose();
                _binReader?.Dispose();

                errorValue =EpanetError.FErrOpen;
            }

            return errorValue;
        }
        

        public void CloseFile()
        {
            EpanetError epanetError;
            // Only checks that the path still exists on disk; if the file was deleted, FErrClose
            // is raised and the streams are not disposed.
            if (File.Exists(_filePath))
            {
                _fileStream.Dispose();
                _binReader.Dispose();
                epanetError = EpanetError.FNoError;
            }
            else
                epanetError = EpanetError.FErrClose;

            CheckReturnCode((int)epanetError);
        }

        /// <summary>
        /// The stream must sit at offset 0 when this is called. It reads the header, checks the
        /// trailing magic number, reads the epilog, rewinds, and then builds the item map and the
        /// element lists.
        /// </summary>
        public void ReadResultFileHeader(int includeDynPart=1)
        {
            _headerInfo = ResxResultReadHeader(includeDynPart); 

            var epanetError = EpanetError.FNoError;
           
            // The last int of the file repeats the leading magic number once the file has been
            // written to its end.
            _fileStream.Seek(-SizeOfIntInC, SeekOrigin.End);
            _resxEpilogItem.MagicNumber = _binReader.ReadInt32();   

           
            // A mismatch is only recorded here, so the lists below are still built before the
            // error is raised at the end.
            if (_headerInfo.MagicNumber != _resxEpilogItem.MagicNumber)
                epanetError = EpanetError.FErrMagicnum;

            // Only the PDDTanksPumpsResx layout and higher values carry epilog fields; for the
            // others EpilogFields stays null.
            if (_resxEpilogItem.MagicNumber >= PDDTanksPumpsResx)
                ReadEpilogFields();

            // Rewinds because later readers seek from SeekOrigin.Begin and the next open-and-read
            // expects offset 0.
            _fileStream.Seek(0, SeekOrigin.Begin); 

            ResultItemNoType = ResultItemNoToQuantityType(_headerInfo);

            // Number of simulation steps
            var noTimeStepsBasedOnSimulationTime = GetNumberOfSimulationPeriod(_headerInfo);
            // Example: a duration of 86400 s and a step of 3600 s give 86400 / 3600 + 1 = 25
            // steps; a stored count of 24 sets the warning.
            ResultFileWarning = _noTimeSteps == noTimeStepsBasedOnSimulationTime ? null : "Number of simulation steps is not consistent with actual output steps";
          
            // If no count was stored (or the ID part was skipped), the derived count is used so
            // ReadItemTimestepData still accepts indexes.
            if (_noTimeSteps == 0)
                _noTimeSteps = noTimeStepsBasedOnSimulationTime;

            // These lists index _prologItems by the tank, junction, pump counts, so they depend on
            // the ID strings read with includeDynPart = 1.
            _nodeItems = GetPrologJunctionItems(_headerInfo);
            _tanks = GetPrologTankItems(_headerInfo);
            _pumps = GetPrologPumpItems(_headerInfo);

            NoOfNodes = _nodeItems.Count;
            NoOfTanks = _tanks.Count;
            NoOfPumps = _pumps.Count;

            // On a magic-number mismatch the streams are closed and the error is raised.
            if (epanetError != EpanetError.FNoError)
            {
                _fileStream.Dispose();
                _binReader.Dispose();
                CheckReturnCode((int)epanetError, _filePath);
            }
        }

      //read one time step data of itemNo 
        public float[] ReadItemTimestepData(int itemNo, int indexOfTimestep)
        {
           
            // itemNo is 1-based (1 to ItemNo) and indexOfTimestep must be below NoOfTimeSteps;
            // outside these checks the empty array is returned and the file is not read.
            float[] value = new float[] { };

            if ((itemNo > 0) && (itemNo <= _noItem) && (indexOfTimestep < _noTimeSteps))
                value = GetItemValues(itemNo, indexOfTimestep);

            return value;
        }

        //get the result file header information
        private ResxResultHeaderInfo ResxResultReadHeader(int includeDynPart)
        {
            // Reads each field in order from the current stream position, so the stream must be at
            // the start of the file.
            _headerInfo = default(ResxResultHeaderInfo); // Clear the header information

            //Read the header of the file
            _headerInfo.MagicNumber = _binReader.ReadInt32();   // Starting magic number
            _headerInfo.Version = _binReader.ReadInt32();       // Version number

            // The number of element-count ints that follow is not stored in the file; it comes
            // from the magic number (1, 2 or 3, or 0 for other values).
            var networkTypeNumInFile = GetNetworkTypeNumber(_headerInfo.MagicNumber);

            _headerInfo.NumberNetworkElementType = networkTypeNumInFile;   //Node number type

            _elemTypeNum = new List<int>(networkTypeNumInFile);
            // One count per element type in file order, for example [tanks, junctions, pumps].
            for (var i = 0; i < networkTypeNumInFile; i++)
            {
                var aNum = _binReader.ReadInt32();
                _elemTypeNum.Add(aNum);
            }

            _headerInfo.FlowUnitsOption = _binReader.ReadInt32();   //Flow unit

            //Volume units are only included if $ PDDTANKS, otherwise units aren't 
            //available. This isn't a problem with deficient nodes as they
            //can't include both a tank and a demand.                               
            if (_headerInfo.MagicNumber >= PDDTanksResx)
                _headerInfo.VolumeUnitsOption = _binReader.ReadInt32();   //Volume unit

            _headerInfo.ReportingStartTime = _binReader.ReadInt32();   //Report time
            _headerInfo.ReportingTimeStep = _binReader.ReadInt32();
            _headerInfo.SimulationDuration = _binReader.ReadInt32();

            // Must run after the magic number is known; it also sets ItemsNo, which
            // ResultItemNoToQuantityType reads.
            InitDynItemsDef(_headerInfo.MagicNumber); //Initialize related to dynItemsDef

            _prologItems = new List<ResxPrologItems>();
            // With any other value the ID strings and the stored step count are not read, so
            // _prologItems stays empty and _noTimeSteps keeps its value.
            if (includeDynPart == 1)
            {
                for (var net = 0; net < networkTypeNumInFile; net++)
                {

                    var itemsNum = GetNetElementCount(_headerInfo, net);
                    if (itemsNum > 0)
                    {

                        // StrLength times 4 bytes, divided by 4 again below, so each ID takes
                        // StrLength bytes: 41 bytes for the PDD magic numbers.
                        var byteNumOfItemID = StrLength(_headerInfo.MagicNumber) * SizeOfIntInC;

                        for (var index = 0; index < itemsNum; index++)
                        {
                            ResxPrologItems item = default(ResxPrologItems);
                            // Stores the count of the current type group, so every ID in one group
                            // gets the same value.
                            item.ItemIDNo = itemsNum;
                            
                            var idString = _binReader.ReadBytes(byteNumOfItemID / 4);
                            // Each ID is a fixed-width UTF-8 field padded with NUL characters,
                            // which TrimEnd removes.
                            var encodingString = System.Text.Encoding.UTF8.GetString(idString);
                            item.IDString = encodingString.TrimEnd('\0');

                            _prologItems.Add(item);
                        }
                    }
                }
                // The stored step count follows the last ID string and is the last header field.
                _noTimeSteps = _binReader.ReadInt32();
            }

            return _headerInfo;
        }


        // Reads the Epilog fields from the output file.
        private void ReadEpilogFields()
        {

            // Seeks past the header, the ID strings and all time steps to the epilog, which first
            // holds one count per field and then that many floats for each field.
            var epilogStart = CalculateEpilogOffset();
            _fileStream.Seek(epilogStart, SeekOrigin.Begin);
            // One field for PDDTanksPumpsResx and higher values, none for the others.
            var fieldCountInFile = GetNumberOfEpilogField(_headerInfo.MagicNumber);

            var epilogFieldNums = new List<int>();
            for (var i = 0; i < fieldCountInFile; i++)
            {
                var itemValNo = _binReader.ReadInt32();
                epilogFieldNums.Add(itemValNo);
            }
            _resxEpilogItem.EpilogFieldNumbers = epilogFieldNums;

            var epilogFields = new List<ResxEpilogField>(fieldCountInFile);
            for (var index = 0; index < fieldCountInFile; index++)
            {
                var item = default(ResxEpilogField);
                // The counts were all read first, so field index matches count index.
                var numOfItems = epilogFieldNums[index];
                item.ItemValNo = numOfItems;
                
                var itemValues = new List<float>();
                for (var i = 0; i < numOfItems; i++)
                {
                    var value = _binReader.ReadSingle();
                    itemValues.Add(value);
                }
                item.ItemVals = itemValues;
                epilogFields.Add(item);
            }
            _resxEpilogItem.EpilogFields = epilogFields;
            // Rewinds to the start so the stream is not left inside the epilog.
            _fileStream.Seek(0, SeekOrigin.Begin);
        }

        //calculate the offset of the epilog
        private long CalculateEpilogOffset()
        {
            // Header size in bytes: 28 is seven ints (magic, version, flow unit, start, step,
            // duration, step count); 32 adds the volume unit.
            var offsetNoItem = (_headerInfo.MagicNumber >= PDDTanksResx) ? 32 : 28;
            var offsetNetworkType = _headerInfo.NumberNetworkElementType * 4;
            // Each ID string takes StrLength bytes, and there is one per element over all types.
            var offsetItemSize = StrLength(_headerInfo.MagicNumber) * _elemTypeNum.Sum();

            long periodsSize = 0;
            for (var i = 0; i < _noItem; i++)
            {
                // Bytes per time step: for each item, the element count of its type times 4 bytes.
                periodsSize = periodsSize + GetNetworkElementNumberOfItemType(_headerInfo.MagicNumber, _resxItemDefs[i].ItemType) * _resxItemDefs[i].DataBytes;
            }

            long periodsStart = offsetNoItem + offsetNetworkType + offsetItemSize;

            // The epilog follows the last time step, so its start is header size plus steps times
            // one period; a stored count of 0 falls back to the count from duration and step.
            var noTimeSteps = _noTimeSteps == 0 ? GetNumberOfSimulationPeriod(_headerInfo) : _noTimeSteps;
            // Example: 2 tanks, 10 junctions, 3 pumps with PDDTanksPumpsResx give 32 + 12 + 41*15
            // = 659 header bytes and a 132-byte period, so 25 steps put the epilog at 659 + 25*132
            // = 3959.
            return (periodsStart + noTimeSteps * periodsSize);
        }

        /// <summary>
        /// Keys run from 1 to headerInfo.ItemsNo; each value is the quantity of the matching item
        /// definition.
        /// </summary>
        private Dictionary<int, ResxItemType> ResultItemNoToQuantityType(ResxResultHeaderInfo headerInfo)
        {
            var resultItemTypes = new Dictionary<int, ResxItemType>();
            for (var itemIndex = 0; itemIndex < headerInfo.ItemsNo; itemIndex++)
            {
                var itemNo = itemIndex + 1;
                if ((itemNo <= headerInfo.ItemsNo)&&(itemNo>=1))
                {
                    var itemType = _resxItemDefs[itemNo - 1].ItemType;
                    resultItemTypes.Add(itemNo, itemType);
                }
            }

            return resultItemTypes;
        }

        /// <summary>
        /// Element-type counts per magic number; any value without a case gives 0, so no counts are
        /// read.
        /// </summary>
        private int GetNetworkTypeNumber(int magicNumber)
        {
            var retNum = 0;
            switch (magicNumber)
            {
                case PDDResx:
                    retNum = 1;
                    break;
                case PDDTanksResx:
                    retNum = 2;
                    break;
                case PDDTanksPumpsResx:
                case MagNum257:
                    retNum = 3;
                    break;
            }

            return retNum;
        }

        //initialize the parameters
        private void InitDynItemsDef(int epilogMagicNumber)
        {
            // The item count comes from the magic number alone, and a value without a case gives
            // no items.
            var noItem = 0;

            switch (epilogMagicNumber)
            {
                case PDDResx:
                    noItem = 2;
                    break;
                case PDDTanksResx:
                    noItem = 4;
                    break;
                case PDDTanksPumpsResx:
                case MagNum257:
                    noItem = 7;
                    break;
            }

            _noItem = noItem;
            _headerInfo.ItemsNo = _noItem; 
            _resxItemDefs = new List<ResxDynItemDef>(noItem);

            var offsetPeriod = 0;
            for (var i = 0; i < noItem; i++)
            {
                var dynItemDef = default(ResxDynItemDef);
                dynItemDef.ItemType = ItemNo2ItemType(epilogMagicNumber, i + 1);
                dynItemDef.DataBytes = ResxFileDynItemDatabyte;
                dynItemDef.OffsetPerPeriod = offsetPeriod;
                _resxItemDefs.Add(dynItemDef);

                // Running byte offset inside a period: with 2 tanks, 10 junctions and 3 pumps the
                // offsets are 0, 8, 16, 56, 96, 108, 120.
                offsetPeriod = offsetPeriod + dynItemDef.DataBytes * GetNetworkElementNumberOfItemType(epilogMagicNumber, dynItemDef.ItemType);
            }
        }
        /// <summary>
        /// With two or three types the junctions are the second group, so their IDs start after the
        /// tank IDs; with one type they start at 0.
        /// </summary>
        private List<NodeItem> GetPrologJunctionItems(ResxResultHeaderInfo headerInfo)
        {
            var items = new List<NodeItem>();
            var nodeTypeNumInFile = headerInfo.NumberNetworkElementType;
            var numOfJunction = _elemTypeNum[0];
            var startIndex = 0;
          
            if ((nodeTypeNumInFile == 2) || (nodeTypeNumInFile == 3))
            {
                startIndex = _elemTypeNum[0];
                numOfJunction = _elemTypeNum[1];
            }

            for (var i = 0; i < numOfJunction; i++)
            {
                var aItem = default(NodeItem);
                aItem.IDString = _prologItems[startIndex + i].IDString;
                items.Add(aItem);
            }

            return items;
        }
        /// <summary>
        /// Tanks are the first group when there are two or three types; with one type the list is
        /// empty.
        /// </summary>
        private List<NodeItem> GetPrologTankItems(ResxResultHeaderInfo headerInfo)
        {
            var items = new List<NodeItem>();
            
            var nodeType = headerInfo.NumberNetworkElementType;
           
            if ((nodeType == 2) || (nodeType == 3))
            {
                var numOfTank = _elemTypeNum[0];
                for (var i = 0; i < numOfTank; i++)
                {
                    var aItem = default(NodeItem);
                    aItem.IDString = _prologItems[i].IDString;
                    items.Add(aItem);
                }
            }

            return items;
        }

        /// <summary>
        /// Pump IDs come after all tank and junction IDs; pumps exist only with three element
        /// types, and TypeCode is set to 2 for every pump.
        /// </summary>
        private List<LinkItem> GetPrologPumpItems(ResxResultHeaderInfo headerInfo)
        {
            var items = new List<LinkItem>();
            if (headerInfo.NumberNetworkElementType == 3)
            {
                var numOfPump = _elemTypeNum[2];
                var netIndex = _elemTypeNum[0] + _elemTypeNum[1];
                
                
                for (var i = 0; i < numOfPump; i++)
                {
                    var aItem = default(LinkItem);
                    aItem.IDString = _prologItems[netIndex + i].IDString;
                    aItem.TypeCode = 2;
                    items.Add(aItem);
                }
            }

            return items;
        }

        /// <summary>
        /// Element count of the type that owns the quantity, which is the number of floats each
        /// item writes per time step; 0 when the type is not in this layout or the quantity is
        /// Undefined.
        /// </summary>
        private int GetNetworkElementNumberOfItemType(int magicNumber, ResxItemType itemType)
        {

            var result = 0;
            int index;
            switch (itemType)
            {
                case ResxItemType.DemandPDDRequest:
                case ResxItemType.DemandPDDDelivered:
                    index = GetNetworkTypeIndexInFile(magicNumber, ResxPrologItemType.Junction);
                    if (index > -1)
                        result = GetNetElementCount(_headerInfo, index);
                    break;

                case ResxItemType.Volume:
                case ResxItemType.VolumePercentage:
                    index = GetNetworkTypeIndexInFile(magicNumber, ResxPrologItemType.Tank);
                    if (index > -1)
                        result = GetNetElementCount(_headerInfo, index);
                    break;

                case ResxItemType.PumpEfficiency:
                case ResxItemType.PumpCost:
                case ResxItemType.PumpEnergyExpended:
                    index = GetNetworkTypeIndexInFile(magicNumber, ResxPrologItemType.Pump);
                    if (index > -1)
                        result = GetNetElementCount(_headerInfo, index);
                    break;

            }
            return result;
        }

        /// <summary>
        /// Returns 0 when the index is not below the type count for this magic number, so
        /// _elemTypeNum is never indexed past the types that were read.
        /// </summary>
        private int GetNetElementCount(ResxResultHeaderInfo headerInfo, int networkElementIndexInHeader)
        {
            var returnCount = 0;
            if (GetNetworkTypeNumber(headerInfo.MagicNumber) > networkElementIndexInHeader)
                returnCount = _elemTypeNum[networkElementIndexInHeader];
            return returnCount;
        }


        /// <summary>
        /// Position of an element type among the header counts; -1 when this layout does not store
        /// that type.
        /// </summary>
        private int GetNetworkTypeIndexInFile(int magicNumber, ResxPrologItemType networkType)
        {
            var retInt = -1;
            if (magicNumber >= PDDTanksPumpsResx)
            {
                if (networkType == ResxPrologItemType.Tank)
                    retInt = 0;
                else if (networkType == ResxPrologItemType.Junction)
                    retInt = 1;
                else if (networkType == ResxPrologItemType.Pump)
                    retInt = 2;
            }
            else if (magicNumber == PDDTanksResx)
            {
                if (networkType == ResxPrologItemType.Tank)
                    retInt = 0;
                else if (networkType == ResxPrologItemType.Junction)
                    retInt = 1;
            }
            else if (magicNumber == PDDResx && networkType == ResxPrologItemType.Junction)
            {
                retInt = 0;
            }
            return retInt;
        }

        /// <summary>
        /// Item numbers are 1-based; the order is tank volumes, then junction demands, then pump
        /// values, and a number without a case gives Undefined.
        /// </summary>
        private ResxItemType ItemNo2ItemType(int magicNumber, int itemNo)
        {
            var itemType = ResxItemType.Undefined;

            if (magicNumber == PDDResx)
            {
                switch (itemNo)
                {
                    case 1:
                        itemType = ResxItemType.DemandPDDRequest;
                        break;
                    case 2:
                        itemType = ResxItemType.DemandPDDDelivered;
                        break;
                }
            }
            else if (magicNumber == PDDTanksResx)
            {
                switch (itemNo)
                {
                    case 1:
                        itemType = ResxItemType.Volume;
                        break;
                    case 2:
                        itemType = ResxItemType.VolumePercentage;
                        break;
                    case 3:
                        itemType = ResxItemType.DemandPDDRequest;
                        break;
                    case 4:
                        itemType = ResxItemType.DemandPDDDelivered;
                        break;
                }
            }
            else if (magicNumber >= PDDTanksPumpsResx)
            {
                switch (itemNo)
                {
                    case 1:
                        itemType = ResxItemType.Volume;
                        break;
                    case 2:
                        itemType = ResxItemType.VolumePercentage;
                        break;
                    case 3:
                        itemType = ResxItemType.DemandPDDRequest;
                        break;
                    case 4:
                        itemType = ResxItemType.DemandPDDDelivered;
                        break;
                    case 5:
                        itemType = ResxItemType.PumpEfficiency;
                        break;
                    case 6:
                        itemType = ResxItemType.PumpCost;
                        break;
                    case 7:
                        itemType = ResxItemType.PumpEnergyExpended;
                        break;
                }
            }

            return itemType;
        }

        /// <summary>
        /// Number of epilog fields: 1 for PDDTanksPumpsResx and higher values, otherwise 0.
        /// </summary>
        private int GetNumberOfEpilogField(int magicNumber)
        {
            var fieldNum = 0;
            if (magicNumber >= PDDTanksPumpsResx)
                fieldNum = 1;
            
            return fieldNum;
        }

        //get the number of output timesteps in accordance with duration and report timestep. but this info could not same well in some result file
        private int GetNumberOfSimulationPeriod(ResxResultHeaderInfo headerInfo)
        {

            var simulationDuration = headerInfo.SimulationDuration;
            var reportingTimeStep = headerInfo.ReportingTimeStep;

            // The +1 counts the step at time zero; a step of 0 or less gives 0 and avoids dividing
            // by zero.
            if (reportingTimeStep > 0)
                return simulationDuration / reportingTimeStep + 1;
            else
                return 0;
        }

        //get the item values at specific time step
        private float[] GetItemValues(int itemNo, int indexOfTimeStep)
        {
            // The caller has checked that itemNo is in range, so the definition at itemNo - 1
            // exists.
            var dynItemDef = _resxItemDefs[itemNo - 1];
            var itemType = dynItemDef.ItemType;

            // Same header size as in CalculateEpilogOffset: 28 or 32 bytes, plus 4 bytes per
            // element type, plus StrLength bytes per ID.
            long dataSize = ((_headerInfo.MagicNumber >= PDDTanksResx) ? 32 : 28) +
               _headerInfo.NumberNetworkElementType * 4 +
               StrLength(_headerInfo.MagicNumber) * _elemTypeNum.Sum();

            var numOfValueToGet = GetNetworkElementNumberOfItemType(_headerInfo.MagicNumber, itemType);

            var onePeriodSize = 0;
            for (var i = 0; i < _noItem; i++)
            {
                onePeriodSize = onePeriodSize +
                                GetNetworkElementNumberOfItemType(_headerInfo.MagicNumber,
                                    _resxItemDefs[i].ItemType) *
                                _resxItemDefs[i].DataBytes;
            }

            // Example with the 659-byte header above: item 4 (delivered demand) at step 2 seeks to
            // 659 + 2*132 + 56 = 979 and reads 10 floats, one per junction.
            var indexOffset = ((long)indexOfTimeStep * onePeriodSize) + dynItemDef.OffsetPerPeriod;
            _fileStream.Seek(dataSize + indexOffset, SeekOrigin.Begin);

            var result = new float[numOfValueToGet];
            for (var i = 0; i < numOfValueToGet; i++)
            {
                result[i] = _binReader.ReadSingle();
            }

            return result;
        }

        /// <summary>
        /// ID string length in bytes per magic number; values without a case keep 16.
        /// </summary>
        private int StrLength(int magicNumber)
        {
            var strLength = 16;

            switch (magicNumber)
            {
                case MagNum16:
                    strLength = 16;
                    break;
                case MagNum257:
                    strLength = 257;
                    break;
                case PDDResx:
                case PDDTanksResx:
                case PDDTanksPumpsResx:
                    strLength = 41;
                    break;
            }

            return strLength;
        }
    }
}
