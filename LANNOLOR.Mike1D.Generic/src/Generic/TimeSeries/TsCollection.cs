/*
 * Holds the items of one time series file together with its time axis, delete value and load
 * state, and picks the bridge that reads the file from its extension. TsBuffer creates collections
 * through Create and reads items through GetItem, which returns null until a header is loaded.
 * Item data, and the next change in an item's values, are reached through the TsItem objects held
 * here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class TsCollection
    {
        /// <summary>
        /// Null when the file extension has no matching bridge.
        /// </summary>
        [DataMember(Name = "Bridge")]
        private ITsBridge _bridge;

        private TsLoadState _loadState;

        [DataMember(Name = "Items")]
        private readonly List<TsItem> _tsItems = new List<TsItem>();

        private TsTime _time;
        private double _deleteValue;

        public TsCollection()
        {}

		public ITsBridge Bridge
		{
			get { return _bridge; }
			set { _bridge = value; }
		}

        public TsTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

	    public int Count
		{
			get { return _tsItems.Count; }
		}

		public TsLoadState LoadState
		{
			get { return _loadState; }
			set { _loadState = value; }
		}

        public double DeleteValue
        {
            get { return _deleteValue; }
            set { _deleteValue = value; }
        }

		public void Add(TsItem tsItem)
		{
			_tsItems.Add(tsItem);
		}

		public int ItemCount
		{
			get { return _tsItems.Count; }
		}

        /// <summary>
        /// Gets a Time Series Item (TsItem) specified by the item index.
        /// </summary>
        /// <param name="itemIndex">Zero-based item index. The index runs from 0 to tsCollection.Count-1</param>
        /// <returns>Return TsItem or null if collection is not loaded</returns>
        public TsItem GetItem(int itemIndex)
        {
            // Null here means no header; an out-of-range index on a loaded collection throws
            // instead.
            if (_loadState == TsLoadState.NotLoaded)
            {
                return null;
            }
            
            if (itemIndex < 0 || itemIndex >= _tsItems.Count)
            {
                throw new ArgumentOutOfRangeException("itemIndex");
            }

            return _tsItems[itemIndex];
        }
	        
        /// <summary>
        /// Returns the index of the n-th (zero-based) item whose quantity has the same Item; only
        /// that part of the quantity is compared. Throws ArgumentOutOfRangeException when fewer
        /// than n + 1 items match.
        /// </summary>
        public int GetItemIndex(int n, eumQuantity eumQuantity)
        {
            int index = 0;
            int matchIndex = 0;
            foreach (var tsItem in _tsItems)
            {
                if (tsItem.EumQuantity.Item == eumQuantity.Item)
                {
                    if (matchIndex == n)
                    {
                        return index;
                    }
                    matchIndex++;
                }
                index++;
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Uses a single converter that turns float values into double.
        /// </summary>
        public static TsCollection Create(string filePath)
        {
            List<ITsDataConverter> dataConverters = new List<ITsDataConverter>();
            // Root of the issue to avoid numerical issues up stream
            dataConverters.Add(new TsConvertFloatToDouble());
            return Create(filePath, dataConverters);
        }

        /// <summary>
        /// The extension test is case-insensitive. .dfs0 and .dfs2 both get a TSOBridge; any other
        /// extension leaves Bridge null, and TsBuffer then reports the file as not found.
        /// </summary>
        public static TsCollection Create(string fileName, IList<ITsDataConverter> converters)
        {
            TsCollection tsBridgeCollection = new TsCollection();

            FilePath filePath = new FilePath(fileName);
            if (filePath.Extension.Equals(".dfs0", StringComparison.OrdinalIgnoreCase))
            {
                tsBridgeCollection._bridge = TSOBridge.Create(tsBridgeCollection, converters, fileName);
            }
            else if (filePath.Extension.Equals(".dfs2", StringComparison.OrdinalIgnoreCase))
            {
                tsBridgeCollection._bridge = TSOBridge.Create(tsBridgeCollection, converters, fileName);
            }

            return tsBridgeCollection;
        }
       
        public static TsCollection Create()
        {
            return new TsCollection();
        }

        /// <summary>
        /// Indexes the list directly, checking neither LoadState nor the range; the work is done by
        /// the TsExtensions overload that takes a TsTime.
        /// </summary>
        public DateTime GetNextTransitionTime(int itemIndex, DateTime dateTime)
        {
            return _tsItems[itemIndex].GetNextTransitionTime(_time, dateTime);
        }
    }
}
