using System;
using System.Collections.Generic;
using System.IO;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public class DfsFile : DfsAbstractFile, IDfsFile
    {
        private enum FilePointerState{StaticItem, DynamicItem, CreatingItems}

        private FilePointerState _fpState;
        /// <summary>
        /// Item number of the next read or write.
        /// </summary>
        private int              _fpItemNumber;      // 1-based
        /// <summary>
        /// Time step index of the next read or write. It is -1 while in static items or while
        /// creating.
        /// </summary>
        private int              _fpTimeStepIndex;   // 0-based

        private IStreamBuffer    _streamBuffer;
        
        private List<IDfsDynamicItemInfo> _itemInfo;
        
        // private constructor for opening of files
        private DfsFile(IntPtr headerPointer, IntPtr filePointer, DfsFileMode mode, IDfsParameters parameters) :
            base(headerPointer, filePointer, mode, parameters)
        {
            
        }

        // private constructor for opening of files
        private DfsFile(IStreamBuffer streamBuffer, IntPtr headerPointer, IntPtr filePointer, DfsFileMode mode, IDfsParameters parameters) :
            base(headerPointer, filePointer, mode, parameters)
        {
            _streamBuffer = streamBuffer;
        }
        
        ~DfsFile()
        {
            // The finalizer also closes the native file, so a file that is never disposed is still
            // released.
            Close(disposing: false);
        }

        public void Dispose()
        {
            Close(disposing: true);
        }

        public IDfsFileInfo FileInfo
        {
            get { return _fileInfo;}
        }

        /// <summary>
        /// List of dynamic item infos, should be acquired through FileInfo.FileHeader
        /// </summary>
        public IList<IDfsDynamicItemInfo> ItemInfo
        {
            // A read-only view of the cached list, so callers cannot add or remove items.
            get { return ItemInfoList.AsReadOnly(); }
        }

        internal List<IDfsDynamicItemInfo> ItemInfoList
        {
            get
            {
                // Item infos are read from the header once, on first use, and cached for the life
                // of the object. A header change after this is not reflected.
                if (_itemInfo == null)
                {
                    int count = DfsDLLWrapper.dfsGetNoOfItems(HeaderPointer);
                    _itemInfo = new List<IDfsDynamicItemInfo>(count);

                    // dfsGetItemInfo indices are 1-based.
                    for (int itemNumber = 1; itemNumber <= count; itemNumber++)
                    {
                        _itemInfo.Add(DfsDynamicItemInfoWrapper.ReadAndCreate(this, itemNumber, _parameters.UbgConversion));
                    }
                }
                return _itemInfo;
            }
        }

        #region Item access functions

        /// <summary>
        /// Get the ItemNumber that will be read or written next.
        /// </summary>
        /// <returns></returns>
        public int GetNextItemNumber()
        {
            return _fpItemNumber;
        }

        
        /// <summary>
        /// Get the TimeStepIndex that will be read or written next.
        /// </summary>
        /// <returns></returns>
        public int GetNextTimeStepIndex()
        {
            return _fpTimeStepIndex;
        }

        #endregion Item access functions

        #region DfsStaticItemVector static item access functions

        /// <summary>
        /// Read the next static item in the DFS file.
        /// </summary>
        /// <returns>A DfsStaticItem, or null if the static items have been exhausted</returns>
        public IDfsStaticItem ReadStaticItemNext()
        {
            CheckIfOpen();
            
            if (_fpState == FilePointerState.CreatingItems)
            {
                throw new InvalidOperationException("Can not read static items when file is being created.");
            }
            
            // Leaving the dynamic block or any other position resets to the first static item. The
            // time step index -1 marks that the pointer is not inside a time step.
            if (_fpState != FilePointerState.StaticItem)
            {
                DfsDLLWrapper.dfsFindBlockStatic(_fileInfo.HeaderPointer, _filePointer);
                _fpState = FilePointerState.StaticItem;
                _fpItemNumber = 1;
                _fpTimeStepIndex = -1;
            }

            DfsStaticItemWrapper staticItem = DfsStaticItemWrapper.ReadAndCreate(this, _filePointer, _fpItemNumber, _parameters.UbgConversion);
            // The item number advances only when an item was read, so repeated calls past the end
            // keep returning null without moving on.
            if (staticItem != null)
            {
                _fpItemNumber++;    
            }
            return staticItem;
        }

        /// <summary>
        /// Read a specific static item in the DFS file.
        /// </summary>
        /// <param name="staticItemNo">The 1-based number of the items to return.</param>
        /// <returns>A DfsStaticItem, null if the requested item number isn't a static item.</returns>
        public IDfsStaticItem ReadStaticItem(int staticItemNo)
        {
            CheckIfOpen();

            if (_fpState == FilePointerState.CreatingItems)
            {
                throw new InvalidOperationException("Can not read static items when file is being created.");
            }
            
            // A seek is skipped only when the pointer already sits on the requested static item.
            // ReadStaticItemNext then reads that item and advances.
            if (_fpState != FilePointerState.StaticItem || _fpItemNumber != staticItemNo)
            {
                DfsDLLWrapper.dfsFindItemStatic(HeaderPointer, _filePointer, staticItemNo);
                _fpState = FilePointerState.StaticItem;
                _fpItemNumber = staticItemNo;
                _fpTimeStepIndex = -1;
            }
            return ReadStaticItemNext();
        }

        /// <summary>
        /// Write Data for the more or less current static item
        /// Data are written at the current file pointer
        /// </summary>
        /// <param name="staticItem">Defines what is written. May be any StaticItem, but ItemNumber of
        /// written items is internally incremented, meaning that in the end items will appear in
        /// ascending order of ItemNumbers (sequentially one item ahead), and items that are created
        /// but not written to will appear to have contents the same as the last distinct item preceeding it.
        /// If the file is being created, the file pointer will automatically move forward, regardless of
        /// the item passed in.</param>
        /// <param name="data">Nummeric array of size StaticItem.ElementCount.</param>
        public void WriteStaticItemData(IDfsStaticItem staticItem, Array data)
        {
            CheckIfOpen();
            
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            DfsStaticItemWrapper dfsStaticItem = staticItem as DfsStaticItemWrapper;
            if (dfsStaticItem == null)
            {
                throw new ArgumentException("Static item is not valid (comes from another file?).", "staticItem");
            }

            if (dfsStaticItem.DfsFile != this)
            {
                throw new ArgumentException("Static item that does not belong to this DfsFile is not valid.", "staticItem");
            }
            
            // In create mode static items are written in sequence and the item's own number is
            // ignored. In other modes the pointer is moved to the item's number first.
            if (_fpState != FilePointerState.CreatingItems)
            {
                if (dfsStaticItem.ItemNumber <= 0)
                {
                    throw new ArgumentOutOfRangeException("staticItem", "ItemNumber for static item is zero or negative.");
                }
                if (_fpState != FilePointerState.StaticItem || _fpItemNumber != dfsStaticItem.ItemNumber)
                {
                    DfsDLLWrapper.dfsFindItemStatic(HeaderPointer, _filePointer, dfsStaticItem.ItemNumber);
                    _fpState = FilePointerState.StaticItem;
                    _fpItemNumber = dfsStaticItem.ItemNumber;
                    _fpTimeStepIndex = -1;
                }
            }

            // A longer array is accepted, and only the element count the item defines is used. A
            // shorter one is rejected.
            if (dfsStaticItem.ElementCount > data.Length)
            {
                throw new ArgumentException("Length of data does not match size of static vector.", "data");
            }
            
            // The exact runtime array type must match the item's DataType. A compatible but
            // different type, such as double[] for a Float item, ends in the exception at the end.
            if (data.GetType() == typeof(float[]) && dfsStaticItem.DataType == DfsSimpleType.Float)
            {
                float[] dfsData = data as float[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            if (data.GetType() == typeof(double[]) && dfsStaticItem.DataType == DfsSimpleType.Double)
            {
                double[] dfsData = data as double[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            if (data.GetType() == typeof(byte[]) && dfsStaticItem.DataType == DfsSimpleType.Byte)
            {
                byte[] dfsData = data as byte[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            if (data.GetType() == typeof(int[]) && dfsStaticItem.DataType == DfsSimpleType.Int)
            {
                int[] dfsData = data as int[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            if (data.GetType() == typeof(uint[]) && dfsStaticItem.DataType == DfsSimpleType.UInt)
            {
                uint[] dfsData = data as uint[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            if (data.GetType() == typeof(short[]) && dfsStaticItem.DataType == DfsSimpleType.Short)
            {
                short[] dfsData = data as short[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            if (data.GetType() == typeof(ushort[]) && dfsStaticItem.DataType == DfsSimpleType.UShort)
            {
                ushort[] dfsData = data as ushort[];
                DfsDLLWrapper.dfsStaticWrite(dfsStaticItem.StaticVectorPointer, _filePointer, dfsData);
                dfsStaticItem.SetData(data);
                _fpItemNumber++;
                return;
            }
            
            throw new ArgumentException("Type of data defined in static item does not match type of data argument.", "data");
        }
        #endregion

        #region Item and timestep access functions

        /*===========================================================
        / Time step and item access functions
        /===========================================================*/


        /// <summary>
        /// Read an ItemTimeStep. This is resource heavy so check the return
        /// values. Allocation of the buffer is performed in the function
        /// using the number of bytes required to store the data block. Hence
        /// the user must not specify the length of the buffer. 
        /// </summary>
        /// <returns>null if the there is no more item-timesteps in the dfs-stream.</returns>
        public IDfsItemData ReadItemTimeStepNext()
        {
            CheckIfOpen();
            if (_fpState == FilePointerState.CreatingItems)
            {
                throw new InvalidOperationException("No dynamic items have been written to the file yet (file is being created).");
            }

            int nItems = ItemInfoList.Count;
            if (nItems == 0)
            {
                throw new DfsException("File has no dynamic items.");
            }

            // On the first dynamic read after static items, the pointer moves to item 1 of time
            // step 0 of the dynamic block.
            if (_fpState != FilePointerState.DynamicItem)
            {
                FpFindBlockDynamic();
            }

            // _fpItemNumber is 1-based and the list is 0-based.
            IDfsDynamicItemInfo item = ItemInfoList[_fpItemNumber - 1];

            return ReadItemTimeStepNextUnchecked(item);
        }

        public IDfsItemData ReadItemTimeStep(int itemNumber, int timestepIndex)
        {
            CheckIfOpen();
            if (_fpState == FilePointerState.CreatingItems)
            {
                throw new InvalidOperationException("No dynamic items have been written to the file yet (file is being created).");
            }

            int nItems = ItemInfoList.Count;

            if (nItems == 0)
            {
                throw new DfsException("File has no dynamic items.");
            }
            if (itemNumber <= 0 || itemNumber > nItems)
            {
                throw new ArgumentOutOfRangeException("itemNumber", "Must be within [1,NumberOfItems].");
            }
            if (timestepIndex < 0 || timestepIndex >= _fileInfo.TimeAxis.NumberOfTimeSteps)
            {
                throw new ArgumentOutOfRangeException("timestepIndex", "Must be within [0," + (_fileInfo.TimeAxis.NumberOfTimeSteps - 1) + "].");
            }

            FpFindItemTimeStep(itemNumber, timestepIndex);

            IDfsDynamicItemInfo item = ItemInfoList[itemNumber - 1];
            
            return ReadItemTimeStepNextUnchecked(item);
        }

        /// <summary>
        /// Read an ItemTimeStep into a prepared structure. This is pretty fast.
        /// Check the return values to see if it has read past the
        /// end of the dfs-stream.
        /// The data.Data pointer must not be null. This can also be used to preallocate storage for
        /// data, and give a corresponding instance of IDfsTypedItemData to this function.
        /// Any prealllocated data storage is reused, if the type is the right one.
        /// (dynamicitem.DataType dictates the type of data.Data)
        /// </summary>
        /// <param name="itemData"></param>
        /// <param name="timestepIndex"></param>
        /// <returns>False if the file has been read past the end of file.</returns>
        public bool ReadItemTimeStep(IDfsItemData itemData, int timestepIndex)
        {

            CheckIfOpen();

            if (_fpState == FilePointerState.CreatingItems)
            {
                throw new InvalidOperationException("No dynamic items have been written to the file yet (file is being created).");
            }

            int nItems = ItemInfoList.Count;
            int itemNumber = itemData.ItemNumber;

            if (nItems == 0)
            {
                throw new DfsException("File has no dynamic items.");
            }
            if (itemNumber <= 0 || itemNumber > nItems)
            {
                throw new ArgumentOutOfRangeException("itemData", "ItemNumber must be within [1,NumberOfItems].");
            }
            if (timestepIndex < 0 || timestepIndex >= _fileInfo.TimeAxis.NumberOfTimeSteps)
            {
                throw new ArgumentOutOfRangeException("timestepIndex", "Must be within [0," + (_fileInfo.TimeAxis.NumberOfTimeSteps - 1) + "].");
            }

            FpFindItemTimeStep(itemNumber, timestepIndex);
            
            IDfsDynamicItemInfo item = ItemInfoList[itemNumber - 1];

            bool readOk;
            switch (item.DataType)
            {
                case DfsSimpleType.Float:
                    // The cast gives null when itemData's element type does not match the item's
                    // DataType.
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<float>);
                    break;
                case DfsSimpleType.Double:
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<double>);
                    break;
                case DfsSimpleType.Byte:
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<byte>);
                    break;
                case DfsSimpleType.Int:
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<int>);
                    break;
                case DfsSimpleType.UInt:
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<uint>);
                    break;
                case DfsSimpleType.Short:
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<short>);
                    break;
                case DfsSimpleType.UShort:
                    readOk = ReadItemTimeStepNextUnchecked(item, itemData as DfsItemData<ushort>);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return readOk;
        }
        #endregion


        #region ReadItemTimeStepNext helpers
        private IDfsItemData ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo dynamicItem)
        {
            double time;
            bool readOk;
            DfsItemData itemData;

            DfsSimpleType dataType = dynamicItem.DataType;
            switch (dataType)
            {
                case DfsSimpleType.Float:
                    DfsItemData<float> floatData = DfsItemData<float>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, floatData.Data);
                    itemData = floatData;
                    break;
                case DfsSimpleType.Double:
                    DfsItemData<double> doubleData = DfsItemData<double>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, doubleData.Data);
                    itemData = doubleData;
                    break;
                case DfsSimpleType.Byte:
                    DfsItemData<byte> byteData = DfsItemData<byte>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, byteData.Data);
                    itemData = byteData;
                    break;
                case DfsSimpleType.Int:
                    DfsItemData<int> intData = DfsItemData<int>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, intData.Data);
                    itemData = intData;
                    break;
                case DfsSimpleType.UInt:
                    DfsItemData<uint> uintData = DfsItemData<uint>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, uintData.Data);
                    itemData = uintData;
                    break;
                case DfsSimpleType.Short:
                    DfsItemData<short> shortData = DfsItemData<short>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, shortData.Data);
                    itemData = shortData;
                    break;
                case DfsSimpleType.UShort:
                    DfsItemData<ushort> ushortData = DfsItemData<ushort>.Create(dynamicItem);
                    readOk = DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, ushortData.Data);
                    itemData = ushortData;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // On a failed read null is returned and the pointer is not advanced, so the position
            // fields keep their state.
            if (!readOk)
            {
                return null;
            }
            
            // On an equidistant axis the time comes from the step index and not from the value
            // read. _fpTimeStepIndex is read here before FpDynamicIncrement moves it on.
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return itemData;
        }

        private double GetTime(double time, int timestepIndex)
        {
            switch (_fileInfo.TimeAxis.TimeAxisType)
            {
                case TimeAxisType.TimeEquidistant:
                    IDfsEqTimeAxis timeAxis = (IDfsEqTimeAxis)_fileInfo.TimeAxis;
                    // Equidistant time is the start offset plus index times step. With offset 0,
                    // step 3600 and index 2 it gives 7200.
                    return timeAxis.StartTimeOffset + timestepIndex * timeAxis.TimeStep;
                case TimeAxisType.TimeNonEquidistant:
                    // Non-equidistant axes store the time of each step, so the value read from the
                    // file is returned as it is.
                    return time;
                case TimeAxisType.CalendarEquidistant:
                    IDfsEqCalendarAxis calendarAxis = (IDfsEqCalendarAxis)_fileInfo.TimeAxis;
                    return calendarAxis.StartTimeOffset + timestepIndex * calendarAxis.TimeStep;
                case TimeAxisType.CalendarNonEquidistant:
                    return time;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<float> itemData)
        {
            float[] data = itemData.Data;
            // The caller's buffer is reused only when it already exists and has exactly
            // ElementCount elements. Otherwise a new array is put into itemData.Data, so earlier
            // references to the old array no longer see the data.
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new float[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return true;
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<double> itemData)
        {
            double[] data = itemData.Data;
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new double[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return true;
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<byte> itemData)
        {
            byte[] data = itemData.Data;
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new byte[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return true;
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<int> itemData)
        {
            int[] data = itemData.Data;
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new int[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return true;
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<uint> itemData)
        {
            uint[] data = itemData.Data;
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new uint[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return true;
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<short> itemData)
        {
            short[] data = itemData.Data;
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new short[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;
            
            FpDynamicIncrement();

            return true;
        }

        /// <summary>
        /// This will reuse an existing instance insted of creating a new one for each timestep.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private bool ReadItemTimeStepNextUnchecked(IDfsDynamicItemInfo item, DfsItemData<ushort> itemData)
        {
            ushort[] data = itemData.Data;
            if (data == null || data.Length != item.ElementCount) 
            {
                data = new ushort[item.ElementCount];
                itemData.Data = data;
            }
            
            double time;
            if (!DfsDLLWrapper.dfsReadItemTimeStep(HeaderPointer, _filePointer, out time, data))
            {
                return false;
            }
            
            itemData.Time = GetTime(time, _fpTimeStepIndex);
            itemData.TimeStepIndex = _fpTimeStepIndex;

            FpDynamicIncrement();

            return true;
        }
        #endregion

        #region Write functions

        /// <summary>
        /// For writing information at a certain position in the file. Generic timestep writing.
        /// </summary>
        /// <param name="itemNumber">The 1-based number of the currently written item.</param>
        /// <param name="timestepIndex">The 0-based index of the timestep for the file pointer to
        /// be positioned at before writing. Note that the user should maintain the order of the timesteps
        /// sorted such that all items in time step 0 are written before any items in the next timestep...
        /// This ensures that that file pointer will be correctly moved before
        /// writing of item data occurs.</param>
        /// <param name="time">Will be interpretted acording to TimeAxisType of the file, as specified
        ///  for the file. Files that are written with a NonEquidistant Timeaxis, will maintain the 
        /// timeinformation written here. Other timeaxis (equidistant) will interpret this parameter as only a
        /// time offset since the start. Note that time offset increments will be differentiated in Equidistant
        /// axis as time per timestep. Valid time is therefore zero or bigger.</param>
        /// <param name="data">Numeric array. The size should be known by the user. An array of too
        /// big a size will fail, but a to small size will throw an exception later in the internal
        /// c-c++ code because of insufficient data when the file is written.</param>
        public void WriteItemTimeStep(int itemNumber, int timestepIndex, double time, Array data)
        {
            CheckIfOpen();
            // While items are being created, only a call that names item 1 or time step 0 gets
            // past this check. The write itself then starts at item 1, step 0, whatever position
            // was asked for.
            if (_fpState == FilePointerState.CreatingItems // Create sequence is the default sequence
                && itemNumber != 1
                && timestepIndex != 0)// Forced creating sequence
            {
                throw new InvalidOperationException("No dynamic items have been written to the file yet (file is being created).");
            }
            int nItems = ItemInfoList.Count;
            if (nItems == 0)
            {
                throw new DfsException("File has no dynamic items.");
            }
            if (itemNumber <= 0 || itemNumber > nItems)
            {
                throw new ArgumentOutOfRangeException("itemNumber", "Must be within [1,NumberOfItems].");
            }
            // Allow exactly one timestep beyond the current end of file
            if (timestepIndex < 0 || timestepIndex > _fileInfo.TimeAxis.NumberOfTimeSteps) 
            {
                throw new ArgumentOutOfRangeException("timestepIndex", "Must be within [0," + (_fileInfo.TimeAxis.NumberOfTimeSteps - 1) + "].");
            }

            // Extra checking for the case where we want to add new timesteps
            if (timestepIndex == _fileInfo.TimeAxis.NumberOfTimeSteps)
            {
                // Appending at index NumberOfTimeSteps must go in order: if the pointer is already
                // in the new step, only the next expected item is accepted; otherwise only item 1
                // may start it. This keeps a partly written step from being skipped or written out
                // of order.
                if ((timestepIndex == _fpTimeStepIndex && itemNumber != _fpItemNumber)
                     || (timestepIndex != _fpTimeStepIndex && itemNumber != 1))
                    throw new ArgumentOutOfRangeException("itemNumber", "Wrong item number while trying to append item data to file. Item data must be appended in order, and for all items in the time step");
            }


            FpFindItemTimeStep(itemNumber, timestepIndex);

            WriteItemTimeStepNext(time, data);
        }

        #endregion Write functions

        /// <summary>
        /// This moves the filepointer to the first item
        /// </summary>
        public void Reset()
        {
            // Reset does not call CheckIfOpen, so on a closed file it calls into the native
            // library with a zero pointer.
            // A file without dynamic items has only static items, so it moves to the first of those.
            if (ItemInfoList.Count == 0)
            {
                DfsDLLWrapper.dfsFindBlockStatic(_fileInfo.HeaderPointer, _filePointer);
                _fpState = FilePointerState.StaticItem;
                _fpItemNumber = 1;
                _fpTimeStepIndex = -1;
                return;
            }
            FpFindItemTimeStep(1, 0);
        }

        /// <summary>
        /// Sets the file pointer to a specified position
        /// </summary>
        /// <param name="itemNumber">The 1-based item number</param>
        /// <param name="timestepIndex">The index of the item. This is base 0, meaning that the first item is numbered 0</param>
        public void FindItem(int itemNumber, int timestepIndex)
        {
            CheckIfOpen();
            FpFindItemTimeStep(itemNumber, timestepIndex);
        }
        
        /// <summary>
        /// Set the file pointer at a specified time step. 
        /// </summary>
        /// <param name="timestepIndex">0-based index. 0 is the first time step.</param>
        public void FindTimeStep(int timestepIndex)
        {
            CheckIfOpen();
            FpFindTimeStep(timestepIndex);
        }

        /// <summary>
        /// Write the (next) specified item in current time step. For generic timestep writing, use
        /// WriteItemTimeStep() instead. May move the file pointer to the next time step or position
        /// the file pointer at the first item in the next time step.
        /// </summary>
        /// <param name="time">Allowed to be in the range [0, NumberOfTimeSteps]. Calling this method for the
        /// time step index of NumberOfTimeSteps indicates that a new time step has to be added. If that is
        /// indeed the case, then the time argument is used as the next time value if the file's Time axis
        /// is an Absolute axis. Also this method will throw if called time step index equals NumberOfTimeSteps
        /// and TimeSteps are only written for some items.
        /// TimeAxisType of the file, as specified
        /// for the file. Files that are written as NonEquidistant (Absolute time), will maintain the 
        /// Time Information written here. Other timeaxis (equidistant) will interpret this parameter as only a
        /// time *offset* since the start. Note that time offset increments will be differentiated in Equidistant
        /// Valid time is therefore zero or bigger.</param>
        /// <param name="data">Numeric array. The size should be known by the user or taken from the
        /// structure of the dfs file.</param>
        public void WriteItemTimeStepNext(double time, Array data)
        {
            CheckIfOpen();
            if (ItemInfoList.Count == 0)
            {
                throw new DfsException("File has no dynamic items.");
            }

            // The first dynamic write after creation begins at item 1 of time step 0 without a
            // native seek, since the writer is placed there after the static items.
            if (_fpState == FilePointerState.CreatingItems)
            {
                _fpState = FilePointerState.DynamicItem;
                _fpItemNumber = 1;
                _fpTimeStepIndex = 0;
            }

            if (_fpState != FilePointerState.DynamicItem)
            {
                FpFindBlockDynamic();
            }

            IDfsDynamicItemInfo item = ItemInfoList[_fpItemNumber - 1];

            // Data are okay if element count is bigger than the item, but data are written in chunks corresponding to the
            // item size, and the user must be able to write the same data buffer beginning at offsets of item size bytes...
            if (item.ElementCount > data.Length)
            {
                throw new ArgumentException(string.Format("Data is of wrong size. Item has {0} elements, data is {1} long.", item.ElementCount, data.Length), "data");
            }

            DfsSimpleType dataType = item.DataType;
            switch(dataType)
            {
                case DfsSimpleType.Float:
                    // The cast gives null both for null data and for the wrong element type, so
                    // both cases raise the same ArgumentException.
                    float[] floats = data as float[];
                    if (floats == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, floats);
                    break;
                case DfsSimpleType.Double:
                    double[] doubles = data as double[];
                    if (doubles == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, doubles);
                    break;
                case DfsSimpleType.Byte:
                    byte[] bytes = data as byte[];
                    if (bytes == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, bytes);
                    break;
                case DfsSimpleType.Int:
                    int[] ints = data as int[];
                    if (ints == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, ints);
                    break;
                case DfsSimpleType.UInt:
                       uint[] uints = data as uint[];
                    if (uints == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, uints);
                    break;
                case DfsSimpleType.Short:
                    short[] shorts = data as short[];
                    if (shorts == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, shorts);
                    break;
                case DfsSimpleType.UShort:
                    ushort[] ushorts = data as ushort[];
                    if (ushorts == null)
                    {
                        throw new ArgumentException("Data is of incorrect type.", "data");
                    }
                    DfsDLLWrapper.dfsWriteItemTimeStep(_fileInfo.HeaderPointer, _filePointer, time, ushorts);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // FpDynamicIncrement returns true only when the pointer wraps to item 1 of the next
            // time step, so the time axis grows once per completed time step, never per item. When
            // writing the last item of a new step N, the index becomes N+1 and exceeds
            // NumberOfTimeSteps N, which registers the step with this call's time. Overwriting the
            // last item of an existing step wraps to an index no greater than the count and adds
            // nothing.
            if (FpDynamicIncrement() && _fpTimeStepIndex > _fileInfo.TimeAxis.NumberOfTimeSteps)
            {
                _fileInfo.TimeAxis.IncrementNumberOfTimeSteps(time);
            }
        }


        #region Close
        public override void Close()
        {
            Close(disposing: true);
        }

        /// <summary>
        /// The mode is set to Closed before the native call, so the object counts as closed even if
        /// closing throws. The finally block clears the pointer in every case, which keeps a later
        /// Close or the finalizer from closing the native file a second time.
        /// </summary>
        private void Close(bool disposing)
        {
            _fileMode = DfsFileMode.Closed;
            try
            {
                if (_filePointer != IntPtr.Zero)
                {
                    DfsDLLWrapper.dfsFileClose(HeaderPointer, ref _filePointer);
                    _filePointer = IntPtr.Zero;
                    // The stream buffer is disposed only after the native file that uses it is
                    // closed.
                    if (_streamBuffer != null)
                    {
                        _streamBuffer.Dispose();
                        _streamBuffer = null;
                    }
                }
            }
            finally
            {
                _filePointer = IntPtr.Zero;
            }
            if (disposing)
            {
                // After an explicit close the finalizer has nothing left to release.
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Flush
        /// <summary>
        /// Flushes the file to disk.
        /// </summary>
        public void Flush()
        {
            CheckIfOpen();
            DfsDLLWrapper.dfsFileFlush(HeaderPointer, _filePointer);
        }
        
        /// <summary>
        /// Flushes the data in the time step buffer to disk.
        /// </summary>
        public void FlushTimeStep()
        {
            CheckIfOpen();
            DfsDLLWrapper.dfsFileFlushTimeStep(HeaderPointer, _filePointer);
        }
        #endregion Flush

        #region DFS file versioning support

        /// <summary>
        /// Returns the currently used version of DFS.
        /// </summary>
        /// <returns></returns>
        public int DfsCurrentVersion()
        {
            return DfsDLLWrapper.dfsGetVersionCurrent();
        }
        #endregion
        
        #region Internal constructors
        internal static DfsFile Create(string filename, IntPtr headerPointer, IntPtr filePointer, DfsFileMode mode, bool created, IDfsParameters parameters)
        {
            DfsFile file = new DfsFile(headerPointer, filePointer, mode, parameters);
            file._fileName = filename;
            return CreateInit(file, mode, created);
        }

        internal static DfsFile Create(IStreamBuffer buffer, IntPtr headerPointer, IntPtr filePointer, DfsFileMode mode, bool created, IDfsParameters parameters)
        {
            DfsFile file = new DfsFile(buffer, headerPointer, filePointer, mode, parameters);
            // Stream-backed files have no file name.
            file._fileName = null;
            return CreateInit(file, mode, created);
        }

        private static DfsFile CreateInit(DfsFile file, DfsFileMode mode, bool created)
        {
            // A newly created file starts in create mode. Reading is refused until the first
            // dynamic write moves the pointer to item 1, step 0.
            if (created)
            {
                file._fpState = FilePointerState.CreatingItems;
                file._fpItemNumber = 1;    
                file._fpTimeStepIndex = -1;    
            }
            else
            {
                switch (mode)
                {
                    case DfsFileMode.Read:
                    case DfsFileMode.ReadWrite:
                        // Opened files start at the first static item.
                        file._fpState = FilePointerState.StaticItem;
                        file._fpItemNumber = 1;    
                        file._fpTimeStepIndex = 0;    
                        break;
                    case DfsFileMode.Append:
                        file._fpState = FilePointerState.DynamicItem;
                        file._fpItemNumber = 1;    
                        // Append mode starts at item 1 of the step just past the last one, so the
                        // next write adds a new time step.
                        file._fpTimeStepIndex = file._fileInfo.TimeAxis.NumberOfTimeSteps;    
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("mode");
                }
            }
            file._fileMode = mode;
            return file;
        }
        #endregion Internal constructors

        internal void CheckIfOpen()
        {
            // A zero file pointer is what marks the file as closed, and Close always sets it.
            if (_filePointer == IntPtr.Zero)
            {
                throw new IOException("File is closed");
            }
        }

        private void FpFindBlockDynamic()
        {
            // Positions at item 1 of time step 0 of the dynamic data block.
            DfsDLLWrapper.dfsFindBlockDynamic(HeaderPointer, _filePointer);
            _fpState = FilePointerState.DynamicItem;
            _fpItemNumber = 1;    
            _fpTimeStepIndex = 0;    
        }
        
        private void FpFindItemTimeStep(int itemNumber, int timestepIndex)
        {
            // For item 1 the time step is located first, which also leaves the pointer at item 1
            // of that step. The check below then sees a matching position and makes no second
            // native seek.
            if (itemNumber == 1)
            {
                FpFindTimeStep(timestepIndex);
            }
            // A native seek is made only when the tracked position differs from the one requested.
            // The pointer fields must therefore always match the native file position, or later
            // reads and writes land on the wrong block.
            if (_fpState != FilePointerState.DynamicItem || _fpItemNumber != itemNumber || _fpTimeStepIndex != timestepIndex)
            {
                DfsDLLWrapper.dfsFindItemDynamic(HeaderPointer, _filePointer, timestepIndex, itemNumber);
                _fpState = FilePointerState.DynamicItem;
                _fpItemNumber = itemNumber;    
                _fpTimeStepIndex = timestepIndex;    
            }
        }

        private void FpFindTimeStep(int timestepIndex)
        {
            // The start of a time step is tracked as item 1 of that step, so the seek is skipped
            // when the pointer already sits there.
            if (_fpState != FilePointerState.DynamicItem || _fpItemNumber != 1 || _fpTimeStepIndex != timestepIndex)
            {
                DfsDLLWrapper.dfsFindTimeStep(HeaderPointer, _filePointer, timestepIndex);
                _fpState = FilePointerState.DynamicItem;
                _fpItemNumber = 1;    
                _fpTimeStepIndex = timestepIndex;    
            }
        }

        /// <summary>
        /// Advances the tracked position by one dynamic item and wraps to item 1 of the next time
        /// step after the last item. Returns true only on that wrap. With 3 items, item 3 of step 4
        /// becomes item 1 of step 5.
        /// </summary>
        private bool FpDynamicIncrement()
        {
            _fpItemNumber++;
            if (_fpItemNumber > ItemInfoList.Count)
            {
                _fpTimeStepIndex++;
                _fpItemNumber = 1;
                return true;
            }
            return false;
        }
    }
}
