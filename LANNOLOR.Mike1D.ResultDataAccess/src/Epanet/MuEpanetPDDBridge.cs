/*
 * Reads the PDD section of a CSV result file into an IResultData as three global time series:
 * requested demand, delivered demand and their percentage. ReadHeader selects the section, reads
 * the file, decides on unit conversion, then sets start and end times and adds the three data
 * items. ReadData later fills in one time and one value per item for each row. HandleUnitSystem
 * must run before HandleResultDataSet, because the items' units and every conversion depend on the
 * _unitConvert flag and the target unit it sets. Flow unit codes 0 to 9 from the reader map to
 * flow and volume units, and values are converted only when a different target unit system was
 * requested.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.eumUtil;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Class MuEpanetPDDBridge.
    /// </summary>
    /// <seealso cref="LANNOLOR.Mike1D.Generic.IResultReadBridge" />
    public class MuEpanetPDDBridge : IResultReadBridge, IEpanetResultReadBridge
    {
        /// <summary>
        /// The connection
        /// </summary>
        private IConnection _connection = new Connection();

        /// <summary>
        /// Created by Connect from the connection's file path. ReadHeader and NumberOfTimeSteps use
        /// it without a null check, so Connect must come first.
        /// </summary>
        private CsvResultFileReader _csvFileReader;

        /// <summary>
        /// The filter
        /// </summary>
        private IFilter _filter;

        /// <summary>
        /// The result data
        /// </summary>
        private IResultData _resultData;

        /// <summary>
        /// Converts from the file's flow unit to the target flow unit. It is rebuilt in
        /// HandleUnitSystem and set to null there when the two units match.
        /// </summary>
        private UnitConverter _nodeDemandCnvter;

        /// <summary>
        /// Converts from the file's volume unit to the target volume unit. It is null whenever the
        /// two volume units match.
        /// </summary>
        private UnitConverter _volumnCnvter;

        /// <summary>
        /// True only when a target unit system was requested that is neither -1 nor the file's flow
        /// unit. While it is false, DoUnitConversion returns values unchanged, and FlowUnit and
        /// VolumeUnit report the file's unit for both arguments.
        /// </summary>
        private bool _unitConvert;

        /// <summary>
        /// The flow unit option
        /// </summary>
        /// <value>The flow unit option.</value>
        public int FlowUnitOption { get; private set; }
        /// <summary>
        /// Gets the pressure unit option.
        /// </summary>
        /// <value>The pressure unit option.</value>
        public int PressureUnitOption { get; private set; }

        /// <summary>
        /// Gets the source name.
        /// </summary>
        /// <value>The source name.</value>
        public string SourceTracingNode { get; private set; }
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
                // the next Connect creates a reader for the new path.
                if (_connection.Equals(value)) return;
                _connection = value;
                _csvFileReader = null;
            }
        }

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public IFilter Filter
        {
            set { _filter = value; }
        }

        /// <summary>
        /// Gets the result data.
        /// </summary>
        /// <value>The result data.</value>
        public IResultData ResultData
        {
            get { return _resultData; }
        }

        /// <summary>
        /// Gets the number of time steps.
        /// </summary>
        /// <value>The number of time steps.</value>
        public int NumberOfTimeSteps
        {
            get {
                // Counts the rows of the first result table, one row per reported time.
                if (_csvFileReader.ResultTables == null || _csvFileReader.ResultTables.Count <= 0)
                    return 0;
                return _csvFileReader.ResultTables[0].Rows.Count;
            }
        }

        //This is used in this bridge to request the result unit, which does not exists in epanet binary result file
        /// <summary>
        /// The target flow unit system
        /// </summary>
        private int _targetFlowUnitSystem = -1;
        /// <summary>
        /// Initializes a new instance of the <see cref="MuEpanetPDDBridge" /> class.
        /// </summary>
        /// <param name="result">The result.</param>
        public MuEpanetPDDBridge(IResultData result)
        {
            _resultData = result;
            _resultData.IgnoreCase = false;
        }

        /// <summary>
        /// Connects the specified diagnostics.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void Connect(IDiagnostics diagnostics)
        {
            if (_csvFileReader == null)
                _csvFileReader = new CsvResultFileReader(_connection.FilePath.FullFilePath);
            if(!_csvFileReader.IsOpen())
                _csvFileReader.OpenFile();
        }

        /// <summary>
        /// Reads the specified diagnostics.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);

            // Data is read only when the header left no errors anywhere in the diagnostics tree.
            if (diagnostics.ErrorCountRecursive != 0)
                return;

            ReadData(diagnostics);
        }

        /// <summary>
        /// Reads the header.
        /// </summary>
        /// <param name="diagnostics">The diagnostics.</param>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            // A null result data is replaced with a new ResultData, so the items and times created
            // below have a place to go.
            if (_resultData == null)
                _resultData = new ResultData();
            _csvFileReader.TargetSectionCategory = ResultCategoryNo.PDD;
            _csvFileReader.ReadFile();
            
            // This order is required: FlowUnit(false), which HandleResultDataSet uses for the
            // items' units, depends on the flag and target set by HandleUnitSystem.
            HandleUnitSystem();
            
            HandleResultDataSet();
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
            
            ReadResultData();
        }
        /// <summary>
        /// Finishes this instance.
        /// </summary>
        public void Finish()
        {
            if (_csvFileReader != null)
                if (_csvFileReader.IsOpen())
                {
                    _csvFileReader.CloseFile();
                }
        }
        
        /// <summary>
        /// Occurs when [time step read event].
        /// </summary>
        public event Action<int> TimeStepReadEvent;
        #region Private Methods

        /// <summary>
        /// Handles the unit system.
        /// </summary>
        internal void HandleUnitSystem()
        {
            _unitConvert = false;
            // Conversion is considered only when the result data uses the Default unit system and
            // its connection carries a TargetUnitSystem option. Otherwise _unitConvert stays
            // false, and the converters are not touched.
            if (_resultData.Parameters.UnitSystem == UnitSystem.Default)
            {
                if (_resultData.Connection.Options.ContainsKey("TargetUnitSystem"))
                {
                    this._targetFlowUnitSystem = (int) _resultData.Connection.Options["TargetUnitSystem"];
                    if (this._targetFlowUnitSystem != -1 && this._targetFlowUnitSystem != _csvFileReader.FlowUnit)
                    {
                        _unitConvert = true;
                    }

                    _nodeDemandCnvter = null;
                    _volumnCnvter = null;
                    // FlowUnit(true) gives the file unit and FlowUnit(false) the target unit. For
                    // example, file code 5 with target 8 builds a converter from liters per second
                    // to cubic meters per hour, while equal units leave the converter null.
                    if (FlowUnit(true) != FlowUnit(false))
                        _nodeDemandCnvter = new UnitConverter((int) FlowUnit(true), (int) FlowUnit(false));
                    if (VolumeUnit(true) != VolumeUnit(false))
                        _volumnCnvter = new UnitConverter((int) VolumeUnit(true), (int) VolumeUnit(false));
                }
            }
        }

        /// <summary>
        /// Handles the result data set.
        /// </summary>
        private void HandleResultDataSet()
        {
            // When the first table has no rows, nothing is set up: no start time, no end time and
            // none of the three items.
            var flowTable = _csvFileReader.ResultTables[0];
            if (flowTable.Rows.Count == 0)
                return;
            FlowUnitOption = _csvFileReader.FlowUnit;
            PressureUnitOption = _csvFileReader.PressureUnitOption;
            
            EpanetInpFileReader inpReader = null;
            var inpFile = Path.ChangeExtension(_csvFileReader.FilePath, ".inp");
            if (File.Exists(inpFile))
            {
                inpReader = new EpanetInpFileReader(inpFile);
                inpReader.Read();
            }

            // The first field of the first row and of the last row hold times in seconds. A field
            // that fails to parse counts as 0.
            var sTime = 0;
            int.TryParse(flowTable.Rows[0][0] as string, NumberStyles.Any,
                    CultureInfo.InvariantCulture, out sTime);
            var lTime = 0;
            int.TryParse(flowTable.Rows[(flowTable.Rows.Count - 1)][0] as string, NumberStyles.Any,
                    CultureInfo.InvariantCulture, out lTime);
            // For example, a first row at 3600 and a last row at 90000 give a duration of 86400
            // seconds, so the end time is one day after the start.
            var duration = lTime - sTime;
            _resultData.StartTime = GetStartTime(inpReader, sTime, duration);
            _resultData.EndTime = _resultData.StartTime.AddSeconds(duration);

            // The three items are added in this order, and ReadResultData fetches them by
            // positions 0, 1 and 2, so the order must stay. All three carry the unit from
            // FlowUnit(false), which is the target unit when conversion is active and the file
            // unit otherwise.
            var totalDemandReq = new DataItem(false)
            {
                Quantity = new Quantity("Total Demand Requested", "Total Demand Requested",
                    eumItem.eumIWaterDemand, FlowUnit(false)), ItemTypeGroup = ItemTypeGroup.GlobalItem, NumberWithinGroup = -1
            };
            _resultData.GlobalData.DataItems.Add(totalDemandReq);

            var totalDemandDel = new DataItem(false)
            {
                Quantity = new Quantity("Total Demand Delivered", "Total Demand Delivered", eumItem.eumIWaterDemand,
                    FlowUnit(false)), ItemTypeGroup = ItemTypeGroup.GlobalItem, NumberWithinGroup = -1
            };
            _resultData.GlobalData.DataItems.Add(totalDemandDel);

            var totalDemandPercentage = new DataItem(false)
            {
                Quantity = new Quantity("Total Demand Percentage", "Total Demand Percentage",
                    eumItem.eumIDemandFraction, FlowUnit(false)), ItemTypeGroup = ItemTypeGroup.GlobalItem,
                NumberWithinGroup = -1
            };
            _resultData.GlobalData.DataItems.Add(totalDemandPercentage);
        }
        
        /// <summary>
        /// Reads the result data.
        /// </summary>
        private void ReadResultData()
        {
            var gSection = _csvFileReader.ResultTables[0];
            if (gSection.Rows.Count == 0)
                return;

            // Relies on the three items added by HandleResultDataSet being the first entries of
            // the global data items.
            var totalDemandReq = _resultData.GlobalData.DataItems[0];
            var totalDemandDel = _resultData.GlobalData.DataItems[1];
            var totalDemandPercentage = _resultData.GlobalData.DataItems[2];
            var sTime = 0;
            int.TryParse(gSection.Rows[0][0] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out sTime);
            // The time list is cleared before it is rebuilt from the rows.
            _resultData.TimesList.Clear();
            foreach (DataRow row in gSection.Rows)
            {
                var time = 0;
                int.TryParse(row[0] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out time);
                // Each row's time, taken relative to the first row's time, is an offset in seconds
                // added to the start time. With a start of 06:00 and a first row at 0, a row at
                // 1800 maps to 06:30.
                _resultData.TimesList.Add(_resultData.StartTime.AddSeconds(time - sTime));

                // Requested and delivered demand come from the third and fourth fields. A field
                // that fails to parse yields 0, since TryParse sets its out value to zero on
                // failure.
                float reqDemand;
                float.TryParse(row[2] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out reqDemand);
                float delDemand;
                float.TryParse(row[3] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out delDemand);
                var demandPercentage = float.NaN;
                float.TryParse(row[4] as string, NumberStyles.Any, CultureInfo.InvariantCulture, out demandPercentage);

                totalDemandReq.TimeData.Add(DoUnitConversion(reqDemand, totalDemandReq.Quantity));
                totalDemandDel.TimeData.Add(DoUnitConversion(delDemand, totalDemandDel.Quantity));
                // The percentage item is an eumIDemandFraction quantity, so DoUnitConversion
                // matches neither branch and returns its value unchanged.
                totalDemandPercentage.TimeData.Add(DoUnitConversion(demandPercentage, totalDemandPercentage.Quantity));
            }
        }

        /// <summary>
        /// Does the unit conversion.
        /// </summary>
        /// <param name="f">The f.</param>
        /// <param name="q">The q.</param>
        /// <returns>System.Single.</returns>
        private float DoUnitConversion(float f, IQuantity q)
        {
            if (!_unitConvert)
                return f;

            // The quantity's item chooses the converter: water demand uses the flow converter and
            // volume uses the volume converter. A null converter, or any other item, leaves the
            // value as it is.
            if (q.EumQuantity.Item == eumItem.eumIWaterDemand)
            {
                if (!Equals(this._nodeDemandCnvter, null))
                    return Convert.ToSingle(this._nodeDemandCnvter.Convert(f));
            }
            else if (q.EumQuantity.Item == eumItem.eumIVolume)
            {
                if (!Equals(this._volumnCnvter, null))
                    return Convert.ToSingle(this._volumnCnvter.Convert(f));
            }
            return f;
        }
        #region GetStartTime

        private DateTime GetStartTime(EpanetInpFileReader inpReader, int sTime, int duration)
        {
            var epanetTimeStep = sTime;

            // The first row's time becomes an offset from the start unless it exceeds the
            // duration, in which case the offset is 0. For example, a first time of 3600 with a
            // duration of 86400 gives start plus one hour, while 7200 with a duration of 3600
            // gives the start itself.
            if ((sTime > duration))
                epanetTimeStep = 0;
            if (!Equals(inpReader, null))
                return inpReader.StartDateTime.AddSeconds(epanetTimeStep);
            // Without an .inp file, the start is the connection's starttime option, which must
            // hold a DateTime, or else midnight today.
            var connection = _resultData.Connection;
            var simstart = DateTime.Today;
            if (connection.Options.ContainsKey("starttime"))
                simstart = (DateTime) connection.Options["starttime"];
            return simstart.AddSeconds(epanetTimeStep);
        }
        #endregion

        private eumUnit FlowUnit(bool original = true)
        {
            // Reports the file's unit when original is true or no conversion is active, and the
            // target unit otherwise. A code outside 0 to 9 gives an undefined unit.
            switch (!_unitConvert || original ? _csvFileReader.FlowUnit : _targetFlowUnitSystem)
            {
                case 0:
                    return eumUnit.eumUft3PerSec;
                case 1:
                    return eumUnit.eumUgalPerMin;
                case 2:
                    return eumUnit.eumUMgalPerDay;
                case 3:
                    return eumUnit.eumUMgalUKPerDay;
                case 4:
                    return eumUnit.eumUacftPerDay;
                case 5:
                    return eumUnit.eumUliterPerSec;
                case 6:
                    return eumUnit.eumUliterPerMin;
                case 7:
                    return eumUnit.eumUMlPerDay;
                case 8:
                    return eumUnit.eumUm3PerHour;
                case 9:
                    return eumUnit.eumUm3PerDay;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        /// <summary>
        /// Volumes the unit.
        /// </summary>
        /// <returns>eumUnit.</returns>
        private eumUnit VolumeUnit(bool original = true)
        {
            // The flow units built on feet, gallons and acre-feet (codes 0 to 4) map to cubic
            // feet, and the liter and cubic-meter ones (codes 5 to 9) map to cubic meters.
            var fUnitOption = !_unitConvert || original ? _csvFileReader.FlowUnit : _targetFlowUnitSystem;
            switch (fUnitOption)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    return eumUnit.eumUft3;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return eumUnit.eumUm3;
                default:
                    return eumUnit.eumUUnitUndefined;
            }
        }

        #endregion
    }
}
