/*
 * Writes simulation result data as plain-text tables, either fixed-width or delimited, with
 * concrete subclasses supplying the header and time-step layout. Prepare reads the table options
 * from the connection's "AsciiOptions" entry, builds the numeric format strings, and matches the
 * requested dynamic quantities against the result data. It then hands that list to
 * SetupDynamicItems, opens the output file and writes the header. Save runs the whole sequence in
 * order: it creates the writer, calls Prepare, calls WriteTimeSteps(false) and then calls Finish.
 * DoStore filters time steps by the result specification's window and storing frequency, and the
 * remaining helpers write static cross-section values and separator lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using LANNOLOR.Mike1D.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// The base class owns the writer and the format state that Prepare fills in, so subclasses can
    /// only use these fields after Prepare has returned without a diagnostic error.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public abstract class AsciiBridge
    {
        /// <summary>
        /// Result data used for writing ascii tables
        /// </summary>
        protected IResultData _resultData;

        /// <summary>
        /// Taken from the ResultData in Prepare; it supplies the start and end times, the storing
        /// frequency and the default grid point filter.
        /// </summary>
        protected ResultSpecification _resultSpec;
        /// <summary>
        /// Options object read from the connection's "AsciiOptions" entry; it stays null if that
        /// entry is missing or has the wrong type.
        /// </summary>
        protected Data _data;
        /// <summary>
        /// Only assigned when the storing frequency is not counted in time steps; DoStore's
        /// interval loop advances _timeOfNextUpdate by this amount.
        /// </summary>
        protected TimeSpan _timeBetweenUpdates;
        /// <summary>
        /// Counts only the times that fall inside the result window, so every-N-steps storing
        /// counts from the first in-window step.
        /// </summary>
        protected int _timestepCount;
        protected StreamWriter _writer;
        /// <summary>
        /// DateTime.MinValue means "not started"; DoStore seeds it with the first in-window time it
        /// sees.
        /// </summary>
        protected DateTime _timeOfNextUpdate = DateTime.MinValue;
        protected float[] _maximumValue;
        protected float[] _minimumValue;
        protected DateTime[] _maximumTime;
        protected DateTime[] _minimumTime;
        /// <summary>
        /// True in fixed-width mode, that is when no delimiter is given; only then do the Truncate
        /// overloads shorten text.
        /// </summary>
        protected bool _doTruncate = false;
        /// <summary>
        /// Stored and exposed through SecondsBetweenFileFlush only; nothing in this class reads it.
        /// </summary>
        private double _secondsBetweenFileFlush = 5.0; // by default flush to file each five seconds
        protected int _columnWidth;
        protected string _formatDefault;
        protected string _formatChainage;
        /// <summary>
        /// Holds one format per entry of _data.DynamicItems, in the same order, so AsciiItemIndex
        /// can index it directly.
        /// </summary>
        protected readonly List<string> _formats = new List<string>();
        /// <summary>
        /// Invariant culture makes WriteValue always use a dot as the decimal separator, whatever
        /// the machine locale.
        /// </summary>
        protected CultureInfo _culture;

        //predefined quantities that are not in dfs file
        protected static readonly string[] _itemPredefinedNames;

        // Y-coordinate names are stored this many entries after their X-coordinate counterparts
        protected static readonly int _itemPredefinedNamesYOffset = 4;

        /// <summary>
        /// The array is indexed by StaticItemTypes values, and Y names sit four slots after their X
        /// counterparts. For example, Left X-Coordinate is at 25 and Left Y-Coordinate at 29. The
        /// highest index used is 26 + 4 = 30, which is why the length is 31. Slots 0 to 16 stay
        /// null.
        /// </summary>
        static AsciiBridge()
        {
            _itemPredefinedNames = new string[31];
            _itemPredefinedNames[(int)StaticItemTypes.LowestRiverBedLevel] = "Lowest River Bed Level";
            _itemPredefinedNames[(int)StaticItemTypes.LeftLeveeBankLevelMarker1] = "Left Levee Bank Level";
            _itemPredefinedNames[(int)StaticItemTypes.RightLeveeBankLevelMarker3] = "Right Levee Bank Level";
            _itemPredefinedNames[(int)StaticItemTypes.MinOfLeftAndRightLeveeBankLevel] = "Min Of Left And Right Bank Level";
            _itemPredefinedNames[(int)StaticItemTypes.LeftLowFlowBankLevelMarker4] = "Left Low Flow Bank Level";
            _itemPredefinedNames[(int)StaticItemTypes.RightLowFlowBankLevelMarker5] = "Right Low Flow Bank Level";
            _itemPredefinedNames[(int)StaticItemTypes.MinOfLeftAndRightLowFlowBankLevel] = "Min Of Left And Right Low Flow Bank";
            _itemPredefinedNames[(int)StaticItemTypes.CenterXYCoordinates] = "Center X-coordinate";
            _itemPredefinedNames[(int)StaticItemTypes.LeftXYCoordinates] = "Left X-Coordinate";
            _itemPredefinedNames[(int)StaticItemTypes.RightXYCoordinates] = "Right X-Coordinate";
            _itemPredefinedNames[(int)StaticItemTypes.UserDefinedMarks] = "User Defined Marks";
            _itemPredefinedNames[(int)StaticItemTypes.CenterXYCoordinates + _itemPredefinedNamesYOffset] = "Center Y-coordinate";
            _itemPredefinedNames[(int)StaticItemTypes.LeftXYCoordinates + _itemPredefinedNamesYOffset] = "Left Y-Coordinate";
            _itemPredefinedNames[(int)StaticItemTypes.RightXYCoordinates + _itemPredefinedNamesYOffset] = "Right Y-Coordinate";
        }

        /// <summary>
        /// Static items that can be written to the table
        /// </summary>
        [DataContract(Namespace = "LANNOLOR.Mike1D")]
        public enum StaticItemTypes
        {
            /// <summary>
            /// These numeric values are used directly as array indices in the static constructor,
            /// so changing one also changes where its name, and for XY items its Y name, is stored.
            /// </summary>
            [EnumMember]
            LowestRiverBedLevel = 17,
            [EnumMember]
            LeftLeveeBankLevelMarker1 = 18,
            [EnumMember]
            RightLeveeBankLevelMarker3 = 19,
            [EnumMember]
            MinOfLeftAndRightLeveeBankLevel = 20,
            [EnumMember]
            LeftLowFlowBankLevelMarker4 = 21,
            [EnumMember]
            RightLowFlowBankLevelMarker5 = 22,
            [EnumMember]
            MinOfLeftAndRightLowFlowBankLevel = 23,
            [EnumMember]
            CenterXYCoordinates = 24,
            [EnumMember]
            LeftXYCoordinates = 25,
            [EnumMember]
            RightXYCoordinates = 26,
            [EnumMember]
            UserDefinedMarks = 27
        }

        /// <summary>
        /// Ascii table storage items
        /// </summary>
        [DataContract(Namespace = "LANNOLOR.Mike1D")]
        public class Data
        {
            /// <summary>
            /// Get or set column width
            /// </summary>
            [DataMember]
            public int ColumnWidth { get; set; }

            /// <summary>
            /// Get or set delimiter, to be used for CSV file format
            /// </summary>
            [DataMember]
            public string Delimiter { get; set; }

            /// <summary>
            /// Write minimum values
            /// </summary>
            [DataMember]
            public bool Minimum { get; set; }

            /// <summary>
            /// Write maximum values
            /// </summary>
            [DataMember]
            public bool Maximum { get; set; }

            /// <summary>
            /// Write at time of minimum values
            /// </summary>
            [DataMember]
            public bool TimeMinimum { get; set; }

            /// <summary>
            /// Write at time of maximum values
            /// </summary>
            [DataMember]
            public bool TimeMaximum { get; set; }

            /// <summary>
            /// List of dynamic items 
            /// </summary>
            [DataMember]
            public PredefinedQuantity[] DynamicItems { get; set; }

            /// <summary>
            /// List of static items 
            /// </summary>
            [DataMember]
            public StaticItemTypes[] StaticItems { get; set; }

            /// <summary>
            /// List of decimals for printing 
            /// </summary>
            [DataMember]
            public int[] NumberDecimals { get; set; }

            /// <summary>
            /// Names of user defined items
            /// </summary>
            [DataMember]
            public string[] UserDefinedNames { get; set; }

            /// <summary>
            /// Statistics
            /// </summary>
            /// <returns></returns>
            public bool Statistics()
            {
                // If any of the four flags is set, Prepare installs the store-everything override
                // and DoStore begins filtering itself.
                return Maximum || Minimum || TimeMaximum || TimeMinimum;
            }
        }

        /// <summary>
        /// Pairs a data item with one element position inside it, such as one grid point, so a
        /// table column can read its value at any time step.
        /// </summary>
        protected class DataItemInstance
        {
            public readonly IDataItem DataItem;
            public readonly int ElementIndex;
            /// <summary>
            /// Set after construction. It holds the position in _data.DynamicItems, or -1 for a
            /// quantity that was not requested, and GetFormat uses it to pick the column format.
            /// </summary>
            public int AsciiItemIndex;

            public DataItemInstance(IDataItem dataItem, int elementIndex)
            {
                DataItem = dataItem;
                ElementIndex = elementIndex;
            }

            /// <summary>
            /// Reads a single value for this element at the given time step index.
            /// </summary>
            public float GetData(int timestepIndex) =>
                DataItem.GetValue(timestepIndex, ElementIndex);
        }

        /// <summary>
        /// Get or set the seconds between file flush to the file (default every 5 seconds).
        /// </summary>
        public double SecondsBetweenFileFlush
        {
            get { return _secondsBetweenFileFlush; }
            set { _secondsBetweenFileFlush = value; }
        }

        /// <summary>
        /// Set up dynamic items
        /// </summary>
        protected abstract void SetupDynamicItems(List<IQuantity> quantities, List<int> asciiItemIndex);

        /// <summary>
        /// Write header; implementation is type dependent
        /// </summary>
        protected abstract void WriteHeader();

        /// <summary>
        /// Write time steps; implementation is type dependent
        /// </summary>
        protected abstract void WriteTimeSteps(bool fullFlush);

        /// <summary>
        /// Truncate the string
        /// </summary>
        /// <param name="str">the string</param>
        /// <returns>the truncated string</returns>
        protected string Truncate(string str)
        {
            // Truncates to one less than the column width so that, in fixed-width mode, at least
            // the single pad character from right alignment separates adjacent columns.
            return _doTruncate ? StringUtil.Truncate(str, _columnWidth - 1) : str;
        }

        /// <summary>
        /// Truncate the string
        /// </summary>
        /// <param name="str">the string</param>
        /// <param name="length">the maximum length of the string</param>
        /// <returns>the truncated string</returns>
        protected string Truncate(string str, int length)
        {
            // Same as the other overload, but with a caller-chosen maximum length; delimited
            // output is returned unchanged.
            return _doTruncate ? StringUtil.Truncate(str, length) : str;
        }

        /// <summary>
        /// Write a dash line to the table
        /// </summary>
        /// <param name="numColumns">the number of columns</param>
        protected void WriteDashLine(int numColumns)
        {
            int length;
            // The width counts 21 leading characters plus each column, and each delimiter when one
            // is set. For example, with delimiter ";", width 10 and 3 columns: 21 + 1 + (10 + 1) *
            // 3 = 55 dashes. With no delimiter: 21 + 10 * 3 = 51.
            if (!string.IsNullOrEmpty(_data.Delimiter))
                length = 21 + _data.Delimiter.Length + (_data.ColumnWidth + _data.Delimiter.Length) * numColumns;
            else
                length = 21 + _data.ColumnWidth * numColumns;

            for (int j = 0; j < length; j++)
                _writer.Write("-");

            _writer.WriteLine();
        }

        protected string GetFormat(DataItemInstance dynamicItem)
        {
            string format;
            // Quantities that were not requested (index -1) fall back to the first requested
            // item's format, so _formats needs at least one entry when such items are written.
            if (dynamicItem.AsciiItemIndex >= 0)
                format = _formats[dynamicItem.AsciiItemIndex];
            else
                format = _formats[0];
            return format;
        }

        /// <summary>
        /// Decides whether a time step belongs in the table. Without statistics it always returns
        /// true, because the recorder's own filter is still in place. With statistics, it applies
        /// the result specification itself, since Prepare replaced the recorder filter with one
        /// that keeps every step.
        /// </summary>
        protected bool DoStore(DateTime time)
        {
            var doStore = false;

            if (!_data.Statistics())
                return true;

            // A DateTime.MinValue start or end time means that side of the window is unbounded.
            // The && operators bind before ||, so each bound is only checked when it is set.
            if (_resultSpec.StartTime != DateTime.MinValue && time < _resultSpec.StartTime ||
                _resultSpec.EndTime != DateTime.MinValue && time > _resultSpec.EndTime)
            {
                return false;
            }

            //store data
            _timestepCount++;
            // The first in-window time becomes the first update time, so the first step inside the
            // window is always stored.
            if (_timeOfNextUpdate == DateTime.MinValue)
                _timeOfNextUpdate = time;

            switch (_resultSpec.StoringFrequencyType)
            {
                case StoringFrequencyUnitTypes.TimeSteps:
                {
                    // Stores the 1st step and then every StoringFrequency-th step after it. With a
                    // frequency of 3, counts 1, 4, 7 and so on are stored, because (count - 1) % 3
                    // is 0 for them.
                    if ((_timestepCount - 1) % _resultSpec.StoringFrequency == 0)
                    {
                        doStore = true;

                        // Assure that we apply EveryXTimeStep correctly together with the new profile logic, 
                        // adjusting the interval filter time of next storage.
                        _timeOfNextUpdate = time;
                    }

                    break;
                }
                default:
                {
                    // Moves the next update time past the current time. If a time step skips
                    // several intervals, it is stored once and the update time jumps ahead. For
                    // example, with a 10-minute span, next 0:00 and time 0:25, the step is stored
                    // and the next update becomes 0:30.
                    while (time >= _timeOfNextUpdate)
                    {
                        doStore = true;
                        _timeOfNextUpdate += _timeBetweenUpdates;
                    }

                    break;
                }
            }

            return doStore;
        }

        /// <summary>
        /// Replaces the recorder's storing decision when statistics are requested. It accepts every
        /// time step with index 0 and asks for a flush, so the table sees every step and DoStore
        /// does the filtering.
        /// </summary>
        protected static bool ResultDataDoStoreOverride(DateTime time, out DateTime updateTime, out int updateIndex,
            out bool doFlush)
        {
            updateTime = time;
            updateIndex = 0;
            doFlush = true;
            return true;
        }

        /// <summary>
        /// Save it all
        /// </summary>
        public void Save()
        {
            // Fails right away if the connection has no file path, because both the writer and
            // Prepare rely on it.
            if (!_resultData.Connection.FilePath.HasPath)
                throw new Exception("FilePath not defined");

            var fileName = _resultData.Connection.FilePath.FullFilePath;
            // Prepare disposes this writer and opens a new one on the same path before writing the
            // header.
            _writer = new StreamWriter(fileName);

            Prepare(new Diagnostics());
            WriteTimeSteps(false);
            Finish();
        }

        /// <summary>
        /// Finish result data access and write to the file
        /// </summary>
        public abstract void Finish();

        /// <summary>
        /// Prepare result data access 
        /// </summary>
        /// <param name="diagnostics">Diagnostics to use when invalid model items are selected (e.g. a non-predefined data quantity) etc.</param>
        public virtual void Prepare(IDiagnostics diagnostics)
        {
            // The steps run in order: read options, install the store override, set up the
            // formats, check the directory and file, match quantities, hand them to the subclass,
            // then open the file and write the header. Each failed check reports a runtime error
            // and returns early, so later fields stay unset.
            if (!_resultData.Connection.Options.TryGetValue("AsciiOptions", out var obj))
            {
                diagnostics.RuntimeError("RD_ERR_AsciiOptionsMissing");
                return;
            }

            if (!(obj is Data data))
            {
                diagnostics.RuntimeError("RD_ERR_AsciiOptionsMissing");
                return;
            }

            _data = data;

            // Direct cast: the connection's result data must be a ResultData, or this throws
            // InvalidCastException.
            var resultData = (ResultData) _resultData;
            _resultSpec = resultData.ResultSpecs;
            if (_data.Statistics())
            {
                //Store all data in the recorder, not only the result spec filter
                resultData.DoStoreUserFunction = ResultDataDoStoreOverride;
            }

            // The interval span is only needed by DoStore's time-based branch, so it is left unset
            // in time-step mode.
            if (_resultSpec.StoringFrequencyType != StoringFrequencyUnitTypes.TimeSteps)
                _timeBetweenUpdates = _resultSpec.GetStoringFrequencySpan();

            _doTruncate = string.IsNullOrEmpty(_data.Delimiter);
            _columnWidth = _data.ColumnWidth;
            // With a column width of 12, these become "{0,12}" for right-aligned text and
            // "{0,12:0.000}" for chainages with three decimals.
            _formatDefault = "{0," + _columnWidth + "}";
            _formatChainage = "{0," + _columnWidth + ":0.000}";
            _culture = CultureInfo.InvariantCulture;

            // From here on, a null diagnostics argument is replaced by a new instance tied to the
            // result file's directory.
            diagnostics = diagnostics ?? new Diagnostics(new DiagnosticItemID("RES_TXT_ResultDataFilePath",
                _resultData.Connection.FilePath.FullDirectoryName));

            if (!Util.CreateDirectoryForFileIfNotExists(_resultData.Connection.FilePath.FullDirectoryName))
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_DirectoryNotFound",
                    _resultData.Connection.FilePath.Path));
                return;
            }

            // An existing read-only target file is reported as an error, and Prepare returns
            // before any writer is opened.
            if (Util.FileExists(_resultData.Connection.FilePath) &&
                (File.GetAttributes(_resultData.Connection.FilePath.FullFilePath) & FileAttributes.ReadOnly) ==
                FileAttributes.ReadOnly)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileIsReadOnly",
                    _resultData.Connection.FilePath.Path));
                return;
            }

            // check dynamic items
            if (_data.DynamicItems.Length == 0 && _data.StaticItems.Length == 0)
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_NoItems"));

            // Each requested quantity is looked up in this list. A matched slot is set to null, so
            // a quantity requested twice only matches once and is not added again in the second
            // loop.
            var resultDataQuantities = _resultData.Quantities(false);
            var quantities = new List<IQuantity>();
            var asciiItemIndex = new List<int>();

            for (var dynamicItemIndex = 0; dynamicItemIndex < _data.DynamicItems.Length; ++dynamicItemIndex)
            {
                // A format is added for every requested item, matched or not, so _formats always
                // stays aligned with _data.DynamicItems by index.
                var quantity = Quantity.Create(_data.DynamicItems[dynamicItemIndex]);
                var asciiIndex = resultDataQuantities.IndexOf(quantity);
                if (asciiIndex >= 0)
                {
                    quantities.Add(resultDataQuantities[asciiIndex]);
                    asciiItemIndex.Add(dynamicItemIndex);
                    resultDataQuantities[asciiIndex] = null;
                }

                // NumberDecimals must have an entry for each dynamic item. For example, 2 decimals
                // with width 10 gives "{0,10:0.00}", and 0 decimals gives "{0,10:0.}".
                var stringBuilder = new StringBuilder(_data.NumberDecimals[dynamicItemIndex]);
                for (var j = 0; j < _data.NumberDecimals[dynamicItemIndex]; j++)
                    stringBuilder.Append("0");

                string numberOfDecimals = stringBuilder.ToString();

                var dynamicItemFormat = "{0," + _data.ColumnWidth + ":0." + numberOfDecimals + "}";

                _formats.Add(dynamicItemFormat);
            }

            // Result quantities nobody asked for are still passed on, after the requested ones,
            // marked with -1 so that GetFormat falls back to the first format.
            for (int i = 0; i < resultDataQuantities.Count; ++i)
            {
                var quantity = resultDataQuantities[i];
                if (quantity != null)
                {
                    quantities.Add(quantity);
                    asciiItemIndex.Add(-1);
                }
            }

            SetupDynamicItems(quantities, asciiItemIndex);

            try
            {
                var fileName = _resultData.Connection.FilePath.FullFilePath;
                // Disposes any writer created earlier, for example by Save, before the file is
                // opened again.
                _writer?.Dispose();
                _writer = new StreamWriter(fileName);
                WriteHeader();
            }
            catch (Exception ex)
            {
                // Failures to open the file or write the header are reported through diagnostics,
                // not thrown.
                diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_CouldNotCreateFile",
                    _resultData.Connection.FilePath.FullFilePath), ex);
            }
        }

        protected void WriteStaticValue(StaticItemTypes staticItem, IRes1DReach res1DReach,
            int gridpointIndex, string formatd)
        {
            // gridPoint is null for points that are not H grid points, and crossSection is null
            // unless the cross section is open. The bank cases below then write "-".
            var gridPoint = res1DReach.GridPoints[gridpointIndex] as IRes1DHGridPoint;
            var crossSection = gridPoint?.CrossSection as IRes1DOpenCrossSection;

            switch (staticItem)
            {
                case StaticItemTypes.LowestRiverBedLevel:
                    // The bed level comes from the grid point's Z, so it is available even when no
                    // cross section exists.
                    var bedLevel = res1DReach.GridPoints[gridpointIndex].Z;
                    WriteValue(formatd, bedLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.LeftLeveeBankLevelMarker1:
                    // A negative bank marker index means the marker is absent. double.MinValue
                    // then acts as the "no value" sentinel, which WriteValue prints as "-".
                    double leftLeveeBankLevel = crossSection != null && crossSection.LeftLeveeBank >= 0
                        ? crossSection.Points[crossSection.LeftLeveeBank].Z
                        : double.MinValue;
                    WriteValue(formatd, leftLeveeBankLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.RightLeveeBankLevelMarker3:
                    double rightLeveeBankLevel = crossSection != null && crossSection.RightLeveeBank >= 0
                        ? crossSection.Points[crossSection.RightLeveeBank].Z
                        : double.MinValue;
                    WriteValue(formatd, rightLeveeBankLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.MinOfLeftAndRightLeveeBankLevel:
                    // If either bank is missing, its double.MinValue sentinel wins the minimum, so
                    // the whole value prints as "-", not as the other bank's level.
                    double minLeveeBankLevel =
                        Math.Min(crossSection != null && crossSection.LeftLeveeBank >= 0
                                ? crossSection.Points[crossSection.LeftLeveeBank].Z
                                : double.MinValue
                            , crossSection != null && crossSection.RightLeveeBank >= 0
                                ? crossSection.Points[crossSection.RightLeveeBank].Z
                                : double.MinValue
                        );

                    WriteValue(formatd, minLeveeBankLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.LeftLowFlowBankLevelMarker4:
                    double leftLowFLowBankLevel = crossSection != null && crossSection.LeftLowFlowBank >= 0
                        ? crossSection.Points[crossSection.LeftLowFlowBank].Z
                        : double.MinValue;
                    WriteValue(formatd, leftLowFLowBankLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.RightLowFlowBankLevelMarker5:
                    double rightLowFLowBankLevel = crossSection != null && crossSection.RightLowFlowBank >= 0
                        ? crossSection.Points[crossSection.RightLowFlowBank].Z
                        : double.MinValue;
                    WriteValue(formatd, rightLowFLowBankLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.MinOfLeftAndRightLowFlowBankLevel:
                    double minLowFLowBankLevel =
                        Math.Min(crossSection != null && crossSection.LeftLowFlowBank >= 0
                                ? crossSection.Points[crossSection.LeftLowFlowBank].Z
                                : double.MinValue
                            , crossSection != null && crossSection.RightLowFlowBank >= 0
                                ? crossSection.Points[crossSection.RightLowFlowBank].Z
                                : double.MinValue
                        );

                    WriteValue(formatd, minLowFLowBankLevel);
                    _writer.Write(_data.Delimiter);
                    break;
                // XY items take two columns, X then Y, each followed by the delimiter.
                case StaticItemTypes.CenterXYCoordinates:
                    double x = res1DReach.GridPoints[gridpointIndex].X;
                    double y = res1DReach.GridPoints[gridpointIndex].Y;

                    WriteValue(formatd, x);
                    _writer.Write(_data.Delimiter);
                    WriteValue(formatd, y);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.LeftXYCoordinates:
                    // The left point is taken from the pair returned for this grid point; the
                    // right one is discarded.
                    res1DReach.GetLeftRightCoordinates(gridpointIndex, out var coordinatesLeft, out _);

                    WriteValue(formatd, coordinatesLeft.X);
                    _writer.Write(_data.Delimiter);
                    WriteValue(formatd, coordinatesLeft.Y);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.RightXYCoordinates:
                    res1DReach.GetLeftRightCoordinates(gridpointIndex, out _, out var coordinatesRight);

                    WriteValue(formatd, coordinatesRight.X);
                    _writer.Write(_data.Delimiter);
                    WriteValue(formatd, coordinatesRight.Y);
                    _writer.Write(_data.Delimiter);
                    break;
                case StaticItemTypes.UserDefinedMarks:
                    // User-defined marks have no stored value here, so a "-" placeholder keeps the
                    // column aligned.
                    _writer.Write(_formatDefault, "-");
                    _writer.Write(_data.Delimiter);
                    break;
            }
        }

        /// <summary>
        /// Numbers are formatted with the invariant culture. The double.MinValue sentinel prints a
        /// right-aligned "-" in the default column width.
        /// </summary>
        private void WriteValue(string formatd, double value)
        {
            if (value != double.MinValue)
                _writer.Write(string.Format(_culture, formatd, value));
            else
                _writer.Write(_formatDefault, "-");
        }

        /// <summary>
        /// Only H grid points that also pass the result specification's default filter appear in
        /// the table.
        /// </summary>
        protected bool IsIncluded(IRes1DReach res1Dreach, int gridpointIndex)
        {
            var res1Dgridpoint = res1Dreach.GridPoints[gridpointIndex];

            return res1Dgridpoint is IRes1DHGridPoint && _resultSpec.DefaultFilter.IsIncluded(res1Dreach, res1Dgridpoint);
        }

        /// <summary>
        /// These three items fill two columns each, which callers must allow for when counting
        /// columns or writing headers.
        /// </summary>
        protected static bool IsXyStaticItem(StaticItemTypes staticItem)
        {
            return staticItem == StaticItemTypes.CenterXYCoordinates
                   || staticItem == StaticItemTypes.LeftXYCoordinates
                   || staticItem == StaticItemTypes.RightXYCoordinates;
        }
    }
}
