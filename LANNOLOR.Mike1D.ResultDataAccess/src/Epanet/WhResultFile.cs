/*
 * Reads a binary water hammer result file in sequence, through one FileStream and one BinaryReader
 * that stay open between calls. OpenFile reads the fixed header into _fileEpilogItem and creates
 * empty lists in _prologHeader. ReadFileHeader then fills those lists with link definitions, grid
 * points and nodes. Each GetNextTimestepValues call reads one timestep of grid-point values from
 * the current position. Nothing seeks, so the order is OpenFile, ReadFileHeader once, then
 * GetNextTimestepValues, then CloseFile. The magic number read first decides whether links are
 * present, whether they carry end-node IDs, and how wide every ID field is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// This class handles access to binary Epanet .WH-result files. In the .WH-file water hammer results are written.
    /// The file is a stream of .NET-Float (ReadSingle) and .NET-Int32 (ReadInt32) values.
    /// </summary>
    public class WhResultFile
    {
		#region Fields

		/// <summary>
		/// Path given to the constructor; OpenFile, ReadFileHeader, CloseFile and GetWhFilePath
		/// each check File.Exists on it before acting.
		/// </summary>
		private readonly string _filePath;
        internal const int MagNum = 1662346022;     // LANNOLOR Engine Magic Number. Indicates that no link definitions are written.
        internal const int MagNum_LinkEnds = 20210317;     // LANNOLOR Engine Magic Number. Indicates that start and end nodes on pipes are also written
        internal const int MagNum_LongIDs = 2024072801;    // Increased string length (256) due to project ids.

        /// <summary>
        /// Holds the link, grid point and node lists; OpenFile creates them empty and
        /// ReadFileHeader fills them, so before OpenFile the lists are null.
        /// </summary>
        private WhPrologHeader _prologHeader;
        /// <summary>
        /// Fixed header values read by OpenFile; every count and timestep property reads from here,
        /// so they return zero until OpenFile has read the header.
        /// </summary>
        private WhResultFileEpilog _fileEpilogItem;

        /// <summary>
        /// Opened by OpenFile and read strictly forward by every later read; its position is the
        /// only record of how far reading has got.
        /// </summary>
        FileStream _fileStream;
        BinaryReader _binReader;
		#endregion

		#region Public Operations
        /// <summary>
        /// Number of gridpoint in result file
        /// </summary>
		public int NoOfGridPoints { get { return _fileEpilogItem.NumberGridPoints; } }

        /// <summary>
        /// Number of nodes in result file
        /// </summary>
        public int NoOfNodes { get { return _fileEpilogItem.NumberNodes; } }

        /// <summary>
        /// Number of links in result file
        /// </summary>
        public int NoOfLinks { get { return _fileEpilogItem.NumberLinks; } }

        /// <summary>
        /// Number of timesteps in result file
        /// </summary>
        public int NoOfTimeSteps { get { return _fileEpilogItem.NumberTimeSteps; } }

        /// <summary>
        /// Number of seconds between timesteps
        /// </summary>
        public float TimeStep { get { return _fileEpilogItem.DurationTimeStep; } }

        /// <summary>
        /// 8 = SI (Must be saved as SI), i.e. flows as m3/s and distances in meter
        /// </summary>
        public int FlowUnitsOption { get { return 8; } }

        /// <summary>
        /// 2 = Meters (Pressure head), must be saved as Meters
        /// </summary>
        public int PressureUnitsOption { get { return (int)PressureUnits.KM; } }
        
        /// <summary>
        /// Duration of simulation in seconds (NoOfTimeSteps * TimeStep)
        /// </summary>
        public float SimulationDuration { get { return _fileEpilogItem.DurationTimeStep * _fileEpilogItem.NumberTimeSteps; } }

        /// <summary>
        /// If warnings have been registred in engine they will be displayed.
        /// </summary>
        public string ResultFileWarning { get; private set; }
        #endregion

        /// <summary>
        /// Returns the live list held in _prologHeader, not a copy, so it is empty after OpenFile
        /// until ReadFileHeader fills it, and changes made by a caller alter the reader's own data.
        /// </summary>
        public List<WhNodeItem> NodeItems
        {
            get { return this._prologHeader.Nodes; }
        }

        /// <summary>
        /// Stays empty when the magic number equals MagNum, because ReadFileHeader then reads no
        /// link records.
        /// </summary>
        public List<WhLinksDef> LinksDef
        {
            get { return this._prologHeader.LinksDef; }
        }

        /// <summary>
        /// Holds NoOfGridPoints entries after ReadFileHeader, the same count of results that
        /// GetNextTimestepValues returns per call.
        /// </summary>
        public List<WhGridPointItem> WhGridPoints
        {
            get { return this._prologHeader.GridPoints; }
        }

        public string FilePath
        {
            get { return _filePath; }
        }

        /// <summary>
        /// Only stores the path; no file access happens until OpenFile.
        /// </summary>
        public WhResultFile(string filePath)
        {
            this._filePath = filePath;
        }

        /// <summary>
        /// Maps each EpanetError to a message. FNoError gives an empty string, and any value
        /// without a case gives Unknown error, including an integer cast to the enum that names no
        /// member. WhrxResultFile uses this mapping too.
        /// </summary>
        public static string EpanetErrorToString(EpanetError error)
        {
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

		#region Internal Operations
		/// <summary>
		/// Treats zero as success and any other code as an EpanetError, throwing
		/// EpanetResultFileException with the mapped text followed by the enum name in parentheses.
		/// For example, FErrClose gives Error closing file (FErrClose).
		/// </summary>
		internal void CheckReturnCode(int rc)
        {
            if (rc != 0)
            {
                EpanetError epanetError = (EpanetError)rc;
                string errorMessage = EpanetErrorToString(epanetError);
                string message = $"{errorMessage} ({epanetError})";
                throw new EpanetResultFileException(epanetError, message);
            }
        }

        /// <summary>
        /// Works like the one-argument overload but appends a colon and the extra text; OpenFile
        /// passes the file path here.
        /// </summary>
        internal void CheckReturnCode(int rc, string add)
        {
            if (rc != 0)
            {
                EpanetError epanetError = (EpanetError)rc;
                string errorMessage = EpanetErrorToString(epanetError);
                string message = $"{errorMessage} ({epanetError}): {add}";
                throw new EpanetResultFileException(epanetError, message);
            }
        }
        #endregion

        /// <summary>
        /// True from a successful OpenFile until CloseFile disposes the stream, after which
        /// FileStream.CanRead reports false.
        /// </summary>
        public bool IsOpen()
        {
            return _fileStream != null && _fileStream.CanRead;
        }

        /// <summary>
        /// Returns empty when the file is missing. Otherwise it returns the same path with the
        /// extension replaced by wh, whether or not that file exists; for example, results.res
        /// becomes results.wh.
        /// </summary>
        public string GetWhFilePath()
        {
            if (!File.Exists(_filePath))
                return string.Empty;
            return Path.ChangeExtension(_filePath, "wh");
        }

        /// <summary>
        /// Throws FileNotFoundException up front for a missing file, so the FErrOpen code from
        /// WhResultFileOpenExisting arises only when an existing file cannot be opened for reading.
        /// </summary>
        public void OpenFile()
        {
            if (!File.Exists(_filePath))
                throw new FileNotFoundException(_filePath);

            EpanetError epanetError = WhResultFileOpenExisting(_filePath);
            CheckReturnCode((int)epanetError, _filePath);
        }


        /// <summary>
        /// Disposes the stream and reader only when the file is still present at _filePath; if it
        /// has been removed, the FErrClose code makes CheckReturnCode throw instead.
        /// </summary>
        public void CloseFile()
        {
			EpanetError epanetError;
			if (File.Exists(_filePath))
			{
				_fileStream.Dispose();
				_binReader.Dispose();
				epanetError = EpanetError.FNoError;
			}
			else
			{
				epanetError = EpanetError.FErrClose;
			}
            CheckReturnCode((int)epanetError);
        }

        /// <summary>
        /// Opens the file read-only while still letting others read it, then reads the fixed
        /// 100-byte header: a 4-byte magic number, two 2-byte version numbers, 72 bytes kept in
        /// Empty, four 4-byte counts and a 4-byte timestep (4+2+2+72+16+4 = 100).
        /// </summary>
        private EpanetError WhResultFileOpenExisting(string filePath)
        {
            EpanetError epanetError;
            try
            {
                _fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                _binReader = new BinaryReader(_fileStream);
                _fileEpilogItem = new WhResultFileEpilog();
                epanetError = EpanetError.FNoError;
                
            }
            catch
            {
				// On an open failure both objects are released and FErrOpen is returned, which
				// OpenFile turns into an EpanetResultFileException that names the path.
				_fileStream?.Dispose();
				_binReader?.Dispose();
                return EpanetError.FErrOpen;
            }

            // These reads sit outside the try, so a file shorter than the header ends in
            // EndOfStreamException from BinaryReader rather than in an EpanetError code.
            _fileEpilogItem.MagicNumber = _binReader.ReadInt32();
            _fileEpilogItem.MajorVersionNumber = _binReader.ReadInt16();
            _fileEpilogItem.MinorVersionNumber = _binReader.ReadInt16();
            _fileEpilogItem.Empty = _binReader.ReadBytes(72);
            _fileEpilogItem.NumberGridPoints = _binReader.ReadInt32();
            _fileEpilogItem.NumberTimeSteps = _binReader.ReadInt32();
            _fileEpilogItem.NumberNodes = _binReader.ReadInt32();
            _fileEpilogItem.NumberLinks = _binReader.ReadInt32();
            _fileEpilogItem.DurationTimeStep = _binReader.ReadSingle();

            // The lists start empty here, and ReadFileHeader only appends to them.
            _prologHeader = new WhPrologHeader();
            _prologHeader.Nodes = new List<WhNodeItem>();
            _prologHeader.GridPoints = new List<WhGridPointItem>();
            _prologHeader.LinksDef = new List<WhLinksDef>();

            return epanetError;
        }

        /// <summary>
        /// Must follow OpenFile exactly once, since it continues from where the fixed header ended
        /// and leaves the reader at the start of the timestep data. With ID width S from
        /// StringLength, each link takes S+16 bytes, or 3S+16 when end-node IDs are present; each
        /// grid point takes S+4 and each node S+8. With S = 44, a link with end nodes takes 148
        /// bytes. Returns FErrOpen, without throwing, if the file is gone.
        /// </summary>
        public EpanetError ReadFileHeader()
        {
            EpanetError epanetError = EpanetError.FNoError;
            if (!File.Exists(_filePath))
            {
                epanetError = EpanetError.FErrOpen;
                return epanetError;
            }

            // Files tagged with MagNum carry no link section, so links are read for every other
            // magic number.
            if ((_fileEpilogItem.MagicNumber != MagNum))
            {
                for (int i = 0; i < _fileEpilogItem.NumberLinks; i++)
                {
                    // IDs are fixed-width UTF-8 fields padded with NUL bytes; trimming the
                    // trailing NULs recovers the text, so a 5-byte ASCII ID in a 44-byte field
                    // keeps its 5 characters.
                    byte[] bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
                    string tempSTR = Encoding.UTF8.GetString(bytes);
                    WhLinksDef linkDef = new WhLinksDef();
                    linkDef.PipeID = tempSTR.TrimEnd('\0');
                    linkDef.LinkType = _binReader.ReadInt32();
                    linkDef.Length = _binReader.ReadSingle();
                    linkDef.StartGridPoint = _binReader.ReadInt32();
                    linkDef.EndGridPoint = _binReader.ReadInt32();
                    // Only these two magic numbers add from-node and to-node IDs after the four
                    // numeric fields; otherwise FromNodeID and ToNodeID stay null.
                    if ((_fileEpilogItem.MagicNumber == MagNum_LinkEnds || _fileEpilogItem.MagicNumber == MagNum_LongIDs))
                    {
                        bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
                        tempSTR = Encoding.UTF8.GetString(bytes);
                        linkDef.FromNodeID = tempSTR.TrimEnd('\0');
                        bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
                        tempSTR = Encoding.UTF8.GetString(bytes);
                        linkDef.ToNodeID = tempSTR.TrimEnd('\0');
                    }
                    _prologHeader.LinksDef.Add(linkDef);

                }
            }

            // Grid points and then nodes follow the link section for every magic number, each
            // using the same ID width.
            for (int i = 0; i < _fileEpilogItem.NumberGridPoints; i++)
            {
                byte[] bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
                string tempSTR = Encoding.UTF8.GetString(bytes);
                WhGridPointItem gridPoint = new WhGridPointItem();
                gridPoint.PipeID = tempSTR.TrimEnd('\0');
                gridPoint.Chainage = _binReader.ReadSingle();
                _prologHeader.GridPoints.Add(gridPoint);
            }

            for (int i = 0; i < _fileEpilogItem.NumberNodes; i++)
            {
                byte[] bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
                string tempSTR = Encoding.UTF8.GetString(bytes);
                WhNodeItem node = new WhNodeItem();
                node.NodeID = tempSTR.TrimEnd('\0');
                node.NodeType = _binReader.ReadInt32();
                node.GridPoint = _binReader.ReadInt32();
                _prologHeader.Nodes.Add(node);
            }

            return epanetError;
        }

        /// <summary>
        /// Reads the next timestep block: four 4-byte floats for each of NoOfGridPoints points, 16
        /// bytes per point, so 1000 points consume 16000 bytes per call. Results carry no timestep
        /// index; the caller counts calls against NoOfTimeSteps.
        /// </summary>
        public IList<WhGridPointResult> GetNextTimestepValues()
        {
            List<WhGridPointResult> resultList = new List<WhGridPointResult>(NoOfGridPoints);
            for (int i = 0; i < NoOfGridPoints; i++)
            {
                WhGridPointResult res = new WhGridPointResult();
                // The file stores HGL, Pressure, Flow, Velocity in that order, which differs from
                // the declaration order in WhGridPointResult; the assignments by field name carry
                // the mapping.
                res.HGL = _binReader.ReadSingle();
                res.Pressure = _binReader.ReadSingle();
                res.Flow = _binReader.ReadSingle();
                res.Velocity = _binReader.ReadSingle();
                resultList.Add(res);
            }
            return resultList;
        }

        #region Internal structures


        /// <summary>
        /// Holds the variable-length sections that ReadFileHeader reads.
        /// </summary>
        public struct WhPrologHeader
        {
            public List<WhGridPointItem> GridPoints;
            public List<WhNodeItem> Nodes;
            public List<WhLinksDef> LinksDef;
        }

        /// <summary>
        /// Fields follow the header's byte order as read by WhResultFileOpenExisting.
        /// </summary>
        public struct WhResultFileEpilog
        {
            public int MagicNumber;
            public Int16 MajorVersionNumber;
            public Int16 MinorVersionNumber;
            public byte[] Empty;
            public Int32 NumberGridPoints;
            public Int32 NumberTimeSteps;
            public Int32 NumberNodes;
            public Int32 NumberLinks;
            public float DurationTimeStep;
        }

        public struct WhNodeItem
        {
            public string NodeID;
            public Int32 NodeType;
            public Int32 GridPoint;
        }

        public struct WhGridPointItem
        {
            public string PipeID;
            public float Chainage;
        }

        public struct WhGridPointResult
        {
            public float HGL;
            public float Pressure;
            public float Velocity;
            public float Flow;
        }

        /// <summary>
        /// FromNodeID and ToNodeID are filled only for MagNum_LinkEnds and MagNum_LongIDs files.
        /// </summary>
        public struct WhLinksDef
        {
            public string PipeID;
            public Int32 LinkType;
            public float Length;
            public Int32 StartGridPoint;
            public Int32 EndGridPoint;
            public string FromNodeID;
            public string ToNodeID;
        }

        /// <summary>
        /// Width in bytes of every ID field: 256 for MagNum_LongIDs and 44 for any other magic
        /// number, since the MagNum_LinkEnds branch keeps the default.
        /// </summary>
        int StringLength(int magicNumber)
        {
            int size = 44;
            if (magicNumber == MagNum_LinkEnds)
                size = 44;
            else if (magicNumber == MagNum_LongIDs)
                size = 256;
            return size;
        }
        #endregion

    }
}
