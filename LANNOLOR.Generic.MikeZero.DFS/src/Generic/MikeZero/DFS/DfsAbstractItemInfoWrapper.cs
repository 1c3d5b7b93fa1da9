/*
 * Keeps a managed copy of one item's header values next to a native item pointer and keeps the two
 * in step. The public setters first store the value in a field and then write it through
 * DfsDLLWrapper to the native item. GetItemInfo fills the copy by reading the native item, while
 * TransferItemInfo copies it from another static item. The spatial axis and the element and byte
 * counts are read from the native item on first access and then cached.
 */
using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    internal abstract class DfsAbstractItemInfoWrapper
    {
        protected DfsAbstractFile _dfsFile;
        protected IntPtr _itemPointer;
        protected int _itemNumber;

        /// <summary>
        /// Cached axis. Null means SpatialAxis reads it again from the native item on the next get;
        /// SetAxisUnitConversion and GetItemInfo clear it.
        /// </summary>
        internal DfsAbstractSpatialAxis _spatialAxis;

        protected internal DfsAbstractItemInfoWrapper() { }
        #region IDfsItem Members

        /// <summary>
        /// The file to which this item belongs
        /// </summary>
        /// <value>
        /// The file to which this item belongs.
        /// </value>
        internal DfsAbstractFile DfsFile
        {
            get
            {
                return _dfsFile;
            }
        }

        public int ItemNumber
        {
            get
            {
                return _itemNumber;
            }
        }

        protected string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The native update sends the new name together with the current quantity, so
                // setting Name also rewrites the quantity. Quantity does the same the other way
                // round.
                _name = DfsDLLWrapperUtil.StringModify(_name, value);
                DfsDLLWrapper.dfsUpdateItemInfo(_dfsFile.HeaderPointer, _itemPointer, (int) _eumQuantity.Item, _name,
                                                (int) _eumQuantity.Unit);
            }
        }

        protected eumQuantity _eumQuantity;

        public eumQuantity Quantity
        {
            get
            {
                return _eumQuantity;
            }
            set
            {
                _eumQuantity = value;
                DfsDLLWrapper.dfsUpdateItemInfo(_dfsFile.HeaderPointer, _itemPointer, (int)value.Item, _name,
                                               (int)value.Unit);
            }
        }

        protected DfsSimpleType _itemDataType;

        public DfsSimpleType DataType
        {
            get { return _itemDataType; }
        }

        private float _referenceX;

        public float ReferenceCoordinateX { get { return _referenceX; } }

        private float _referenceY;

        public float ReferenceCoordinateY { get { return _referenceY; } }

        private float _referenceZ;

        public float ReferenceCoordinateZ { get { return _referenceZ; } }

        private float _alpha;
        /// <summary>
        /// Counter clockwise in degrees (XY plane)
        /// </summary>
        public float OrientationAlpha { get { return _alpha; } }

        private float _phi;
        /// <summary>
        /// Counter clockwise in degrees (XZ plane)
        /// </summary>
        public float OrientationPhi { get { return _phi; } }

        private float _theta;
        /// <summary>
        /// Counter clockwise in degrees (YZ plane)
        /// </summary>
        public float OrientationTheta { get { return _theta; } }

        public UnitConversionType ConversionType { get; private set; }

        public eumUnit ConversionUnit { get; private set; }

        public UnitConversionType AxisConversionType { get; private set; }

        public eumUnit AxisConversionUnit { get; private set; }

        public void SetReferenceCoordinates(float x, float y, float z)
        {
            _referenceX = x;
            _referenceY = y;
            _referenceZ = z;
            DfsDLLWrapper.dfsSetItemRefCoords(_itemPointer, x, y, z);
        }

        public void SetOrientation(float alpha, float phi, float theta)
        {
            _alpha = alpha;
            _phi = phi;
            _theta = theta;
            DfsDLLWrapper.dfsSetItemAxisOrientation(_itemPointer, alpha, phi, theta);
        }

        /// <summary>
        /// This and SpatialAxis are the only virtual members, so a subclass can change how a unit
        /// conversion is applied.
        /// </summary>
        public virtual void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            ConversionType = conversionType;
            ConversionUnit = conversionUnit;
            DfsDLLWrapper.dfsSetItemUnitConversion(_itemPointer, ConversionType, ConversionUnit);
        }

        public void SetAxisUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            AxisConversionType = conversionType;
            AxisConversionUnit = conversionUnit;
            DfsDLLWrapper.dfsSetItemAxisUnitConversion(_itemPointer, AxisConversionType, AxisConversionUnit);
            // The axis units have changed, so the cached axis is dropped and read again on the
            // next SpatialAxis get.
            _spatialAxis = null;
        }

        public virtual IDfsSpatialAxis SpatialAxis
        {
            get
            {
                if (_spatialAxis == null)
                {
                    _spatialAxis = DfsDLLWrapperUtil.GetItemSpatialAxis(_itemPointer);
                    // From here on, changes to the axis are written back to the native item
                    // through SpatialAxisUpdated.
                    _spatialAxis.OnUpdate += SpatialAxisUpdated;
                }
                return _spatialAxis;
            }
        }

        protected void SpatialAxisUpdated(IDfsSpatialAxis spatialAxis)
        {
            // The write-back happens only when the event comes from the axis that is cached now,
            // compared by reference. An axis dropped by SetAxisUnitConversion keeps its
            // subscription, but its updates are ignored.
            if (_spatialAxis != null && (object)_spatialAxis == (object)spatialAxis)
            {
                DfsDLLWrapperUtil.dfsSetItemSpatialAxis(_itemPointer, _spatialAxis);
            }
        }

        private int _elementCount = 0;

        public int ElementCount
        {
            get
            {
                // Zero also means the count has not been read yet. An item whose count really is 0
                // therefore calls the native library on every access. The same holds for
                // UsedElementCount, Bytes and UsedBytes.
                if (_elementCount == 0)
                    _elementCount = DfsDLLWrapper.dfsGetItemElements(_itemPointer);
                return _elementCount;
            }
        }

        private int _usedElementCount = 0;

        public int UsedElementCount
        {
            get
            {
                if (_usedElementCount == 0)
                    _usedElementCount = DfsDLLWrapper.dfsGetUsedItemElements(_itemPointer);
                return _usedElementCount;
            }
        }

        private long _bytes = 0;

        public long Bytes
        {
            get
            {
                if (_bytes == 0)
                    _bytes = DfsDLLWrapper.dfsGetItemBytes(_itemPointer);
                return _bytes;
            }
        }

        private long _usedBytes = 0;

        public long UsedBytes
        {
            get
            {
                if (_usedBytes == 0)
                    _usedBytes = DfsDLLWrapper.dfsGetUsedItemBytes(_itemPointer);
                return _usedBytes;
            }
        }

        #endregion

        /// <summary>
        /// Needs _itemPointer to be set already. It overwrites every cached header field and clears
        /// the axis cache, but it leaves the element and byte counts as they are.
        /// </summary>
        internal static void GetItemInfo(DfsAbstractItemInfoWrapper item)
        {
            int quantityItem, quantityUnit;
            string quantityDescription, unitText;
            // The out arguments write straight into the item's fields. The quantity description
            // and the unit text are read but not used.
            DfsDLLWrapper.dfsGetItemInfo(item._itemPointer, out quantityItem, out quantityDescription, out item._name,
                                         out quantityUnit, out unitText, out item._itemDataType);
            item._eumQuantity = eumQuantity.Create((eumItem)quantityItem, (eumUnit)quantityUnit);

            DfsDLLWrapper.dfsGetItemRefCoords(item._itemPointer, out item._referenceX, out item._referenceY,
                                             out item._referenceZ);
            DfsDLLWrapper.dfsGetItemAxisOrientation(item._itemPointer, out item._alpha, out item._phi, out item._theta);
            UnitConversionType ctype;
            eumUnit cunit;
            DfsDLLWrapper.dfsGetItemUnitConversion(item._itemPointer, out ctype, out cunit);
            item.ConversionType = ctype;
            item.ConversionUnit = cunit;
            UnitConversionType atype;
            eumUnit aunit;
            DfsDLLWrapper.dfsGetItemAxisUnitConversion(item._itemPointer, out atype, out aunit);
            item.AxisConversionType = atype;
            item.AxisConversionUnit = aunit;
            item._spatialAxis = null;
        }

        internal static void TransferItemInfo(DfsAbstractItemInfoWrapper item, IDfsStaticItem referenceItem)
        {
            item._name = referenceItem.Name;
            item._itemDataType = referenceItem.DataType;
            item._eumQuantity = eumQuantity.Create(referenceItem.Quantity.Item, referenceItem.Quantity.Unit);
            item._referenceX = referenceItem.ReferenceCoordinateX;
            item._referenceY = referenceItem.ReferenceCoordinateY;
            item._referenceZ = referenceItem.ReferenceCoordinateZ;
            item._alpha = referenceItem.OrientationAlpha;
            item._phi = referenceItem.OrientationPhi;
            item._theta = referenceItem.OrientationTheta;
            item.ConversionType = referenceItem.ConversionType;
            item.ConversionUnit = referenceItem.ConversionUnit;
            UnitConversionType atype;
            eumUnit aunit;
            // The axis conversion is the only value taken from the native item and not from
            // referenceItem. This method writes nothing back to the native item and leaves the
            // axis cache as it is.
            DfsDLLWrapper.dfsGetItemAxisUnitConversion(item._itemPointer, out atype, out aunit);
            item.AxisConversionType = atype;
            item.AxisConversionUnit = aunit;

        }
    }
}
