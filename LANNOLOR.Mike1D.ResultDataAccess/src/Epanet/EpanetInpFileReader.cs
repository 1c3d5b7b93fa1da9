/*
 * Reads an EPANET input file line by line, remembers the current section from each bracketed
 * header, and fills sets and dictionaries from that section's lines: tank and reservoir ids,
 * turbine link ids, the end nodes of each link, node coordinates, link vertices and the start
 * clock time. Read has to run before the queries; until then they answer empty or null.
 * GetLinkCoordinateSequence builds a link's geometry from the stored end nodes, looking up each
 * node through GetNodeCoordinate and placing the link's vertices between them.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Reads from an EPANET input file (.inp) what the result files lack: tank ids, turbine ids,
    /// link end nodes, node coordinates, link vertices and the start clock time.
    /// </summary>
    public class EpanetInpFileReader
    {
        #region Private Fields
        /// <summary>
        /// Undefined means the lines are skipped until the next known header; End stops reading
        /// altogether.
        /// </summary>
        private enum InpSectionType
        {
            Undefined = -1,
            Junctions,
            Reservoirs,
            Tanks,
            Pipes,
            Pumps,
            Valves,
            Turbines,
            Times,
            Coordinates,
            Vertices,
            End
        }

        /// <summary>
        /// Matching ignores case but needs the whole first field, so a header such as "[ PIPES ]"
        /// is not recognised and its lines are skipped.
        /// </summary>
        private static readonly Dictionary<string, InpSectionType> Sections = new Dictionary<string, InpSectionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "[JUNCTIONS]", InpSectionType.Junctions },
            { "[RESERVOIRS]", InpSectionType.Reservoirs },
            { "[TANKS]", InpSectionType.Tanks },
            { "[PIPES]", InpSectionType.Pipes },
            { "[PUMPS]", InpSectionType.Pumps },
            { "[VALVES]", InpSectionType.Valves },
            { "[TURBINES]", InpSectionType.Turbines },
            { "[TIMES]", InpSectionType.Times },
            { "[COORDINATES]", InpSectionType.Coordinates },
            { "[VERTICES]", InpSectionType.Vertices },
            { "[END]", InpSectionType.End },
        };

        private readonly string _filePath;
        /// <summary>
        /// Keyed by node id; if an id appears twice, the later line wins.
        /// </summary>
        private readonly IDictionary<string, ICoordinate> _nodeCoordinates = new Dictionary<string, ICoordinate>();
        /// <summary>
        /// Each link's vertices are kept in file order, one list per link id.
        /// </summary>
        private readonly IDictionary<string, IList<ICoordinate>> _linkVertices = new Dictionary<string, IList<ICoordinate>>();
        /// <summary>
        /// Holds { from, to } for each pipe, pump and valve id, all in one map; a repeated id is
        /// overwritten.
        /// </summary>
        private readonly IDictionary<string, string[]> _fromAndToNodeOfLinks = new Dictionary<string, string[]>();
        /// <summary>
        /// Stays zero unless a START CLOCKTIME line is parsed, which is why StartDateTime falls
        /// back to midnight.
        /// </summary>
        private TimeSpan _startClockTime = TimeSpan.Zero;
        #endregion

        public EpanetInpFileReader(string inpFilePath)
        {
            _filePath = inpFilePath;
            TankIds = new HashSet<string>();
            Turbines = new HashSet<string>();
        }

        /// <summary>
        /// Ids of the tanks and reservoirs.
        /// </summary>
        public HashSet<string> TankIds { get; private set; }

        /// <summary>
        /// Ids of the links listed in the [TURBINES] section.
        /// </summary>
        public HashSet<string> Turbines { get; private set; }

        /// <summary>
        /// From and to node id of each pipe, pump and valve.
        /// </summary>
        public IDictionary<string, string[]> LinkEndNodes { get { return _fromAndToNodeOfLinks; } }

        /// <summary>
        /// Today at the START CLOCKTIME of the [TIMES] section (midnight when there is none).
        /// </summary>
        public DateTime StartDateTime
        {
            // The date part is the current day when the property is read, not a date from the
            // file.
            get { return DateTime.Today.Add(_startClockTime); }
        }

        /// <summary>
        /// Reads the file; a missing file returns false and leaves everything empty.
        /// </summary>
        public bool Read()
        {
            // When the file is missing, it returns before any state is touched.
            if (!File.Exists(_filePath))
                return false;

            var section = InpSectionType.Undefined;
            using (var reader = new StreamReader(new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.Read), new UTF8Encoding(false)))
            {
                string lineStr;
                while ((lineStr = reader.ReadLine()) != null)
                {
                    // Blank lines, comment-only lines and lines with more than MAXTOKS fields come
                    // back null and are skipped.
                    var fields = GetTokens(lineStr);
                    if (fields == null)
                        continue;

                    // A bracketed field not in Sections switches to Undefined, so the lines of
                    // unneeded sections are ignored rather than read into the previous section.
                    if (fields[0].StartsWith("["))
                    {
                        // Sections not needed here are skipped with their lines.
                        if (!Sections.TryGetValue(fields[0], out section))
                            section = InpSectionType.Undefined;
                        if (section == InpSectionType.End)
                            break;
                        continue;
                    }

                    switch (section)
                    {
                        // Only the id in the first field is read; the other columns are ignored.
                        case InpSectionType.Reservoirs:
                        case InpSectionType.Tanks:
                            TankIds.Add(fields[0]);
                            break;
                        case InpSectionType.Pipes:
                        case InpSectionType.Pumps:
                        case InpSectionType.Valves:
                            // Lines with fewer than three fields (id, from node, to node) are
                            // ignored.
                            if (fields.Count >= 3)
                                _fromAndToNodeOfLinks[fields[0]] = new[] { fields[1], fields[2] };
                            break;
                        case InpSectionType.Turbines:
                            Turbines.Add(fields[0]);
                            break;
                        case InpSectionType.Times:
                            // Both words are matched as case-insensitive prefixes, and everything
                            // after them goes to the parser; e.g. "START CLOCKTIME 6:30 PM" passes
                            // ["6:30", "PM"] and gives 18:30.
                            if (fields.Count >= 3 && MatchField(fields[0], "START") && MatchField(fields[1], "CLOCKTIME"))
                                _startClockTime = ParseClockTime(fields.Skip(2).ToList());
                            break;
                        case InpSectionType.Coordinates:
                        case InpSectionType.Vertices:
                            double x, y;
                            // Lines with too few fields or a non-numeric x or y are skipped
                            // without any error.
                            if (fields.Count < 3 ||
                                !double.TryParse(fields[1], NumberStyles.Any, CultureInfo.InvariantCulture, out x) ||
                                !double.TryParse(fields[2], NumberStyles.Any, CultureInfo.InvariantCulture, out y))
                                break;
                            var coord = new Coordinate() { X = x, Y = y };
                            if (section == InpSectionType.Coordinates)
                            {
                                _nodeCoordinates[fields[0]] = coord;
                            }
                            else
                            {
                                IList<ICoordinate> vertices;
                                // The list is created on the link's first vertex line and appended
                                // to after that.
                                if (!_linkVertices.TryGetValue(fields[0], out vertices))
                                    _linkVertices[fields[0]] = vertices = new List<ICoordinate>();
                                vertices.Add(coord);
                            }
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Coordinate of the node, or null for an unknown node.
        /// </summary>
        public ICoordinate GetNodeCoordinate(string nodeId)
        {
            ICoordinate coord;
            if (string.IsNullOrEmpty(nodeId) || !_nodeCoordinates.TryGetValue(nodeId, out coord))
                return null;
            return coord;
        }

        /// <summary>
        /// From node, vertices and to node of the link, leaving out what has no coordinate; null
        /// for a link with neither end nodes nor vertices.
        /// </summary>
        public ICoordinateSequence GetLinkCoordinateSequence(string linkId)
        {
            if (string.IsNullOrEmpty(linkId))
                return null;

            string[] ends;
            _fromAndToNodeOfLinks.TryGetValue(linkId, out ends);
            IList<ICoordinate> vertices;
            _linkVertices.TryGetValue(linkId, out vertices);
            // Only a capacity hint: both end nodes are counted even if they turn out to have no
            // coordinates.
            int reqCount = (ends != null ? ends.Length : 0) + (vertices != null ? vertices.Count : 0);
            if (reqCount == 0)
                return null;

            var coordinates = CoordinateList.Create(CoordinateType.XY, reqCount);
            // The order is from node, vertices, to node. If the ends are known but neither node
            // has coordinates and there are no vertices, an empty sequence is returned rather than
            // null.
            ICoordinate fromCoord = ends != null ? GetNodeCoordinate(ends[0]) : null;
            if (fromCoord != null)
                coordinates.Add(fromCoord);
            if (vertices != null)
            {
                foreach (var vertex in vertices)
                    coordinates.Add(vertex);
            }
            ICoordinate toCoord = ends != null ? GetNodeCoordinate(ends[1]) : null;
            if (toCoord != null)
                coordinates.Add(toCoord);
            return coordinates;
        }

        #region private methods
        /// <summary>
        /// Fields of a line with its ';' comment removed, or null for an empty or comment line.
        /// </summary>
        private static List<string> GetTokens(string lineStr)
        {
            // A ';' anywhere starts a comment, so the rest of the line is dropped before
            // splitting.
            int comment = lineStr.IndexOf(';');
            if (comment >= 0)
                lineStr = lineStr.Substring(0, comment);
            // Fields are split on spaces, tabs and line breaks, with empty entries removed, so
            // runs of whitespace act as one separator.
            var fields = lineStr.Split(" \t\r\n".ToArray(), StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length == 0 || fields.Length > GlobalConstants.MAXTOKS)
                return null;
            return fields.ToList();
        }

        private static bool MatchField(string str, string substr)
        {
            // Case-insensitive prefix test after trimming, so "pm" and "PM." both match "PM".
            return str.Trim().StartsWith(substr, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clock time as "hours[:minutes[:seconds]]" with an optional AM or PM, e.g. "6:30 PM"
        /// gives 18:30 and "12 AM" gives 0:00.
        /// </summary>
        private static TimeSpan ParseClockTime(IList<string> fields)
        {
            var parts = fields[0].Split(':');
            double hours = 0, minutes = 0, seconds = 0;
            // A part that fails to parse leaves its value at zero; e.g. "6:xx" gives 6:00.
            // Fractional values are allowed, so "6.5" gives 6:30.
            double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out hours);
            if (parts.Length > 1)
                double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out minutes);
            if (parts.Length > 2)
                double.TryParse(parts[2], NumberStyles.Any, CultureInfo.InvariantCulture, out seconds);

            // Only a second field starting with AM or PM has any effect: "12 AM" becomes 0:00, "12
            // PM" stays 12:00 and "3 PM" becomes 15:00.
            if (fields.Count > 1)
            {
                if (MatchField(fields[1], "AM") && hours >= 12)
                    hours -= 12;
                else if (MatchField(fields[1], "PM") && hours < 12)
                    hours += 12;
            }
            // The parts are added rather than range-checked, so "1:90" gives 2:30.
            return TimeSpan.FromHours(hours) + TimeSpan.FromMinutes(minutes) + TimeSpan.FromSeconds(seconds);
        }
        #endregion
    }
}
