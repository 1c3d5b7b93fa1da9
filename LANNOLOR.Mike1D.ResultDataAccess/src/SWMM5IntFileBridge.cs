/*
 * Loads a text routing interface file into the result data in two phases that share the open
 * reader, the constituent count and the id-to-data-set map. Connect opens the reader, so it must
 * come before reading, and Finish closes it. ReadHeader turns each listed id into a catchment or
 * node with one data item per constituent. ReadData then fills those items from the data lines,
 * giving each distinct time an index, so it needs ReadHeader to have run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Reader of a stormwater model routing interface file (text). The layout is:
    /// <code>
    /// SWMM5 Interface File
    /// title
    /// 300 - Reporting Time Step (sec)
    /// 2 - Number of Constituents as listed below:
    /// FLOW CMS
    /// TSS MG/L
    /// 2 - Number of Nodes as listed below:
    /// N1
    /// N2
    /// Node Year Mon Day Hr Min Sec FLOW TSS
    /// N1 2020 01 01 00 05 00 0.5 10
    /// </code>
    /// with one data line per node and time. Every node becomes a catchment (asRR) or a node, with a
    /// data item per constituent.
    /// </summary>
    public class SWMM5IntFileBridge : IResultReadBridge
    {
        private readonly ResultData _resultData;
        private readonly bool _asRR;
        private IConnection _connection;
        private StreamReader _reader;
        private int _numberOfTimeSteps;
        /// <summary>
        /// Filled by ReadHeader and looked up by the first column of each data line. A repeated id
        /// replaces the earlier entry, so its lines go to the last data set with that id.
        /// </summary>
        private readonly Dictionary<string, IRes1DDataSet> _dataSets = new Dictionary<string, IRes1DDataSet>(StringComparer.OrdinalIgnoreCase);
        private int _numberOfConstituents;

        /// <summary>Constructor</summary>
        /// <param name="resultData">Result data to read into</param>
        /// <param name="asRR">Store the nodes of the file as catchments</param>
        public SWMM5IntFileBridge(IResultData resultData, bool asRR)
        {
            _resultData = (ResultData)resultData;
            _asRR = asRR;
            _connection = resultData.Connection;
        }

        /// <inheritdoc />
        public IConnection Connection { set { _connection = value; } }

        /// <inheritdoc />
        public IFilter Filter { set { } }

        /// <inheritdoc />
        public int NumberOfTimeSteps => _numberOfTimeSteps;

        /// <inheritdoc />
        public event Action<int> TimeStepReadEvent;

        /// <inheritdoc />
        public void Connect(IDiagnostics diagnostics)
        {
            // Closes any reader from an earlier Connect before opening a new one.
            Finish();
            _reader = new StreamReader(_connection.FilePath.FullFilePath);
        }

        /// <inheritdoc />
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);
            ReadData(diagnostics);
        }

        /// <inheritdoc />
        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadLine(); // "SWMM5 Interface File"
            ReadLine(); // title
            // The step is parsed but not kept; times come from the data lines instead.
            FirstInt(ReadLine()); // reporting time step

            _numberOfConstituents = FirstInt(ReadLine());
            var quantities = new IQuantity[_numberOfConstituents];
            for (int i = 0; i < _numberOfConstituents; i++)
            {
                var parts = Split(ReadLine());
                string name = parts[0];
                // A constituent with no unit gets an empty unit, which for FLOW falls to cubic
                // metres per second.
                string unit = parts.Length > 1 ? parts[1] : "";
                quantities[i] = CreateQuantity(name, unit);
            }

            int numberOfNodes = FirstInt(ReadLine());
            for (int n = 0; n < numberOfNodes; n++)
            {
                string id = ReadLine().Trim();
                IRes1DDataSet dataSet;
                if (_asRR)
                {
                    var catchment = new Res1DCatchment { Id = id, CatchmentName = id };
                    _resultData.Catchments.Add(catchment);
                    dataSet = catchment;
                }
                else
                {
                    var node = new Res1DNode { Id = id };
                    _resultData.Nodes.Add(node);
                    dataSet = node;
                }
                // Items are added in constituent order, so in ReadData item i takes column 7 + i.
                for (int i = 0; i < _numberOfConstituents; i++)
                {
                    dataSet.DataItems.Add(new DataItem(false)
                    {
                        ItemTypeGroup = _asRR ? ItemTypeGroup.CatchmentItem : ItemTypeGroup.NodeItem,
                        NumberWithinGroup = n,
                        Quantity = quantities[i],
                    });
                }
                _dataSets[id] = dataSet;
            }
            // The column header is skipped without checking its names.
            ReadLine(); // column header
            _resultData.GenerateDerivedProperties();
        }

        /// <inheritdoc />
        public void ReadData(IDiagnostics diagnostics)
        {
            string line;
            var timeIndices = new Dictionary<DateTime, int>();
            // Lines that are empty or hold only blanks or tabs are skipped.
            while ((line = _reader.ReadLine()) != null)
            {
                var parts = Split(line);
                if (parts.Length == 0)
                    continue;
                var time = new DateTime(int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]),
                                        int.Parse(parts[4]), int.Parse(parts[5]), int.Parse(parts[6]));
                int t;
                if (!timeIndices.TryGetValue(time, out t))
                {
                    // Times are indexed in order of first appearance, not sorted. For lines N1
                    // 00:05, N2 00:05, N1 00:10, time 00:05 gets index 0 and is reused by the
                    // second line, and 00:10 gets index 1.
                    t = timeIndices.Count;
                    timeIndices.Add(time, t);
                    if (t == 0)
                        _resultData.StartTime = time;
                    // Entries already in TimesList are overwritten in place and new ones are
                    // appended.
                    if (t < _resultData.TimesList.Count)
                        _resultData.TimesList[t] = time;
                    else
                        _resultData.TimesList.Add(time);
                    // EndTime ends up as the last new time met, which is the latest time only if
                    // the file is in time order.
                    _resultData.EndTime = time;
                    TimeStepReadEvent?.Invoke(t);
                }

                // An id that was not listed in the header makes the dictionary throw.
                IRes1DDataSet dataSet = _dataSets[parts[0]];
                for (int i = 0; i < _numberOfConstituents; i++)
                {
                    var timeData = dataSet.DataItems[i].TimeData;
                    if (timeData == null)
                        continue;
                    // Each new time raises t by one, so growing by one step is enough.
                    if (timeData.NumberOfTimeSteps <= t)
                        timeData.Expand(t, 1);
                    timeData.SetValue(t, 0, float.Parse(parts[7 + i], CultureInfo.InvariantCulture));
                }
            }
            _numberOfTimeSteps = timeIndices.Count;
        }

        /// <inheritdoc />
        public void Finish()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        /// <summary>
        /// FLOW is a discharge in the unit given (CFS, GPM, MGD, CMS, LPS, MLD); any other
        /// constituent is a concentration.
        /// </summary>
        private static IQuantity CreateQuantity(string name, string unit)
        {
            // For example, "FLOW LPS" gives litres per second, while "CMS" or an unknown unit
            // gives cubic metres per second.
            if (StringComparer.OrdinalIgnoreCase.Equals(name, "FLOW"))
            {
                eumUnit eumUnit;
                switch (unit.ToUpperInvariant())
                {
                    case "CFS": eumUnit = eumUnit.eumUft3PerSec; break;
                    case "GPM": eumUnit = eumUnit.eumUGalPerMin; break;
                    case "MGD": eumUnit = eumUnit.eumUMgalPerDay; break;
                    case "LPS": eumUnit = eumUnit.eumUliterPerSec; break;
                    case "MLD": eumUnit = eumUnit.eumUMlPerDay; break;
                    default: eumUnit = eumUnit.eumUm3PerSec; break;
                }
                return new Quantity("Discharge", "Discharge", eumItem.eumIDischarge, eumUnit);
            }
            // Any other constituent is stored in mg/L whatever unit text the file gives. The text
            // only appears in the description, as in "TSS (MG/L)".
            return new Quantity(name, name + " (" + unit + ")", eumItem.eumIConcentration, eumUnit.eumUmilliGramPerL);
        }

        private string ReadLine()
        {
            string line = _reader.ReadLine();
            // Ending early inside the header or its lists throws and names the file.
            if (line == null)
                throw new EndOfStreamException(string.Format("Could not read file: {0}: Got EOF prematurely.", _connection.FilePath.Path));
            return line;
        }

        private static string[] Split(string line)
        {
            // Runs of spaces and tabs act as one separator.
            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int FirstInt(string line)
        {
            // Only the first token is parsed, so the trailing "- Number of ..." text is ignored.
            return int.Parse(Split(line)[0], CultureInfo.InvariantCulture);
        }
    }
}
