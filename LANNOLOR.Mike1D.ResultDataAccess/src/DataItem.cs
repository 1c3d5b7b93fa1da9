/*
 * Holds the time series of one result quantity for one entry of an element group, such as a
 * catchment or a reach. An item is identified by its quantity, item type group, item id and index
 * within the group, and its values live in an ITimeData created on first access, either one value
 * or one vector per time step. DataItemComparer treats items with the same quantity, description
 * and item id as equal, for lists that must not repeat a quantity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [Serializable]
    [ComVisible(true), Guid("64AB126C-5B32-454c-93E7-DD66A52118CF"), ClassInterface(ClassInterfaceType.None)]
    public class DataItem : IDataItem
    {
        /// <summary>
        /// Comparer (not really a singleton; can be constructed but not recommnded)
        /// </summary>
        public static IEqualityComparer<IDataItem> InstanceComparer = new DataItemComparer();


        #region DataMember fields

        /// <summary>
        /// Set by the constructor; decides which kind of time data is created lazily.
        /// </summary>
        protected bool _vectorData;
        protected IQuantity _quantity;
        protected ItemTypeGroup _itemTypeGroup;
        protected string _itemId;
        protected int _numberWithinGroup;
        protected ITimeData _timeData;
        protected int[] _indexList;

        #endregion

        /// <summary>
        /// Constructor (Results Manager edition)
        /// </summary>
        public DataItem(bool vectorItem)
        {
            _vectorData = vectorItem;
        }

        #region IDataItem Members

        public virtual void Update(DateTime time)
        {
        }

        public virtual void Update(DateTime time, int timestepIndex)
        {
        }

        public bool VectorData { get { return _vectorData; } }

        public IQuantity Quantity
        {
            get
            {
                // Never returns null: a default Quantity is created on first read if none was set.
                if (_quantity == null)
                    _quantity = new Quantity();
                return _quantity;
            }
            set { _quantity = value; }
        }

        public int NumberOfElements
        {
            get
            {
                // Without an index list the item is one element; otherwise it has one element per
                // listed index.
                if (IndexList == null)
                    return 1;
                return IndexList.Length;
            }
        }

        public int NumberOfTimeSteps
        {
            get
            {
                // Goes through the TimeData property, so asking for the step count creates empty
                // time data if none exists.
                if (TimeData == null)
                    return 0;
                return TimeData.NumberOfTimeSteps;
            }
        }

        /// <summary>
        /// Type of element the item refers to, e.g. reach index, parameter id
        /// </summary>
        [DataMember(Name = "ItemTypeGroup")]
        public ItemTypeGroup ItemTypeGroup
        {
            get { return _itemTypeGroup; }
            set { _itemTypeGroup = value; }
        }

        /// <summary>
        /// Used to identify type of item when only one number is not sufficient.
        /// E.g. RR quantity
        /// </summary>
        [DataMember(Name = "ItemId")]
        public string ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        /// <summary>
        /// Element number or reach index within its ElementType
        /// </summary>
        [DataMember(Name = "NumberWithinGroup")]
        public int NumberWithinGroup
        {
            get { return _numberWithinGroup; }
            set { _numberWithinGroup = value; }
        }

        /// <summary>
        /// Timedata for item
        /// </summary>
        public ITimeData TimeData
        {
            get
            {
                if (_timeData == null)
                {
                    // The vector store is sized from NumberOfElements when created, so IndexList
                    // should be set before TimeData is first read.
                    if (VectorData)
                        _timeData = new TimeDataVector(NumberOfElements);
                    else
                        _timeData = new TimeDataValue();
                }
                
                return _timeData;
            }
            set
            {
                _timeData = value;
            }
        }
        
        public void Clear()
        {
            if (_timeData != null)
                _timeData.Clear();
        }

        /// <summary>
        /// If the dataitem should only contain a subset of the possible indices 
        /// this member should be set
        /// </summary>
        public int[] IndexList
        {
            get { return _indexList; }
            set { _indexList = value; }
        }
                

        /// <summary>
        /// Reads the field directly rather than the property, so TimeData must have been set or
        /// read beforehand.
        /// </summary>
        public float GetValue(int timestepIndex, int elementIndex)
        {
            return _timeData.GetValue(timestepIndex, elementIndex);
        }

        public float[] CreateTimeSeriesData(int elementIndex)
        {
            // Copies one element's values over all time steps into a new float array.
            var res = new float[_timeData.NumberOfTimeSteps];
            for (int i = 0; i < _timeData.NumberOfTimeSteps; i++)
            {
                res[i] = _timeData.GetValue(i, elementIndex);
            }
            return res;
        }

        public double[,] CreateDataArray()
        {
            int nel = NumberOfElements;
            // Rows are time steps and columns are elements, with values widened to double.
            var res = new double[_timeData.NumberOfTimeSteps,nel];
            for (int t = 0; t < _timeData.NumberOfTimeSteps; t++)
            {
                for (int i = 0; i < nel; i++)
                {
                    res[t,i] = _timeData.GetValue(t, i);
                }
            }
            return res;
        }


        #endregion

        /// <summary>
        /// Helper class for dataitem quantity and description comparison
        /// (to avoid duplicate lists)
        /// </summary>
        public class DataItemComparer : IEqualityComparer<IDataItem>
        {
            public bool Equals(IDataItem x, IDataItem y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;

                // Besides Quantity.Equals, the descriptions and item ids must match exactly, case
                // included.
                return (
                    x.Quantity.Equals(y.Quantity) &&
                    StringComparer.Ordinal.Equals(x.Quantity.Description, y.Quantity.Description) &&
                    StringComparer.Ordinal.Equals(x.ItemId, y.ItemId)
                );
            }

            public int GetHashCode(IDataItem obj)
            {
                int hash1 = obj.ItemId == null ? 0 : obj.ItemId.GetHashCode();
                int hash2 = obj.Quantity.Description.GetHashCode();

                // Equal items give equal hashes as long as the quantity's hash follows its Equals;
                // a null item id contributes 0.
                return obj.Quantity.GetHashCode() + 43*(hash2 + hash1);
            }
        }
    }
}
