/*
 * Wraps an IDfsFile so that dfs1, dfs2 and dfs3 files share one base, and passes nearly every
 * read, write, cursor and flush call straight to the wrapped file. When an existing file is
 * opened, the base keeps its own clone of the spatial axis. It takes the clone from the first
 * dynamic item or, if there is none, from the first static item, and listens to that clone's
 * OnUpdate event. An edit to the clone only sets a flag. Flush or Close then writes the axis into
 * every dynamic item and every static item with the same axis type. Derived classes check the axis
 * dimension after the base constructor returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Base class for the Dfs123*File classes, where * is 1, 2 or 3
    /// </summary>
    [Guid("038A8530-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class Dfs123File : IDfs123File, IDisposable, IDfsFile
    {
        /// <summary>
        /// The wrapped file; all I/O goes through it, and Close closes it.
        /// </summary>
        protected readonly IDfsFile _dfsFile;
        /// <summary>
        /// Axis shared by all items: an owned clone in the opening constructor, and the axis handed
        /// in by the builder in the creating constructor.
        /// </summary>
        protected readonly IDfsSpatialAxis _spatialAxis;
        /// <summary>
        /// Set by SpatialAxisUpdated and cleared once UpdateSpatialAxis has written the axis back
        /// in Flush or Close.
        /// </summary>
        private bool _spatialAxisUpdated = false;
        /// <summary>
        /// Adaptor list built on the first read of ItemInfo and reused after that.
        /// </summary>
        private List<IDfsSimpleDynamicItemInfo> _itemInfo;


        #region Constructor and destructor
        /// <summary>
        /// Internal constructor
        /// </summary>
        internal Dfs123File(IDfsFile dfsFile)
        {
            _dfsFile = dfsFile;

            // if file has no dynamic items
            if (_dfsFile.ItemInfo.Count == 0)
            {
                // With no dynamic items the axis has to come from the first static item; null here
                // means the file holds nothing, and loading fails.
                IDfsStaticItem staticitem = _dfsFile.ReadStaticItemNext();

                if (staticitem == null)
                {
                    throw new DfsException("File has no dynamic or static items. It can not be loaded.");
                }

                _spatialAxis = staticitem.SpatialAxis.Clone();
                // Reading the static item moved the cursor, so Reset puts it back and callers
                // start reading from the first static item.
                _dfsFile.Reset();
            }
            else
            {
                // In both branches the axis is cloned, so edits made through SpatialAxis land on
                // this object's copy and are written to the items only on Flush or Close, via the
                // OnUpdate handler attached next.
                _spatialAxis = _dfsFile.ItemInfo[0].SpatialAxis.Clone();
            }

            ((DfsAbstractSpatialAxis)_spatialAxis).OnUpdate += SpatialAxisUpdated;
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal Dfs123File(IDfsFile dfsFile, IDfsSpatialAxis spatialAxis)
        {
            // Creating path used by the builders: the given axis is stored as is and no OnUpdate
            // handler is attached, so _spatialAxisUpdated changes only if SpatialAxisUpdated is
            // called.
            _dfsFile = dfsFile;
            _spatialAxis = spatialAxis;
        }

        /// <summary>
        /// Runs only when Close was never called, because Close suppresses finalization; it still
        /// writes back a pending axis change before closing the wrapped file.
        /// </summary>
        ~Dfs123File()
        {
            Close(false);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Implementaion of IDisposable interface method - Dispose
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion

        /// <summary>
        /// Compares items 2 to n with _spatialAxis, which the opening constructor took from item 1;
        /// any mismatch throws. Derived constructors call it after their dimension check.
        /// </summary>
        protected void CheckAllDynamicAxisEquals()
        {
            for (int i = 1; i < _dfsFile.ItemInfo.Count; i++)
            {
                IDfsSpatialAxis spatialAxis = _dfsFile.ItemInfo[i].SpatialAxis;

                if (!_spatialAxis.AxisEquals(spatialAxis))
                {
                    throw new DfsException("Items have different spatial axis. File is not a valid");
                }
            }
        }

        #region IDfs123File Members
        public string FileName
        {
            get { return _dfsFile.FileInfo.FileName; }
        }

        /// <summary>
        /// Get the file metadata
        /// </summary>
        public IDfsFileInfo FileInfo
        {
            get { return _dfsFile.FileInfo; }
        }

        /// <summary>
        /// Get the file spatial axis
        /// </summary>
        public IDfsSpatialAxis SpatialAxis
        {
            get { return _spatialAxis; }
        }

        /// <summary>
        /// OnUpdate handler for the cloned axis; it only marks the change, and the write happens
        /// later.
        /// </summary>
        protected void SpatialAxisUpdated(IDfsSpatialAxis spatialAxis)
        {
            _spatialAxisUpdated = true;
        }

        /// <summary>
        /// Fails first if the file is read-only or closed. Otherwise it updates every dynamic
        /// item's axis. It then scans static items from number 1 until ReadStaticItem returns null,
        /// and rewrites each one whose axis type matches with its own data, so the new axis is
        /// stored with it.
        /// </summary>
        private void UpdateSpatialAxis(IDfsSpatialAxis spatialAxis)
        {
            if (!_dfsFile.FileMode.IsEditable())
            {
                if (_dfsFile.FileMode == DfsFileMode.DfsFileReadOnly)
                {
                    throw new DfsException("File is readonly and can not be updated");
                }

                if (_dfsFile.FileMode == DfsFileMode.Closed)
                {
                    throw new DfsException("The underlying dfs file has been closed. Remember to call Close() explicitly on the file when done working with it");
                }
            }

            foreach (IDfsDynamicItemInfo itemInfo in _dfsFile.ItemInfo)
            {
                itemInfo.SpatialAxis.Update(spatialAxis);
            }

            _dfsFile.Reset();
            int staticItemNo = 1;

            IDfsStaticItem staticItem;
            while ((staticItem = _dfsFile.ReadStaticItem(staticItemNo++)) != null)
            {
                if (staticItem.SpatialAxis.AxisType == spatialAxis.AxisType)
                {
                    staticItem.SpatialAxis.Update(spatialAxis);
                    _dfsFile.WriteStaticItemData(staticItem, staticItem.Data);
                }
            }
        }


        public int DfsCurrentVersion()
        {
            return _dfsFile.DfsCurrentVersion();
        }
        #endregion

        #region IDfsFile Members

        /// <summary>
        /// Get a list of item info. The order of the item infos is the same order as the
        /// time steps read/written
        /// </summary>
        IList<IDfsDynamicItemInfo> IDfsFile.ItemInfo
        {
            get { return _dfsFile.ItemInfo; }
        }

        DfsFileMode IDfsFile.FileMode
        {
            get { return _dfsFile.FileMode; }
        }

        /// <summary>
        /// On the first call it wraps each dynamic item info of the file in a
        /// DfsSimpleDynamicItemInfoAdaptor, in the same order, so index i holds item number i+1.
        /// Later calls return that same list.
        /// </summary>
        public IList<IDfsSimpleDynamicItemInfo> ItemInfo
        {
            get
            {
                if (_itemInfo == null)
                {
                    _itemInfo = new List<IDfsSimpleDynamicItemInfo>(_dfsFile.ItemInfo.Count);
                    foreach (IDfsDynamicItemInfo itemInfo in _dfsFile.ItemInfo)
                    {
                        _itemInfo.Add(new DfsSimpleDynamicItemInfoAdaptor(itemInfo));
                    }
                }

                return _itemInfo;
            }
        }

        /// <summary>
        /// Read static data. Remember to call dispoisition on the resulting data
        /// </summary>
        /// <returns>Static data</returns>
        public virtual IDfsStaticItem ReadStaticItemNext()
        {
            return _dfsFile.ReadStaticItemNext();
        }


        public virtual IDfsStaticItem ReadStaticItem(int staticItemNo)
        {
            return _dfsFile.ReadStaticItem(staticItemNo);
        }

        /// <summary>
        /// Write static data
        /// </summary>
        /// <param name="data">One dimensional array with data</param>
        public virtual void WriteStaticItemData(IDfsStaticItem staticItem, Array data)
        {
            _dfsFile.WriteStaticItemData(staticItem, data);
        }

        /// <summary>
        /// Read item data for the next item at the current timestep in the file.
        /// Remember to call dispoisition on the resulting data
        /// </summary>
        IDfsItemData IDfsFileIO.ReadItemTimeStepNext()
        {
            return _dfsFile.ReadItemTimeStepNext();
        }


        IDfsItemData IDfsFileIO.ReadItemTimeStep(int itemNumber, int timestepIndex)
        {
            return ((IDfsFileIO)_dfsFile).ReadItemTimeStep(itemNumber, timestepIndex);
        }


        bool IDfsFileIO.ReadItemTimeStep(IDfsItemData itemData, int timestepIndex)
        {
            return ((IDfsFileIO)_dfsFile).ReadItemTimeStep(itemData, timestepIndex);
        }


        /// <summary>
        /// Write item data
        /// </summary>
        public void WriteItemTimeStepNext(double time, Array data)
        {
            _dfsFile.WriteItemTimeStepNext(time, data);
        }

        /// <summary>
        /// Write item data
        /// </summary>
        public void WriteItemTimeStep(int itemNumber, int timestepIndex, double time, Array data)
        {
            _dfsFile.WriteItemTimeStep(itemNumber, timestepIndex, time, data);
        }

        /// <summary>
        /// Set the cursor to a specific item
        /// </summary>
        /// <param name="itemNumber">Item number</param>
        /// <param name="timestepIndex">Timestep index</param>
        public void FindItem(int itemNumber, int timestepIndex)
        {
            _dfsFile.FindItem(itemNumber, timestepIndex);
        }

        /// <summary>
        /// Set the cursor to a specific timestep index
        /// </summary>
        public void FindTimeStep(int timestepIndex)
        {
            _dfsFile.FindTimeStep(timestepIndex);
        }


        public void Reset()
        {
            _dfsFile.Reset();
        }


        /// <summary>
        /// A pending axis change is written before the wrapped file flushes, and the flag is
        /// cleared so the next Flush does not write it again.
        /// </summary>
        public void Flush()
        {
            if (_spatialAxisUpdated)
            {
                UpdateSpatialAxis(_spatialAxis);
                _spatialAxisUpdated = false;
            }

            _dfsFile.Flush();
        }


        public void FlushTimeStep()
        {
            _dfsFile.FlushTimeStep();
        }


        /// <summary>
        /// Writes back a pending axis change and closes the wrapped file. It then suppresses the
        /// finalizer so the file is not closed a second time.
        /// </summary>
        public void Close()
        {
            Close(true);
            GC.SuppressFinalize(this);
        }

        private void Close(bool disposing)
        {
            if (_spatialAxisUpdated)
            {
                UpdateSpatialAxis(_spatialAxis);
                _spatialAxisUpdated = false;
            }

            _dfsFile.Close();
        }

        #endregion
    }
}
