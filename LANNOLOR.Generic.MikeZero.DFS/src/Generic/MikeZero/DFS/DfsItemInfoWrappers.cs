/*
 * Wraps the items of an open dfs file around native item pointers from DfsDLLWrapper, and lets
 * converters wrap those items in turn. Dynamic items are built from the file's header pointer and
 * an item number. Static items are built from a static vector that the native layer reads, or by
 * copying the info of another static item onto pointers the caller already has. Both kinds read
 * their info through the base class once their fields are set, and can switch value and axis
 * conversion to UbgConversion when they are created. Associated static item numbers and static
 * data are fetched on first use and cached, and a static item drops its data cache whenever its
 * value unit conversion changes. The adaptor and the two decorator bases hold another item and
 * pass members on to it.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A dynamic item of an open dfs file.
    /// </summary>
    internal class DfsDynamicItemInfoWrapper : DfsAbstractItemInfoWrapper, IDfsDynamicItemInfo
    {
        /// <summary>
        /// Cache for AssociatedStaticItemNumbers; null until the first read, then kept for the life
        /// of the wrapper.
        /// </summary>
        private List<int> _associatedStaticItemNumbers;

        /// <summary>
        /// Builds the wrapper for the dynamic item with the given number, taking its native pointer
        /// from the file's header pointer. With ubgConversion set, both the value and the axis
        /// conversion are switched to UbgConversion, with the unit left undefined, before the item
        /// is returned.
        /// </summary>
        internal static DfsDynamicItemInfoWrapper ReadAndCreate(DfsFile dfsFile, int itemNumber, bool ubgConversion)
        {
            var item = new DfsDynamicItemInfoWrapper
            {
                _dfsFile = dfsFile,
                _itemNumber = itemNumber,
                _itemPointer = DfsDLLWrapper.dfsItemD(dfsFile.HeaderPointer, itemNumber)
            };
            // Runs after the object initializer, so the file, the item number and the item pointer
            // are already in place when the base class reads the item info.
            GetItemInfo(item);
            if (ubgConversion)
            {
                item.SetUnitConversion(UnitConversionType.UbgConversion, eumUnit.eumUUnitUndefined);
                item.SetAxisUnitConversion(UnitConversionType.UbgConversion, eumUnit.eumUUnitUndefined);
            }
            return item;
        }

        /// <summary>
        /// Not cached: each get and set goes straight to the native item.
        /// </summary>
        public DataValueType ValueType
        {
            get { return DfsDLLWrapper.dfsGetItemValueType(_itemPointer); }
            set { DfsDLLWrapper.dfsSetItemValueType(_itemPointer, value); }
        }

        public IList<int> AssociatedStaticItemNumbers
        {
            get
            {
                // Filled only once; an item with no associated static items leaves an empty,
                // non-null list, so the native count is not asked for again.
                if (_associatedStaticItemNumbers == null)
                {
                    int count = DfsDLLWrapper.dfsGetNoAssocStatic(_dfsFile.HeaderPointer, _itemNumber);
                    _associatedStaticItemNumbers = new List<int>(count);
                    // Indices passed to dfsGetAssocStatic run from 1 to count, so a count of 3
                    // makes calls with 1, 2 and 3.
                    for (int i = 1; i <= count; i++)
                    {
                        _associatedStaticItemNumbers.Add(DfsDLLWrapper.dfsGetAssocStatic(_dfsFile.HeaderPointer, _itemNumber, i));
                    }
                }
                // The cached list itself is returned, so a change made by one caller is seen by
                // every later caller.
                return _associatedStaticItemNumbers;
            }
        }

        public double MaxValue
        {
            get
            {
                double min, max;
                int deleteValues;
                // Each read asks the native layer for the global statistics again; the minimum and
                // the delete-value count come back too but are dropped here.
                DfsDLLWrapper.dfsGetItemStatsGlobal(_itemPointer, out min, out max, out deleteValues);
                return max;
            }
        }

        public double MinValue
        {
            get
            {
                double min, max;
                int deleteValues;
                // Same native call as MaxValue, keeping only the minimum.
                DfsDLLWrapper.dfsGetItemStatsGlobal(_itemPointer, out min, out max, out deleteValues);
                return min;
            }
        }
    }

    /// <summary>
    /// A static item of an open dfs file. Its data is read when first asked for, in the unit of
    /// the conversion set at that time.
    /// </summary>
    internal class DfsStaticItemWrapper : DfsAbstractItemInfoWrapper, IDfsStaticItem
    {
        /// <summary>
        /// Native static vector this item was read from or created on; the item pointer is taken
        /// from it.
        /// </summary>
        private IntPtr _staticVectorPointer;
        /// <summary>
        /// Cached result of Data; null means the values are read again on the next access.
        /// </summary>
        private Array _data;

        internal IntPtr StaticVectorPointer
        {
            get { return _staticVectorPointer; }
        }

        /// <summary>
        /// Reads a static vector through the file pointer and wraps it. When the native read
        /// returns a zero pointer this gives null rather than throwing, so callers have to test the
        /// result. UbgConversion is applied the same way as for dynamic items.
        /// </summary>
        internal static DfsStaticItemWrapper ReadAndCreate(DfsFile dfsFile, IntPtr filePointer, int itemNumber, bool ubgConversion)
        {
            IntPtr staticVectorPointer = DfsDLLWrapper.dfsStaticRead(filePointer);
            if (staticVectorPointer == IntPtr.Zero)
            {
                return null;
            }
            var item = new DfsStaticItemWrapper
            {
                _dfsFile = dfsFile,
                _itemNumber = itemNumber,
                _staticVectorPointer = staticVectorPointer,
                _itemPointer = DfsDLLWrapper.dfsItemS(staticVectorPointer)
            };
            GetItemInfo(item);
            if (ubgConversion)
            {
                item.SetUnitConversion(UnitConversionType.UbgConversion, eumUnit.eumUUnitUndefined);
                item.SetAxisUnitConversion(UnitConversionType.UbgConversion, eumUnit.eumUUnitUndefined);
            }
            return item;
        }

        /// <summary>
        /// Wraps a static vector pointer and an item pointer the caller already holds, gives the
        /// item number -1, and copies the item info from referenceItem.
        /// </summary>
        internal static DfsStaticItemWrapper Create(DfsFile dfsFile, IntPtr staticVectorPointer, IntPtr itemPointer, IDfsStaticItem referenceItem)
        {
            var item = new DfsStaticItemWrapper
            {
                _dfsFile = dfsFile,
                _itemNumber = -1,
                _staticVectorPointer = staticVectorPointer,
                _itemPointer = itemPointer
            };
            TransferItemInfo(item, referenceItem);
            // Cleared after the transfer, so any axis copied from the reference item is dropped
            // from this wrapper.
            item._spatialAxis = null;
            return item;
        }

        /// <summary>
        /// Data read earlier is in the old unit, so the cache is dropped and the next Data read
        /// fetches the values again in the new unit. SetAxisUnitConversion is not overridden and
        /// does not clear the cache.
        /// </summary>
        public override void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            base.SetUnitConversion(conversionType, conversionUnit);
            _data = null;
        }

        /// <summary>
        /// Replaces the cache without checking type or length; Data returns this array until the
        /// next SetUnitConversion.
        /// </summary>
        internal void SetData(Array data)
        {
            _data = data;
        }

        public Array Data
        {
            get
            {
                if (_data == null)
                {
                    // The element type follows DataType and the length is ElementCount; a Float
                    // item with 100 elements, for example, gets a float[100] that the native call
                    // then fills.
                    Array data = Array.CreateInstance(DfsDLLWrapperUtil.GetSystemType(DataType), ElementCount);
                    switch (DataType)
                    {
                        case DfsSimpleType.Float:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (float[])data);
                            break;
                        case DfsSimpleType.Double:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (double[])data);
                            break;
                        case DfsSimpleType.Byte:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (byte[])data);
                            break;
                        case DfsSimpleType.Int:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (int[])data);
                            break;
                        case DfsSimpleType.UInt:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (uint[])data);
                            break;
                        case DfsSimpleType.Short:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (short[])data);
                            break;
                        case DfsSimpleType.UShort:
                            DfsDLLWrapper.dfsStaticGetData(_staticVectorPointer, (ushort[])data);
                            break;
                        // Any other simple type throws, and nothing is cached.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    _data = data;
                }
                // The cached array itself is returned, so changes a caller makes to it show up in
                // later reads.
                return _data;
            }
        }
    }

    /// <summary>
    /// Shows a dynamic item through the smaller <see cref="IDfsSimpleDynamicItemInfo"/> interface.
    /// </summary>
    internal class DfsSimpleDynamicItemInfoAdaptor : IDfsSimpleDynamicItemInfo
    {
        private readonly IDfsDynamicItemInfo _itemInfo;

        /// <summary>
        /// Keeps the given item and passes each member of the smaller interface on to it; only the
        /// value unit conversion can be set through this adaptor.
        /// </summary>
        internal DfsSimpleDynamicItemInfoAdaptor(IDfsDynamicItemInfo itemInfo)
        {
            _itemInfo = itemInfo;
        }

        public int ItemNumber { get { return _itemInfo.ItemNumber; } }
        public string Name { get { return _itemInfo.Name; } set { _itemInfo.Name = value; } }
        public eumQuantity Quantity { get { return _itemInfo.Quantity; } set { _itemInfo.Quantity = value; } }
        public DfsSimpleType DataType { get { return _itemInfo.DataType; } }
        public int ElementCount { get { return _itemInfo.ElementCount; } }
        public UnitConversionType ConversionType { get { return _itemInfo.ConversionType; } }
        public eumUnit ConversionUnit { get { return _itemInfo.ConversionUnit; } }
        public DataValueType ValueType { get { return _itemInfo.ValueType; } set { _itemInfo.ValueType = value; } }

        public void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            _itemInfo.SetUnitConversion(conversionType, conversionUnit);
        }
    }

    /// <summary>
    /// Base of converters' dynamic items: passes everything on to the item it decorates.
    /// </summary>
    public abstract class DfsDynamicItemDecoratorBase : IDfsDynamicItemInfo
    {
        private readonly IDfsDynamicItemInfo _itemInfo;

        /// <summary>
        /// Holds the item that every virtual member below passes on to; a subclass overrides only
        /// the members it changes.
        /// </summary>
        protected DfsDynamicItemDecoratorBase(IDfsDynamicItemInfo itemInfo)
        {
            _itemInfo = itemInfo;
        }

        /// <summary>The decorated item</summary>
        public IDfsDynamicItemInfo DynamicItemInfo { get { return _itemInfo; } }

        public virtual int ItemNumber { get { return _itemInfo.ItemNumber; } }
        public virtual string Name { get { return _itemInfo.Name; } set { _itemInfo.Name = value; } }
        public virtual eumQuantity Quantity { get { return _itemInfo.Quantity; } set { _itemInfo.Quantity = value; } }
        public virtual DfsSimpleType DataType { get { return _itemInfo.DataType; } }
        public virtual int ElementCount { get { return _itemInfo.ElementCount; } }
        public virtual int UsedElementCount { get { return _itemInfo.UsedElementCount; } }
        public virtual UnitConversionType ConversionType { get { return _itemInfo.ConversionType; } }
        public virtual eumUnit ConversionUnit { get { return _itemInfo.ConversionUnit; } }
        public virtual IDfsSpatialAxis SpatialAxis { get { return _itemInfo.SpatialAxis; } }
        public virtual float ReferenceCoordinateX { get { return _itemInfo.ReferenceCoordinateX; } }
        public virtual float ReferenceCoordinateY { get { return _itemInfo.ReferenceCoordinateY; } }
        public virtual float ReferenceCoordinateZ { get { return _itemInfo.ReferenceCoordinateZ; } }
        public virtual float OrientationAlpha { get { return _itemInfo.OrientationAlpha; } }
        public virtual float OrientationPhi { get { return _itemInfo.OrientationPhi; } }
        public virtual float OrientationTheta { get { return _itemInfo.OrientationTheta; } }
        public virtual UnitConversionType AxisConversionType { get { return _itemInfo.AxisConversionType; } }
        public virtual eumUnit AxisConversionUnit { get { return _itemInfo.AxisConversionUnit; } }
        public virtual DataValueType ValueType { get { return _itemInfo.ValueType; } set { _itemInfo.ValueType = value; } }
        public virtual IList<int> AssociatedStaticItemNumbers { get { return _itemInfo.AssociatedStaticItemNumbers; } }
        public virtual double MaxValue { get { return _itemInfo.MaxValue; } }
        public virtual double MinValue { get { return _itemInfo.MinValue; } }

        public virtual void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            _itemInfo.SetUnitConversion(conversionType, conversionUnit);
        }

        public virtual void SetAxisUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            _itemInfo.SetAxisUnitConversion(conversionType, conversionUnit);
        }

        public virtual void SetReferenceCoordinates(float x, float y, float z)
        {
            _itemInfo.SetReferenceCoordinates(x, y, z);
        }

        public virtual void SetOrientation(float alpha, float phi, float theta)
        {
            _itemInfo.SetOrientation(alpha, phi, theta);
        }
    }

    /// <summary>
    /// Base of converters' static items: passes everything on to the item it decorates.
    /// </summary>
    public abstract class DfsStaticItemDecoratorBase : IDfsStaticItem
    {
        private readonly IDfsStaticItem _staticItem;

        /// <summary>
        /// Holds the static item; Data is passed on as well, so the decorated item's own caching
        /// applies unless a subclass overrides it.
        /// </summary>
        protected DfsStaticItemDecoratorBase(IDfsStaticItem staticItem)
        {
            _staticItem = staticItem;
        }

        /// <summary>The decorated item</summary>
        public IDfsStaticItem StaticItem { get { return _staticItem; } }

        public virtual Array Data { get { return _staticItem.Data; } }
        public virtual int ItemNumber { get { return _staticItem.ItemNumber; } }
        public virtual string Name { get { return _staticItem.Name; } set { _staticItem.Name = value; } }
        public virtual eumQuantity Quantity { get { return _staticItem.Quantity; } set { _staticItem.Quantity = value; } }
        public virtual DfsSimpleType DataType { get { return _staticItem.DataType; } }
        public virtual int ElementCount { get { return _staticItem.ElementCount; } }
        public virtual int UsedElementCount { get { return _staticItem.UsedElementCount; } }
        public virtual UnitConversionType ConversionType { get { return _staticItem.ConversionType; } }
        public virtual eumUnit ConversionUnit { get { return _staticItem.ConversionUnit; } }
        public virtual IDfsSpatialAxis SpatialAxis { get { return _staticItem.SpatialAxis; } }
        public virtual float ReferenceCoordinateX { get { return _staticItem.ReferenceCoordinateX; } }
        public virtual float ReferenceCoordinateY { get { return _staticItem.ReferenceCoordinateY; } }
        public virtual float ReferenceCoordinateZ { get { return _staticItem.ReferenceCoordinateZ; } }
        public virtual float OrientationAlpha { get { return _staticItem.OrientationAlpha; } }
        public virtual float OrientationPhi { get { return _staticItem.OrientationPhi; } }
        public virtual float OrientationTheta { get { return _staticItem.OrientationTheta; } }
        public virtual UnitConversionType AxisConversionType { get { return _staticItem.AxisConversionType; } }
        public virtual eumUnit AxisConversionUnit { get { return _staticItem.AxisConversionUnit; } }

        public virtual void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            _staticItem.SetUnitConversion(conversionType, conversionUnit);
        }

        public virtual void SetAxisUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            _staticItem.SetAxisUnitConversion(conversionType, conversionUnit);
        }

        public virtual void SetReferenceCoordinates(float x, float y, float z)
        {
            _staticItem.SetReferenceCoordinates(x, y, z);
        }

        public virtual void SetOrientation(float alpha, float phi, float theta)
        {
            _staticItem.SetOrientation(alpha, phi, theta);
        }
    }
}
