/*
 * Makes float and double items appear in the base unit of their unit, for both dynamic and static
 * items. For such an item, Convert asks the item itself for a free conversion of its values and
 * its spatial axis to base units, then wraps it in a decorator whose Quantity and SpatialAxis
 * report those base units. The data arrays are never rewritten: the item-data Convert and both
 * Revert methods pass values through. Static Revert only unwraps the decorator. The class keeps no
 * per-file state, so Initialize does nothing.
 */
using System;

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>
    /// Convert data to base unit
    /// </summary>
    public class DfsConvertToBaseUnit : IDfsDataConverter
    {
        /// <summary>
        /// Get corresponding base unit
        /// </summary>
        /// <param name="unit">Some unit</param>
        /// <returns>Base unit</returns>
        protected static eumUnit GetBaseUnit(eumUnit unit)
        {
            // The EUM wrapper returns the base unit id and a type string through out parameters;
            // only the id is used.
            string type;
            int unitId;
            EUMWrapper.eumGetBaseUnit((int)unit, out unitId, out type);

            return (eumUnit)unitId;
        }

        /// <summary>
        /// Initialize data converter
        /// </summary>
        /// <param name="dfsFile">DFS file</param>
        public void Initialize(IDfsFile dfsFile)
        {
        }

        /// <summary>
        /// Convert dynamic info
        /// </summary>
        /// <param name="itemInfo">DFS dynamic item info</param>
        /// <returns>Converted info</returns>
        public IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo)
        {
            // Only floating-point items are converted. Byte and integer items come back
            // undecorated, so they keep their file units.
            if (itemInfo.DataType != DfsSimpleType.Float && itemInfo.DataType != DfsSimpleType.Double)
            {
                return itemInfo;
            }

            // A value conversion is requested only when the unit differs from its base unit. An
            // item already in its base unit gets no conversion but is still decorated.
            var valueBaseUnit = GetBaseUnit(itemInfo.Quantity.Unit);
            if (itemInfo.Quantity.Unit != valueBaseUnit)
            {
                itemInfo.SetUnitConversion(UnitConversionType.FreeConversion, valueBaseUnit);
            }

            // The axis unit is checked separately from the value unit, so either one can be
            // converted without the other.
            var axisBaseUnit = GetBaseUnit(itemInfo.SpatialAxis.AxisUnit);
            if (itemInfo.SpatialAxis.AxisUnit != axisBaseUnit)
            {
                itemInfo.SetAxisUnitConversion(UnitConversionType.FreeConversion, axisBaseUnit);
            }

            // The decorator is returned even if neither unit changed. In that case its Quantity
            // reports the same unit the item already had.
            return new MyDynamicItemInfo(itemInfo, valueBaseUnit);
        }

        /// <summary>
        /// Convert item data
        /// </summary>
        /// <param name="itemData">The item data</param>
        /// <returns>Converted data</returns>
        public IDfsItemData Convert(IDfsItemData itemData)
        {
            // Values come back as read. This converter depends on the unit conversion requested on
            // the item info, not on rewriting arrays.
            return itemData;
        }

        /// <summary>
        /// Revert data converter
        /// </summary>
        /// <param name="itemNumber">No changes to data are needed</param>
        /// <param name="data">The item data</param>
        /// <returns>The reverted data</returns>
        public Array Revert(int itemNumber, Array data)
        {
            // Nothing is converted back here, so data being written reaches the file as given.
            return data;
        }

        /// <summary>
        /// Convert static item
        /// </summary>
        /// <param name="staticItem">The static item</param>
        /// <returns>The converted static item info</returns>
        public IDfsStaticItem Convert(IDfsStaticItem staticItem)
        {
            // Static items use the same float/double filter and the same separate value and axis
            // checks as dynamic items.
            if (staticItem.DataType != DfsSimpleType.Float && staticItem.DataType != DfsSimpleType.Double)
            {
                return staticItem;
            }

            var valueBaseUnit = GetBaseUnit(staticItem.Quantity.Unit);
            if (staticItem.Quantity.Unit != valueBaseUnit)
            {
                staticItem.SetUnitConversion(UnitConversionType.FreeConversion, valueBaseUnit);
            }

            var axisBaseUnit = GetBaseUnit(staticItem.SpatialAxis.AxisUnit);
            if (staticItem.SpatialAxis.AxisUnit != axisBaseUnit)
            {
                staticItem.SetAxisUnitConversion(UnitConversionType.FreeConversion, axisBaseUnit);
            }

            return new MyStaticItem(staticItem, valueBaseUnit);
        }

        /// <summary>
        /// Revert static item
        /// </summary>
        /// <param name="staticItem">The item in staticItem</param>
        /// <param name="data">The static item data</param>
        public void Revert(ref IDfsStaticItem staticItem, ref Array data)
        {
            // Writing needs the undecorated item, so the decorator is replaced by the item it
            // wraps. The data array is left as it is.
            var staticItemDecorator = staticItem as MyStaticItem;
            if (staticItemDecorator != null)
            {
                staticItem = staticItemDecorator.StaticItem;
            }
        }

        /// <summary>
        /// Decorator that reports base units for an item that has been set up for free conversion.
        /// </summary>
        private class MyDynamicItemInfo : DfsDynamicItemDecoratorBase
        {
            /// <summary>
            /// Set from the base unit computed in Convert, and recomputed whenever Quantity is
            /// assigned.
            /// </summary>
            private eumUnit _baseUnit;

            public MyDynamicItemInfo(IDfsDynamicItemInfo itemInfo, eumUnit baseUnit)
                : base(itemInfo)
            {
                _baseUnit = baseUnit;
            }

            public override eumQuantity Quantity
            {
                get
                {
                    // The item type stays the same and only the unit changes: an item whose unit
                    // has base unit B reports B here.
                    return eumQuantity.Create(
                        base.Quantity.Item,
                        _baseUnit);
                }
                set
                {
                    // The new quantity is stored on the wrapped item first. The base unit is then
                    // recomputed from its unit and free conversion is requested again, so later
                    // reads still report base units.
                    base.Quantity = value;
                    _baseUnit = GetBaseUnit(base.Quantity.Unit);
                    SetUnitConversion(UnitConversionType.FreeConversion, _baseUnit);
                }
            }

            public override IDfsSpatialAxis SpatialAxis
            {
                get
                {
                    // The base unit is recomputed on every read. Changing a clone leaves the
                    // wrapped item's axis unit unchanged.
                    var unit = GetBaseUnit(base.SpatialAxis.AxisUnit);

                    var clone = base.SpatialAxis.Clone();
                    clone.AxisUnit = unit;

                    return clone;
                }
            }
        }

        /// <summary>
        /// Static counterpart of MyDynamicItemInfo, with the same Quantity and SpatialAxis
        /// behaviour.
        /// </summary>
        private class MyStaticItem : DfsStaticItemDecoratorBase
        {
            private eumUnit _baseUnit;

            public MyStaticItem(IDfsStaticItem staticItem, eumUnit baseUnit)
                : base(staticItem)
            {
                _baseUnit = baseUnit;
            }

            public override eumQuantity Quantity
            {
                get
                {
                    return eumQuantity.Create(
                        base.Quantity.Item,
                        _baseUnit);
                }
                set
                {
                    // As in the dynamic decorator: store the quantity, recompute the base unit,
                    // then request conversion to it.
                    base.Quantity = value;
                    _baseUnit = GetBaseUnit(base.Quantity.Unit);
                    SetUnitConversion(UnitConversionType.FreeConversion, _baseUnit);
                }
            }

            public override IDfsSpatialAxis SpatialAxis
            {
                get
                {
                    // A clone is returned so the wrapped static item's axis is not modified.
                    var unit = GetBaseUnit(base.SpatialAxis.AxisUnit);

                    var clone = base.SpatialAxis.Clone();
                    clone.AxisUnit = unit;

                    return clone;
                }
            }
        }
    }
}
