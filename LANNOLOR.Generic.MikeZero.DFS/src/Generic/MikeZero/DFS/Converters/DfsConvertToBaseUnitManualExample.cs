/*
 * Converts values between each item's file unit and its base unit by passing the arrays to the EUM
 * array conversion functions, instead of asking the item for a unit conversion. Initialize stores
 * the file, whose delete values are passed to every conversion, and clears the item map; it must
 * be called before data is converted. The item-info Convert records each dynamic item whose unit
 * differs from its base unit. The item-data Convert converts that item's array from file unit to
 * base unit, and Revert converts a copy back. Static items are instead wrapped in a decorator that
 * converts a copy each time Data is read; static Revert unwraps it and converts the data back.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>
    /// Not recommended to use! This implementation is just an example of manually converting units using methods in EUM.
    /// Recommended implementation is <see cref="DfsConvertToBaseUnit"/>
    /// </summary>
    public class DfsConvertToBaseUnitManualExample : IDfsDataConverter
    {
        /// <summary>
        /// Maps an item number to its decorator, which supplies both the file unit (through the
        /// wrapped info) and the base unit. Only items whose unit actually changes are added.
        /// </summary>
        private readonly Dictionary<int, MyDynamicItemInfo> _dynamicItemNumbersToConvert = new Dictionary<int, MyDynamicItemInfo>();
        /// <summary>
        /// Used only to read delete values; it is null until Initialize is called.
        /// </summary>
        private IDfsFile _dfsFile;

        /// <summary>
        /// Get corresponding base unit
        /// </summary>
        /// <param name="unit">Some unit</param>
        /// <returns>Base unit</returns>
        protected static eumUnit GetBaseUnit(eumUnit unit)
        {
            string type;
            int unitId;
            // Only the base unit id from the EUM wrapper is used; the type string is discarded.
            EUMWrapper.eumGetBaseUnit((int)unit, out unitId, out type);

            return (eumUnit)unitId;
        }

        /// <summary>
        /// Initialize data converter
        /// </summary>
        /// <param name="dfsFile">DFS file</param>
        public void Initialize(IDfsFile dfsFile)
        {
            // Clearing the map matters when an instance is reused. Without it, item numbers
            // recorded for an earlier file would still be converted, and a repeated Add would
            // throw.
            _dfsFile = dfsFile;
            _dynamicItemNumbersToConvert.Clear();
        }

        /// <summary>
        /// Convert dynamic info
        /// </summary>
        /// <param name="itemInfo">DFS dynamic item info</param>
        /// <returns>Converted info</returns>
        public IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo)
        {
            // Byte and integer items are never converted.
            if (itemInfo.DataType != DfsSimpleType.Float && itemInfo.DataType != DfsSimpleType.Double)
            {
                return itemInfo;
            }

            var baseUnit = GetBaseUnit(itemInfo.Quantity.Unit);
            // An item already in its base unit is returned as is and never enters the map, so both
            // its data Convert and its Revert skip it.
            if (itemInfo.Quantity.Unit != baseUnit)
            {
                var dynamicItemInfo = new MyDynamicItemInfo(itemInfo, baseUnit);
                // Dictionary.Add throws if the same item number is added again before Initialize
                // clears the map.
                _dynamicItemNumbersToConvert.Add(itemInfo.ItemNumber, dynamicItemInfo);
                return dynamicItemInfo;
            }

            return itemInfo;
        }

        /// <summary>
        /// Convert item data
        /// </summary>
        /// <param name="itemData">The item data</param>
        /// <returns>Converted data</returns>
        public IDfsItemData Convert(IDfsItemData itemData)
        {
            MyDynamicItemInfo dynamicItem;
            // Items that were not recorded pass through untouched.
            if (!_dynamicItemNumbersToConvert.TryGetValue(itemData.ItemNumber, out dynamicItem))
            {
                return itemData;
            }

            var floats = itemData.Data as float[];
            if (floats != null)
            {
                // No copy is made: the item's own array is passed to the wrapper and the same
                // itemData is returned.
                var destProcessedData = floats;

                // The source unit is taken from the wrapped info. The decorator's own Quantity
                // would already report the base unit and so give a conversion from base unit to
                // base unit.
                EUMWrapper.eumConvertItemArrayF(
                    (int)dynamicItem.DynamicItemInfo.Quantity.Unit,
                    (int)dynamicItem.BaseUnit,
                    destProcessedData,
                    destProcessedData.Length,
                    _dfsFile.FileInfo.DeleteValueFloat);

                return itemData;
            }

            // The double path matches the float path but uses the file's double delete value.
            var doubles = itemData.Data as double[];
            if (doubles != null)
            {
                var destProcessedData = doubles;

                EUMWrapper.eumConvertItemArrayD(
                    (int)dynamicItem.DynamicItemInfo.Quantity.Unit,
                    (int)dynamicItem.BaseUnit,
                    destProcessedData,
                    destProcessedData.Length,
                    _dfsFile.FileInfo.DeleteValueDouble);

                return itemData;
            }

            // Arrays of any other element type are returned without conversion.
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
            MyDynamicItemInfo dynamicItem;
            // Only recorded items are converted back; all other data goes to the file unchanged.
            if (!_dynamicItemNumbersToConvert.TryGetValue(itemNumber, out dynamicItem))
            {
                return data;
            }

            var floats = data as float[];
            if (floats != null)
            {
                // The caller's array is cloned, so its base-unit values survive the conversion
                // back to file units.
                var destProcessedData = (float[])floats.Clone();

                // This is the reverse of the direction used in Convert: from base unit to the
                // wrapped item's file unit.
                EUMWrapper.eumConvertItemArrayF(
                    (int)dynamicItem.BaseUnit,
                    (int)dynamicItem.DynamicItemInfo.Quantity.Unit,
                    destProcessedData,
                    destProcessedData.Length,
                    _dfsFile.FileInfo.DeleteValueFloat);

                return destProcessedData;
            }

            var doubles = data as double[];
            if (doubles != null)
            {
                var destProcessedData = (double[])doubles.Clone();

                EUMWrapper.eumConvertItemArrayD(
                    (int)dynamicItem.BaseUnit,
                    (int)dynamicItem.DynamicItemInfo.Quantity.Unit,
                    destProcessedData,
                    destProcessedData.Length,
                    _dfsFile.FileInfo.DeleteValueDouble);

                return destProcessedData;
            }

            // Arrays that are neither float nor double are returned as they came in.
            return data;
        }

        /// <summary>
        /// Convert static item
        /// </summary>
        /// <param name="staticItem">The static item</param>
        /// <returns>The converted static item info</returns>
        public IDfsStaticItem Convert(IDfsStaticItem staticItem)
        {
            // Same float/double filter as for dynamic items.
            if (staticItem.DataType != DfsSimpleType.Float && staticItem.DataType != DfsSimpleType.Double)
            {
                return staticItem;
            }

            var baseUnit = GetBaseUnit(staticItem.Quantity.Unit);
            // Static items are not recorded in the map; the decorator carries the base unit and
            // the file it needs.
            if (staticItem.Quantity.Unit != baseUnit)
            {
                // The file is passed so the decorator's Data getter can read delete values without
                // going back to this converter.
                return new MyStaticItem(staticItem, baseUnit, _dfsFile);
            }

            return staticItem;
        }

        /// <summary>
        /// Revert static item
        /// </summary>
        /// <param name="staticItem">TThe item in staticItem</param>
        /// <param name="data">The static item data</param>
        public void Revert(ref IDfsStaticItem staticItem, ref Array data)
        {
            // Only decorated items need reverting. The wrapped item is put back first, then a copy
            // of the data is converted from base unit to that item's unit.
            var staticItemDecorator = staticItem as MyStaticItem;
            if (staticItemDecorator != null)
            {
                staticItem = staticItemDecorator.StaticItem;

                var floats = data as float[];
                if (floats != null)
                {
                    var destProcessedData = (float[])floats.Clone();

                    // StaticItem is the wrapped item here, so this is its file unit and not the
                    // base unit reported by the decorator.
                    EUMWrapper.eumConvertItemArrayF(
                        (int)staticItemDecorator.BaseUnit,
                        (int)staticItemDecorator.StaticItem.Quantity.Unit,
                        destProcessedData,
                        destProcessedData.Length,
                        _dfsFile.FileInfo.DeleteValueFloat);

                    data = destProcessedData;
                    return;
                }

                // When the data is double, the double delete value is used and the converted copy
                // replaces the caller's array.
                var doubles = data as double[];
                if (doubles != null)
                {
                    var destProcessedData = (double[])doubles.Clone();
                    EUMWrapper.eumConvertItemArrayD(
                        (int)staticItemDecorator.BaseUnit,
                        (int)staticItemDecorator.StaticItem.Quantity.Unit,
                        destProcessedData,
                        destProcessedData.Length,
                        _dfsFile.FileInfo.DeleteValueDouble);

                    data = destProcessedData;
                }
            }
        }

        /// <summary>
        /// Decorator that reports the base unit and exposes it to the data conversions through
        /// BaseUnit.
        /// </summary>
        private class MyDynamicItemInfo : DfsDynamicItemDecoratorBase
        {
            private eumUnit _baseUnit;

            public MyDynamicItemInfo(IDfsDynamicItemInfo itemInfo, eumUnit baseUnit)
                : base(itemInfo)
            {
                _baseUnit = baseUnit;
            }

            /// <summary>
            /// Read by the item-data Convert and by Revert as the base-unit side of each
            /// conversion.
            /// </summary>
            public eumUnit BaseUnit
            {
                get
                {
                    return _baseUnit;
                }
            }

            public override eumQuantity Quantity
            {
                get
                {
                    // Keeps the item type and substitutes the base unit.
                    return eumQuantity.Create(
                        base.Quantity.Item,
                        _baseUnit);
                }
                set
                {
                    // Unlike the automatic converter, no unit conversion is requested here; only
                    // the stored base unit follows the new unit.
                    base.Quantity = value;
                    _baseUnit = GetBaseUnit(base.Quantity.Unit);
                }
            }
        }

        /// <summary>
        /// Static decorator that converts values whenever Data is read, using the file's delete
        /// values.
        /// </summary>
        private class MyStaticItem : DfsStaticItemDecoratorBase
        {
            private eumUnit _baseUnit;

            /// <summary>
            /// Source of the delete values passed to the EUM conversion.
            /// </summary>
            private readonly IDfsFile _dfsFile;

            public MyStaticItem(IDfsStaticItem staticItem, eumUnit baseUnit, IDfsFile dfsFile)
                : base(staticItem)
            {
                _baseUnit = baseUnit;
                _dfsFile = dfsFile;
            }

            public eumUnit BaseUnit
            {
                get
                {
                    return _baseUnit;
                }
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
                    base.Quantity = value;
                    _baseUnit = GetBaseUnit(base.Quantity.Unit);
                }
            }

            /// <summary>
            /// Each read clones the wrapped data and converts the clone. Reading Data twice
            /// therefore gives two equal, separately converted arrays, and the conversion is never
            /// applied twice to the same values.
            /// </summary>
            public override Array Data
            {
                get
                {
                    var floats = base.Data as float[];
                    if (floats != null)
                    {
                        var destProcessedData = (float[])floats.Clone();

                        // The conversion runs from the wrapped item's unit to BaseUnit, the
                        // opposite direction to static Revert.
                        EUMWrapper.eumConvertItemArrayF(
                            (int)StaticItem.Quantity.Unit,
                            (int)BaseUnit,
                            destProcessedData,
                            destProcessedData.Length,
                            _dfsFile.FileInfo.DeleteValueFloat);

                        return destProcessedData;
                    }

                    var doubles = base.Data as double[];
                    if (doubles != null)
                    {
                        var destProcessedData = (double[])doubles.Clone();

                        EUMWrapper.eumConvertItemArrayD(
                               (int)StaticItem.Quantity.Unit,
                               (int)BaseUnit,
                               destProcessedData,
                               destProcessedData.Length,
                               _dfsFile.FileInfo.DeleteValueDouble);

                        return destProcessedData;
                    }

                    // Element types other than float or double are returned unconverted.
                    return base.Data;
                }
            }
        }
    }
}
