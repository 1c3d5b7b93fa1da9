using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// This class represents a data reader that reads the data lazy. That is it only reads the timesteps
    /// implicitly requested. As timesteps get requested the data for the timestep is cached in memory.
    /// 
    /// This approach of reading data is typically used for long timeseries.
    /// </summary>
    public class DataReaderLazy : IResultDataReader
    {
        #region Private fields

        /// <summary>
        /// Bridge that reads header, times and timestep values. It is connected on demand and may
        /// be closed between calls.
        /// </summary>
        private IResultRandomReadBridge _bridge;
        /// <summary>
        /// Tracks whether this reader has connected the bridge, so Connect and Finish are each
        /// called once per open/close cycle.
        /// </summary>
        private bool _bridgeIsConnected;
        private IResultData _resultData;
        /// <summary>
        /// Timestep indices currently held in memory, oldest first. The oldest is evicted when a
        /// new timestep is needed and the queue is full.
        /// </summary>
        private RingQueue<int> _timestepIndicesInMemory;
        /// <summary>
        /// Maps a timestep index to its slot in the per-item Values arrays, or -1 when that
        /// timestep is not in memory. It has one entry per timestep in the file.
        /// </summary>
        private int[] _timestepsLoadedIndex;
        /// <summary>
        /// Read only when ReadData runs. Changing BufferSize afterwards does not resize the queue
        /// or the Values arrays already created.
        /// </summary>
        private int _maxNumberOfTimestepsInMemory = 100;
        private bool _headerKeepFileOpen;

        #endregion

        #region Constructors
        /// <summary>
        /// Initialize a new instance of the DataReaderLazy class.
        /// </summary>
        /// <param name="resultData">Existing resultData that will get the data added.</param>
        /// <param name="bridge">Data bridge for reading header and time info from DFS file.</param>
        public DataReaderLazy(IResultData resultData, IResultRandomReadBridge bridge)
        {
            _resultData = resultData;
            _bridge = bridge;
        }
        #endregion

        /// <summary>
        /// Size of buffer. Typically determines how many timesteps will be stored in memory
        /// at one time.
        /// </summary>
        public int BufferSize
        {
            // A setter is offered, but the value only takes effect on the next ReadData call.
            get { return _maxNumberOfTimestepsInMemory; }
            set { _maxNumberOfTimestepsInMemory = value; }
        }


        /// <summary>
        /// Manually closes the data bridge and file stream to reduce memory footprint.
        /// </summary>
        public void Close()
        {
            if (_bridgeIsConnected) CloseBridge();
        }

        /// <summary>
        /// Returns true only when this call made the connection. Callers use that to close only
        /// what they opened.
        /// </summary>
        private bool OpenBridge(IDiagnostics diagnostics)
        {
            if (!_bridgeIsConnected)
            {
                _bridge.Connect(diagnostics);
                _bridgeIsConnected = true;

                return true;
            }

            return false;
        }

        private void CloseBridge()
        {
            // The flag is cleared before Finish, so a Finish that throws still leaves the reader
            // able to reconnect.
            _bridgeIsConnected = false;
            _bridge.Finish();
        }

        /// <summary>
        /// Read the entire resultData from a data bridge.
        /// </summary>
        /// <param name="diagnostics">Dictionary of diagnostics</param>
        public void Read(IDiagnostics diagnostics)
        {
            // Header must be read before data, because ReadData sizes its tables from the bridge's
            // timestep count.
            OpenBridge(diagnostics);
            ReadHeader(diagnostics);
            ReadData(diagnostics);
        }

        /// <summary>
        /// Read the resultData header from a data bridge.
        /// </summary>
        /// <param name="diagnostics">Dictionary of diagnostics</param>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadHeader(false, diagnostics);
        }

        /// <summary>
        /// Read the resultData header from a data bridge.
        /// </summary>
        /// <param name="keepFileOpen">If true the dfs file will remain open after the header is read - allowing
        /// subsequent for example time dependent values to be read without neeeding to reopen the file
        /// and read the header again.</param>
        /// <param name="diagnostics">Dictionary of diagnostics</param>
        public void ReadHeader(bool keepFileOpen, IDiagnostics diagnostics)
        {
            _headerKeepFileOpen = keepFileOpen;

            // If the bridge was already open, for example from Read, it is left open here. Only a
            // connection made by this call is closed again.
            var bridgeIsOpened = OpenBridge(diagnostics);
            _bridge.ReadHeader(diagnostics);
            // With keepFileOpen true the connection stays open for later timestep reads, so the
            // header is not read again.
            if (bridgeIsOpened && !_headerKeepFileOpen)
            {
                Close();
            }
        }

        /// <summary>
        /// Read data lazy - nothing is read now, but timestep data gets read as and when the timestep values
        /// are requested.
        /// </summary>
        /// <param name="diagnostics">Dictionary of diagnostics</param>
        public void ReadData(IDiagnostics diagnostics)
        {
            // Nothing is loaded here. This sets up the lazy lists and marks every timestep as not
            // loaded (-1).
            OpenBridge(diagnostics);

            // With zero timesteps the tables are empty, and any later timestep request is out of
            // range.
            var maxSteps = _bridge.NumberOfTimeSteps;
            _resultData.TimesList = new DateTimeLazyList(this, maxSteps);
            _timestepIndicesInMemory = new RingQueue<int>(_maxNumberOfTimestepsInMemory);
            _timestepsLoadedIndex = new int[maxSteps];
            for (int i = 0; i < maxSteps; i++)
            {
                _timestepsLoadedIndex[i] = -1;
            }

            foreach (var d in _resultData.DataItems)
            {
                // Vector items get one float[] per memory slot and single items get one float per
                // slot. Both have _maxNumberOfTimestepsInMemory slots.
                if (d.VectorData)
                    d.TimeData = new TimeStepVectorDataLazyList(_resultData, d.NumberOfElements, this,
                        _maxNumberOfTimestepsInMemory);
                else
                    d.TimeData = new TimeStepSingleDataLazyList(_resultData, this, _maxNumberOfTimestepsInMemory);
            }
        }

        /// <summary>
        /// Reads a timestep from the data bridge
        /// </summary>
        /// <param name="index">Index of timestep to read</param>
        public void ReadTimeStep(int index)
        {
            // Picks the memory slot for the timestep. A full queue reuses the slot of the oldest
            // loaded timestep. Otherwise the next unused slot is taken, which is the current count
            // (0, 1, 2, ...).
            int newTimestepIndexInMemory;
            if (_timestepIndicesInMemory.Full)
            {
                // Eviction is first in, first out by load order, not by last access.
                var oldTimestepIndexFirst = _timestepIndicesInMemory.Pop();
                // Example with a buffer of 3 holding timesteps 4, 5, 6 in slots 0, 1, 2: loading 7
                // pops 4, gives 7 slot 0 and marks 4 as -1.
                newTimestepIndexInMemory = _timestepsLoadedIndex[oldTimestepIndexFirst];
                _timestepsLoadedIndex[index] = newTimestepIndexInMemory;
                _timestepsLoadedIndex[oldTimestepIndexFirst] = -1;
            }
            else
            {
                newTimestepIndexInMemory = _timestepIndicesInMemory.Count;
                _timestepsLoadedIndex[index] = newTimestepIndexInMemory;
            }

            // The mapping is set before the bridge reads. Values written for this timestep through
            // SetValue or SetValues look up _timestepsLoadedIndex, so they land in the chosen
            // slot.
            _timestepIndicesInMemory.Add(index);
            _bridge.ReadTimeStep(index, index);
        }
        
        /// <summary>
        /// Returns the memory slot of the timestep, loading it first if needed. Throws
        /// ArgumentOutOfRangeException for an index outside 0 to NumberOfTimeSteps - 1.
        /// </summary>
        private int AssureTimeStepIsLoaded(int timestepIndex)
        {
            var numberOfTimeSteps = _resultData.NumberOfTimeSteps;

            if (timestepIndex < 0 || timestepIndex >= numberOfTimeSteps)
                throw new ArgumentOutOfRangeException(nameof(timestepIndex));

            if (_timestepsLoadedIndex[timestepIndex] < 0)
                ReadTimeStep(timestepIndex);

            // Read-ahead: after the requested step, up to 11 following steps are loaded too. This
            // favours forward sequential access.
            const int bufferSize = 12;
            // Example with 100 timesteps, none loaded: asking for 5 loads 5 to 16. Asking for 95
            // loads 95 to 99 and stops at the end.
            for (var bufferStep = 1; bufferStep < bufferSize && bufferStep < _timestepIndicesInMemory.Size; bufferStep++)
            {
                var timeStepToBuffer = timestepIndex + bufferStep;
                if (timeStepToBuffer >= numberOfTimeSteps) break;
                // Read-ahead stops at the first step already in memory. The steps after it are
                // assumed to be covered by an earlier read-ahead.
                if (_timestepsLoadedIndex[timeStepToBuffer] >= 0) break;
                ReadTimeStep(timeStepToBuffer);
            }

            // Read again after the read-ahead, so the caller gets the slot recorded for the
            // requested step.
            return _timestepsLoadedIndex[timestepIndex];
        }

        /// <summary>
        /// Defines a the DateTime list for the LazyDataReader. 
        /// </summary>
        internal class DateTimeLazyList : IListDateTimes
        {
            private readonly DateTime[] _list;
            private readonly DataReaderLazy _lazyReader;

            /// <summary>
            /// Defines the initializer for a LazyDataReaders DataTimeList.
            /// This constructor takes both the DataReader and an initial size for the list.
            /// The instance is used internally in the DataReaderLazy class to read the times
            /// of individual timesteps lazily.
            /// </summary>
            /// <param name="lazyReader">Instance of DataReaderLazy.</param>
            /// <param name="size">Initial size of the list.</param>
            public DateTimeLazyList(DataReaderLazy lazyReader, int size)
            {
                _lazyReader = lazyReader;
                _list = new DateTime[size];
                // Every entry starts as DateTime.MinValue, which the indexer treats as not yet
                // read.
                for (var i = 0; i < size; i++)
                {
                    _list[i] = DateTime.MinValue;
                }
            }

            /// <summary>
            /// Gets the enumerator that can enumerate values in this datetime array.
            /// </summary>
            /// <returns>Enumerator that will enumerate values of the user defined data type.</returns>
            public IEnumerator<DateTime> GetEnumerator()
            {
                return new ListEnumeratorDateTime(this);
            }

            /// <summary>
            /// Gets the enumerator that can enumerate values in this datetime array.
            /// </summary>
            /// <returns>Enumerator that will enumerate values of the user defined data type.</returns>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Add a datetime value to the list of datetimes
            /// </summary>
            /// <param name="item">Datetime to add to the list.</param>
            public void Add(DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Indexer into the value of a datetime in the list.
            /// </summary>
            /// <param name="index">Index in the list of the datetime that should be read.</param>
            /// <returns>Datetime for the given index.</returns>
            public DateTime this[int index]
            {
                get
                {
                    // A stored time equal to DateTime.MinValue cannot be told apart from an unread
                    // entry, so it is requested again on every access.
                    if (_list[index] != DateTime.MinValue)
                    {
                        return _list[index];
                    }
                    // Reading the timestep goes through the reader's slot handling. It may evict
                    // another timestep from memory.
                    _lazyReader.ReadTimeStep(index);
                    return _list[index];
                }
                set
                {
                    // The setter is how the stored time for a timestep gets filled in.
                    _list[index] = value;
                }
            }

            /// <summary>
            /// Gets the number of elements contained in the datetime array.
            /// </summary>
            public int Count => _list.Length;

            /// <summary>
            /// Gets a value indicating whether the datetime array is read only.
            /// </summary>
            public bool IsReadOnly => false;

            /// <summary>
            /// Get the index of a datetime in the list.
            /// </summary>
            /// <returns>Index of the requested datetime value.</returns>
            public int IndexOf(DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Insert an apllication defined value into the datetime list
            /// </summary>
            /// <param name="index">Index where insertion should tak place.</param>
            /// <param name="item">DateTime to be inserted.</param>
            public void Insert(int index, DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Find a given value in the datetime list
            /// </summary>
            /// <param name="match">Datetime value to find.</param>
            /// <returns>The matching datetime value.</returns>
            public DateTime Find(Predicate<DateTime> match)
            {
                throw new NotSupportedException();
            }
            /// <summary>
            /// Copy the entire datetime list into an array.
            /// </summary>
            /// <param name="array">Array where results should be copied into.</param>
            /// <param name="arrayIndex">Index in list for start of copying.</param>
            public void CopyTo(DateTime[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Remove an application defined item from the datetime list.
            /// </summary>
            /// <param name="item">DateTime to remove.</param>
            /// <returns>True if succesfull remove, false otherwise.</returns>
            public bool Remove(DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Remove a datetime from the given entry in the datetime list.
            /// </summary>
            /// <param name="index">Index to the datetime that should were be removed.</param>
            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Clear out all entries in the datetime list, leaving the list empty.
            /// </summary>
            public void Clear()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Tests whether a datetime value is in the datetime list or not.
            /// </summary>
            /// <param name="item">DateTime value to test for.</param>
            /// <returns>true if datetime found, false otherwise.</returns>
            public bool Contains(DateTime item)
            {
                throw new NotSupportedException();

            }

            /// <summary>
            /// Copies the datetime list to an array.
            /// </summary>
            /// <returns>Array of datetime values.</returns>
            public DateTime[] ToArray()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Enumerates through the list's indexer, so each unread time is fetched as enumeration
            /// reaches it.
            /// </summary>
            private class ListEnumeratorDateTime : IEnumerator<DateTime>
            {
                private readonly DateTimeLazyList _list;
                private int _pos = -1;

                public ListEnumeratorDateTime(DateTimeLazyList list)
                {
                    _list = list;
                }

                public void Dispose()
                {

                }

               
                public bool MoveNext()
                {
                    _pos++;
                    if (_pos >= _list.Count)
                    {
                        return false;
                    }

                    return true;
                }

                public void Reset()
                {
                    _pos = -1;
                }

                public DateTime Current
                {
                    get
                    {
                        // Current is valid only between a successful MoveNext and the end of the
                        // list. Outside that it throws, as IEnumerator requires.
                        if (0 <= _pos && _pos < _list.Count)
                            return _list[_pos];
                        if (_pos < 0)
                            throw new InvalidOperationException("Enumeration has not started. Call MoveNext.");
                        throw new InvalidOperationException("Enumeration already finished.");
                    }
                }

                object System.Collections.IEnumerator.Current => Current;
            }

        }

        /// <summary>
        /// Vector data item: each memory slot holds a float[] of NumberOfElements values for one
        /// timestep.
        /// </summary>
        private class TimeStepVectorDataLazyList : TimeStepDataLazyList<float[]>, ITimeData
        {
            private readonly int _numberOfElements;
            public TimeStepVectorDataLazyList(IResultData resultData, int numberOfElements, DataReaderLazy lazyReader, int bufferSize) : base(resultData, lazyReader, bufferSize)
            {
                _numberOfElements = numberOfElements;
            }

            public override float[] CreateDefault()
            {
                return new float[_numberOfElements];
            }
            public int NumberOfElements => _numberOfElements;

            /// <summary>
            /// Get the data for the given timestep and quantity index.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <param name="elementIndex">Index to a data quantity of interest.</param>
            /// <returns>Data</returns>
            public float GetValue(int timestepIndex, int elementIndex)
            {
                // Only the element index is checked here. The timestep index is checked when the
                // step has to be loaded.
                if (elementIndex < 0 || elementIndex >= _numberOfElements)
                    throw new ArgumentOutOfRangeException(nameof(elementIndex));
                return GetValues(timestepIndex)[elementIndex];
            }


            /// <summary>
            /// Get all data for a given timestep index.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <returns>Floats corresponding to all elements of the data item at the given timestep index.</returns>
            public float[] GetValues(int timestepIndex)
            {
                // Fast path: a timestep already in memory is returned without going through the
                // loader.
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                if (timestepIndexInMemory < 0)
                    timestepIndexInMemory = _lazyReader.AssureTimeStepIsLoaded(timestepIndex);
                // The array is the cached slot itself, not a copy. It is overwritten when the slot
                // is reused for another timestep.
                return Values[timestepIndexInMemory];
            }


            /// <summary>
            /// Sets the data at a given timestep index and element index.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <param name="elementIndex">Index to the element (dimension) of interest.</param>
            /// <param name="value">Value to associate at the given timesetpindex and elementindex</param>
            public void SetValue(int timestepIndex, int elementIndex, float value)
            {
                // Uses the current slot mapping for the timestep, so it writes into the slot
                // assigned by ReadTimeStep.
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                // A slot's array is created on first write and reused after that when the slot
                // holds another timestep.
                if (Values[timestepIndexInMemory] == null)
                    Values[timestepIndexInMemory] = new float[_numberOfElements];
                Values[timestepIndexInMemory][elementIndex] = value;
            }

            /// <summary>
            /// Sets the data at a given timestep index to all values for all element index
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <param name="values">Array of values with length equal to number of elements to associate
            /// at the given timesetp index.</param>
            public void SetValues(int timestepIndex, float[] values)
            {
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                if (Values[timestepIndexInMemory] == null)
                    Values[timestepIndexInMemory] = new float[_numberOfElements];
                // values is copied into the existing slot array, so the caller's array is not
                // kept. It must not be longer than NumberOfElements.
                values.CopyTo(Values[timestepIndexInMemory], 0);
            }

            public override void Clear()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Defines the implicit a data vector item for a queue value.
        /// </summary>
        public class TimeStepSingleDataLazyList : TimeStepDataLazyList<float>, ITimeData, IReadOnlyList<float>, INumericArray, IReadOnlyList<double>
        {
            /// <summary>
            /// Define an instance of a queue item with given listvalue and listvalue index.
            /// </summary>
            /// <param name="resultData">Interface to the resultdata holding the data items that are queque represents.</param>
            /// <param name="lazyReader">Instance of the lazyreader.</param>
            /// <param name="bufferSize">Number of timesteps held in memory.</param>
            public TimeStepSingleDataLazyList(IResultData resultData, DataReaderLazy lazyReader, int bufferSize) : base(resultData, lazyReader, bufferSize)
            {
            }

            /// <summary>
            /// Create an instance of a float's default value.
            /// Intended for internal use in classes derived from TimeStepDataLazyList.
            /// </summary>
            /// <returns></returns>
            public override float CreateDefault()
            {
                return default(float);
            }

            /// <summary>
            /// Get the number of items in the queue, that is 1.
            /// </summary>
            public int NumberOfElements => 1;

            /// <summary>
            /// Get the value for the given timestepindex. 
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <returns>Value</returns>
            public float GetValue(int timestepIndex)
            {
                // Same lookup as the vector list: read the slot map, and load the step only when
                // it reads -1.
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                if (timestepIndexInMemory < 0)
                    timestepIndexInMemory = _lazyReader.AssureTimeStepIsLoaded(timestepIndex);
                return Values[timestepIndexInMemory];
            }

            double INumericArray.GetValue(int timestepIndex)
            {
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                if (timestepIndexInMemory < 0)
                    timestepIndexInMemory = _lazyReader.AssureTimeStepIsLoaded(timestepIndex);
                return Values[timestepIndexInMemory];
            }
            /// <summary>
            /// Get the data for the given timestep and quantity (elementIndex). It is an error to set
            /// elementIndex to something else than 0.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <param name="elementIndex">Index to a data quantity of interest.</param>
            /// <returns>Data</returns>
            public float GetValue(int timestepIndex, int elementIndex)
            {
                // elementIndex is not checked or used. Single items always return the one value of
                // the timestep.
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                if (timestepIndexInMemory < 0)
                    timestepIndexInMemory = _lazyReader.AssureTimeStepIsLoaded(timestepIndex);
                return Values[timestepIndexInMemory];
            }

            /// <summary>
            /// Get all data for a given timestep index.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <returns>Floats corresponding to all elements of the data item at the given timestep index.</returns>
            public float[] GetValues(int timestepIndex)
            {
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                if (timestepIndexInMemory < 0)
                    timestepIndexInMemory = _lazyReader.AssureTimeStepIsLoaded(timestepIndex);
                // Returns a new one-element array each call, so changes to it do not reach the
                // cache.
                return new []{Values[timestepIndexInMemory]};
            }

            public void SetValue(int timestepIndex, double value)
            {
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                Values[timestepIndexInMemory] = (float)value;
            }

            /// <summary>
            /// Sets the value for the given timestepindex. It is an error to set
            /// elementIndex to something else than 0.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <param name="elementIndex">Index to a data quantity of interest.</param>
            /// <param name="value">Value to associate with timestepindex</param>
            public void SetValue(int timestepIndex, int elementIndex, float value)
            {
                int timestepIndexInMemory = _lazyReader._timestepsLoadedIndex[timestepIndex];
                Values[timestepIndexInMemory] = value;
            }

            /// <summary>
            /// Sets the value(s) for the given timestepindex. It is an error to set
            /// elementIndex to something else than 0.
            /// </summary>
            /// <param name="timestepIndex">Index to a timestep of interest.</param>
            /// <param name="values">Values to associate with timestepindex, length of values must be 1.</param>
            public void SetValues(int timestepIndex, float[] values)
            {
                // Only a one-value array is accepted, matching NumberOfElements of 1.
                if (values.Length != 1)
                    throw new InvalidOperationException("Trying to set vector data to a single valued data item");
                SetValue(timestepIndex, 0, values[0]);
            }

            IEnumerator<double> IEnumerable<double>.GetEnumerator()
            {
                // Enumerating over all timesteps loads them in turn. On long series older
                // timesteps are evicted on the way.
                for (int i = 0; i < Count; i++)
                    yield return GetValue(i);
            }
            public IEnumerator<float> GetEnumerator()
            {
                for (int i = 0; i < Count; i++)
                    yield return GetValue(i);
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            /// <summary>
            /// Gets the number of elements contained in the resultdata for the result item.
            /// </summary>
            public int Count
            {
                // Count is the total number of timesteps in the file, not the number held in
                // memory.
                get { return _lazyReader._timestepsLoadedIndex.Length; }
            }

            /// <summary>
            /// Gets the value of the queue given a listindex.
            /// </summary>
            /// <param name="index">Index for which value to obtain.</param>
            /// <returns></returns>
            public float this[int index] => GetValue(index);

            double IReadOnlyList<double>.this[int index] => GetValue(index);
        }

        /// <summary>
        /// Abstract base class for timestep data reading.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public abstract class TimeStepDataLazyList<T>
        {
            /// <summary>
            /// Taken from the result data when the list is built. The list does not change size
            /// after that.
            /// </summary>
            protected int _numberOfTimeSteps;
            /// <summary>
            /// Defines the values cache array.
            /// </summary>
            public readonly T[] Values;
            protected readonly DataReaderLazy _lazyReader;

            /// <summary>
            /// Abstract method. Must be overridden/inherited in derived class for creating
            /// a default value of type T that may be different for different data types.
            /// </summary>
            /// <returns></returns>
            public abstract T CreateDefault();

            /// <summary>
            /// Constructor inialization of the timestep data lazy reader.
            /// </summary>
            /// <param name="resultData">Resultdata headers.</param>
            /// <param name="lazyReader">Instance of the lazyreader.</param>
            /// <param name="bufferSize">Number of timesteps held in memory.</param>
            protected TimeStepDataLazyList(IResultData resultData, DataReaderLazy lazyReader, int bufferSize)
            {
                _lazyReader = lazyReader;
                _numberOfTimeSteps = resultData.NumberOfTimeSteps;
                // Values has one entry per memory slot, not per timestep. Index it through the
                // reader's slot map.
                Values = new T[bufferSize];
            }
            
            /// <summary>
            /// Get the number of timesteps that will be (lazily) read in when the 
            /// resultdata is fully read.
            /// </summary>
            public int NumberOfTimeSteps => _numberOfTimeSteps;

            /// <summary>
            /// Add a default new value at the end of the result data item.
            ///   It is an error to call this method. The result data item
            ///   must know up fron its size - specified in the header. To
            ///   append data, a different instance of a queue must be made.
            /// </summary>
            public void Add()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Add a user defined value at the end of the result data item.
            ///  It is an error to call this method. Use a different queue if
            ///  you want to dynamically append values.
            /// </summary>
            public void Add(float elementValue)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Add a user defined value array at the end of the result data item.
            ///  It is an error to call this method. Use a different queue if
            ///  you want to dynamically append values.
            /// </summary>
            /// <param name="elementValues">Values to add.</param>
            public void Add(float[] elementValues)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Remove the values at the given index.
            /// It is an error to call this method. Use a different queue if
            ///  you want to dynamically append values.
            /// </summary>
            /// <param name="index">Timestepindex to remove.</param>
            public virtual void RemoveAt(int index)
            {
                throw new NotSupportedException();

            }

            /// <summary>
            /// Clear the result data item of resultdata.
            /// It is an error to call this method.
            /// </summary>
            public virtual void Clear()
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Fixed-capacity FIFO used to record load order of timesteps. _count is needed because
        /// head == tail means both empty and full.
        /// </summary>
        internal class RingQueue<T>
        {
            private readonly int _size;
            private int _head;
            private int _tail;
            private int _count;
            private readonly T[] _objects;

            public RingQueue(int size)
            {
                _size = size;
                // One extra array entry is allocated. Wrap-around and the Full test use _size.
                _objects = new T[size + 1];
            }

            /// <summary>
            /// Example with size 3: after adding three items the tail wraps to 0, which equals the
            /// head with count 3, so Full is true.
            /// </summary>
            public bool Empty => _head == _tail && _count == 0;

            public bool Full => _head == _tail && _count > 0;

            public int Count => _count;

            public int Size => _size;

            public void Add(T item)
            {
                // Add never overwrites. A caller must Pop before adding to a full queue, as
                // ReadTimeStep does.
                if (Full)
                    throw new InvalidOperationException("Queue Full!");

                _objects[_tail] = item;
                _count++;
                _tail = (_tail + 1) % _size;
            }
            public T Pop()
            {
                if (Empty)
                    throw new InvalidOperationException("Queue Empty!");

                var obj = _objects[_head];
                _count--;
                _head = (_head + 1) % _size;
                return obj;
            }
        }


        /// <summary>
        /// Defines a DateTime List for Result Data DateTimes that will read the timeinfo only.
        /// </summary>
        internal class DateTimeLazyListReadTimeOnly : IListDateTimes
        {
            private readonly ListDateTimes _list;
            private readonly IResultRandomReadBridge _bridge;

            /// <summary>
            /// Defines the initializer for a LazyDataReaders DataTimeList.
            /// This constructor takes both the DataReader and an initial size for the list.
            /// The instance is used internally in the DataReaderLazy class to read the times
            /// of individual timesteps lazily.
            /// </summary>
            /// <param name="bridge">Instance of ResultRandomReadBridge.</param>
            /// <param name="size">Initial size of the list.</param>
            public DateTimeLazyListReadTimeOnly(IResultRandomReadBridge bridge, int size)
            {
                _bridge = bridge;
                _list = new ListDateTimes(size);
                // Every entry is filled with DateTime.MinValue up front, so Count equals the
                // timestep count before any time is read.
                for (var i = 0; i < size; i++)
                {
                    _list.Add(DateTime.MinValue);
                }
            }

            /// <summary>
            /// Gets the enumerator that can enumerate values in this datetime array.
            /// </summary>
            /// <returns>Enumerator that will enumerate values of the user defined data type.</returns>
            public IEnumerator<DateTime> GetEnumerator()
            {
                return new ListEnumeratorDateTime(this);
            }

            /// <summary>
            /// Gets the enumerator that can enumerate values in this datetime array.
            /// </summary>
            /// <returns>Enumerator that will enumerate values of the user defined data type.</returns>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Add a datetime value to the list of datetimes
            /// </summary>
            /// <param name="item">Datetime to add to the list.</param>
            public void Add(DateTime item)
            {
                _list.Add(item);
            }

            /// <summary>
            /// Indexer into the value of a datetime in the list.
            /// </summary>
            /// <param name="index">Index in the list of the datetime that should be read.</param>
            /// <returns>Datetime for the given index.</returns>
            public DateTime this[int index]
            {
                get
                {
                    // Bounds are checked explicitly, so an invalid index gives
                    // ArgumentOutOfRangeException naming the parameter.
                    if (((index >= 0) && (index < _list.Count())))
                    {
                        if (_list[index] != DateTime.MinValue)
                        {
                            return _list[index];
                        }
                        else
                        {
                            // The time read is stored, so each timestep's time is asked of the
                            // bridge at most once, unless the time read is DateTime.MinValue.
                            _list[index] = _bridge.ReadTimeForTimeStep(index);
                            return _list[index];
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }
                }
                set
                {
                    if (((index >= 0) && (index < _list.Count())))
                    {
                        _list[index] = value;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }
                }
            }

            /// <summary>
            /// Gets the number of elements contained in the datetime array.
            /// </summary>
            public int Count => _list.Count;

            /// <summary>
            /// Gets a value indicating whether the datetime array is read only.
            /// </summary>
            public bool IsReadOnly => false;

            /// <summary>
            /// Get the index of a datetime in the list.
            /// </summary>
            /// <returns>Index of the requested datetime value.</returns>
            public int IndexOf(DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Insert an apllication defined value into the datetime list
            /// </summary>
            /// <param name="index">Index where insertion should tak place.</param>
            /// <param name="item">DateTime to be inserted.</param>
            public void Insert(int index, DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Find a given value in the datetime list
            /// </summary>
            /// <param name="match">Datetime value to find.</param>
            /// <returns>The matching datetime value.</returns>
            public DateTime Find(Predicate<DateTime> match)
            {
                throw new NotSupportedException();
            }
            /// <summary>
            /// Copy the entire datetime list into an array.
            /// </summary>
            /// <param name="array">Array where results should be copied into.</param>
            /// <param name="arrayIndex">Index in list for start of copying.</param>
            public void CopyTo(DateTime[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Remove an application defined item from the datetime list.
            /// </summary>
            /// <param name="item">DateTime to remove.</param>
            /// <returns>True if succesfull remove, false otherwise.</returns>
            public bool Remove(DateTime item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Remove a datetime from the given entry in the datetime list.
            /// </summary>
            /// <param name="index">Index to the datetime that should were be removed.</param>
            public void RemoveAt(int index)
            {
                _list.RemoveAt(index);
            }

            /// <summary>
            /// Clear out all entries in the datetime list, leaving the list empty.
            /// </summary>
            public void Clear()
            {
                _list.Clear();
            }

            /// <summary>
            /// Tests whether a datetime value is in the datetime list or not.
            /// </summary>
            /// <param name="item">DateTime value to test for.</param>
            /// <returns>true if datetime found, false otherwise.</returns>
            public bool Contains(DateTime item)
            {
                throw new NotSupportedException();

            }

            /// <summary>
            /// Copies the datetime list to an array.
            /// </summary>
            /// <returns>Array of datetime values.</returns>
            public DateTime[] ToArray()
            {
                throw new NotSupportedException();
            }

            private class ListEnumeratorDateTime : IEnumerator<DateTime>
            {
                private readonly DateTimeLazyListReadTimeOnly _list;
                private int _pos = -1;

                public ListEnumeratorDateTime(DateTimeLazyListReadTimeOnly list)
                {
                    _list = list;
                }

                public void Dispose()
                {
                }

                public bool MoveNext()
                {
                    _pos++;
                    if (_pos >= _list.Count)
                    {
                        return false;
                    }
                    return true;
                }

                public void Reset()
                {
                    _pos = -1;
                }

                public DateTime Current
                {
                    get
                    {
                        if (0 <= _pos && _pos < _list.Count)
                            return _list[_pos];
                        if (_pos < 0)
                            throw new InvalidOperationException("Enumeration has not started. Call MoveNext.");
                        throw new InvalidOperationException("Enumeration already finished.");
                    }
                }

                object System.Collections.IEnumerator.Current => Current;
            }
        }
    }
}
