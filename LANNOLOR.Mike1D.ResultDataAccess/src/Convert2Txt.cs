/*
 * Command-line converter that loads a network or catchment result file and writes its times and
 * the time series of every quantity to a plain text file. Main reads the input path, output path
 * and options into a new instance and its ResultData parameters, then calls Convert. Convert loads
 * the file, writes a bracketed time list, and for each quantity writes one block per node, reach,
 * catchment and global item that carries data for it. WriteDataItem formats the values, and
 * ItemsPerLine sets how many go on one line.
 */
using System;
using System.IO;
using System.Text;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Convert2Txt
    {
        /// <summary>
        /// Number of values written before a line break inside a bracketed list; with 10, a break
        /// follows the comma after the 10th, 20th and later values.
        /// </summary>
        public int ItemsPerLine { get; set; } = 10;
        /// <summary>
        /// Set only by Main, so Convert relies on Main having filled the input path, output path
        /// and result object first.
        /// </summary>
        private string _inFile;
        private string _outFile;
        private ResultData _results;
        /// <summary>
        /// When true, Convert hooks a console progress display to the loading events.
        /// </summary>
        public bool ConsoleProgress { get; set; }

        public static void Main(string[] args)
        {
            // Two positional arguments are required; with fewer, usage is printed, so "-help"
            // given alone is handled here.
            if (args.Length < 2)
            {
                PrintUsages();
                return;
            }

            if (args[0].Equals("-help", StringComparison.OrdinalIgnoreCase))
            {
                PrintUsages();
                return;
            }

            var convert = new Convert2Txt();
            convert._inFile = args[0];
            convert._outFile = args[1];
            convert._results = new ResultData();
            // Options are applied to the result parameters before loading, so the chosen unit
            // system is in effect when values are read.
            var p = convert._results.Parameters;

            // Options start after the two paths and are matched case-insensitively; unknown
            // options are ignored, and a later unit option overrides an earlier one.
            for (int a = 2; a < args.Length; a++)
            {
                switch (args[a].ToLower())
                {
                    case "-progress":
                        convert.ConsoleProgress = true;
                        break;
                    case "-si":
                        p.UnitSystem = UnitSystem.Default;
                        break;
                    case "-us":
                        p.UnitSystem = UnitSystem.US;
                        break;
                    case "-ubg":
                        p.UnitSystem = UnitSystem.UBG;
                        break;
                    case "-debug":
                        System.Diagnostics.Debugger.Launch();
                        break;
                    default:
                        break;
                }
            }

            // Checked after option parsing, so a missing input file raises an exception instead of
            // printing usage.
            if (!File.Exists(convert._inFile))
            {
                throw new FileNotFoundException("Could not find file: " + convert._inFile);
            }

            convert.Convert();
        }

        public void Convert()
        {
            // Invariant culture makes numbers print with a period as decimal separator, whatever
            // the machine settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            var diagnostics = new Diagnostics("Loading results");
            _results.Connection = Connection.Create(_inFile);

            ConsoleProgress progress = null;
            if (ConsoleProgress)
            {
                progress = new ConsoleProgress() { Header = "Reading File: " };
                _results.ProgressEvent += (sender, type, fraction, message) => progress.CheckProgress(fraction, message);
            }

            _results.Load(diagnostics);
            // If loading produced no quantity list, derived properties are generated so the
            // quantity loop below has items to walk.
            if (_results.Quantities == null || _results.Quantities.Count == 0)
            {
                _results.GenerateDerivedProperties();
            }

            // Clears the progress line so that later console output starts on a fresh line.
            if (progress != null)
            {
                progress.ClearLine();
            }

            TextWriter writer = new StreamWriter(_outFile);
            writer.WriteLine("Times:{0}", _results.NumberOfTimeSteps);
            writer.Write('[');
            // Times use the sortable "s" format and all but the last get a trailing comma, so 3
            // steps print as [t0,t1,t2] and zero steps as [].
            for (var t = 0; t < _results.NumberOfTimeSteps; t++)
            {
                if (t < _results.NumberOfTimeSteps - 1)
                {
                    writer.Write("{0:s}," , _results.TimesList[t]);
                    if ((t+1) % ItemsPerLine == 0)
                        writer.WriteLine();

                }
                else
                {
                    writer.Write("{0:s}", _results.TimesList[t]);
                }
            }
            writer.WriteLine(']');

            foreach (var quantity in _results.Quantities)
            {
                // Header line: quantity id, description, item description and unit abbreviation,
                // separated by commas.
                writer.WriteLine("Quantity:{0},{1},{2},{3}", 
                    quantity.Id, quantity.Description, quantity.EumQuantity.ItemDescription, quantity.EumQuantity.UnitAbbreviation);

                foreach (var node in _results.Nodes)
                {
                    var dataItem = node.GetDataItem(quantity);
                    // Elements without data for this quantity are left out entirely, label line
                    // included.
                    if (dataItem == null)
                        continue;

                    writer.WriteLine("Node:{0}", node.Id);
                    WriteDataItem(writer, dataItem);
                }

                foreach (var reach in _results.Reaches)
                {
                    var dataItem = reach.GetDataItem(quantity);
                    if (dataItem == null)
                        continue;

                    writer.Write("Reach:{0}:", reach.Id);
                    // The reach label is followed by the chainages of the grid points the data
                    // item covers, in IndexList order; if either list is missing, only the label
                    // is written.
                    if (dataItem.IndexList != null && reach.GridPoints != null)
                    {
                        for (int i = 0; i < dataItem.IndexList.Length; i++)
                        {
                            int index = dataItem.IndexList[i];
                            writer.Write(i < dataItem.IndexList.Length - 1 ? "{0}," : "{0}", reach.GridPoints[index].Chainage);
                        }
                    }
                    writer.WriteLine();
                    WriteDataItem(writer, dataItem);
                }

                foreach (var catchment in _results.Catchments)
                {
                    var dataItem = catchment.GetDataItem(quantity);
                    if (dataItem == null)
                        continue;

                    writer.WriteLine("Catchment:{0},{1}", catchment.Id, catchment.CatchmentName);
                    WriteDataItem(writer, dataItem);
                }

                // Global data items are written under a "System:" label when their quantity
                // matches the current one.
                foreach (var item in _results.GlobalData.DataItems)
                {
                    if (item.Quantity != quantity) continue;
                    writer.WriteLine("System:");
                    WriteDataItem(writer, item);
                }

            }

            writer.Close();
        }

        private void WriteDataItem(TextWriter writer, IDataItem dataItem)
        {
            // An item with a single element is written as one bracketed series taken from element
            // 0.
            if (dataItem.NumberOfElements == 1)
            {
                var data = dataItem.CreateTimeSeriesData(0);
                writer.Write('[');
                for (var t = 0; t < data.Length; t++)
                {
                    if (t < data.Length - 1)
                    {
                        writer.Write("{0}," , data[t]);
                        if ((t+1) % ItemsPerLine == 0)
                            writer.WriteLine();
                    }
                    else
                    {
                        writer.Write("{0}" , data[t]);
                    }
                }
                writer.WriteLine(']');
            }
            else
            {
                // Several elements give a nested list with one bracketed row per time step and
                // rows separated by "],"; two steps of three values print as "[", "[a,b,c],",
                // "[d,e,f]", "]".
                writer.WriteLine('[');
                for (var t = 0; t < dataItem.NumberOfTimeSteps; t++)
                {
                    writer.Write('[');
                    for (var i = 0; i < dataItem.NumberOfElements; i++)
                    {
                        var f = dataItem.GetValue(t,i);
                        if (i < dataItem.NumberOfElements - 1)
                        {
                            writer.Write("{0}," , f);
                            if ((i+1) % ItemsPerLine == 0)
                                writer.WriteLine();
                        }
                        else
                        {
                            writer.Write("{0}" , f);
                        }
                    }
                    writer.WriteLine(t < dataItem.NumberOfTimeSteps - 1 ? "]," : "]");
                }
                writer.WriteLine(']');
            }

        }

        /// <summary>
        /// With no executable text given, a default command line is shown in the usage lines.
        /// </summary>
        private static void PrintUsages(string exe = null)
        {
            if (string.IsNullOrEmpty(exe))
            {
                exe = "LANNOLOR.Mike1D.Application.exe -resToTxt";
            }
            Console.WriteLine(@"
Usage:
   " + exe + @" <in-resfile> <out-txt-file> [options]
   " + exe + @" -help     for description of options

Tool to export one network or RR result file to a text file. Supported files:
    .res1d: MIKE 1D result files
    .res11: MIKE 11 result files
    .out  : SWMM out 
    .txt  : SWMM interface result text file
    .crf  : MOUSE catchment result file
    .PRF  : MOUSE network result file
    .res11: MIKE 11 result file

Options:
    -progress : Write progress to console
    -si       : Convert data to default (SI) units
    -us       : Convert data to US units
    -ubg      : Convert data to UBG units
");

        }


    }
}
