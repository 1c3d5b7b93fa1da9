/*
 * Reads a time-series DFS result file into a ResultData object: either a network file with
 * reaches, grid points, cross sections and roughness values, or a rainfall-runoff style file whose
 * dynamic items describe catchments. OpenDfsFile opens the file lazily and reports whether this
 * call did the opening, so Read, ReadHeader and ReadData close the file only when they opened it.
 * ReadHeader consumes static items strictly in file order, builds nodes from the stored reach
 * connectivity, then maps each dynamic item to a DataItem. While doing so it fills three parallel
 * per-item lists that ReadTimeStep later indexes by item number minus one. Timestep reads append
 * or overwrite values in those DataItems and in TimesList and raise events. Finish or the
 * finalizer closes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Serves both the sequential and the random read interfaces with one ReadTimeStep. That method
    /// takes a file timestep index plus a result index that may append a new slot or overwrite an
    /// existing one.
    /// </summary>
    internal class Res11Bridge : IResultReadBridge, IResultRandomReadBridge
    {
        /// <summary>
        /// Target of every read; both constructors reject any IResultData that is not a ResultData
        /// with an ArgumentException, so this is never null after construction.
        /// </summary>
        readonly ResultData _resultData;
        /// <summary>
        /// Null means the file is closed: OpenDfsFile treats null as the signal to open, and
        /// FinalizeFile sets it back to null after closing.
        /// </summary>
        IDfsFile _dfsFile;
        /// <summary>
        /// Fetched anew on every open for the engine unit system; when it is non-null it takes
        /// precedence over _useUbgUnits in every conversion branch below.
        /// </summary>
        IUnitProvider _unitProvider;
        /// <summary>
        /// Set by ReadStaticData, either forced true by the dfs0 flag or true when the file stores
        /// zero branches; it routes ReadDynamicHeaderData into catchment parsing.
        /// </summary>
        bool _isRrFile;

        /// <summary>
        /// Supplies the file path; it must be set before Connect or any Read call, because
        /// OpenDfsFile and the diagnostics dereference it without a null check.
        /// </summary>
        IConnection _connection;
        // ReSharper disable InconsistentNaming

        private enum Res11GridPointTypes
        {
            /// <summary>
            /// Integer codes as stored in the file's per-grid-point type array; ReadStaticData maps
            /// each code to a grid point kind and throws on any other value.
            /// </summary>
            HPoint = 0, //DEMLib::ghGridPoint
            InterpolatedHPoint = 1, //DEMLib::giInterpolatedHPoint
            QPoint = 2 //DEMLib::gqQPoint
        }
        // ReSharper restore InconsistentNaming

        IFilter _filter;

        /// <summary>
        /// Consulted only when _unitProvider is null; it then selects the EUMWrapper user-unit
        /// conversions for static arrays, catchment areas, chainage axes, point chainages and the
        /// chainage tolerance.
        /// </summary>
        protected bool _useUbgUnits;
        /// <summary>
        /// When true, ReadStaticData reads no static items and marks the file as RR, and
        /// CreateNodesAndConnectivity builds no nodes.
        /// </summary>
        protected bool _dfs0File;

        /// <summary>
        /// One connectivity array per reach, in reach order, as read from static data.
        /// FindOrCreateNode uses its first four entries: a 1-based reach index and an end flag for
        /// the start end, then the same pair for the finish end.
        /// </summary>
        private readonly List<int[]> _reachConnections = new List<int[]>();

        /// <summary>
        /// Parallel to the file's dynamic items, with index equal to item number minus one. A true
        /// entry means ReadTimeStep reads and stores that item; UpdateContained recomputes entries
        /// when the filter changes.
        /// </summary>
        List<bool> _contained = new List<bool>();
        /// <summary>
        /// Copied from the file's time axis in ReadFileInfo, so it stays zero until a header has
        /// been read.
        /// </summary>
        private int _numberOfTimeSteps;
        /// <summary>
        /// Same indexing as _contained; an entry is null where the item was filtered out, or where
        /// parsing stopped before reaching it.
        /// </summary>
        DataItems _dataItems;
        /// <summary>
        /// Per item, the unit reads are converted to, or eumUUnitUndefined for no conversion.
        /// OpenDfsFile reapplies these on every reopen, so conversions chosen while reading the
        /// header survive a close between the header read and the data read.
        /// </summary>
        List<eumUnit> _userUnit = new List<eumUnit>();

        /// <summary>
        /// Reusable read buffers, one slot per dynamic item, each created on first use; the array
        /// is cleared on close and reallocated to the item count on open.
        /// </summary>
        private IDfsItemData<float>[] _predefItemData;
        /// <summary>
        /// Timestep currently held in the first item's buffer, or -1 when unknown; it lets
        /// ReadTimeStep skip re-reading item 1 right after ReadTimeForTimeStep has loaded the same
        /// step.
        /// </summary>
        private int _predefItemData0TimestepIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public Res11Bridge(IResultData resultData)
        {
            // The concrete type is checked up front so a wrong argument fails at construction
            // instead of on the first read.
            if (!(resultData is ResultData))
                throw new ArgumentException("Res11Bridge requires a ResultData object");
            _resultData = resultData as ResultData;
        }

        /// <summary>
        /// Constructor setting Dfs0 flag
        /// </summary>
        public Res11Bridge(IResultData resultData, bool res11Dfs0)
        {
            if (!(resultData is ResultData))
                throw new ArgumentException("Res11Bridge requires a ResultData object");
            _resultData = resultData as ResultData;
            // Only this constructor can set the dfs0 flag; the other one leaves it false, so
            // static network data is expected in the file.
            _dfs0File = res11Dfs0;
        }

        /// <summary>
        /// Finalize
        /// </summary>
        ~Res11Bridge()
        {
            // FinalizeFile throws when no file is open, so the null check keeps the finalizer from
            // throwing for a bridge that was never opened or already finished.
            if (_dfsFile != null)
                FinalizeFile();
        }

        public IConnection Connection
        {
            set { _connection = value; }
        }

        public IFilter Filter
        {
            set
            {
                // Setting a filter re-evaluates inclusion at once. Before a header is read, the
                // lists are empty and nothing changes; ReadHeader calls UpdateContained again once
                // the items exist.
                _filter = value;
                // Applies the new filter only to items whose DataItem was kept when the header was
                // read.
                UpdateContained();
            }
        }

        /// <summary>
        /// TimeStepReadEvent
        /// </summary>
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// The bridge event receives the file timestep index and the ResultData event the result
        /// index; the two differ when a file step is stored into another result slot.
        /// </summary>
        void TriggerTimeStepReadEvent(int timestepIndex, int restimestepIndex)
        {
            // The null-conditional call means having no subscriber is not an error.
            TimeStepReadEvent?.Invoke(timestepIndex);
            _resultData.TriggerTimeStepEvent(restimestepIndex);
        }

        /// <summary>
        /// Connect
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            // The file stays open after Connect. Later Read, ReadHeader or ReadData calls then see
            // it as already open and do not close it, which leaves closing to Finish.
            OpenDfsFile();
        }

        /// <summary>
        /// Read Res11 file
        /// </summary>
        public void Read(IDiagnostics parentDiagnostics)
        {
            // The child diagnostics entry is labelled with the file's directory, so errors from
            // the header and data reads are grouped under this file.
            Diagnostics diagnostics = new Diagnostics(new DiagnosticItemID("RES_TXT_ResultDataFilePath", _connection.FilePath.FullDirectoryName));
            parentDiagnostics.AddChild(diagnostics);
            // Opening here, before ReadHeader and ReadData, makes both of them see an open file,
            // so neither closes it in between and the file is opened only once.
            var firstOpen = OpenDfsFile();

            // The header must come first: ReadData relies on the per-item lists and DataItems that
            // ReadHeader builds.
            ReadHeader(diagnostics);
            ReadData(diagnostics);

            // The file is closed only if this call opened it; a file opened by Connect stays open.
            if (firstOpen)
                CloseDfsFile();
        }

        /// <summary>
        /// Reads header information and close file
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            // Passes false for keepFileOpen, so a file opened by this call is closed again once
            // the header is read.
            ReadHeader(diagnostics, false);
        }

        public void ReadHeader(IDiagnostics diagnostics, bool keepFileOpen)
        {
            try
            {
                // Order matters here. Static items must be read before connectivity because they
                // fill _reachConnections. Reaches must exist before dynamic items are mapped onto
                // them. Filtering is applied last, once every item has its list entries.
                var firstOpen = OpenDfsFile();

                ReadFileInfo(_connection.FilePath.FullFilePath, diagnostics);
                ReadStaticData();
                CreateNodesAndConnectivity();
                ReadDynamicHeaderData(diagnostics);
                UpdateContained();

                // Both conditions must hold for a close: the caller did not ask to keep the file
                // open, and this call was the one that opened it.
                if (!keepFileOpen)
                    if (firstOpen)
                        CloseDfsFile();
            }
            catch (Exception oException)
            {
                // Any failure in the header steps is recorded as a runtime error naming the file
                // and, when file info is available, its application title and version. The
                // exception is not rethrown, so the caller continues with whatever was read so
                // far.
                string fileType = "unknown";
                if (_dfsFile != null && _dfsFile.FileInfo != null)
                {
                    string applicationTitle = _dfsFile.FileInfo.ApplicationTitle;
                    int applicationVersion = _dfsFile.FileInfo.ApplicationVersion;
                    fileType = $"{applicationTitle}, version {applicationVersion}";
                }

                diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_Res11BridgeOpenFailed", _connection.FilePath.FullFilePath, fileType), oException);
            }
        }

        /// <summary>
        /// Reads data
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            // Opening here lets ReadData work stand-alone; if the file is already open, it is
            // neither reopened nor closed here.
            var firstOpen = OpenDfsFile();

            // read data
            var dataReader = new DataReaderRandom(_resultData, this);
            // The reader is given this bridge together with the result data.
            dataReader.ReadData(diagnostics);

            if (firstOpen)
                CloseDfsFile();
        }

        /// <summary>
        /// Returns the count read from the file's time axis; it is zero until ReadHeader has run.
        /// </summary>
        public int NumberOfTimeSteps => _numberOfTimeSteps;
        
        /// <summary>
        /// Returns true only when this call opened the file; an already-open file returns false
        /// without re-checking the path or file existence.
        /// </summary>
        bool OpenDfsFile()
        {
            if (_dfsFile != null)
                return false;

            // The path must be present and the file must exist; otherwise an exception is thrown
            // before the DFS library is called.
            if (!_connection.FilePath.HasPath)
                throw new Exception("FilePath not defined");

            if (!Util.FileExists(_connection.FilePath))
                throw new System.IO.FileNotFoundException("Res11Bridge could not find file \"" + _connection.FilePath.FullFilePath + "\"", _connection.FilePath.FullFilePath);

            var parameters = DfsFileFactory.CreateDefaultParameters();
            // Fetched on every open, so a change to the engine unit system takes effect at the
            // next open.
            _unitProvider = _resultData.Parameters.GetUnitProvider(UnitSystem.Engine);
            _dfsFile = DfsFileFactory.DfsGenericOpen(_connection.FilePath.FullFilePath, parameters);
            // One buffer slot per dynamic item, filled lazily by the read methods.
            _predefItemData = new IDfsItemData<float>[_dfsFile.ItemInfo.Count];

            // On the first open _userUnit is empty, so nothing is applied here;
            // ReadDynamicHeaderData fills it, and later opens restore the free unit conversion for
            // each item that has a unit.
            if (_userUnit != null)
                for (int i = 0; i < _userUnit.Count; i++)
                    if (_userUnit[i] != eumUnit.eumUUnitUndefined)
                        _dfsFile.ItemInfo[i].SetUnitConversion(UnitConversionType.FreeConversion, _userUnit[i]);

            return true;
        }

        /// <summary>
        /// Unlike FinalizeFile, this tolerates an already-closed file.
        /// </summary>
        void CloseDfsFile()
        {
            if (_dfsFile != null)
                FinalizeFile();
        }

        /// <summary>
        /// Accepts only time-series files with a calendar non-equidistant time axis. Any failure,
        /// including these type checks, is rethrown as a Mike1DException naming the file, with the
        /// cause as inner exception.
        /// </summary>
        void ReadFileInfo(string sFileName, IDiagnostics diagnostics)
        {
            try
            {
                if (_dfsFile.FileInfo.FileType != FileType.TimeSeries)
                    throw new Exception(LANNOLOR_Mike1D_ResultDataAccess.WrongFileType + LANNOLOR_Mike1D_ResultDataAccess.CannotReadFile);

                // The projection string and the float delete value are copied onto the result data
                // before the time axis is checked.
                _resultData.ProjectionString = _dfsFile.FileInfo.Projection.WKTString;
                _resultData.DeleteValue = _dfsFile.FileInfo.DeleteValueFloat;

                var nonEqTimeAxis = _dfsFile.FileInfo.TimeAxis as IDfsNonEqCalendarAxis;
                // Both the axis type and the cast must succeed, because start and end times are
                // read from the non-equidistant calendar interface.
                if (_dfsFile.FileInfo.TimeAxis.TimeAxisType != TimeAxisType.CalendarNonEquidistant || nonEqTimeAxis == null)
                    throw new Exception(LANNOLOR_Mike1D_ResultDataAccess.WrongTimeAxisType + LANNOLOR_Mike1D_ResultDataAccess.CannotReadFile);

                _resultData.StartTime = nonEqTimeAxis.StartDateTime;
                _resultData.EndTime = nonEqTimeAxis.EndDateTime();
                _numberOfTimeSteps = _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps;
            }
            catch (Exception oException)
            {
                throw new Mike1DException(string.Format("ReadFileInfo failed for file {0}", sFileName), oException);
            }
        }

        /// <summary>
        /// Every ReadStaticDataArrayNext call consumes the next static item in the file. The number
        /// and order of calls below, including reads whose results are discarded, must therefore
        /// match the file layout exactly, or every later read gets the wrong item.
        /// </summary>
        void ReadStaticData()
        {
            if (_dfs0File)
            {
                _isRrFile = true;
                return;
            }
            bool convertGeometry = _resultData.Parameters.ConvertGeometry;
            // The first three static items are single integers: a format version that gates the
            // optional sections further down, the branch count and the count of global datasets.
            int iVer = (int)ReadStaticDataArrayNext(1, typeof(int)).GetValue(0);
            int nBranch = (int)ReadStaticDataArrayNext(1, typeof(int)).GetValue(0);
            _isRrFile = nBranch == 0;
            int nGlobal = (int)ReadStaticDataArrayNext(1, typeof(int)).GetValue(0);
            // Each global dataset becomes a non-interpolating NetworkDataDouble with a water level
            // quantity in meters and the stored name; its values are added per grid point from the
            // roughness array further down.
            for (int iDataType = 0; iDataType < nGlobal; iDataType++)
            {
                string sName = (string)ReadStaticDataArrayNext(1, typeof(string)).GetValue(0);

                NetworkDataDouble networkData = new NetworkDataDouble();
                networkData.CanInterpolate = false;
                networkData.Quantity = new Quantity(new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), sName);

                _resultData.NetworkDatas.Add(networkData);
            }

            for (int iBranch = 0; iBranch < nBranch; iBranch++)
            {
                string sBranchID = (string)ReadStaticDataArrayNext(1, typeof(string)).GetValue(0);
                string sBranchName = (string)ReadStaticDataArrayNext(1, typeof(string)).GetValue(0);

                // Appending the 1-based position makes the Id unique when branch names repeat; the
                // third branch stored as "B" gets Id "B-3". Name keeps the bare first string and
                // TopoID the second.
                IRes1DReach branch = new Res1DReach
                {
                    Id = sBranchID + "-" + (iBranch + 1),
                    Name = sBranchID,
                    TopoID = sBranchName,
                };

                // A count of -1 accepts any length; the chainage array's length then fixes
                // nGridPoint, and the following per-point arrays must match it exactly or the read
                // throws.
                float[] rChainage = (float[])ReadStaticDataArrayNext(-1, typeof(float), eumItem.eumIChainage, eumUnit.eumUmeter, convertGeometry);

                //Sanity Check
                int nGridPoint = rChainage.Length;

                float[] rXCordinate = (float[])ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, convertGeometry);

                float[] rYCordinate = (float[])ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, convertGeometry);

                // Z is always converted, passing true, while X and Y are converted only when the
                // ConvertGeometry parameter is set.
                float[] rZCordinate = (float[])ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, true);

                // discarded info:
                ReadStaticDataArrayNext(nGridPoint, typeof(float));//rTopAreaElement
                ReadStaticDataArrayNext(nGridPoint, typeof(float));//rTopLength
                // Holds one type code per grid point; it is kept because it also decides which
                // grid points carry cross-section data further down.
                int[] gridPointTypes = (int[])ReadStaticDataArrayNext(nGridPoint, typeof(int));
                for (int iGP = 0; iGP < nGridPoint; iGP++)
                {

                    IRes1DGridPoint gp;

                    // Each code selects a grid point kind. Interpolated H points get an
                    // interpolated cross section at once, and an unknown code aborts the whole
                    // static read.
                    if (gridPointTypes[iGP] == (int)Res11GridPointTypes.HPoint)
                    {
                        gp = new Res1DHGridPoint { PointType = GridPointTypes.HPoint };
                    }
                    else if (gridPointTypes[iGP] == (int)Res11GridPointTypes.InterpolatedHPoint)
                    {
                        gp = new Res1DHGridPoint { PointType = GridPointTypes.InterpolatedHPoint, CrossSection = new Res1DInterpolatedCrossSection() };
                    }
                    else if (gridPointTypes[iGP] == (int)Res11GridPointTypes.QPoint)
                    {
                        gp = new Res1DQGridPoint();
                    }
                    else
                    {
                        throw new Mike1DException("Unknown point type");
                    }

                    // All four arrays share the grid point index, and their lengths have already
                    // been checked against nGridPoint.
                    gp.Chainage = rChainage[iGP];
                    gp.X = rXCordinate[iGP];
                    gp.Y = rYCordinate[iGP];
                    gp.Z = rZCordinate[iGP];

                    branch.GridPoints.Add(gp);
                }

                
                // Digitized points have their own count, independent of the grid points; their
                // chainages become the M value of each coordinate.
                float[] rDigitizedChainage = (float[])ReadStaticDataArrayNext(-1, typeof(float), eumItem.eumIChainage, eumUnit.eumUmeter, convertGeometry);
                int nDigitizedPoints = rDigitizedChainage.Length;

                rXCordinate = (float[]) ReadStaticDataArrayNext(nDigitizedPoints, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, convertGeometry);
                rYCordinate = (float[]) ReadStaticDataArrayNext(nDigitizedPoints, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, convertGeometry);

                for (int iDig = 0; iDig < nDigitizedPoints; iDig++)
                {
                    ICoordinate coord = Coordinate.CreateXYM(rXCordinate[iDig], rYCordinate[iDig], rDigitizedChainage[iDig]);
                    branch.DigiPoints.Add(coord);
                }
                
                // The connectivity array is read at any length; only its first four entries are
                // used, by FindOrCreateNode.
                _reachConnections.Add((int[]) ReadStaticDataArrayNext(-1, typeof(int)));

                // Format versions above 13 store a cross-section point count per grid point, and
                // versions above 15 add an ID per cross section.
                if (iVer > 13)
                {
                    int[] nCS = (int[]) ReadStaticDataArrayNext(-1, typeof(int));

                    for(int iGridPoint = 0; iGridPoint < nGridPoint; iGridPoint++)
                    {
                        // Data is read only for grid points with a nonzero count that are not Q
                        // points. The file is expected to hold nothing for the others, since every
                        // read here advances the static item sequence.
                        if (nCS[iGridPoint] != 0 && gridPointTypes[iGridPoint] != (int)Res11GridPointTypes.QPoint)
                        {
                            IRes1DOpenCrossSection csection = new Res1DOpenCrossSection();

                            if (iVer > 15)
                            {
                                csection.ID = (string) ReadStaticDataArrayNext(1, typeof(string)).GetValue(0);
                            }

                            // Cross-section X follows the ConvertGeometry setting while Z is
                            // always converted, matching the grid point coordinates.
                            rXCordinate = (float[]) ReadStaticDataArrayNext(nCS[iGridPoint], typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, convertGeometry);
                            rZCordinate = (float[]) ReadStaticDataArrayNext(nCS[iGridPoint], typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter, true);

                            for (int iCSP = 0; iCSP < nCS[iGridPoint]; iCSP++)
                            {
                                Res1DCrossSectionPoint pt = new Res1DCrossSectionPoint(rXCordinate[iCSP], rZCordinate[iCSP]);
                                csection.Points.Add(pt);
                            }

                            // Now read the bank bits
                            int[] nBanks = (int[]) ReadStaticDataArrayNext(-1, typeof(int));

                            // Marker entries are stored 1-based and become 0-based point indices.
                            // The first seven fill the named markers, and an eighth entry sets
                            // UserMarker 8 on the point it references; entries past the eighth are
                            // never read. With {1,5,9}, LeftLeveeBank is 0, LowestPoint 4 and
                            // RightLeveeBank 8.
                            for (int i = 1; i <= Math.Min(8, nBanks.Length); i++)
                            {
                                if (i == 1) csection.LeftLeveeBank = nBanks[i-1] - 1;
                                if (i == 2) csection.LowestPoint = nBanks[i-1] - 1;
                                if (i == 3) csection.RightLeveeBank = nBanks[i - 1] - 1;
                                if (i == 4) csection.LeftLowFlowBank = nBanks[i - 1] - 1;
                                if (i == 5) csection.RightLowFlowBank = nBanks[i - 1] - 1;
                                if (i == 6) csection.LeftCoordinateMarker = nBanks[i - 1] - 1;
                                if (i == 7) csection.RightCoordinateMarker = nBanks[i - 1] - 1;
                                if (i >= 8) csection.Points[nBanks[i - 1] - 1].UserMarker = i;
                            }

                            ((IRes1DHGridPoint)branch.GridPoints[iGridPoint]).CrossSection = csection;
                        }
                    }

                    // Roughness is stored grid-point-major, with nGlobal values per point at index
                    // point*nGlobal+dataset. With nGlobal=2, point 3 dataset 1 sits at index 7.
                    // Values of -9999 are skipped, and the rest go through the default conversion,
                    // which is applied as no flag is passed.
                    if (iVer > 15) // Roughness per gridpoint per dataitem
                    {
                        float[] grid_roughness = (float[]) ReadStaticDataArrayNext(nGlobal*nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);
                        for (int iGridPoint = 0; iGridPoint < nGridPoint; iGridPoint++)
                        {
                            for (int iDataType = 0; iDataType < nGlobal; iDataType++)
                            {
                                float val = grid_roughness[iGridPoint*nGlobal + iDataType];
                                if (val != -9999f)
                                {
                                    IRes1DGridPoint gp = branch.GridPoints[iGridPoint];
                                    // Values are keyed by the bare branch name and the grid
                                    // point's chainage, not by the unique reach Id.
                                    _resultData.NetworkDatas[iDataType].AddValue(new Location(sBranchID, gp.Chainage), val);
                                }
                            }
                        }

                        // Ignore other grid point info:
                        if (iVer > 16)
                        {
                            // Format versions above 16 store four more per-point arrays; they are
                            // read only to advance past them.
                            ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // ChezyCoefficient
                            ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // ManningCoefficient
                            ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // StricklerCoefficient
                            ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // WhiteColebrookCoefficient
                            if (iVer > 20)
                            {
                                // Versions above 20 add four more per-point arrays that are also
                                // skipped.
                                ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // DansizerCoefficient
                                ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // Factor_M3_S_m
                                ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // FrictionSlope
                                ReadStaticDataArrayNext(nGridPoint, typeof(float), eumItem.eumIDepth, eumUnit.eumUmeter);  // Manning_S_m_i3
                                if (iVer > 24)
                                {
                                    // Versions above 24 store a direction per grid point. Every
                                    // value in a reach must be equal or the read throws, and the
                                    // reach takes the first value.
                                    int[] directions = (int[])ReadStaticDataArrayNext(nGridPoint, typeof(int));
                                    for (int i = 0; i < nGridPoint - 1; i++)
                                    {
                                        if (directions[i] != directions[i + 1])
                                        {
                                            throw new Mike1DException("Grid points with alternating direction definitions within same reach is not handled");
                                        }
                                    }

                                    branch.DirectionType = (DirectionTypes)directions[0];
                                }
                            }
                        }
                    }
                }

                // Reaches are appended in file order, so their list index matches the order of
                // _reachConnections.
                _resultData.Reaches.Add(branch);
            }

        }

        /// <summary>
        /// Resolves a start and an end node index for every reach from the stored connectivity; a
        /// dfs0 file has no reaches, so nothing is done.
        /// </summary>
        void CreateNodesAndConnectivity()
        {
            if (_dfs0File)
                return;

            for (int iBranch = 0; iBranch < _resultData.Reaches.Count; iBranch++)
            {
                IRes1DReach branch = _resultData.Reaches[iBranch];

                // Resetting to -1 marks every end as unassigned, which FindOrCreateNode relies on
                // to tell resolved ends from open ones.
                branch.EndNodeIndex = -1;
                branch.StartNodeIndex = -1;
            }

            List<int> sourceBranchIndices = new List<int>();

            for (int iBranch = 0; iBranch < _resultData.Reaches.Count; iBranch++)
            {
                IRes1DReach branch = _resultData.Reaches[iBranch];

                // The visited list is cleared before each lookup, because it tracks only the
                // reaches passed in one connectivity chain.
                sourceBranchIndices.Clear();
                branch.StartNodeIndex = FindOrCreateNode(iBranch, true, sourceBranchIndices);

                sourceBranchIndices.Clear();
                branch.EndNodeIndex = FindOrCreateNode(iBranch, false, sourceBranchIndices);
            }

            //Check all branches have got a start and end node
            for (int iBranch = 0; iBranch < _resultData.Reaches.Count; iBranch++)
            {
                IRes1DReach branch = _resultData.Reaches[iBranch];
                // Any end still below zero after resolving means the connectivity chain never
                // produced a node, and the read is rejected.
                if (branch.EndNodeIndex < 0 || branch.StartNodeIndex < 0)
                    throw new Mike1DException("Branch connections in file missing (res11)");
            }
        }

        /// <summary>
        /// Follows connectivity from one reach end. Entries 0 and 2 hold 1-based reach indices, and
        /// entries 1 and 3 give 0 for that reach's start end. An already assigned node on the
        /// linked end is reused. If the chain returns to a visited reach, a node is created at the
        /// current end; otherwise the search recurses on the linked end.
        /// </summary>
        int FindOrCreateNode(int reachIndex, bool startConnection, List<int> sourceReachIndices)
        {
            IRes1DReach branch = _resultData.Reaches[reachIndex];
            int[] connectivity = _reachConnections[reachIndex];

            // Recording each visited reach lets the chain detect when it comes back around and
            // stops the recursion.
            sourceReachIndices.Add(reachIndex);

            int connectedReachIndex;
            bool connectionIsAtStart;

            if (startConnection)
            {
                connectedReachIndex = connectivity[0] - 1;
                connectionIsAtStart = (connectivity[1] == 0);
            }
            else
            {
                connectedReachIndex = connectivity[2] - 1;
                connectionIsAtStart = (connectivity[3] == 0);
            }

            IRes1DReach connectedReach = _resultData.Reaches[connectedReachIndex];

            // A node already assigned at the linked end is shared, so every reach end in the chain
            // gets the same node index.
            if (connectionIsAtStart)
            {
                if (connectedReach.StartNodeIndex >= 0)
                    return connectedReach.StartNodeIndex;
            }
            else
            {
                if (connectedReach.EndNodeIndex >= 0)
                    return connectedReach.EndNodeIndex;
            }

            // Trace: reach 0's start links to reach 1's end, and that end links back to reach 0's
            // start. The second call finds reach 0 already visited and creates a node at reach 1's
            // end. Both ends then receive that node's index.
            if (sourceReachIndices.Contains(connectedReachIndex))
            {
                //Loop in network - no end node
                IRes1DNode connectionNode;

                if (startConnection)
                {
                    connectionNode = new Res1DNode();
                    // The node Id joins the end grid point's chainage with the reach name, and its
                    // position comes from the first digitized point.
                    connectionNode.Id = branch.GridPoints[0].Chainage + " " + branch.Name;
                    connectionNode.XCoordinate = branch.DigiPoints[0].X;
                    connectionNode.YCoordinate = branch.DigiPoints[0].Y;
                    _resultData.Nodes.Add(connectionNode);
                    branch.StartNodeIndex = _resultData.Nodes.Count - 1;
                    return branch.StartNodeIndex;
                }

                connectionNode = new Res1DNode();
                // The end node uses the last grid point's chainage and the last digitized point,
                // mirroring the start case.
                int lastGridPointIndex = branch.GridPoints.Count - 1;
                connectionNode.Id = branch.GridPoints[lastGridPointIndex].Chainage + " " + branch.Name;
                connectionNode.XCoordinate = branch.DigiPoints[branch.DigiPoints.Count - 1].X;
                connectionNode.YCoordinate = branch.DigiPoints[branch.DigiPoints.Count - 1].Y;
                _resultData.Nodes.Add(connectionNode);
                branch.EndNodeIndex = _resultData.Nodes.Count - 1;
                return branch.EndNodeIndex;
            }

            // The recursion depth grows with the chain length; each step passes the linked end as
            // the next end to resolve.
            return FindOrCreateNode(connectedReachIndex, connectionIsAtStart, sourceReachIndices);
        }

        /// <summary>
        /// Reads the next static array and converts float or double data in place. With a unit
        /// provider, values convert from itemUnit to the user unit for itemType when that is
        /// possible. Otherwise, with _useUbgUnits set, the user-unit conversion is used. The file's
        /// delete value is passed to every conversion call.
        /// </summary>
        private System.Array ReadStaticDataArrayNext(int nData, Type expectedType, eumItem itemType, eumUnit itemUnit, bool doUnitConversion = true)
        {
            var array = ReadStaticDataArrayNext(nData, expectedType);

            // Passing false returns the raw values, which is how X and Y coordinates skip
            // conversion when ConvertGeometry is off.
            if (!doUnitConversion)
                return array;

            if (_unitProvider != null)
            {
                eumUnit userUnit = _unitProvider.GetUserUnit(itemType);
                if (Util.CandoUnitConversion(itemUnit, userUnit))
                {
                    if (array is float[] floatArray)
                    {
                        EUMWrapper.eumConvertItemArrayF((int)itemUnit, (int)userUnit, floatArray, floatArray.Length, _dfsFile.FileInfo.DeleteValueFloat);
                        return floatArray;
                    }
                    else if (array is double[] doubleArray)
                    {
                        EUMWrapper.eumConvertItemArrayD((int)itemUnit, (int)userUnit, doubleArray, doubleArray.Length, _dfsFile.FileInfo.DeleteValueFloat);
                        return doubleArray;
                    }
                }
                // With a provider present, any array that cannot be converted is returned
                // unchanged and the _useUbgUnits branch is never reached.
                return array;
            }
            if (_useUbgUnits)
            {
                if (array is float[] floatArray)
                {
                    EUMWrapper.eumConvertItemArrayToUserUnitF((int)itemType, (int)itemUnit, floatArray, floatArray.Length, _dfsFile.FileInfo.DeleteValueFloat);
                    return floatArray;
                }
                else if (array is double[] doubleArray)
                {
                    EUMWrapper.eumConvertItemArrayToUserUnitD((int)itemType, (int)itemUnit, doubleArray, doubleArray.Length, _dfsFile.FileInfo.DeleteValueFloat);
                    return doubleArray;
                }
            }
            return array;
        }
        
        /// <summary>
        /// Consumes exactly one static item and returns its data, with the library's own unit
        /// conversion switched off so values arrive raw. nData below zero skips the length check.
        /// Passing the type of Type.Missing skips the type check. Byte items come back as a
        /// one-element string array.
        /// </summary>
        private System.Array ReadStaticDataArrayNext(int nData, Type expectedType)
        {
            IDfsStaticItem staticItem = _dfsFile.ReadStaticItemNext();

            staticItem.SetUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
            staticItem.SetAxisUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
            
            // A char request is treated as a string, and strings skip the length check because
            // their byte count varies.
            if (expectedType == typeof(char))
                expectedType = typeof(string);

            if (expectedType == typeof(string))
                nData = -1;

            int numberOfElements = staticItem.SpatialAxis.SizeOfData;
            if (nData >= 0 && numberOfElements != nData)
                throw new Mike1DException($"Unexpected array dimension returned from static data.{Environment.NewLine}Expected: {nData},  got: {numberOfElements}");

            Type actualType = DfsDLLWrapperUtil.GetSystemType(staticItem.DataType);

            // A string request is satisfied by byte data; any other mismatch between the expected
            // and stored type throws.
            if (expectedType != Type.Missing.GetType())
                if (!(expectedType == typeof(string) && actualType == typeof(byte)) && expectedType != actualType)
                    throw new Mike1DException($"Unexpected type returned from dfsGetItemInfo.{Environment.NewLine}Expected: {expectedType},  got: {actualType}");

            Array returnValue;
            if (actualType == typeof(byte))
            {
                // Convert byte array to string
                byte[] bytes = (byte[])staticItem.Data;
                string result;
                // A single trailing zero byte is dropped before decoding with the platform default
                // encoding; bytes without one are decoded whole.
                if (bytes.Length > 0 && bytes[bytes.Length - 1] == 0) //remove ending '\0'
                    result = System.Text.Encoding.Default.GetString((byte[])staticItem.Data, 0, bytes.Length - 1);
                else
                    result = System.Text.Encoding.Default.GetString((byte[])staticItem.Data); 

                returnValue = new string[] { (string)result.Clone() };
            }
            else
            {
                returnValue = staticItem.Data;
            }

            return returnValue;
        }

        /// <summary>
        /// This builds one DataItem per dynamic item. How an item is treated depends on its kind: a
        /// catchment item in RR files, a reach item when static items are attached to it, or
        /// otherwise a global item or a point on a reach. A parse error records a diagnostic and
        /// stops the loop, so the items from it onwards are left out of the result.
        /// </summary>
        void ReadDynamicHeaderData(IDiagnostics diagnostics)
        {
            // Every per-item list is rebuilt from scratch, so reading the header again does not
            // append duplicates.
            _dataItems = new DataItems();
            _contained.Clear();
            _userUnit.Clear();
            int nItems = _dfsFile.ItemInfo.Count;

            // Maps a catchment name to its index and object, so several items naming the same
            // catchment share one Res1DCatchment.
            Dictionary<string, KeyValuePair<int, Res1DCatchment>> loadedCatchments = new Dictionary<string, KeyValuePair<int, Res1DCatchment>>();
            IDfsDynamicItemInfo item;
            for (int i = 1; i <= nItems; i++)
            {
                item = _dfsFile.ItemInfo[i - 1];
                // A non-float item stops the loop at that item, and the items from there on are
                // padded as excluded after the loop.
                if (item.DataType != DfsSimpleType.Float)
                {
                    diagnostics.Error("BR_ERR_OnlyFloatsSupp", item.Name);
                    break;
                }

                if (_isRrFile)
                {
                    // RR item names have the form "quantity, catchment" with an optional ", area"
                    // suffix. For "Q, C1, 12.5", the quantity is "Q", the catchment "C1" and the
                    // area 12.5, stored as 12 500 000 square meters. A non-numeric last part, as
                    // in "Q, A, B", stays in the catchment name "A, B".
                    int split = item.Name.IndexOf(",", StringComparison.OrdinalIgnoreCase);
                    if (split < 0)
                    {
                        diagnostics.Error("BR_ERR_DynamicCouldNotBeParsed", item.Name);
                        break;
                    }

                    string quantityString = item.Name.Substring(0, split).Trim();
                    string elementSetString = item.Name.Substring(split + 1).Trim();

                    var quantity = new Quantity(item.Quantity, quantityString);
                    double area = double.MinValue;

                    //check if last part of element set identifier is an area
                    int splitArea = elementSetString.LastIndexOf(",", StringComparison.OrdinalIgnoreCase);
                    if (splitArea >= 0 && double.TryParse(elementSetString.Substring(splitArea + 1).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var tmpArea))
                    {
                        area = tmpArea;
                        elementSetString = elementSetString.Substring(0, splitArea).Trim();
                    }

                    var catchmentName = elementSetString;
                    KeyValuePair<int, Res1DCatchment> kvp;
                    if (!loadedCatchments.TryGetValue(catchmentName, out kvp))
                    {
                        var newCatchment = new Res1DCatchment { Id = catchmentName, Shape = ElementSetDefinition.CreateIdElementSet(catchmentName) };
                        _resultData.Catchments.Add(newCatchment);
                        int newCatchmentIndex = _resultData.Catchments.Count - 1;
                        kvp = new KeyValuePair<int, Res1DCatchment>(newCatchmentIndex, newCatchment);
                        loadedCatchments.Add(catchmentName, kvp);
                    }

                    int catchmentIndex = kvp.Key;
                    Res1DCatchment catchment = kvp.Value;

                    //set the catchment area if one has been found
                    if (area != double.MinValue && area > 0)
                    {
                        area *= 1000000; //km^2 -> m^2
                        if (_unitProvider != null)
                        {
                            eumUnit newUnit = _unitProvider.GetUserUnit(eumItem.eumIArea);

                            if (Util.CandoUnitConversion(eumUnit.eumUm2, newUnit))
                                EUMWrapper.eumConvertUnit((int)eumUnit.eumUm2, area, (int)newUnit, out area);
                        }
                        else if (_useUbgUnits)
                        {
                            EUMWrapper.eumConvertToUserUnit((int)eumItem.eumIArea, (int)eumUnit.eumUm2, area, out area);
                        }
                        catchment.Area = area;
                    }

                    var dataItem = new DataItem(false)
                    {
                        Quantity = quantity,
                        ItemTypeGroup = ItemTypeGroup.CatchmentItem,
                        NumberWithinGroup = catchmentIndex
                    };
                    
                    // The conversion is set on the file item before filtering, but the returned
                    // unit is recorded only for items that the filter includes.
                    var userUnit = SetUserUnitConversion(dataItem, item);

                    // Every branch adds exactly one entry to each of the three lists per item, in
                    // item order, which keeps list index equal to item number minus one.
                    if (_filter == null || _filter.Include(dataItem))
                    {
                        catchment.DataItems.Add(dataItem);
                        _contained.Add(true);
                        _userUnit.Add(userUnit);
                        _dataItems.Add(dataItem);
                    }
                    else
                    {
                        _contained.Add(false);
                        _userUnit.Add(eumUnit.eumUUnitUndefined);
                        _dataItems.Add(null);
                    }
                    
                }
                else if (item.AssociatedStaticItemNumbers.Count > 0)
                {
                    //Reach dataitem
                    int reachNr = item.AssociatedStaticItemNumbers[0];
                    IRes1DReach reach = _resultData.Reaches[reachNr - 1];

                    string quantityString;

                    //The old approach was to simply remove the name
                    //it turns out that name does not always mirror what's in the grid points i.e.
                    //An upstream point is stored as x.xxx (-eps) upstream the node (x.000)
                    int index = item.Name.LastIndexOf(", " + reach.Name, StringComparison.OrdinalIgnoreCase);
                    if (index < 0)
                    {
                        diagnostics.Warning("BR_WAR_DynamicParsedWrong", item.Name);
                        quantityString = item.Name;
                    }
                    else
                    {
                        quantityString = item.Name.Substring(0, index).Trim();
                    }

                    var quantity = new Quantity(item.Quantity, quantityString);
                    var dataItem = new DataItem(true) { ItemTypeGroup = ItemTypeGroup.ReachItem, NumberWithinGroup = reachNr - 1, Quantity = quantity };

                    eumUnit chainageUnit;

                    // With ConvertGeometry set, the item's spatial axis is converted to the user
                    // chainage unit, so its chainages match the converted grid point chainages; an
                    // undefined unit turns axis conversion off.
                    if (_resultData.Parameters.ConvertGeometry)
                    {
                        if (_unitProvider != null)
                        {
                            chainageUnit = _unitProvider.GetUserUnit(eumItem.eumIChainage);
                            if (chainageUnit != eumUnit.eumUUnitUndefined)
                                item.SetAxisUnitConversion(UnitConversionType.FreeConversion, chainageUnit);
                            else
                                item.SetAxisUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);

                        }
                        else if (_useUbgUnits)
                        {
                            if (EUMWrapper.eumGetItemUserUnit((int)eumItem.eumIChainage, out int axisIndex))
                                item.SetAxisUnitConversion(UnitConversionType.FreeConversion, (eumUnit)axisIndex);
                            else
                                item.SetAxisUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
                        }
                    }

                    List<double> chainages = null;
                    // An EqD0 axis yields no chainages and leaves IndexList unset. A NeqD1 axis
                    // takes each coordinate's X value as a chainage, and any other axis type
                    // aborts the read.
                    switch (item.SpatialAxis.AxisType)
                    {
                        case SpaceAxisType.EqD0:
                            {
                                reach.LocationSpan();
                                break;
                            }
                        case SpaceAxisType.NeqD1:
                            {
                                var coords = ((IDfsAxisNeqD1)item.SpatialAxis).Coordinates;

                                chainages = new List<double>(coords.Length);
                                for (int iCoord = 0; iCoord < coords.Length; iCoord++)
                                {
                                    chainages.Add(coords[iCoord].X);
                                }
                                break;
                            }
                        default:
                            throw new Mike1DException("Unknown/unsupported space axis");
                    }

                    CalculateIndexList(chainages, dataItem, reach);

                    var userUnit = SetUserUnitConversion(dataItem, item);

                    if (_filter == null || _filter.Include(dataItem))
                    {
                        _resultData.Reaches[reachNr - 1].DataItems.Add(dataItem);
                        _contained.Add(true);
                        _userUnit.Add(userUnit);
                        _dataItems.Add(dataItem);
                    }
                    else
                    {
                        _contained.Add(false);
                        _userUnit.Add(eumUnit.eumUUnitUndefined);
                        _dataItems.Add(null);
                    }
                }
                else
                {
                    //Read as Global data
                    int split = item.Name.IndexOf(",", StringComparison.OrdinalIgnoreCase);
                    if (split < 0)
                    {
                        diagnostics.Error("BR_ERR_DynamicCouldNotBeParsed", item.Name);
                        break;
                    }

                    string quantityString = item.Name.Substring(0, split).Trim();
                    string elementSetString = item.Name.Substring(split + 1).Trim();

                    if (string.Equals("Total", elementSetString, StringComparison.OrdinalIgnoreCase))
                    {
                        Quantity quantity = new Quantity(item.Quantity, quantityString);
                        DataItem dataItem = new DataItem(false) { Quantity = quantity, ItemTypeGroup = ItemTypeGroup.GlobalItem, NumberWithinGroup = -1 };

                        var userUnit = SetUserUnitConversion(dataItem, item);

                        if (_filter == null || _filter.Include(dataItem))
                        {
                            _resultData.GlobalData.DataItems.Add(dataItem);
                            _contained.Add(true);
                            _userUnit.Add(userUnit);
                            _dataItems.Add(dataItem);
                        }
                        else
                        {
                            _contained.Add(false);
                            _userUnit.Add(eumUnit.eumUUnitUndefined);
                            _dataItems.Add(null);
                        }
                    }
                    else
                    {
                        var name = item.Name;
                        var dataItem = new DataItem(true);
                        int lastIndexOfSpace = name.LastIndexOf(' ');
                        if (lastIndexOfSpace < 0)
                        {
                            diagnostics.Error("BR_ERR_LocationNotFound", item.Name);
                            break;
                        }

                        string quantityID = name.Substring(0, lastIndexOfSpace).Trim();
                        double chainage;
                        // The chainage token is parsed with invariant culture; "H, B1 0.5" gives
                        // quantity part "H, B1" and chainage 500 meters.
                        if (!double.TryParse(name.Substring(lastIndexOfSpace + 1).Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out chainage))
                        {
                            diagnostics.Error("BR_ERR_ChainageCouldNotBeParsed", item.Name);
                            break;
                        }

                        chainage *= 1000; //always store as m.
                        
                        // With ConvertGeometry set, the point chainage is converted from meters to
                        // the user chainage unit, the same unit the grid point chainages use.
                        if (_resultData.Parameters.ConvertGeometry)
                        {
                            if (_unitProvider != null)
                            {
                                eumUnit newUnit = _unitProvider.GetUserUnit(eumItem.eumIChainage);
                                
                                if (Util.CandoUnitConversion(eumUnit.eumUmeter, newUnit))
                                    EUMWrapper.eumConvertUnit((int)eumUnit.eumUmeter, chainage, (int)newUnit, out chainage);
                            }
                            else if (_useUbgUnits)
                            {       
                                EUMWrapper.eumConvertToUserUnit((int)eumItem.eumIChainage, (int)eumUnit.eumUmeter, chainage, out chainage);
                            }
                        }
                            
                        int commaIndex = quantityID.IndexOf(',');

                        IRes1DReach reach = null;

                        string branchName = string.Empty;
                        //For each branch separated with comma
                        while (commaIndex >= 0)
                        {
                            branchName = quantityID.Substring(0, commaIndex).Trim();
                            string locationAlias = quantityID.Substring(commaIndex + 1).Trim();
                            dataItem.ItemTypeGroup = ItemTypeGroup.ReachItem;

                            for (int j = 0; j < _resultData.Reaches.Count; j++)
                            {
                                IRes1DReach branch = _resultData.Reaches[j];
                                XYZLocationSpan XYZSpan = branch.LocationSpan();
                                if (string.Equals(branch.Name, locationAlias, StringComparison.OrdinalIgnoreCase) && XYZSpan.ContainsChainage(chainage))
                                {
                                    reach = branch;
                                    dataItem.NumberWithinGroup = j;
                                    break;
                                }
                            }

                            if (reach != null)
                                break;

                            commaIndex = quantityID.IndexOf(',', commaIndex + 1);
                        }

                        // No matching reach stops the loop, so this item and every later one are
                        // left out.
                        if (reach == null)
                        {
                            diagnostics.Error("BR_ERR_BranchNotFound", item.Name);
                            break;
                        }

                        //Strip off branch name argument from quantity -> same as name in DFSU: [..] W.L. node 5.00
                        dataItem.Quantity = new Quantity(item.Quantity, branchName);
                       
                        // The single point chainage becomes a one-element index list, matched
                        // against the grid points with the same tolerance as reach items.
                        List<double> chainageList = new List<double>(1);
                        chainageList.Add(chainage);
                        CalculateIndexList(chainageList, dataItem, reach);

                        var userUnit = SetUserUnitConversion(dataItem, item);

                        if (_filter == null || _filter.Include(dataItem))
                        {
                            reach.DataItems.Add(dataItem);
                            _contained.Add(true);
                            _userUnit.Add(userUnit);
                            _dataItems.Add(dataItem);
                        }
                        else
                        {
                            _contained.Add(false);
                            _userUnit.Add(eumUnit.eumUUnitUndefined);
                            _dataItems.Add(null);
                        }
                    }
                }
            }

            // Items not registered above still need an entry in each parallel list.
            while (_contained.Count < nItems)
            {
                _contained.Add(false);
                _userUnit.Add(eumUnit.eumUUnitUndefined);
                _dataItems.Add(null);
            }

            // Derived properties are generated only after every item has been attached to its
            // reach, catchment or global data.
            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Asks the provider for the user unit by quantity id and item type. If conversion from the
        /// item's unit is possible, it switches the file item to free conversion, updates the
        /// quantity's unit and returns the user unit; otherwise it returns eumUUnitUndefined and
        /// leaves the item unconverted.
        /// </summary>
        private eumUnit SetUserUnitConversion(IDataItem dataItem, IDfsItemInfo itemInfo)
        {
            if (_unitProvider != null)
            {
                eumUnit userUnit = _unitProvider.GetUserUnit(dataItem.Quantity.Id, dataItem.Quantity.EumQuantity.Item);
                if (Util.CandoUnitConversion(userUnit, dataItem.Quantity.EumQuantity.Unit))
                {
                    itemInfo.SetUnitConversion(UnitConversionType.FreeConversion, userUnit);
                    dataItem.Quantity.EumQuantity.Unit = userUnit;
                    return userUnit;
                }
            }
            return eumUnit.eumUUnitUndefined;
        }
        
        /// <summary>
        /// Maps each chainage to a grid point index: an exact match through
        /// GridPointIndexForChainage, else the nearest point within a 2 meter tolerance converted
        /// to the user chainage unit. For points at 0, 100 and 200, chainage 101.5 gives index 1,
        /// while 103 throws.
        /// </summary>
        void CalculateIndexList(List<double> chainages, DataItem dataItem, IRes1DReach reach)
        {
            double chainageTol = 2;
            if (_unitProvider != null)
            {
                eumUnit newUnit = _unitProvider.GetUserUnit(eumItem.eumIChainage);

                if (Util.CandoUnitConversion(eumUnit.eumUmeter, newUnit))
                    EUMWrapper.eumConvertUnit((int)eumUnit.eumUmeter, chainageTol, (int)newUnit, out chainageTol);
            }
            else if (_useUbgUnits)
            {
                EUMWrapper.eumConvertToUserUnit((int)eumItem.eumIChainage, (int)eumUnit.eumUmeter, chainageTol, out chainageTol);
            }
            // The tolerance is computed even for EqD0 items, but a null list returns here, before
            // IndexList is allocated.
            if (chainages == null)
                return;

            dataItem.IndexList = new int[chainages.Count];
            for (int i = 0; i < chainages.Count; i++)
            {
                int index = reach.GridPointIndexForChainage(chainages[i]);
                if(index < 0)
                {
                    double diff = double.MaxValue;
                    for (int j = 0; j < reach.GridPoints.Count; j++)
                    {
                        var d = Math.Abs(reach.GridPoints[j].Chainage - chainages[i]);
                        // Both conditions keep the search inside the tolerance and on the closest
                        // point; on equal distances the first point found stays.
                        if (d < chainageTol && d < diff)
                        {
                            diff = d;
                            index = j;
                        }
                    }
                }
                if (index < 0)
                    throw new Mike1DException("Could not find dataitem chainage in reach gridpoints");
                dataItem.IndexList[i] = index;
            }
        }

        /// <summary>
        /// Update contained variable using Filter if it is not null
        /// </summary>
        void UpdateContained()
        {
            // Items filtered out during the header read have a null DataItem and stay excluded, so
            // a later filter can drop kept items but cannot bring those back.
            if (_contained == null) return;

            if (_filter == null) return;

            for (int i = 0; i < _contained.Count; i++)
            {
                IDataItem dataItem = _dataItems[i];

                if (dataItem != null)
                    _contained[i] = _filter.Include(dataItem);
            }
        }
        
        /// <summary>
        /// Returns the physical time on the file for a given timestep. This method does not affect ResultData.
        /// </summary>
        public DateTime ReadTimeForTimeStep(int timestepIndex)
        {
            // The first item is read to get the time, and its buffer is created on demand in the
            // same slot that ReadTimeStep uses.
            if (_predefItemData[0] == null)
                _predefItemData[0] = (IDfsItemData<float>)_dfsFile.CreateEmptyItemData(1);
            
            //get the first item
            var data = _predefItemData[0];

            // A failed read clears the cached timestep marker, so ReadTimeStep will not reuse a
            // buffer in an unknown state.
            if (!_dfsFile.ReadItemTimeStep(data, timestepIndex))
            {
                _predefItemData0TimestepIndex = -1;
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
            }

            // Recording the loaded step lets the next ReadTimeStep for the same index skip
            // re-reading item 1.
            _predefItemData0TimestepIndex = timestepIndex;

            // The file time is seconds since the axis start, added to the start time taken from
            // the file.
            return _resultData.StartTime.AddSeconds(data.TimeInSeconds(_dfsFile.FileInfo.TimeAxis));
        }

        /// <summary>
        /// Reads time step and data from file
        /// </summary>
        public bool ReadTimeStep(int timestepIndex, int resTimestepIndex)
        {
            // Only items whose _contained entry is true are read, in item order. The time is taken
            // from the first item read. The result index appends a slot when it equals the current
            // count and overwrites when it is lower; a higher index throws.
            int nItems = _dfsFile.ItemInfo.Count;
            DateTime time = DateTime.MinValue;

            for (int i = 1; i <= nItems; i++)
            {
                bool read = _contained[i - 1];

                if (read || i == 0)
                {
                    if (_predefItemData[i-1] == null)
                        _predefItemData[i - 1] = (IDfsItemData<float>)_dfsFile.CreateEmptyItemData(i);

                    var data = _predefItemData[i-1];

                    // Item 1 is re-read unless its buffer already holds this timestep from
                    // ReadTimeForTimeStep or an earlier read.
                    if (i != 1 || _predefItemData0TimestepIndex != timestepIndex)
                    {
                        // A failed read returns false at once; items earlier in the loop may
                        // already have stored their values for this step.
                        if (!_dfsFile.ReadItemTimeStep(data, timestepIndex))
                            return false;

                        // Keeps the cache marker in step whenever item 1 is read here.
                        if (data.ItemNumber == 1)
                            _predefItemData0TimestepIndex = data.TimeStepIndex;
                    }

                    //clone the data, so we are not dependent on new readings in the memory mapped file
                    float[] ItemData = (float[])data.Data.Clone();

                    //convert back to the file time for generating the time for the reader
                    double seconds = data.TimeInSeconds(_dfsFile.FileInfo.TimeAxis);

                    if (time == DateTime.MinValue)
                        time = _resultData.StartTime.AddSeconds(seconds);

                    if (read)
                    {
                        IDataItem dataItem = _dataItems[i - 1];
                        // Vector items store the whole array per step, while the other items store
                        // only the first value as element 0 of the step.
                        if (dataItem.VectorData)
                        {
                            if (resTimestepIndex == dataItem.TimeData.NumberOfTimeSteps)
                            {
                                dataItem.TimeData.Add(ItemData);
                            }
                            else if (resTimestepIndex < dataItem.TimeData.NumberOfTimeSteps)
                            {
                                dataItem.TimeData.SetValues(resTimestepIndex, ItemData);
                            }
                            else
                            {
                                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                            }
                        }
                        else
                        {
                            if (resTimestepIndex == dataItem.TimeData.NumberOfTimeSteps)
                            {
                                dataItem.TimeData.Add();
                                dataItem.TimeData.SetValue(resTimestepIndex, 0, ItemData[0]);
                            }
                            else if (resTimestepIndex < dataItem.TimeData.NumberOfTimeSteps)
                            {
                                dataItem.TimeData.SetValue(resTimestepIndex, 0, ItemData[0]);
                            }
                            else
                            {
                                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
                            }
                        }
                    }
                }
            }

            // With no contained item, no time was read; false is returned and TimesList is left
            // unchanged.
            if (time == DateTime.MinValue)
                return false;

            // TimesList follows the same rule as the data: an equal index appends, a lower one
            // overwrites, a higher one throws.
            if (resTimestepIndex == _resultData.TimesList.Count)
                _resultData.TimesList.Add(time);
            else if (resTimestepIndex < _resultData.TimesList.Count)
                _resultData.TimesList[resTimestepIndex] = time;
            else
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));

            // Events are raised only after the values and the time have been stored.
            TriggerTimeStepReadEvent(timestepIndex, resTimestepIndex);

            return true;
        }

        /// <summary>
        /// Finish
        /// </summary>
        public void Finish()
        {
            // Throws a Mike1DException if the file is not open, including after an earlier Finish.
            FinalizeFile();
        }

        /// <summary>
        /// Finalize file
        /// </summary>
        void FinalizeFile()
        {
            // Closing an unopened file is an error here; the other callers check for null first.
            if (_dfsFile == null)
                throw new Mike1DException("Dfs file not open.");
            try
            {
                _dfsFile.Close();
                _predefItemData = null;
            }
            catch (Exception)
            {
                //Only throw exception if there is data
                if (_dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps != 0)
                    throw;
            }

            // The reference is cleared even after an ignored close failure, so the bridge counts
            // as closed and a later open starts afresh.
            _dfsFile = null;
        }
    }
}
