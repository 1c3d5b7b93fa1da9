/*
 * Keeps one TsCollection per time series file, keyed by the lower-cased full path. It also counts
 * which item indices of each file callers have registered. The RegisterTS overloads find or create
 * a collection, read only its header and record items. LoadAll later reads data for just the
 * registered items, validates it and marks the buffer as DataLoaded. The buffer-wide _tsLoadState
 * decides what later registrations do: after LoadAll, RegisterItem loads a new item's data at
 * once. A file that is missing at registration stays registered with an error, so
 * TryLoadMissingHeaders or LoadAll can pick it up once the file exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    [ComVisible(false)]
    [DataContract (Namespace = "LANNOLOR.Mike1D")]
    public class TsBuffer
    {
        /// <summary>
        /// Returns the stored keys, which are lower-cased full paths rather than the paths as
        /// passed in, as a new list.
        /// </summary>
        public List<string> RegisteredFilePaths()
        { 
            List<string> list = new List<string>();
            foreach (var keyValuePair in _registeredCollections)
            {
                list.Add(keyValuePair.Key);
            }
            return list;
        }

        /// <summary>
        /// Registers the file only, without any item; a missing file is reported without a
        /// location.
        /// </summary>
        public TsCollection RegisterTS(IFilePath filePath, IDiagnostics diagnostics)
        {
            return FindOrCreateTsRegisteredCollection(filePath, null ,diagnostics).Collection;
        }

        /// <summary>
        /// Passes the location into the file-not-found error; no item is registered.
        /// </summary>
        public TsCollection RegisterTS(IFilePath filePath, DiagnosticsValue locationDiagnosticsValue, IDiagnostics diagnostics)
        {
            return FindOrCreateTsRegisteredCollection(filePath, locationDiagnosticsValue, diagnostics).Collection;
        }

        /// <summary>
        /// Records the item only when the header could be read; for a missing file the collection
        /// is returned with no item recorded. The item keeps ConvertToSI true from the
        /// TsItemProperties default.
        /// </summary>
        public TsCollection RegisterTS(IFilePath filePath, int itemIndex, IDiagnostics diagnostics)
        {
            var tsRegisteredCollection = FindOrCreateTsRegisteredCollection(filePath, null, diagnostics);
            if (tsRegisteredCollection.Collection.LoadState != TsLoadState.NotLoaded)
            {
                RegisterItem(tsRegisteredCollection, itemIndex, new TsItemProperties
                {
                    DeleteValue = tsRegisteredCollection.Collection.DeleteValue,
                });
            }
            return tsRegisteredCollection.Collection;
        }

        /// <summary>
        /// Unlike the overload above, this registers the item without checking LoadState, with
        /// ConvertToSI chosen by the caller.
        /// </summary>
        public TsCollection RegisterTS (IFilePath filePath, int itemIndex, bool convertToSI, IDiagnostics diagnostics)
        {
            TsRegisteredCollection tsRegisteredCollection = FindOrCreateTsRegisteredCollection(filePath, null, diagnostics);
            if (tsRegisteredCollection != null)
            {
                TsItemProperties itemProps = new TsItemProperties
                {
                    ConvertToSI = convertToSI,
                    DeleteValue = tsRegisteredCollection.Collection.DeleteValue
                };

                RegisterItem(tsRegisteredCollection, itemIndex, itemProps);
            }

            return tsRegisteredCollection.Collection;
        }

        /// <summary>
        /// Takes n as the zero-based occurrence among items with the given quantity: items with
        /// quantities Q, P, Q and n = 1 select index 2. GetItemIndex throws when there are fewer
        /// matches.
        /// </summary>
        public TsCollection RegisterTS(IFilePath filePath, int n, eumQuantity eumQuantity, IDiagnostics diagnostics)
        {
            TsRegisteredCollection tsRegisteredCollection = FindOrCreateTsRegisteredCollection(filePath, null, diagnostics);
            if (tsRegisteredCollection.Collection.LoadState != TsLoadState.NotLoaded)
            {
                int itemIndex = tsRegisteredCollection.Collection.GetItemIndex(n, eumQuantity);
                RegisterItem(tsRegisteredCollection, itemIndex, new TsItemProperties{ DeleteValue = tsRegisteredCollection.Collection.DeleteValue });
            }
            return tsRegisteredCollection.Collection;
        }

        /// <summary>
        /// Holds the properties from an item's first registration plus a count of how many times
        /// that item has been registered.
        /// </summary>
        class TsItemProps
        {
            public TsItemProperties Properties;
            /// <summary>
            /// Starts at 1 because an instance is only created by the first registration.
            /// </summary>
            public int RegisterCount = 1;

            public TsItemProps(TsItemProperties itemProps)
            {
                Properties = itemProps;
            }
        }
        /// <summary>
        /// Keyed by lower-cased full path, so lookups in FindOrCreateTsRegisteredCollection,
        /// Contains and RegisterItem ignore case.
        /// </summary>
        [DataMember(Name = "RegisteredCollection")]
        readonly Dictionary<string, TsRegisteredCollection> _registeredCollections = new Dictionary<string, TsRegisteredCollection>();
        /// <summary>
        /// Starts as HeaderLoaded and only LoadAll changes it, to DataLoaded; it decides whether
        /// RegisterItem records items and whether it loads their data immediately.
        /// </summary>
        private TsLoadState _tsLoadState = TsLoadState.HeaderLoaded;

        /// <summary>
        /// Pairs one collection with the reference-counted set of item indices registered on it.
        /// </summary>
        class TsRegisteredCollection
        {
            private readonly TsCollection _tsCollection;

            public TsCollection Collection
            {
                get
                {
                    return _tsCollection;
                }
            }

            private readonly Dictionary<int, TsItemProps> _itemRegistererCount = new Dictionary<int, TsItemProps>();

            public TsRegisteredCollection(TsCollection collection)
            {
                _tsCollection = collection;
            }

            /// <summary>
            /// A repeated registration only increments the count; the properties passed with it are
            /// not stored here.
            /// </summary>
            public void RegisterItem(int itemIndex, TsItemProperties itemProps)
            {
                TsItemProps itemProperties;
                if (_itemRegistererCount.TryGetValue(itemIndex, out itemProperties))
                {
                    itemProperties.RegisterCount++;
                    return;
                }
                _itemRegistererCount.Add(itemIndex, new TsItemProps(itemProps));
            }

            /// <summary>
            /// Removes the index when its count would drop to zero, so an index registered twice
            /// needs two calls; an index that was never registered is ignored.
            /// </summary>
            public void UnRegisterItem(int itemIndex)
            {
                TsItemProps itemProperties;
                if (!_itemRegistererCount.TryGetValue(itemIndex, out itemProperties))
                    return;
                if (itemProperties.RegisterCount > 1)
                {
                    itemProperties.RegisterCount--;
                    return;
                }
                _itemRegistererCount.Remove(itemIndex);
            }

            public bool IsRegistered(int itemIndex)
            {
                return _itemRegistererCount.ContainsKey(itemIndex);
            }

            /// <summary>
            /// Throws KeyNotFoundException for an index that is not registered.
            /// </summary>
            public TsItemProperties ItemProperties(int itemIndex)
            {
                return _itemRegistererCount[itemIndex].Properties;
            }

            /// <summary>
            /// Returns the dictionary's live key view, so it reflects later registrations, and
            /// registering while enumerating it would throw.
            /// </summary>
            public ICollection<int> RegisteredItems()
            {
                return _itemRegistererCount.Keys;
            }
        }

        /// <summary>
        /// Looks up by lower-cased path. On a miss it creates the collection, reads only its header
        /// and closes the file. It adds the entry even when the file is missing or has no bridge,
        /// so later calls reuse it.
        /// </summary>
        private TsRegisteredCollection FindOrCreateTsRegisteredCollection(IFilePath filePath,
            DiagnosticsValue locationDiagnosticsValue, IDiagnostics diagnostics)
        {
            TsRegisteredCollection tsRegisteredCollection;
            string fullFilePath = filePath.FullFilePath;
            if (!_registeredCollections.TryGetValue(fullFilePath.ToLower(), out tsRegisteredCollection))
            {
                TsCollection tsCollection = TsCollection.Create(fullFilePath);

                // Create leaves Bridge null for extensions other than .dfs0 and .dfs2, so such
                // files also take the not-found branch.
                if (tsCollection.Bridge != null && tsCollection.Bridge.FileExists)
                {
                    // Load only header
                    tsCollection.Bridge.LoadHeader(diagnostics);
                    tsCollection.Bridge.Dispose();
                }
                else
                {
                    // Without diagnostics, a missing file is registered silently.
                    if (diagnostics != null)
                    {
                        if (locationDiagnosticsValue == null)
                        {
                            diagnostics.Error(new DiagnosticItemID("GE_ERR_TimeSeriesFileNotFound", fullFilePath));
                        }
                        else
                        {
                            diagnostics.Error(new DiagnosticItemID("GE_ERR_TimeSeriesFileNotFoundWithLocation", fullFilePath, locationDiagnosticsValue));
                        }
                    }
                }

                tsRegisteredCollection = new TsRegisteredCollection(tsCollection);
                _registeredCollections.Add(fullFilePath.ToLower(), tsRegisteredCollection);
            }

            return tsRegisteredCollection;
        }

        /// <summary>
        /// Matches by reference. The key is removed after the loop because removing inside the
        /// foreach would invalidate the enumerator; the item counts go with the entry.
        /// </summary>
        public void UnregisterCollection(TsCollection tsCollection)
        {
            string objectToRemove = null;
            foreach (var keyValuePair in _registeredCollections)
            {
                TsRegisteredCollection tsRegisteredCollection = keyValuePair.Value;
                if (tsRegisteredCollection.Collection == tsCollection)
                {
                    objectToRemove = keyValuePair.Key;
                    break;
                }
            }

            if(objectToRemove != null)
                _registeredCollections.Remove(objectToRemove);
        }

        /// <summary>
        /// Throws when the wrapper is not in this buffer. Otherwise it sets the item's Properties,
        /// records the registration and, once LoadAll has run, loads the item's data at once.
        /// </summary>
        private void RegisterItem(TsRegisteredCollection tsRegisteredCollection, int itemIndex, TsItemProperties itemProps)
        {
            if (!_registeredCollections.ContainsValue(tsRegisteredCollection))
            {
                throw new Mike1DException("Registered collection not actually registered in TsBuffer");
            }

            if (_tsLoadState == TsLoadState.NotLoaded)
            {
                return;
            }

            // Assert that the properties are updated
            tsRegisteredCollection.Collection.GetItem(itemIndex).Properties = itemProps;

            // The collection item's Properties were just overwritten by this call, while the
            // counted TsItemProps keep the first call's properties.
            tsRegisteredCollection.RegisterItem(itemIndex, itemProps);

            if (_tsLoadState == TsLoadState.DataLoaded)
            {
                // If the ts buffer is already loaded, load the collection data right away, as a convenience not done for items already added
                TryLoadItemData(tsRegisteredCollection.Collection, itemIndex);
            }
        }

        /// <summary>
        /// Finds the entry through the bridge's file path, so only collections with a bridge whose
        /// path matches a stored key are accepted; any other throws.
        /// </summary>
        public void RegisterItem(TsCollection tsc, int itemIndex, bool convertToSI = true)
        {
            string filepath = tsc.Bridge.FilePath.ToLower();
            TsRegisteredCollection tsRegisteredCollection;

            if (_registeredCollections.TryGetValue(filepath, out tsRegisteredCollection))
            {
                TsItemProperties itemProps = new TsItemProperties
                {
                    ConvertToSI = convertToSI,
                    DeleteValue = tsRegisteredCollection.Collection.DeleteValue
                };

                RegisterItem(tsRegisteredCollection, itemIndex, itemProps);
                return;
            }

            throw new Mike1DException("TsCollection not registered in TsBuffer");
        }

        /// <summary>
        /// Returns without loading when the collection has no header, the index is past the last
        /// item, or the data is already there. Setting DataIsLoaded makes LoadAll skip the item
        /// later.
        /// </summary>
        private static void TryLoadItemData(TsCollection tsc, int itemIndex)
        {
            if (tsc.LoadState == TsLoadState.NotLoaded)
            {
                return;
            }
            if (itemIndex >= tsc.Count){
                return;
            }
            TsItem tsItem = tsc.GetItem(itemIndex);
            if(tsItem.DataIsLoaded){
                return;
            }

            tsc.Bridge.LoadDataForItem(itemIndex);
            tsItem.DataIsLoaded = true;
        }

        /// <summary>
        /// Retries only collections still NotLoaded whose file now exists; each header read is
        /// followed by Dispose to release the file.
        /// </summary>
        public void TryLoadMissingHeaders(IDiagnostics diagnostics)
        {
            foreach (KeyValuePair<string, TsRegisteredCollection> keyValuePair in _registeredCollections)
            {
                TsCollection tsCollection = keyValuePair.Value.Collection;
                if (tsCollection.LoadState != TsLoadState.NotLoaded)
                    continue;

                // try to load header again, in case the file has been created
                if (tsCollection.Bridge == null || tsCollection.Bridge.FileExists == false)
                    continue;
                tsCollection.Bridge.LoadHeader(diagnostics);
                tsCollection.Bridge.Dispose();
            }
        }

        /// <summary>
        /// For each collection not yet DataLoaded, a missing bridge or file is reported as a child
        /// diagnostic. Otherwise the header is read if needed, every registered item is loaded and
        /// validated, the bridge is closed and the collection is marked DataLoaded. The buffer is
        /// marked DataLoaded at the end even if some collections failed.
        /// </summary>
        public void LoadAll(IDiagnostics parentDiagnostics)
        {
            foreach (KeyValuePair<string, TsRegisteredCollection> keyValuePair in _registeredCollections)
            {
                TsCollection tsCollection = keyValuePair.Value.Collection;
                if (tsCollection.LoadState == TsLoadState.DataLoaded)
                {
                    continue;
                }
                if (tsCollection.Bridge == null)
                {
                    Diagnostics collectionBridgeDoesNotExist = new Diagnostics();
                    parentDiagnostics.AddChild(collectionBridgeDoesNotExist);
                    collectionBridgeDoesNotExist.Error(new DiagnosticItemID("TS_ERR_BridgeDoesNotExist"));
                }
                else if (!tsCollection.Bridge.FileExists)
                {
                    Diagnostics collectionFileNotExists = new Diagnostics();
                    parentDiagnostics.AddChild(collectionFileNotExists);
                    collectionFileNotExists.Error(new DiagnosticItemID("TS_ERR_FileDoesNotExist", tsCollection.Bridge.FilePath));
                }
                else
                {
                    foreach (int registeredItem in keyValuePair.Value.RegisteredItems())
                    {
                        // Only warns and does not drop the index. The message is 1-based, so index
                        // 4 in a three-item file prints item 5. The loop below stops at Count, so
                        // such indices are never loaded.
                        if (registeredItem < 0 || registeredItem >= tsCollection.Count)
                        {
                            System.Console.Out.WriteLine("WARNING: Item number {0} is registered for usage, but file only has {1} items ({2})",
                                registeredItem + 1, tsCollection.Count, tsCollection.Bridge.FilePath);
                        }
                    }

                    // NotLoaded here means the file appeared after registration; otherwise the
                    // header is already read and only the diagnostics target is switched.
                    if (tsCollection.LoadState == TsLoadState.NotLoaded)
                    {
                        tsCollection.Bridge.LoadHeader(parentDiagnostics);
                    }
                    else
                    {
                        tsCollection.Bridge.Diagnostics = parentDiagnostics;
                    }
                    for (int i = 0; i < tsCollection.Count; i++)
                    {
                        if (keyValuePair.Value.IsRegistered(i))
                        {
                            TsItem tsItem = tsCollection.GetItem(i);
                            if(tsItem.DataIsLoaded)
                                continue;

                            // A handled Mike1DException is logged under a child diagnostic naming
                            // the file and item index, and validation still runs afterwards. If
                            // HandleMike1DException returns false, the exception is rethrown and
                            // LoadAll stops.
                            try
                            {
                                tsCollection.Bridge.LoadDataForItem(i);
                            }
                            catch (Mike1DException mike1DException) {
                                // TSB Specific handling for logging the source description 
                                Diagnostics sourceDiagnostics = new Diagnostics()
                                {
                                    SourceDescription = new DiagnosticItemID("TS_TXT_TimeSeriesFileName", tsCollection.Bridge.FilePath, i)
                                };
                                parentDiagnostics.AddChild(sourceDiagnostics);
                                if (!Mike1DException.HandleMike1DException(mike1DException, sourceDiagnostics))
                                    throw;
                            }

                            // Validate converted values.
                            ValidateValues(parentDiagnostics, tsItem, tsCollection, i);
                        }
                    }
                    // The bridge is closed only after every registered item is read; DataLoaded
                    // keeps a second LoadAll from touching this collection.
                    tsCollection.Bridge.Dispose();
                    tsCollection.LoadState = TsLoadState.DataLoaded;
                }
            }
            _tsLoadState = TsLoadState.DataLoaded;
        }

        /// <summary>
        /// Scans one value per time step. NaN or infinity give an error; delete values are either
        /// replaced with a warning or reported as an error, depending on AllowDeleteValues.
        /// </summary>
        private static void ValidateValues(IDiagnostics parentDiagnostics, TsItem tsItem, TsCollection tsc, int itemIndex)
        {
            TsItemDataDouble data = tsItem.Data;
            bool foundInvalidValue = false;
            bool foundInfinityValue = false;
            bool foundDeleteValue = false;
            double deleteValue;
            // An item without properties falls back to the collection's delete value and allows
            // delete values.
            if (tsItem.Properties != null)
                deleteValue = tsItem.Properties.DeleteValue;
            else
                deleteValue = tsc.DeleteValue;
            bool allowDeleteValues = tsItem.Properties == null || tsItem.Properties.AllowDeleteValues;
            // Starts at 0, so leading delete values in an accumulated series become 0.
            double previousValue = 0.0;
            for (int i = 0; i < tsc.Time.NumberOfTimes; i++)
            {
                double value = data[i];

                if( double.IsNaN(value) )
                {
                    foundInvalidValue = true;
                }
                else if (double.IsInfinity(value))
                {
                    foundInfinityValue = true;
                } 
                else if( value == deleteValue )
                {
                    foundDeleteValue = true;
                    // Only Accumulated carries the last valid value forward: Accumulated 1, 3,
                    // del, del, 7 becomes 1, 3, 3, 3, 7, while other types give zeros, such as 1,
                    // 0, 4 for 1, del, 4.
                    if( allowDeleteValues )
                    {
                        if (tsItem.ValueType == TsItemValueType.Accumulated)
                            data[i] = previousValue;
                        else
                            data[i] = 0.0;
                    }
                }
                else
                {
                    // Only accepted values update previousValue, so a run of delete values copies
                    // the same last good value.
                    previousValue = value;
                }
            }

            // Reported once per item, not per value, with a 1-based item number.
            if (foundInvalidValue | foundInfinityValue)
            {
                parentDiagnostics.Error("TS_ERR_TsWithInvalidValues", tsc.Bridge.FilePath, tsItem.Name, (itemIndex + 1));
            }

            if (foundDeleteValue)
            {
                if (allowDeleteValues)
                {
                    parentDiagnostics.Warning("TS_WAR_TsDeleteValuesToZero", tsc.Bridge.FilePath, tsItem.Name, (itemIndex + 1));
                }
                else
                {
                    parentDiagnostics.Error("TS_ERR_TsWithDeleteValues", tsc.Bridge.FilePath, tsItem.Name, (itemIndex + 1));
                }
            }
        }

        /// <summary>
        /// Lower-cases the path to match the stored keys.
        /// </summary>
        public bool Contains(IFilePath filePath)
        {
            return _registeredCollections.ContainsKey(filePath.FullFilePath.ToLower());
        }

        public int Count
        {
            get { return _registeredCollections.Count; }
        }

        /// <summary>
        /// Collections without a bridge are skipped.
        /// </summary>
        public void DisposeAllBridges()
        {
            foreach (KeyValuePair<string, TsRegisteredCollection> file in _registeredCollections)
            {
                file.Value.Collection.Bridge?.Dispose();
            }
        }

        /// <summary>
        /// True only after LoadAll has run.
        /// </summary>
        public bool TsBufferDataLoaded
        {
            get { return _tsLoadState == TsLoadState.DataLoaded; }
        }
    }
}
