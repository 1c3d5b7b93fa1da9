using System;
using System.IO;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using Diagnostics = LANNOLOR.Mike1D.Generic.Diagnostics;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Reads a DFS1 or dynamic profile file as one reach named "dfs1", with one reach data item per
    /// file item; every item covers all grid points of that reach.
    /// </summary>
    public class Dfs1Bridge : IResultRandomReadBridge
    {
        private ResultData _resultData;
        private IDfsFile _dfsFile;
        private IUnitProvider _unitProvider;
        private IConnection _connection;
        private int _numberOfTimeSteps;

        private DataItemInstance[] _dynamicItems;
        // IDfsItemData is not a DFS specific object concerning the physical file, but just a helper object
        // to hold descriptions of item types, etc. used during reading operations.
        // It is created and held by IDfsFile, only to be used with the IDfsFile object.
        private IDfsItemData[] _predefItemData;
        // The following fields are filled/updated during ReadDynamicHeaderData.
        private DataItems _dataItems;
        System.Collections.Generic.List<eumUnit> _userUnit = new System.Collections.Generic.List<eumUnit>();
        /// <summary>
        /// Index of the time step currently held in _predefItemData[0], or -1 after a failed read,
        /// so ReadTimeStep can skip rereading item 1 when ReadTimeForTimeStep has just loaded it.
        /// </summary>
        int _predefItemData0TimestepIndex; // is set/updated by ReadTimeForTimeStep() as well as ReadTimeStep().

        /// <summary>
        /// Constructor.
        /// </summary>
        public Dfs1Bridge(ResultData resultData)
        {
            _resultData = resultData;
            _connection = resultData.Connection;
        }

        public IConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        #region IBridge Members

        public void Finish()
        {
            FinalizeFile();
        }

        /// <summary>
        /// Close the out file.
        /// </summary>
        private void FinalizeFile()
        {
            // Finish and CloseDfsFile both end here, so calling Finish on a closed bridge is an
            // error while CloseDfsFile on a closed one is a no-op.
            if (_dfsFile == null)
                throw new Mike1DException("Dfs file not open.");

            try
            {
                _dfsFile.Close();
            }
            catch (Exception)
            {
                // A close failure is ignored only for a file with zero time steps; any other
                // failure is rethrown and the handle stays set.
                if (_dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps != 0)
                    throw;
            }

            _dfsFile = null;
        }
       
        /// <summary>
        /// Returns the number of time steps in the file
        /// </summary>
        public int NumberOfTimeSteps => _numberOfTimeSteps;
       
        #endregion

        #region IResultReadBridge Members

        public IFilter Filter { get; set; }
        
        /// <summary>
        /// Open the file - read a limited amount of information from 
        /// the file to be able to check it for errors.
        /// </summary>
        /// <param name="diagnostics"></param>
        public void Connect(IDiagnostics diagnostics)
        {
            OpenDfsFile();
        }

        /// <summary>
        /// Open the file, read the file information and the dynamic information. Closes the file afterwords is the file was not already open.
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            // OpenDfsFile returns false when the file was already open, so only a file opened by
            // this call is closed again here.
            bool closeFile = OpenDfsFile();
            ReadHeader(diagnostics);
            ReadData(diagnostics);
            if (closeFile)
                CloseDfsFile();
        }

        /// <summary>
        /// Open the file, read the file information and the dynamic header information. Closes the file afterwords is the file was not already open.
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics, false);
        }

        /// <summary>
        /// Open the file, read the file information and the dynamic header information.
        /// </summary>
        /// <param name="diagnostics"></param>
        /// <param name="keepFileOpen">Flag indicating that the file should not be closed</param>
        public void ReadHeader(IDiagnostics diagnostics, bool keepFileOpen)
        {
            try
            {
                bool closeFile = OpenDfsFile();
                // File info must be read before the dynamic header, since ReadDynamicHeaderData
                // sizes its index list from the reach created here.
                ReadFileInfo(_connection.FilePath.FullFilePath);
                ReadDynamicHeaderData();
                if (!keepFileOpen)
                {
                    if (closeFile) 
                        CloseDfsFile();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to diagnostics rather than thrown, so the caller must check
                // diagnostics; the file may be left open after a failure.
                diagnostics.RuntimeError(new DiagnosticItem($"Error opening file {_connection.FilePath.Path}", ex));
                return;
            }
        }

        /// <summary>
        /// Reads the file header of the DFS file into the result store.
        /// </summary>
        /// <param name="sFileName"></param>
        private void ReadFileInfo(string sFileName)
        {
            try
            {
                if (_dfsFile.FileInfo.FileType != FileType.Dfs1 && _dfsFile.FileInfo.FileType != FileType.DynamicProfile)
                    throw new Exception(LANNOLOR_Mike1D_ResultDataAccess.WrongFileType + LANNOLOR_Mike1D_ResultDataAccess.CannotReadFile);

                _resultData.ProjectionString = _dfsFile.FileInfo.Projection.WKTString;
                _resultData.DeleteValue = _dfsFile.FileInfo.DeleteValueFloat;
                var timeAxis = _dfsFile.FileInfo.TimeAxis;
                _resultData.StartTime = timeAxis.StartDateTime();
                // End time is start plus the whole axis span, e.g. start 00:00 with 10 steps of 60
                // s gives a 540 s span.
                _resultData.EndTime = _resultData.StartTime + timeAxis.TimeSpanAsTimeSpan();
                _numberOfTimeSteps = _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps;

                var reach = new Res1DReach() { Id = "dfs1", Name = "dfs1" };
                CoordinateList digiPoints = CoordinateList.Create(CoordinateType.XYM);
                reach.DigiPoints = digiPoints;
                // The spatial axis of the first item is taken for all items.
                IDfsSpatialAxis axis = _dfsFile.ItemInfo[0].SpatialAxis;
                var axisType = axis.AxisType;
                switch (axisType)
                {
                    case SpaceAxisType.EqD1:
                        {
                            var equidistAxis = (IDfsAxisEqD1)axis;

                            for (int i = 0; i < equidistAxis.XCount; i++)
                            {
                                reach.GridPoints.Add(new Res1DGridPoint() { Chainage = equidistAxis.X0 + equidistAxis.Dx * i });
                            }
                            // Equidistant axes carry no coordinates, so the digipoints lie on the
                            // x axis with M equal to x. With X0 = 100, Dx = 50, XCount = 3 the
                            // grid chainages are 100, 150, 200, yet the first digipoint is at 0.
                            digiPoints.Add(Coordinate.CreateXYM(0, 0, 0));
                            // Chainage of the last grid point, X0 + Dx*(XCount-1).
                            double x = equidistAxis.X0 + equidistAxis.Dx * (equidistAxis.XCount - 1);
                            digiPoints.Add(Coordinate.CreateXYM(x, 0, x));
                        }
                        break;
                    case SpaceAxisType.NeqD1:
                        {
                            var nonEquidisAxis = (IDfsAxisNeqD1)axis;
                            double chainage = 0;
                            // Throws if the axis has no coordinates.
                            Coords lastCoords = nonEquidisAxis.Coordinates[0]; // first point has chainage number zero
                            reach.GridPoints.Add(new Res1DGridPoint() { Chainage = 0, X = lastCoords.X, Y = lastCoords.Y, Z = lastCoords.Z });
                            digiPoints.Add(Coordinate.CreateXYM(lastCoords.X, lastCoords.Y, 0));
                            // start loop from second point
                            for (int i = 1; i < nonEquidisAxis.Coordinates.Length; i++)
                            {
                                Coords coords = nonEquidisAxis.Coordinates[i];
                                double dx = coords.X - lastCoords.X;
                                double dy = coords.Y - lastCoords.Y;
                                // Chainage is the cumulative plan-view length; Z is ignored.
                                // Points (0,0), (3,4), (3,10) give chainages 0, 5, 11.
                                chainage += Math.Sqrt(dx * dx + dy * dy);
                                reach.GridPoints.Add(new Res1DGridPoint() { Chainage = chainage, X = coords.X, Y = coords.Y, Z = coords.Z });
                                digiPoints.Add(Coordinate.CreateXYM(coords.X, coords.Y, chainage));
                                lastCoords = coords;
                            }
                        }
                        break;
                    default:
                        throw new InvalidDataException("Axis is not a 1D axis for file " + Connection.FilePath.Path);
                }
                _resultData.Reaches.Add(reach);
            }
            catch (Exception ex)
            {
                throw new Mike1DException($"ReadFileInfo failed for file {sFileName}", ex);
            }
        }

        /// <summary>
        /// Reads the item information of the DFS file (name and number of items) into the result store.
        /// </summary>
        private void ReadDynamicHeaderData()
        {
            // Calling this again adds a second set of data items to the reach; _userUnit is
            // rebuilt.
            _dataItems = new DataItems();
            _userUnit.Clear();
            int numberOfItems = _dfsFile.ItemInfo.Count;

            // All items share one index array, 0 to gridpoint count minus 1, mapping item values
            // to grid points one to one.
            int[] indexes = new int[_resultData.Reaches[0].GridPoints.Count];
            for (int i = 0; i < indexes.Length; i++)
            {
                indexes[i] = i;
            }
            for (int i = 1; i <= numberOfItems; i++)
            {
                var itemInfo = _dfsFile.ItemInfo[i - 1];
                var dataItemName = itemInfo.Name.Trim();
                var quantity = new Quantity(itemInfo.Quantity, dataItemName);
                var dataItem = new DataItem(true)
                {
                    Quantity = quantity,
                    ItemTypeGroup = ItemTypeGroup.ReachItem,
                    NumberWithinGroup = 0,
                    IndexList = indexes
                };
                // Must run before the data item is stored, since it may replace the unit on the
                // item's quantity.
                var userUnit = SetUserUnitConversion(dataItem, itemInfo);
                _resultData.Reaches[0].DataItems.Add(dataItem);
                _dataItems.Add(dataItem);
                _userUnit.Add(userUnit);
            }

            _resultData.GenerateDerivedProperties();
        }

        /// <summary>
        /// Set user unit on file and dataitem
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="itemInfo"></param>
        /// <returns></returns>
        private eumUnit SetUserUnitConversion(IDataItem dataItem, IDfsItemInfo itemInfo)
        {
            if (_unitProvider != null)
            {
                // Try to convert
                eumUnit userUnit = _unitProvider.GetUserUnit(dataItem.Quantity.Id, dataItem.Quantity.EumQuantity.Item);
                // The conversion is applied only when the user unit is convertible from the file
                // unit; otherwise the item keeps the file unit and Undefined is recorded.
                if (Util.CandoUnitConversion(userUnit, dataItem.Quantity.EumQuantity.Unit))
                {
                    // The chosen unit is remembered in _userUnit so OpenDfsFile can reapply it
                    // each time the file is reopened.
                    itemInfo.SetUnitConversion(UnitConversionType.FreeConversion, userUnit);
                    dataItem.Quantity.EumQuantity.Unit = userUnit;
                    return userUnit;
                }
            }
            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Open the file, read the dynamic data into the result store and close the file afterwords if the file was not already open.
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            bool closeFile = OpenDfsFile();
            var readerRandom = new DataReaderRandom(_resultData, this);
            readerRandom.ReadData(diagnostics);
            if (closeFile) 
                CloseDfsFile();
        }

        public event Action<int> TimeStepReadEvent;

        public DateTime ReadTimeForTimeStep(int timestepIndex)
        {
            // Only item 1 is read to get the time; the buffer is kept for reuse by ReadTimeStep.
            if (_predefItemData[0] == null)
                _predefItemData[0] = _dfsFile.CreateEmptyItemData(1);
            if (!_dfsFile.ReadItemTimeStep(_predefItemData[0], timestepIndex))
            {
                _predefItemData0TimestepIndex = -1;
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
            }
            _predefItemData0TimestepIndex = timestepIndex;
            // Item time is taken as seconds from the file start time.
            return _resultData.StartTime.AddSeconds(_predefItemData[0].TimeInSeconds(_dfsFile.FileInfo.TimeAxis));
        }

        public bool ReadTimeStep(int timestepIndex, int resTimestepIndex)
        {
            int numberOfItems = _dfsFile.ItemInfo.Count;
            DateTime newTime = DateTime.MinValue;
            // Item numbers in the DFS API are 1-based, while the buffers and _dataItems are
            // 0-based.
            for (int i = 1; i <= numberOfItems; i++)
            {
                if (_predefItemData[i - 1] == null)
                {
                    _predefItemData[i - 1] = _dfsFile.CreateEmptyItemData(i);
                }
                IDfsItemData itemData = _predefItemData[i - 1];
                // Item 1 is reread unless ReadTimeForTimeStep already loaded this same step into
                // its buffer.
                if (i != 1 || _predefItemData0TimestepIndex != timestepIndex)
                {
                    // A failed item read ends the step with false; items already stored for this
                    // step stay stored.
                    if (!_dfsFile.ReadItemTimeStep(itemData, timestepIndex))
                        return false;
                    if (itemData.ItemNumber == 1)
                        _predefItemData0TimestepIndex = itemData.TimeStepIndex;
                }
                float[] floats = null;
                // Double data is narrowed to float; other data types leave floats null, which is
                // then stored as is.
                if (_dfsFile.ItemInfo[i - 1].DataType == DfsSimpleType.Double)
                    floats = ((double[])itemData.Data).ToFloatArray();
                else if (_dfsFile.ItemInfo[i - 1].DataType == DfsSimpleType.Float)
                    floats = (float[])itemData.Data;

                double time = itemData.TimeInSeconds(_dfsFile.FileInfo.TimeAxis);
                // The time of the first item read is used for the whole step.
                if (newTime == DateTime.MinValue)
                    newTime = _resultData.StartTime.AddSeconds(time);

                var dataItem = _dataItems[i - 1];
                // resTimestepIndex equal to the count appends, lower overwrites, higher is
                // rejected, so steps must be filled in order with no gaps.
                if (resTimestepIndex == dataItem.TimeData.NumberOfTimeSteps)
                    dataItem.TimeData.Add(floats);
                else if (resTimestepIndex < dataItem.TimeData.NumberOfTimeSteps)
                    dataItem.TimeData.SetValues(resTimestepIndex, floats);
                else
                    throw new ArgumentOutOfRangeException(nameof(timestepIndex));
            }

            // With zero items no time is found and the step counts as not read.
            if (newTime == DateTime.MinValue)
                return false;

            if (resTimestepIndex == _resultData.TimesList.Count)
                _resultData.TimesList.Add(newTime);
            else if (resTimestepIndex < _resultData.TimesList.Count)
                _resultData.TimesList[resTimestepIndex] = newTime;
            else
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));

            return true;
        }

        /// <summary>
        /// Open the file on disk. It must be closed again
        /// with the CloseDfsFile() method.
        /// </summary>
        private bool OpenDfsFile()
        {
            // Reopening is skipped so a caller holding the file open keeps its handle and cached
            // item buffers.
            if (_dfsFile != null) //File is already open
                return false;

            if (!_connection.FilePath.HasPath)
                throw new Exception("FilePath not defined");

            if (!Util.FileExists(_connection.FilePath))
                throw new FileNotFoundException("Res11Bridge could not find file \"" + _connection.FilePath.FullFilePath + "\"", _connection.FilePath.FullFilePath);

            IDfsParameters parameters = DfsFileFactory.CreateDefaultParameters();
            // The unit provider is fetched on every open before the header is read, so
            // SetUserUnitConversion uses this value.
            _unitProvider = _resultData.Parameters.GetUnitProvider(UnitSystem.User);
            _dfsFile = DfsFileFactory.DfsGenericOpen(_connection.FilePath.FullFilePath, parameters);

            // Preallocate for calls to ReadItemTimeStep().
            _predefItemData = new IDfsItemData[_dfsFile.ItemInfo.Count];
            _predefItemData0TimestepIndex = -1;

            // Unit conversions live on the open file handle, so they are applied again to every
            // newly opened handle.
            if (_userUnit != null)
            {
                for (int i = 0; i < _userUnit.Count; i++)
                {
                    if (_userUnit[i] != eumUnit.eumUUnitUndefined)
                    {
                        _dfsFile.ItemInfo[i].SetUnitConversion(UnitConversionType.FreeConversion, _userUnit[i]);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Close the file.
        /// </summary>
        private void CloseDfsFile()
        {
            if (_dfsFile == null)
                return;
            FinalizeFile();
        }

        #endregion

        /// <summary>
        /// Wraps a single element of a data item as a one-value array per time step.
        /// </summary>
        class DataItemInstance
        {
            readonly IDataItem _dataItem;
            readonly int _elementIndex;

            public DataItemInstance(IDataItem dataItem, int elementIndex)
            {
                _dataItem = dataItem;
                _elementIndex = elementIndex;
            }

            public double[] GetData(int timestepIndex)
            {
                return new double[] { _dataItem.GetValue(timestepIndex, _elementIndex) };
            }
        }
    }
}
