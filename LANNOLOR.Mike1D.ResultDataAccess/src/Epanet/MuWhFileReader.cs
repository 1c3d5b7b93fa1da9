namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Class MuWhFileReader.
    /// </summary>
    internal class MuWhFileReader
    {
        #region Constant Field Names

        public const string SecConfig = "[WH-CONFIG]";
        public const string SecOptions = "[WH-OPTIONS]";
        public const string SecNodes = "[WH-NODES]";
        public const string SecBranches = "[WH-BRANCHES]";
        public const string SecTCV = "[WH-TCV]";
        public const string SecPRV = "[WH-PRV]";
        public const string SecPSV = "[WH-PSV]";
        public const string SecPBV = "[WH-PBV]";
        public const string SecNormalpumps = "[WH-NORMALPUMPS]";
        public const string SecVentedAirChambers = "[WH-VENTED_AIR_CHAMBERS]";
        public const string SecGridpoints = "[WH-GRIDPOINTS]";
        public const string SecAirChambers = "[WH-AIR_CHAMBERS]";
        public const string SecTanks = "[WH-TANKS]";
        public const string SecInitial = "[WH-INITIAL]";
        public const string SecBoundary = "[WH-BOUNDARY]";
        public const string SecCurves = "[WH-CURVES]";
        public const string SecEnd = "[END]";
        #endregion

        #region Private Fields
        private enum WhSectionType
        {
            Undefined = -1,
            Config,
            Options,
            Nodes,
            Branches,
            TCV,
            PRV,
            PSV,
            PBV,
            NormalPumps,
            VentedAirChambers,
            Gridpoints,
            AirChambers,
            Tanks,
            Initial,
            Boundary,
            Curves,
            End
        }

        private string _filePath;
        private StreamReader _whStreamReader;

        #endregion
        /// <summary>
        /// Gets or sets the TankIDs.
        /// </summary>
        public HashSet<string> TankIds { get; private set; }
        /// <summary>
        /// Gets or sets the junction ids.
        /// </summary>
        /// <value>The junction ids.</value>
        public HashSet<string> JunctionIds { get; private set; }

        /// <summary>
        /// Gets or sets the pipes.
        /// </summary>
        /// <value>The pipes.</value>
        public HashSet<string> PipeIds { get; private set; }

        /// <summary>
        /// Gets or sets the pumps.
        /// </summary>
        /// <value>The pumps.</value>
        public HashSet<string> PumpsIds { get; private set; }

        /// <summary>
        /// Gets or sets the valve ids.
        /// </summary>
        /// <value>The valve ids.</value>
        public HashSet<string> ValveIds { get; private set; }

        /// <summary>
        /// Gets or sets the air chamberIds.
        /// </summary>
        /// <value>The air chamberIds ids.</value>
        public HashSet<string> AirChamberIds { get; private set; }

        /// <summary>
        /// Gets or sets the link end nodes.
        /// </summary>
        public IDictionary<string, string[]> LinkEndNodes { get { return _fromAndToNodeOfLinks; } }

        /// <summary>
        /// Gets the dictionary of node index of links of water network.
        /// </summary>
        private IDictionary<string, int[]> LinkEndIndexDict { get { return _linkEndNodeIndexDict; } }

        /// <summary>
        /// Gets the max node count of water network.
        /// </summary>
        public int MaxNodes
        {
            get
            {
                // The node count counts every node row as a tank or a junction, including rows
                // whose coordinates failed to parse.
                return TankIds.Count + JunctionIds.Count;
            }
        }
        /// <summary>
        /// Gets the max link count of water network.
        /// </summary>
        public int MaxLinks
        {
            get
            {
                return PumpsIds.Count + PipeIds.Count + ValveIds.Count;
            }
        }

        /// <summary>
        /// Store coordinates of all nodes
        /// </summary>
        private readonly IDictionary<string, ICoordinate> _nodeCoordinates = new ConcurrentDictionary<string, ICoordinate>();

        /// <summary>
        /// Store coordinatess of all link vertices
        /// </summary>
        private readonly IDictionary<string, IList<ICoordinate>> _linkVertices = new ConcurrentDictionary<string, IList<ICoordinate>>();

        /// <summary>
        /// Store from and to node of all links of water network.
        /// </summary>
        private readonly IDictionary<string, string[]> _fromAndToNodeOfLinks = new Dictionary<string, string[]>();

        /// <summary>
        /// Store node index of all links of water network.
        /// </summary>
        private readonly IDictionary<string, int[]> _linkEndNodeIndexDict = new Dictionary<string, int[]>();

        /// <summary>
        /// Store node index of water network - Used for checking node index.
        /// </summary>
        private readonly IDictionary<int, string> _nodeIndexDict = new Dictionary<int, string>();

        /// <summary>
        /// Store lengths of links of water network.
        /// </summary>
        private readonly IDictionary<string, double> _linkLenDict = new Dictionary<string, double>();
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MuWhFileReader"/> class.
        /// </summary>
        /// <param name="inpFilePath">The inp file path.</param>
        internal MuWhFileReader(string inpFilePath)
        {
            this.TankIds = new HashSet<string>();
            this.JunctionIds = new HashSet<string>();
            this.PipeIds = new HashSet<string>();
            this.PumpsIds = new HashSet<string>();
            this.ValveIds = new HashSet<string>();
            // TankIds is assigned twice. The second assignment just replaces the empty set made
            // earlier.
            this.TankIds = new HashSet<string>();
            this.AirChamberIds = new HashSet<string>();

            _filePath = inpFilePath;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Parses the process file.
        /// </summary>
        /// <returns>bool.</returns>
        internal bool ParseFile()
        {
            // A missing file returns false with no exception, and every collection stays empty.
            if (!File.Exists(_filePath))
                return false;

            #region Parse File
            // The file is read as UTF-8, and a BOM is still detected when reading. The finally
            // block closes the reader, which also closes the FileStream, even if parsing throws.
            _whStreamReader = new StreamReader(new FileStream(_filePath, FileMode.Open, FileAccess.Read), new UTF8Encoding(false));
            try
            {
                var errorCount = ReadWhFile();
                // Post-processing runs before the result is returned, so LinkEndNodes is filled
                // even when errorCount is non-zero.
                _ProcessedData();
                return errorCount == 0;
            }
            finally
            {
                _whStreamReader.Close();
            }
            #endregion
        }
        #endregion
        #region private methods
        /// <summary>
        /// Extracting line infomation and tokenising the string
        /// </summary>
        /// <param name="lineStr">Line text from line</param>
        /// <param name="fieldValues">Fields tokenised</param>
        /// <param name="fieldDesc">Comment section of line</param>
        private bool _GetTokens(string lineStr, out List<string> fieldValues, out string fieldDesc)
        {
            fieldValues = null;
            fieldDesc = null;
            // Trim string
            lineStr = lineStr.Trim();
            // Check if first characters start with comment char
            if (string.IsNullOrEmpty(lineStr) || lineStr.StartsWith(";"))
            {
                return false;
            }

            // Text after the first ';' is an inline comment. Only the first comment piece is kept,
            // and a line that is all semicolons leaves an empty array. That can't reach here,
            // though, because lines starting with ';' were rejected above.
            var splitLine = lineStr.Split(new[] { ";" },
                StringSplitOptions.RemoveEmptyEntries);
            string valueStr;
            if (splitLine.Length == 1)
            {
                valueStr = splitLine[0];
                fieldDesc = string.Empty;
            }
            else
            {
                valueStr = splitLine[0];
                fieldDesc = splitLine[1];
            }

            // Fields are split on runs of whitespace, so several spaces or tabs count as one
            // separator.
            var fields = valueStr.Split(" \t\n\r".ToArray(),
                StringSplitOptions.RemoveEmptyEntries);

            // Lines with more than MAXTOKS fields are dropped whole rather than cut short.
            if (fields.Length > GlobalConstants.MAXTOKS)
            {
                return false;
            }

            fieldValues = new List<string>(fields);
            return true;
        }

        /// <summary>
        /// Find Match Section of current token
        /// </summary>
        /// <param name="token">Current Section Type</param>
        /// <returns>Section marking of current token</returns>
        private WhSectionType _FindMatchField(string token)
        {
            // Names are matched by prefix, so the order of checks matters. Both [WH-AIR_CHAMBERS]
            // and [WH-VENTED_AIR_CHAMBERS] are tested before any shorter name that could be a
            // prefix of them.
            if (token.Trim().StartsWith(SecNodes, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Nodes;
            }
            if (token.Trim().StartsWith(SecBranches, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Branches;
            }
            if (token.Trim().StartsWith(SecConfig, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Config;
            }
            if (token.Trim().StartsWith(SecTCV, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.TCV;
            }
            if (token.Trim().StartsWith(SecPRV, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.PRV;
            }
            if (token.Trim().StartsWith(SecPSV, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.PSV;
            }
            if (token.Trim().StartsWith(SecPBV, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.PBV;
            }
            if (token.Trim().StartsWith(SecNormalpumps, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.NormalPumps;
            }
            if (token.Trim().StartsWith(SecVentedAirChambers, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.VentedAirChambers;
            }
            if (token.Trim().StartsWith(SecGridpoints, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Gridpoints;
            }
            if (token.Trim().StartsWith(SecAirChambers, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.AirChambers;
            }
            if (token.Trim().StartsWith(SecTanks, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Tanks;
            }
            if (token.Trim().StartsWith(SecInitial, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Initial;
            }
            if (token.Trim().StartsWith(SecBoundary, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Boundary;
            }
            if (token.Trim().StartsWith(SecCurves, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.Curves;
            }
            if (token.Trim().StartsWith(SecEnd, StringComparison.OrdinalIgnoreCase))
            {
                return WhSectionType.End;
            }
            return WhSectionType.Undefined;
        }

        /// <summary>
        /// Match string against substring
        /// </summary>
        /// <param name="str">full string</param>
        /// <param name="substr">substring</param>
        private bool MatchField(string str, string substr)
        {
            return str.Trim().StartsWith(substr.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Match end of a string with substring
        /// </summary>
        /// <param name="str">full string</param>
        /// <param name="substr">substring</param>
        private bool MatchEnd(string str, string substr)
        {
            return str.Trim().EndsWith(substr.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Read wh file and record network information and its properties
        /// </summary>
        private int ReadWhFile()
        {
            var currentSection = WhSectionType.Undefined;
            var errorCount = 0;
            // Process lines from opened file
            string lineStr;
            while ((lineStr = _whStreamReader.ReadLine()) != null)
            {
                // Lines of 2 * MAXLINE characters or more are skipped without notice.
                if (string.IsNullOrEmpty(lineStr))
                    continue;
                // Only consider lines with less than 2 * MAXLINE, include space (there are cases where line is longer than MAXLINE)
                if (lineStr.Length >= 2 * GlobalConstants.MAXLINE)
                    continue;
                List<string> fieldValues;
                string fieldDesc;
                if (!_GetTokens(lineStr, out fieldValues, out fieldDesc) || fieldValues == null || fieldValues.Count < 1)
                    continue;
                var currentToken = fieldValues[0];
                #region Check if section changed
                // A leading '[' marks a section header. An unknown header is skipped without
                // resetting currentSection, so the lines that follow are still read as part of the previous
                // section.
                if (currentToken.StartsWith("["))
                {
                    var sectionMatched = _FindMatchField(currentToken);
                    // Undefined is the only negative value in WhSectionType, so this check catches
                    // unrecognised headers.
                    if ((int)sectionMatched < 0)
                    {
                        continue;
                    }
                    currentSection = sectionMatched;
                    // [END] stops reading, so anything after it is ignored.
                    if (currentSection == WhSectionType.End)
                        break;
                    continue;
                }
                #endregion
                #region Process line
                switch (currentSection)
                {
                    #region 1. Nodes
                    case WhSectionType.Nodes:
                        {
                            // A node row needs at least index, name, type, X and Y. Shorter rows
                            // are dropped without error.
                            if (fieldValues.Count < 5)
                            {
                                break;
                            }
                            int num;
                            bool parsed = int.TryParse(fieldValues[0], out num);

                            var nodeName = fieldValues[1];

                            // Later rows with the same index overwrite earlier ones. Only this
                            // index-to-name map links branch end indices back to node names.
                            if (parsed) _nodeIndexDict[num] = nodeName;

                            parsed = int.TryParse(fieldValues[2], out num);
                            // Node types 21 and 22 are tanks and any other value is a junction. If
                            // the parse fails num is 0, so the node is counted as a junction.
                            var isTank = num == 21 || num == 22;
                            if (isTank)
                            {
                                TankIds.Add(nodeName);
                            }
                            else
                            {
                                JunctionIds.Add(nodeName);
                            }

                            // Check and get coordinates
                            double x;
                            double y;
                            // The invariant culture makes a '.' decimal separator work on any
                            // machine locale. A row with bad coordinates still records its id and
                            // type but gets no coordinate, so the node stays off the map.
                            if (!double.TryParse(fieldValues[3], NumberStyles.Any, CultureInfo.InvariantCulture, out x) ||
                                !double.TryParse(fieldValues[4], NumberStyles.Any, CultureInfo.InvariantCulture, out y))
                            {
                                break;
                            }
                            var coord = new Coordinate()
                            {
                                X = x,
                                Y = y
                            };
                            _nodeCoordinates[nodeName] = coord;
                            break;
                        }
                    #endregion
                    #region 2. Branches
                    case WhSectionType.Branches:
                        {
                            // A branch row needs index, name, type, from index, to index and
                            // length, six fields in all.
                            if (fieldValues.Count < 6)
                            {
                                break;
                            }
                            var linkName = fieldValues[1];

                            int num;
                            // If the type field doesn't parse, num is 0 and no list gets the link,
                            // yet its end indices and length are still recorded below. Types 2 and
                            // 3 both count as valves and type 1 as a pipe. Nothing in this reader
                            // adds to PumpsIds, so MaxLinks counts only pipes and valves.
                            var parsed = int.TryParse(fieldValues[2], out num);
                            if (parsed && num == 3)
                            {
                                ValveIds.Add(linkName);
                            }

                            // num still holds the parsed value here because the type 3 check above
                            // returns without changing it. A failed parse leaves num at 0, which
                            // matches none of these cases.
                            if (num == 2)
                            {
                                ValveIds.Add(linkName);
                            }

                            if (num == 1)
                            {
                                PipeIds.Add(linkName);
                            }

                            int fromIndex;
                            int toIndex;
                            if (int.TryParse(fieldValues[3], out fromIndex) && int.TryParse(fieldValues[4], out toIndex))
                            {
                                _linkEndNodeIndexDict[linkName] = new int[2] { fromIndex, toIndex };
                            }

                            double length;
                            if (double.TryParse(fieldValues[5], NumberStyles.Any, CultureInfo.InvariantCulture, out length))
                            {
                                _linkLenDict[linkName] = length;
                            }
                            break;
                        }
                    #endregion
                    case WhSectionType.AirChambers:
                        {
                            if (fieldValues.Count < 2)
                            {
                                break;
                            }
                            // The second field is the air chamber id. Repeated ids collapse into
                            // one entry in the set.
                            if (!string.IsNullOrEmpty(fieldValues[1]))
                            {
                                AirChamberIds.Add(fieldValues[1]);
                            }
                        }
                        break;
                }
                #endregion
            }

            return errorCount;
        }

        /// <summary>
        /// Do post processing on raw data
        /// </summary>
        private void _ProcessedData()
        {
            // Each link's node indices become node names through _nodeIndexDict. This must run
            // after ReadWhFile has seen the whole file, because [WH-BRANCHES] may come before
            // [WH-NODES].
            foreach (var item in LinkEndIndexDict)
            {
                var link = item.Key;
                var value = item.Value;

                var idx1 = value[0];
                var idx2 = value[1];

                // An index with no matching node row gives an empty name, so GetNodeCoordinate
                // returns null for that end and the end is left out of the link's coordinate
                // sequence.
                var name1 = _nodeIndexDict.ContainsKey(idx1) ? _nodeIndexDict[idx1] : string.Empty;
                var name2 = _nodeIndexDict.ContainsKey(idx2) ? _nodeIndexDict[idx2] : string.Empty;

                // Links whose index fields failed to parse are not in LinkEndIndexDict and get no
                // entry here, so they have no end nodes at all.
                LinkEndNodes[link] = new[] { name1, name2 };
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Gets the coordinate of specified node.
        /// </summary>
        /// <param name="nodeId">The node identifier.</param>
        /// <returns>LANNOLOR.Mike1D.Generic.Spatial.Geometry.ICoordinate.</returns>
        public ICoordinate GetNodeCoordinate(string nodeId)
        {
            // Returns null for a null or empty id or an unknown node. Callers must check for null.
            if (string.IsNullOrEmpty(nodeId) || !_nodeCoordinates.ContainsKey(nodeId))
            {
                return null;
            }
            return _nodeCoordinates[nodeId];
        }

        /// <summary>
        /// Gets the coordinate sequence of the specified link, including from node, to node and link vertices
        /// </summary>
        /// <param name="linkId">The link identifier.</param>
        /// <returns>LANNOLOR.Mike1D.Generic.Spatial.Geometry.ICoordinateSequence.</returns>
        public ICoordinateSequence GetLinkCoordinateSequence(string linkId)
        {
            if (string.IsNullOrEmpty(linkId))
            {
                return null;
            }
            // Get count
            var reqCount = (_fromAndToNodeOfLinks.ContainsKey(linkId) && _fromAndToNodeOfLinks[linkId] != null
                               ? _fromAndToNodeOfLinks[linkId].Count()
                               : 0) +
                           (_linkVertices.ContainsKey(linkId) && _linkVertices[linkId] != null
                               ? _linkVertices[linkId].Count()
                               : 0);
            // Return null if req count 0
            if (reqCount == 0)
            {
                // Returns null when the link has neither end nodes nor vertices, for example an
                // unknown id.
                return null;
            }

            // The to-node coordinate is kept back and appended last, so the order is from node,
            // then vertices, then to node.
            ICoordinate toCoord = null;
            var coordinates = CoordinateList.Create(CoordinateType.XY, reqCount);
            if (_fromAndToNodeOfLinks.ContainsKey(linkId))
            {
                // Get from and to nodes and create coordinate sequence accordingly
                var fromAndToNode = _fromAndToNodeOfLinks[linkId];
                // An end name that is missing or empty makes GetNodeCoordinate return null, so
                // that end is skipped.
                var fromNode = fromAndToNode != null && fromAndToNode.Count() >= 1 ? fromAndToNode[0] : string.Empty;
                var toNode = fromAndToNode != null && fromAndToNode.Count() >= 2 ? fromAndToNode[1] : string.Empty;
                var fromCoord = GetNodeCoordinate(fromNode);
                if (fromCoord != null)
                {
                    coordinates.Add(fromCoord); // Add from coord to coord sequence
                }
                toCoord = GetNodeCoordinate(toNode); // Store to node coord and add it later after link vertices
            }

            // Nothing in this reader fills _linkVertices, so only the end nodes are used here.
            if (_linkVertices.ContainsKey(linkId))
            {
                // Add link vertices
                foreach (var linkVertex in _linkVertices[linkId])
                {
                    coordinates.Add(linkVertex);
                }
            }
            if (toCoord != null)
            {
                coordinates.Add(toCoord); // Add to coord to coord sequence
            }
            // The result can be empty when the link has end-node entries but neither end has a
            // coordinate.
            return coordinates;
        }
        #endregion
    }
}
