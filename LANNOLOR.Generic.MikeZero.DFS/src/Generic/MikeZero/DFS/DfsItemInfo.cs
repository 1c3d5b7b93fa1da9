/*
 * Holds item descriptions in memory while items are being built: a base with name, quantity, data
 * type, size, spatial axis, reference coordinates, orientation and unit conversion settings; a
 * dynamic variant adding value type and associated static item numbers; and a static variant that
 * also carries its data. The copy constructors take each value from another item description. The
 * static item builder owns one static item and returns it through ItemInfo.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Item information of an item that is being built.
    /// </summary>
    public class DfsItemInfo : IDfsItemInfo
    {
        public int ItemNumber { get; internal set; }
        public string Name { get; set; }
        public eumQuantity Quantity { get; set; }
        public DfsSimpleType DataType { get; set; }
        public int ElementCount { get; set; }
        /// <summary>
        /// Every element counts as used; there is no separate used count.
        /// </summary>
        public int UsedElementCount { get { return ElementCount; } }
        public IDfsSpatialAxis SpatialAxis { get; set; }
        /// <summary>
        /// These setters are private, so reference coordinates, orientation and conversions change
        /// only as a group through the Set methods below.
        /// </summary>
        public float ReferenceCoordinateX { get; private set; }
        public float ReferenceCoordinateY { get; private set; }
        public float ReferenceCoordinateZ { get; private set; }
        public float OrientationAlpha { get; private set; }
        public float OrientationPhi { get; private set; }
        public float OrientationTheta { get; private set; }
        public UnitConversionType ConversionType { get; private set; }
        public eumUnit ConversionUnit { get; private set; }
        public UnitConversionType AxisConversionType { get; private set; }
        public eumUnit AxisConversionUnit { get; private set; }

        internal DfsItemInfo()
        {
        }

        /// <summary>
        /// Copies values one by one; SpatialAxis ends up as the same object as in other, not a
        /// copy.
        /// </summary>
        internal DfsItemInfo(IDfsItemInfo other)
        {
            ItemNumber = other.ItemNumber;
            Name = other.Name;
            Quantity = other.Quantity;
            DataType = other.DataType;
            ElementCount = other.ElementCount;
            SpatialAxis = other.SpatialAxis;
            SetReferenceCoordinates(other.ReferenceCoordinateX, other.ReferenceCoordinateY, other.ReferenceCoordinateZ);
            SetOrientation(other.OrientationAlpha, other.OrientationPhi, other.OrientationTheta);
            SetUnitConversion(other.ConversionType, other.ConversionUnit);
            SetAxisUnitConversion(other.AxisConversionType, other.AxisConversionUnit);
        }

        public void SetReferenceCoordinates(float x, float y, float z)
        {
            ReferenceCoordinateX = x;
            ReferenceCoordinateY = y;
            ReferenceCoordinateZ = z;
        }

        public void SetOrientation(float alpha, float phi, float theta)
        {
            OrientationAlpha = alpha;
            OrientationPhi = phi;
            OrientationTheta = theta;
        }

        public void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            ConversionType = conversionType;
            ConversionUnit = conversionUnit;
        }

        public void SetAxisUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit)
        {
            AxisConversionType = conversionType;
            AxisConversionUnit = conversionUnit;
        }
    }

    /// <summary>
    /// Item information of a dynamic item that is being built.
    /// </summary>
    public class DfsDynamicItemInfo : DfsItemInfo, IDfsDynamicItemInfo
    {
        public DataValueType ValueType { get; set; }
        public IList<int> AssociatedStaticItemNumbers { get; set; }
        /// <summary>
        /// Minimum and maximum are not known for an item that is still being built, so both are
        /// NaN.
        /// </summary>
        public double MaxValue { get { return double.NaN; } }
        public double MinValue { get { return double.NaN; } }

        internal DfsDynamicItemInfo()
        {
        }

        internal DfsDynamicItemInfo(IDfsDynamicItemInfo other) : base(other)
        {
            ValueType = other.ValueType;
            // The list is copied so later changes on either side don't affect the other; a null
            // list stays null.
            if (other.AssociatedStaticItemNumbers != null)
            {
                AssociatedStaticItemNumbers = new List<int>(other.AssociatedStaticItemNumbers);
            }
        }
    }

    /// <summary>
    /// A static item with its data, not yet in a file.
    /// </summary>
    public class DfsStaticItem : DfsItemInfo, IDfsStaticItem
    {
        public Array Data { get; set; }
    }

    /// <summary>
    /// Builder of a static item.
    /// </summary>
    public class DfsStaticItemBuilder : DfsAbstractItemBuilder
    {
        /// <summary>
        /// One item per builder; ItemInfo returns this same instance on every read.
        /// </summary>
        private readonly DfsStaticItem _staticItem = new DfsStaticItem();

        internal DfsStaticItemBuilder()
        {
            SetDefaults();
        }

        internal override DfsItemInfo ItemInfo
        {
            get { return _staticItem; }
        }
    }
}
