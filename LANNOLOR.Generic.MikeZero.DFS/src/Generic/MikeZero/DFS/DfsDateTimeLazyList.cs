/*
 * Presents the time steps of a dfs file as a read-only list of DateTime values. A calendar time
 * axis fills the list at once; any other axis fills it one step at a time, on first access. The
 * constructor sizes the backing array and picks the start time and offset. The indexer reads a
 * step's time from the file, converts it and caches it. The nested enumerator goes through that
 * same indexer, so enumerating also triggers reads. Entries equal to DateTime.MinValue mark steps
 * not yet read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Class for memory efficient access to datetime of a dfs-file. 
    /// It enumerates all datetimes from the dfs file and stores them into a list for reuse. 
    /// The normal access to the datetime-timeaxis returns normally the whole timeaxis in an array, 
    /// meaning you have the full timeaxis twice in memory.
    /// Once for the dfs-timeaxis and once for the access array. This class will only hold the access array, while preventing
    /// double accessing the instantiated datetimes.
    /// </summary>
    public class DfsDateTimeLazyList : IReadOnlyList<DateTime>
    {
        private readonly IDfsFile _dfsFile;
        private readonly DateTime[] _list;
        private readonly IDfsItemData _itemData;
        /// <summary>
        /// Seconds added to every time the indexer reads. It stays 0 unless the axis is
        /// non-equidistant and the file is a DfsAbstractFile whose parameters ask for modified
        /// times.
        /// </summary>
        private readonly double _modifiedStartTimeOffset;
        
        /// <summary>
        /// Base that the indexer adds step times to. Setting it affects only entries not yet
        /// cached; times already read keep the start time that was in effect when they were read.
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private DateTime _startTime;

        public DfsDateTimeLazyList(IDfsFile dfsFile)
        {
            _startTime = DateTime.MinValue;

            _dfsFile = dfsFile;
            if (_dfsFile.FileInfo.TimeAxis is IDfsNonEqTimeAxis)
            {
                if ((_dfsFile is DfsAbstractFile abstractFile) && 
                    abstractFile.Parameters.ModifyTimes)
                {
                    _modifiedStartTimeOffset = _dfsFile.FileInfo.TimeAxis.StartTimeOffset;
                }
            }
            // One item-data buffer shared by every indexer read.
            _itemData = _dfsFile.CreateEmptyItemData();
            if (_dfsFile.FileInfo.TimeAxis.IsCalendar())
            {
                _list = _dfsFile.FileInfo.TimeAxis.GetDateTimes();
                _startTime = _dfsFile.FileInfo.TimeAxis.StartTime();
            }
            else
            {
                // Without a calendar axis, every step starts unread. The start time stays
                // DateTime.MinValue unless StartTime is set.
                _list = new DateTime[_dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps];
                for (int i = 0; i < _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps; i++)
                {
                    _list[i] = DateTime.MinValue;
                }
            }
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            return new ListEnumeratorDateTime(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get { return _list.Length; }

        }


        public DateTime this[int index]
        {
            get
            {
                if (0 <= index && index < _list.Length)
                {
                    if (_list[index] != DateTime.MinValue)
                    {
                        return _list[index];
                    }
                    _dfsFile.ReadItemTimeStep(_itemData, index);
                    // For example, a step time of 3600 seconds plus an offset of 1800 gives
                    // StartTime plus 5400 seconds, that is 1.5 hours later. A result that equals
                    // DateTime.MinValue looks the same as the unread marker, so it is read again
                    // on the next access.
                    _list[index] = _startTime.AddSeconds(_itemData.TimeInSeconds(_dfsFile.FileInfo.TimeAxis) + _modifiedStartTimeOffset);
                    return _list[index];
                }

                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        private class ListEnumeratorDateTime : IEnumerator<DateTime>
        {
            readonly DfsDateTimeLazyList _list;
            int _pos = -1;

            public ListEnumeratorDateTime(DfsDateTimeLazyList list)
            {
                _list = list;
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Only advances the position; the time itself is read when Current is fetched.
            /// </summary>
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
                    {
                        // Goes through the outer indexer, so the first Current for each step reads
                        // that step from the file.
                        return _list[_pos];
                    }

                    if (_pos < 0)
                    {
                        throw new InvalidOperationException("Enumeration has not started. Call MoveNext.");
                    }
                    throw new InvalidOperationException("Enumeration already finished.");                    
                }
            }

            object IEnumerator.Current => Current;
        }
    }
}
