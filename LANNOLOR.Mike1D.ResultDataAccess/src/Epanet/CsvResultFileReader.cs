/*
 * Loads a comma-separated result text file into DataTables with string columns, one per block of
 * lines under a recognized bracketed section header, plus extra tables where a row breaks the
 * current layout. Callers construct the reader with a path, call OpenFile, then ReadFile, read
 * ResultTables, ResultCategory, FlowUnit and Version, and end with CloseFile. ReadFile rewinds the
 * shared StreamReader, so it can run again while the file is open. During the scan, UNITS- lines
 * set FlowUnit through GetFlowUnitNo, which PressureUnitOption maps to a pressure unit, and EMS_
 * or OPT_ lines set Version. IdentifyResultCategory opens the file separately and touches none of
 * this state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
	public class CsvResultFileReader
	{
		#region Proeprties

        internal ResultCategoryNo TargetSectionCategory { get; set; }

        /// <summary>
        /// Category of the last recognized section header that ReadFile passed; it is Undefined
        /// until one is seen and is not reset when ReadFile starts again.
        /// </summary>
        internal ResultCategoryNo ResultCategory { get; private set; }

       	// Pressure unit option according to enumeration OutputPressure_Unit
        internal int PressureUnitOption
        {
            get
            {
                // Maps the flow-unit code from GetFlowUnitNo to a pressure unit: codes 0 to 4 give
                // PSI, codes 5 to 9 give KM, and anything else gives -1, including the -1 held
                // before any UNITS- line. For example, a UNITS-LPS line sets FlowUnit to 5, so
                // this returns (int)PressureUnits.KM.
                switch (FlowUnit)
                {
                    //cfs, gpm, mgd, imgd, afd
                    case 0: case 1: case 2: case 3: case 4:
                        return (int)PressureUnits.PSI;

                    //lps, lpm, mld, cmh, cmd
                    case 5: case 6: case 7: case 8: case 9:
                        return (int)PressureUnits.KM;
                }
                return -1;
            }
        }

	    /// <summary>
	    /// Case-insensitive set of first-field values. In ReadFile, a data row whose first field is
	    /// in this set ends the current table and becomes the column header of a new one. The set
	    /// is empty by default, so then only a row with too many fields starts a new table.
	    /// </summary>
	    public HashSet<string> TableSeparators { get; set; }

        /// <summary>
        /// Hands out the reader's own list, so its contents change when ReadFile next clears and
        /// refills it.
        /// </summary>
        public List<DataTable> ResultTables
        {
            get { return _csvTables; }
        }

        /// <summary>
        /// -1 until ReadFile meets a UNITS- line; then 0 to 9, or -1 again for an unknown unit
        /// name.
        /// </summary>
        public int FlowUnit { get; private set; }

        /// <summary>
        /// Null until ReadFile meets an EMS_ or OPT_ line whose first field holds a space.
        /// </summary>
        public string Version { get; private set; }

        public string FilePath
        {
            get { return _filePath; }
        }
        #endregion

        private List<DataTable> _csvTables = new List<DataTable>();

        /// <summary>
        /// Only records the path; nothing is opened until OpenFile.
        /// </summary>
        public CsvResultFileReader(string filePath)
	    {
	        _filePath = filePath;
	        TableSeparators = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	        FlowUnit = -1;
		}

        /// <summary>
        /// True only between OpenFile and CloseFile, and only while the underlying stream can still
        /// be read.
        /// </summary>
        public bool IsOpen()
        {
            return _csvReader != null && _csvReader.BaseStream != null && _csvReader.BaseStream.CanRead;
        }

        public void OpenFile()
        {
            // FileShare.ReadWrite lets other processes keep the file open for writing while it is
            // read here.
            var fStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _csvReader = new StreamReader(fStream, Encoding.UTF8);
        }

        public void CloseFile()
        {
            // Requires a prior OpenFile; with no open reader _csvReader is null and this call
            // throws.
            _csvReader.Close();
            _csvReader = null;
        }

        /// <summary>
        /// Scans lines until the first one whose first field starts with '[' and names a known
        /// category. Unknown bracketed headers are passed over, and Undefined comes back when none
        /// is found. The FileStream constructor used here lets other handles only read, unlike
        /// OpenFile.
        /// </summary>
        internal static ResultCategoryNo IdentifyResultCategory(string filePath)
        {
            using (var fstream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var reader = new StreamReader(fstream))
            {
                var str = reader.ReadLine();
                List<string> lineValues;
                GetDataFields(str, out lineValues);
                while (!reader.EndOfStream)
                {
                    if (lineValues != null && lineValues[0].StartsWith("["))
                    {
                        var category = GetResultCategory(lineValues[0]);
                        if (category != ResultCategoryNo.Undefined)
                            return category;
                    }

                    str = reader.ReadLine();
                    GetDataFields(str, out lineValues);
                }
            }

            return ResultCategoryNo.Undefined;
        }

        /// <summary>
        /// Requires OpenFile. Rebuilds ResultTables from the start of the file: each recognized
        /// section header is followed by a header row that becomes a table named after the section,
        /// and the rows after it fill that table until the next line starting with '['.
        /// </summary>
        public void ReadFile()
	    {
            //Clear the results tables
	        _csvTables.Clear();

	        List<string> lineValues;
	        string sectionName = string.Empty;

	        // Make the reader go to start of stream
	        _csvReader.BaseStream.Seek(0, SeekOrigin.Begin);

            // Clear buffer to start reading from start of stream
            _csvReader.DiscardBufferedData();

            // Section the scan is inside; while it is Undefined, every line is skipped.
            ResultCategoryNo resultSection = ResultCategoryNo.Undefined;

            var str = _csvReader.ReadLine();
            while (!_csvReader.EndOfStream)
            {
                // A line qualifies as a table header only when it is not empty, lies inside a
                // recognized section, and that section matches ResultCategory or ResultCategory is
                // still Undefined. Header, UNITS- and EMS_/OPT_ lines below turn this off.
                GetDataFields(str, out lineValues);

                // Condition for skipping
                var condition = !string.IsNullOrEmpty(str) && resultSection != ResultCategoryNo.Undefined && (resultSection == ResultCategory || ResultCategory == ResultCategoryNo.Undefined);

                // Section result category tester 
                if (lineValues[0].StartsWith("["))
                {
                    // The whole first field is matched, brackets included. So "[PDD]" gives PDD,
                    // while "[NOTES]" gives Undefined and leaves later lines skipped, and
                    // ResultCategory and sectionName keep their earlier values.
                    resultSection = GetResultCategory(lineValues[0]);
                    
                    if (resultSection != ResultCategoryNo.Undefined)
                    {
                        // Set output ResultCategoryNo
                        ResultCategory = resultSection;
                        sectionName = lineValues[0];
                    }

                    // Reset condition 
                    condition = false;
                }
                
                // The prefix test ignores case, so "units-gpm" sets FlowUnit to 1, and an unlisted
                // name such as UNITS-CMS sets it to -1.
                if (lineValues[0].StartsWith("UNITS-", StringComparison.InvariantCultureIgnoreCase))
                {
                    var unitName = lineValues[0];
                    if (!string.IsNullOrEmpty(unitName))
                    {
                        FlowUnit = GetFlowUnitNo(unitName);
                    }
                    // Reset condition 
                    condition = false;
                }

                // Case-sensitive prefix test on the first field only. A first field "OPT_x 3.0"
                // sets Version to "3.0", and a field without a space leaves Version unchanged.
                if (lineValues[0].StartsWith("EMS_") || lineValues[0].StartsWith("OPT_"))
                {
                    var lineValue = lineValues[0].Split(' ');
                    if (lineValue.Length > 1)
                        Version = lineValue[1].Trim();

                    // Reset condition 
                    condition = false;
                }

                // Skipped lines advance to the next line and return to the loop test.
                if (!condition)
                {
                    str = _csvReader.ReadLine();
                    continue;
                }

                // True condition result result flow
                var curTable = new DataTable { TableName = sectionName};
                foreach (var value in lineValues)
                {
                    // Only here is "%Full" renamed, to "Volume:%Full"; tables started at a layout
                    // break keep their names as read. Empty fields get default names such as
                    // Column1, and two identical names throw DuplicateNameException.
                    var columnName = value.Equals("%Full") ? string.Format("Volume:{0}", value) : value;
                    curTable.Columns.Add(columnName, typeof(string));
                }

                _csvTables.Add(curTable);

                // Read the next line.
                str = _csvReader.ReadLine();
                // Collects rows until a line starting with '['. That header stays in str, so the
                // next outer pass handles it without reading another line.
                while (!str.StartsWith("["))
	   			{
                    if ((!string.IsNullOrWhiteSpace(str)))
                    {
                        GetDataFields(str, out lineValues);

                        // A row with no more fields than columns is added, with missing trailing
                        // values left at their defaults: with columns ID,Pressure,Flow, "J1,45"
                        // fills ID and Pressure. A row with more fields, such as "J1,1,2,3", or a
                        // first field in TableSeparators, becomes the header of a new table
                        // instead.
                        if (lineValues.Count <= curTable.Columns.Count && !TableSeparators.Contains(lineValues[0]))
                        {
                            curTable.Rows.Add(lineValues.ToArray());
                        }
                        else
                        {
                            // This table gets no TableName, so only the first table of a section
                            // carries the section header as its name; later rows go into this one
                            // until the next break.
                            curTable = new DataTable();
                            foreach (var value in lineValues)
                            {
                                curTable.Columns.Add(value, typeof(string));
                            }

                            _csvTables.Add(curTable);
                        }
                    }

                    // Stops at end of file after the last line is handled, so ReadLine is not
                    // called past the end.
                    if (_csvReader.EndOfStream)
                        break;
                    str = _csvReader.ReadLine();
				}

                // Leaving the block; the next outer pass sets the section again from the '[' line
                // held in str.
                resultSection = ResultCategoryNo.Undefined;
            }
        }

        /// <summary>
        /// Field separator and trailing-comment character used by GetDataFields.
        /// </summary>
        private static char[] SEPSTR = { ',' };
        private static char[] COMMENTTR = { ';' };

        /// <summary>
        /// Upper-cases with the current culture and compares the full header, brackets included.
        /// Several headers share a category, for example [FIREFLOW] and [FIREFLOW-TANKS] both give
        /// FireFlow.
        /// </summary>
        private static ResultCategoryNo GetResultCategory(string sectionName)
        {
            switch (sectionName.ToUpper())
            {
                case "[PIPECRITICALITY]":
                case "[VULNERABILITYINDEX]":
                case "[NODEREACHABILITY]":
                    return ResultCategoryNo.PipeCriticality;
                case "[FIREFLOW]":
                case "[FIREFLOW-TANKS]":
                    return ResultCategoryNo.FireFlow;
                case "[FIREFLOWQH]":
                case "[FIREFLOW-QH]":
                    return ResultCategoryNo.FireFlowQh;
                case "[FLUSHING]":
                    return ResultCategoryNo.FireFlowFlushing;
                case "[PDD]":
                    return ResultCategoryNo.PDD;
                case "[OPTIMIZATION-CONTROLS]":
                case "[OPTIMIZATION-TARGETS]":
                    return ResultCategoryNo.Optimization;
                default:
                    return ResultCategoryNo.Undefined;
            }
        }

        /// <summary>
        /// Splits a line on commas after trimming trailing semicolons and commas; empty fields inside
        /// the line are kept. An empty line gives a single empty field and returns false.
        /// </summary>
        private static bool GetDataFields(string lineStr, out List<string> fieldValues)
        {
            fieldValues = null;
            //Remove the comment.
            lineStr = lineStr.Trim().TrimEnd(COMMENTTR);

            if (string.IsNullOrEmpty(lineStr))
            {
                fieldValues = new List<string> {lineStr};
                return false;
            }

            // Example: " a , b ;" trims to "a , b " (the space before the semicolon stays), splits
            // into "a " and " b ", and yields "a" and "b". "x,,y,," drops its trailing commas and
            // keeps the empty middle field, giving "x", "", "y".
            var result = lineStr.TrimEnd(SEPSTR).Split(SEPSTR, StringSplitOptions.None);
            fieldValues = new List<string>(result);

            fieldValues = result.ToList().ConvertAll(item => item.Trim());
            return true;
        }

		public static int GetFlowUnitNo(string csvFlowUnit)
		{
            // Trims and upper-cases without culture, so " units-cmh " gives 8. The 0-4 and 5-9
            // blocks must stay aligned with PressureUnitOption, which picks PSI for the first
            // block and KM for the second.
            switch (csvFlowUnit.Trim().ToUpperInvariant())
			{
                case "UNITS-CFS": return 0; 
                case "UNITS-GPM": return 1; 
                case "UNITS-MGD": return 2;
                case "UNITS-IGD": return 3;
                case "UNITS-AFD": return 4;
                case "UNITS-LPS": return 5; 
                case "UNITS-LPM": return 6; 
                case "UNITS-MLD": return 7;
                case "UNITS-CMH": return 8; 
                case "UNITS-CMD": return 9;
			    default: return -1;
			}
		}

        /// <summary>
        /// Set once by the constructor and opened by OpenFile.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Null except between OpenFile and CloseFile; ReadFile, IsOpen and CloseFile all work
        /// through it.
        /// </summary>
        private StreamReader _csvReader;
    }
}
