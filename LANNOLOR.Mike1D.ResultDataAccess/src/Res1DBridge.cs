/*
 * Reads result time steps from a DFS file by random access. It fills the result data's time list,
 * and either fills the dynamic items directly or fills a time data buffer that is transferred when
 * full. Prepare resets the cached step index, creates the result directory, runs the base
 * preparation and then applies an optional RewindTime option. ReadData opens the file if needed,
 * lets a DataReaderRandom drive reading through this bridge, and closes the file afterwards
 * depending on the open call's result. The first item buffer, _predefItemData[0], is shared by
 * ReadTimeForTimeStep and ReadTimeStep. _predefItemData0TimestepIndex records which step that
 * buffer holds.
 */
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using System;
using System.Linq;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DBridge : Res1DStreamBridge, IResultRandomReadBridge
    {
        public bool DoRewindTime
        {
            get => _doRewindTime;
            set => _doRewindTime = value;
        }

        /// <summary>
        /// When true, RewindTime repositions the file at the first stored result time; Prepare can
        /// override this from the connection options.
        /// </summary>
        private bool _doRewindTime = true;
        /// <summary>
        /// Time step index currently held in _predefItemData[0], or -1 when unknown; lets
        /// ReadTimeStep skip rereading item 1 right after ReadTimeForTimeStep read the same step.
        /// </summary>
        protected int _predefItemData0TimestepIndex = -1;

        /// <summary>
        /// Keeps the result data's connection, whose FilePath and Options are used by Prepare.
        /// </summary>
        public Res1DBridge(ResultData resultData) : base(resultData)
        {
            _connection = resultData.Connection;
        }

        public override void Prepare(IDiagnostics diagnostics)
        {
            // Invalidates the cached step so the first item buffer is read again after
            // preparation.
            _predefItemData0TimestepIndex = -1;

            // if directory not exist create
            CreateResultDirectory(diagnostics, _connection.FilePath);

            base.Prepare(diagnostics);
            // The option replaces the default only when the key is present; a null connection or
            // null options leave the current value.
            if (_connection?.Options?.ContainsKey("RewindTime") ?? false)
            {
                _doRewindTime = _connection.Options.TryGetValue("RewindTime", true);
            }
        }

        #region Reading

        public override void ReadData(IDiagnostics diagnostics)
        {
            // The returned flag decides whether the file is closed again once reading is done.
            var closeFile = OpenDfsFile();
            var reader = new DataReaderRandom(_resultData, this);
            reader.ReadData(diagnostics);
            if (closeFile)
            {
                CloseDfsFile();
            }
        }

        /// <summary>
        /// Reads only the first item at the given step to get its time, given in seconds from
        /// StartTime; e.g. Time 3600 with StartTime 00:00 gives 01:00. A failed read resets the
        /// cached index to -1 and throws ArgumentOutOfRangeException.
        /// </summary>
        public DateTime ReadTimeForTimeStep(int timestepIndex)
        {
            if (_predefItemData == null)
            {
                // Creates a one-slot array when none is set up yet; the item buffer is created for
                // item number 1.
                _predefItemData = new IDfsItemData<float>[1];
            }
            if (_predefItemData[0] == null)
            {
                _predefItemData[0] = (IDfsItemData<float>)_dfsFile.CreateEmptyItemData(1);
            }

            var pid = _predefItemData[0];
            if (!_dfsFile.ReadItemTimeStep(pid, timestepIndex))
            {
                _predefItemData0TimestepIndex = -1;
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));
            }

            _predefItemData0TimestepIndex = timestepIndex;
            return _resultData.StartTime.AddSeconds(pid.Time);

        }

        /// <summary>
        /// Reads one DFS time step into result step resultTimestepIndex. Item 0 is always handled,
        /// even when not contained, because its time gives the step's DateTime. The time list is
        /// appended when resultTimestepIndex equals its count, overwritten when lower, and a higher
        /// index throws.
        /// </summary>
        public bool ReadTimeStep(int timestepIndex, int resultTimestepIndex)
        {
            var numberOfItems = _dfsFile.ItemInfo.Count;
            // Set from item 0's time inside the loop.
            var dfsTime = double.MinValue;

            if (_useBuffer)
            {
                _timeDataBuffer.PrepareTimeStep(resultTimestepIndex);
            }

            for (var i = 0; i < numberOfItems; i++)
            {
                // DFS item numbers start at 1 while the loop index starts at 0.
                var dataid = i + 1;
                var contained = _contained[i];
                if (contained || i == 0)
                {
                    if (_predefItemData[i] == null)
                    {
                        _predefItemData[i] = (IDfsItemData<float>)_dfsFile.CreateEmptyItemData(dataid);
                    }

                    var pid = _predefItemData[i];

                    // Item 0 is reread only when the cached step differs; every other item is read
                    // on each call.
                    if ((i != 0) || (_predefItemData0TimestepIndex != timestepIndex))
                    {
                        // read only when not
                        if (!_dfsFile.ReadItemTimeStep(pid, timestepIndex))
                        {
                            pid = null;
                        }
                            
                        if (pid == null)
                        {
                            // A failed read stops reading the remaining items of this step.
                            break;
                        }
                        // Records the step now held in the first item buffer so a later call for
                        // the same step can skip rereading it.
                        if (pid.ItemNumber == 1)
                        { 
                            _predefItemData0TimestepIndex = pid.TimeStepIndex;
                        }
                    }

                    if (i == 0)
                    {
                        dfsTime = pid.Time;
                    }

                    if (contained)
                    {
                        var data = pid.Data;

                        // Without buffering each item's data is stored per result step; with
                        // buffering the data of all items is laid out one after another in the
                        // buffer's current column.
                        if (!_useBuffer)
                        {
                            _dynamicItems[i].AddData(resultTimestepIndex, data);
                        }
                        else
                        {
                            _timeDataBuffer.AddData(data);
                        }
                    }
                }
            }

            // convert time
            var dateTime = _resultData.StartTime.AddSeconds(dfsTime);

            // add time
            if (resultTimestepIndex == _resultData.TimesList.Count)
            {
                _resultData.TimesList.Add(dateTime);
            }
            else if (resultTimestepIndex < _resultData.TimesList.Count)
            {
                _resultData.TimesList[resultTimestepIndex] = dateTime;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(resultTimestepIndex));
            }


            if (!_useBuffer)
            {
                TriggerTimeStepReadEvent(timestepIndex, resultTimestepIndex);
            }
            else
            {
                // A buffered step counts only after FinishTimeStep. Once BufferSize steps are
                // collected, the block is transferred and the event and progress are raised for
                // the block's last step. Progress is the fraction done, e.g. result index 9 of 20
                // steps gives 0.5.
                _timeDataBuffer.FinishTimeStep();
                if (_timeDataBuffer.IsFull)
                {
                    TransferBuffer();
                    TriggerTimeStepReadEvent(timestepIndex, resultTimestepIndex);
                    _resultData.TriggerProgressEvent(ResultProgressType.Data, (resultTimestepIndex + 1d) / NumberOfTimeSteps);
                }
            }

            return true;
        }

        /// <summary>
        /// Positions the file at the first stored result time before data is read again. If the
        /// last time read lies before that first time, only the last stored time is recorded.
        /// Otherwise the DFS times are read lazily through this bridge and binary searched.
        /// </summary>
        protected override void RewindTime()
        {
            if (!_doRewindTime || _resultData.TimesList.Count <= 0)
            {
                return;
            }

            var resFirstTime = _resultData.TimesList.First();

            if (_lastTime < resFirstTime)
            {
                _lastTime = _resultData.TimesList.Last();
                return;
            }

            _lastTime = resFirstTime;

            var dt = new DataReaderLazy.DateTimeLazyListReadTimeOnly(this, _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps);
            var resTimeIndex = dt.BinarySearch(resFirstTime);

            // A miss returns the complement of the insertion point, so e.g. -3 becomes 2, the
            // first step after the wanted time.
            resTimeIndex = resTimeIndex < 0 ? ~resTimeIndex : resTimeIndex;
            _dfsFile.FindTimeStep(resTimeIndex);
        }

        #endregion
    }
}
