/*
 * Turns the optimization section of a CSV result file into two typed tables: one of control events
 * and one of constraint targets. The connection supplies the file path. Connect creates and opens
 * the CsvResultFileReader, Read (through ReadHeader) selects the optimization section and reads
 * the file, and ReadResultData copies the raw string tables into new tables whose numeric columns
 * are parsed to doubles. The reader's Version string decides the column layout: from the threshold
 * version on, every numeric column sits one index further right. The start time comes from a
 * matching .inp file beside the result file, or else from the clock at read time.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Class MuEpanetOptBridge.
    /// </summary>
    /// <seealso cref="LANNOLOR.Mike1D.Generic.IResultReadBridge" />
    public class MuEpanetOptBridge : IResultReadBridge
    {
        //the version claiming that the current output gives the control and target tables with names
        //"Link-name" "New Setting" "Software Time[sec]" and "Constraint - name" "Result" respectively.
        private const Int32 Version1 = 20230213;

        /// <summary>
        /// The connection
        /// </summary>
        private IConnection _connection = new Connection();

        /// <summary>
        /// The control table
        /// </summary>
        private DataTable _controlTable;

        /// <summary>
        /// The target table
        /// </summary>
        private DataTable _targetTable;

        /// <summary>
        /// The flow unit option
        /// </summary>
        /// <value>The flow unit option.</value>
        public int FlowUnitOption { get; private set; }

        /// <summary>
        /// The start time
        /// </summary>
        private DateTime _startTime;

        /// <summary>
        /// Created by Connect from the connection's file path and set back to null whenever a
        /// different connection is assigned. ReadHeader and NumberOfTimeSteps use it without a null
        /// check, so Connect must run before them.
        /// </summary>
        private CsvResultFileReader _csvFileReader;

        /// <summary>
        /// Gets the number of time steps.
        /// </summary>
        /// <value>The number of time steps.</value>
        public int NumberOfTimeSteps
        {
            get
            {
                if (_csvFileReader.ResultTables == null || _csvFileReader.ResultTables.Count <= 0)
                    return 0;
                // Counts the rows of the first result table, which is the raw control table in
                // this bridge.
                return _csvFileReader.ResultTables[0].Rows.Count;
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get
            {
                if (_csvFileReader != null)
                    return _csvFileReader.Version;
                return null;
            }
        }

        /// <summary>
        /// Occurs when [time step read event].
        /// </summary>
        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        /// <exception cref="System.NotImplementedException"></exception>
        public IFilter Filter
        {
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public IConnection Connection
        {
            get { return _connection; }
            set
            {
                // An equal connection keeps the current reader. Any other connection clears it, so
                // the next Connect builds a reader for the new file path.
                if (_connection.Equals(value)) return;
                _connection = value;
                _csvFileReader = null;
            }
        }

        /// <summary>
        /// Connects the specified diagnostics.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void Connect(IDiagnostics diagnostics)
        {
            // The reader is built once per connection and only reopened when it is closed, so
            // repeated Connect calls reuse the same reader.
            if (_csvFileReader == null)
                _csvFileReader = new CsvResultFileReader(_connection.FilePath.FullFilePath);
            if (!_csvFileReader.IsOpen())
                _csvFileReader.OpenFile();
        }

        /// <summary>
        /// Finishes this instance.
        /// </summary>
        public void Finish()
        {
            // Closes only an open reader and keeps the reader object, so a later Connect reopens
            // the same file instead of creating a new reader.
            if (_csvFileReader != null)
                if (_csvFileReader.IsOpen())
                {
                    _csvFileReader.CloseFile();
                }
        }

        /// <summary>
        /// Reads the specified diagnostics.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void Read(IDiagnostics diagnostics)
        {
            // ReadHeader already ends by calling ReadData, so Read needs no second step.
            ReadHeader(diagnostics);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void ReadData(IDiagnostics diagnostics)
        {
            if (_csvFileReader == null)
                return;
            if (!_csvFileReader.IsOpen())
                return;
            // The file is read here only when no result tables exist yet. After a ReadHeader that
            // produced tables, only the conversion in ReadResultData runs.
            if (_csvFileReader.ResultTables.Count == 0)
            {
                _csvFileReader.ReadFile();
                this.FlowUnitOption = _csvFileReader.FlowUnit;
            }

            ReadResultData();
        }

        /// <summary>
        /// Gets the control table.
        /// </summary>
        /// <value>The control table.</value>
        public DataTable ControlTableResult
        {
            get { return _controlTable; }
        }

        /// <summary>
        /// Gets the target table.
        /// </summary>
        /// <value>The target table.</value>
        public DataTable TargetTableResult
        {
            get { return _targetTable; }
        }

        /// <summary>
        /// Gets the start time.
        /// </summary>
        /// <value>The start time.</value>
        public DateTime StartTime
        {
            get { return _startTime; }
        }

        /// <summary>
        /// Reads the header.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            // The section category is set before ReadFile, because ReadFile reads with whatever
            // category is current.
            _csvFileReader.TargetSectionCategory = ResultCategoryNo.Optimization;
            _csvFileReader.ReadFile();
            FlowUnitOption = _csvFileReader.FlowUnit;
            ReadData(diagnostics);
        }

        /// <summary>
        /// Reads the result data.
        /// </summary>
        private void ReadResultData()
        {
            // The clock time stays only when no .inp file with the same base name sits beside the
            // result file; for example, results.csv looks for results.inp.
            _startTime = DateTime.Now;
            var inpFile = Path.ChangeExtension(_csvFileReader.FilePath, ".inp");
            if (File.Exists(inpFile))
            {
                var inpReader = new EpanetInpFileReader(inpFile);
                inpReader.Read();
                // With both offsets 0, the offset check in GetStartTime keeps 0, so the .inp start
                // date and time are returned unchanged.
                _startTime = GetStartTime(inpReader, 0, 0);
            }

            var controlResultTable = _csvFileReader.ResultTables[0];
            _controlTable = new DataTable("ControlData");
            // _controlTable is replaced on every call, so an empty raw table leaves a new table
            // with no columns and no rows.
            if (controlResultTable.Rows.Count != 0)
            {
                // This is the index of the single numeric column: 2 in the older layout and 3 from
                // the threshold version on. Every other column is typed as string.
                var computedEventParamCount = 2;
                if (IsVersion1OrLater())
                {
                    computedEventParamCount = 3;
                }

                for (int i = 0; i < controlResultTable.Columns.Count; i++)
                {
                    var col = _controlTable.Columns.Add(controlResultTable.Columns[i].ColumnName);
                    if(i == computedEventParamCount)
                    {
                        col.DataType = typeof(double);
                    }
                    else
                    {
                        col.DataType = typeof(string);
                    }
                }
                foreach (DataRow row in controlResultTable.Rows)
                {
                    // Rows shorter than the layout needs (4 fields in the older layout, 5 in the
                    // newer) are skipped.
                    if (IsVersion1OrLater())
                    {
                        if (row.ItemArray.Length < 5)
                            continue;
                    }
                    else
                    {
                        if (row.ItemArray.Length < 4)
                            continue;
                    }

                    var valueObject = row[computedEventParamCount];
                    // A cell that is empty or is not a string counts as empty, and its row is
                    // dropped.
                    if (string.IsNullOrEmpty(valueObject as string ?? ""))
                        continue;
                    double value;
                    // The value is parsed with the invariant culture, so "12.5" gives 12.5 while
                    // "12,5" fails and the row is left out of the table.
                    if (double.TryParse(valueObject as string, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out value))
                    {
                        var newRow = _controlTable.Rows.Add();
                        for (int i = 0; i < _controlTable.Columns.Count; i++)
                        {
                            if (i == computedEventParamCount)
                            {
                                newRow[computedEventParamCount] = value;
                            }
                            else
                            {
                                // Every non-numeric column is copied unchanged from the raw row.
                                newRow[i] = row[i];
                            }
                        }
                    }
                }
            }
            
            // Without a second result table the method stops here, and _targetTable keeps what it
            // held before (null on a first read).
            if(_csvFileReader.ResultTables.Count <= 1)
                return;
            var constraintResultTable = _csvFileReader.ResultTables[1];
            _targetTable = new DataTable("TargetData");
            // These are the result and computed columns: 1 and 2 in the older layout, 2 and 3 in
            // the newer one. Both are typed as double.
            var resultParamColIndex = 1;
            var computedParamColIndex = 2;
            if (IsVersion1OrLater())
            {
                resultParamColIndex = 2;
                computedParamColIndex = 3;
            }
            
            if (constraintResultTable.Rows.Count > 0)
            {
                for (int i = 0; i < constraintResultTable.Columns.Count; i++)
                {
                    var col = _targetTable.Columns.Add(constraintResultTable.Columns[i].ColumnName);
                    if (i == resultParamColIndex || i == computedParamColIndex)
                    {
                        col.DataType = typeof(double);
                    }
                    else
                    {
                        col.DataType = typeof(string);
                    }
                }
                foreach (DataRow row in constraintResultTable.Rows)
                {
                    double value1;
                    double value2;
                    if (row.ItemArray.Length < constraintResultTable.Columns.Count)
                        continue;
                    // A row is kept only when its first field is a non-empty string and both
                    // numeric fields parse with the invariant culture. Failing any of these checks
                    // skips the row.
                    if (string.IsNullOrEmpty(row[0] as string ?? ""))
                        continue;
                    if (!double.TryParse(row[resultParamColIndex] as string, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out value1))
                        continue;
                    if (!double.TryParse(row[computedParamColIndex] as string, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out value2))
                        continue;
                    {
                        var newRow = _targetTable.Rows.Add();
                        for (int i = 0; i < _targetTable.Columns.Count; i++)
                        {
                            if (i == resultParamColIndex)
                            {
                                newRow[resultParamColIndex] = value1;
                            }                            
                            else if(i == computedParamColIndex)
                            {
                                newRow[computedParamColIndex] = value2;
                            }
                            else
                            {
                                newRow[i] = row[i];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A missing or non-integer version string counts as the older layout.
        /// </summary>
        private bool IsVersion1OrLater()
        {
            int version;
            return Version != null && int.TryParse(Version, out version) && version >= Version1;
        }

        /// <summary>
        /// sTime is an offset in seconds added to the start, reset to 0 when it exceeds duration.
        /// Without an .inp reader, the start comes from the connection's starttime option, or else
        /// midnight today.
        /// </summary>
        private DateTime GetStartTime(EpanetInpFileReader inpReader, int sTime, int duration)
        {
            var epanetTimeStep = sTime;

            if (sTime > duration)
            {
                epanetTimeStep = 0;
            }

            if (inpReader != null)
            {
                return inpReader.StartDateTime.AddSeconds(epanetTimeStep);
            }
            else
            {
                var simstart = DateTime.Today;
                if (_connection.Options.ContainsKey("starttime"))
                    simstart = (DateTime)_connection.Options["starttime"];
                return simstart.AddSeconds(epanetTimeStep);
            }
        }
    }
}
