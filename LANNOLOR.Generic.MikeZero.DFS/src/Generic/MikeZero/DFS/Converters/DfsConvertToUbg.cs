/*
 * Asks items for UBG conversion of their values and their spatial axis, and wraps them in
 * decorators that report the matching units. Value conversion is skipped for items whose item type
 * is undefined, but axis conversion is requested for every item. Each decorator takes its reported
 * units from the EUM user-unit lookup: for values by the item type, and for the axis by the axis
 * geometry item type. Data arrays pass through unchanged in both directions. Static Revert only
 * unwraps the decorator.
 */
using System;

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>
    /// A data converter to convert item data from MIKE Zero user format to UBG
    /// </summary>
    public class DfsConvertToUbg : IDfsDataConverter
    {
        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="dfsFile"></param>
        public void Initialize(IDfsFile dfsFile)
        {
        }

        /// <summary>
        /// Convert info
        /// </summary>
        /// <param name="itemInfo">DFS dynamic item info</param>
        /// <returns>Modified item info</returns>
        public IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo)
        {
            // An undefined item type has no user unit to look up, so its values are left
            // unconverted. Its decorator also returns its quantity as is.
            if (itemInfo.Quantity.Item != eumItem.eumIItemUndefined)
            {
                itemInfo.SetUnitConversion(UnitConversionType.UbgConversion);
            }

            // The axis conversion does not depend on the item type and is requested even for
            // undefined items.
            itemInfo.SetAxisUnitConversion(UnitConversionType.UbgConversion);

            return new MyDynamicItemInfo(itemInfo);
        }

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="itemData">DFS item data</param>
        /// <returns>Modified item data</returns>
        public IDfsItemData Convert(IDfsItemData itemData)
        {
            // Arrays are not rewritten here; any change to values depends on the conversion
            // requested on the item info.
            return itemData;
        }

        /// <summary>
        /// Revert
        /// </summary>
        /// <param name="itemNumber">Number of item</param>
        /// <param name="data">Item data</param>
        /// <returns>Modified item data</returns>
        public Array Revert(int itemNumber, Array data)
        {
            // Data being written is passed on as given.
            return data;
        }

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="staticItem">DFS static item</param>
        /// <returns>Modified static info</returns>
        public IDfsStaticItem Convert(IDfsStaticItem staticItem)
        {
            // Static items follow the same rule: value conversion only for a defined item type,
            // axis conversion always.
            if (staticItem.Quantity.Item != eumItem.eumIItemUndefined)
            {
                staticItem.SetUnitConversion(UnitConversionType.UbgConversion);
            }

            staticItem.SetAxisUnitConversion(UnitConversionType.UbgConversion);

            return new MyStaticItem(staticItem);
        }

        /// <summary>
        /// Revert
        /// </summary>
        /// <param name="staticItem">DFS static item</param>
        /// <param name="data">Static data</param>
        public void Revert(ref IDfsStaticItem staticItem, ref Array data)
        {
            // Writing needs the undecorated static item; the data array is left alone.
            var staticItemDecorator = staticItem as MyStaticItem;
            if (staticItemDecorator != null)
            {
                staticItem = staticItemDecorator.StaticItem;
            }
        }

        private class MyDynamicItemInfo : DfsDynamicItemDecoratorBase
        {
            public MyDynamicItemInfo(IDfsDynamicItemInfo itemInfo)
                : base(itemInfo)
            {
            }

            /// <summary>
            /// Reports the quantity with its unit replaced by the user unit that EUM gives for the
            /// item type.
            /// </summary>
            public override eumQuantity Quantity
            {
                get
                {
                    var quantity = base.Quantity;

                    if (quantity.Item == eumItem.eumIItemUndefined)
                    {
                        return quantity;
                    }

                    int userUnit;
                    // The item type is cast to int for the lookup, and the returned id is cast
                    // back to eumUnit.
                    EUMWrapper.eumGetItemUserUnit((int) quantity.Item, out userUnit);

                    return eumQuantity.Create(quantity.Item, (eumUnit) userUnit);
                }
                // The setter only forwards the value; it neither requests a conversion nor repeats
                // the lookup.
                set
                {
                    base.Quantity = value;
                }
            }

            /// <summary>
            /// The axis unit is looked up from the axis geometry item type on every read. It is set
            /// on a clone so the wrapped axis stays unchanged.
            /// </summary>
            public override IDfsSpatialAxis SpatialAxis
            {
                get
                {
                    int userUnit;
                    EUMWrapper.eumGetItemUserUnit((int)base.SpatialAxis.GeometryItemType(), out userUnit);

                    var spatialAxisAxisUnit = (eumUnit)userUnit;

                    var clone = base.SpatialAxis.Clone();
                    clone.AxisUnit = spatialAxisAxisUnit;

                    return clone;
                }
            }
        }

        private class MyStaticItem : DfsStaticItemDecoratorBase
        {
            public MyStaticItem(IDfsStaticItem staticItem)
                : base(staticItem)
            {
            }

            /// <summary>
            /// Same lookup as the dynamic decorator; undefined items keep their quantity.
            /// </summary>
            public override eumQuantity Quantity
            {
                get
                {
                    var quantity = base.Quantity;

                    if (quantity.Item == eumItem.eumIItemUndefined)
                    {
                        return quantity;
                    }

                    int userUnit;
                    EUMWrapper.eumGetItemUserUnit((int) quantity.Item, out userUnit);

                    return eumQuantity.Create(quantity.Item, (eumUnit) userUnit);
                }
                set
                {
                    base.Quantity = value;
                }
            }

            /// <summary>
            /// A clone is returned so the wrapped static item's axis keeps its own unit.
            /// </summary>
            public override IDfsSpatialAxis SpatialAxis
            {
                get
                {
                    int userUnit;
                    EUMWrapper.eumGetItemUserUnit((int)base.SpatialAxis.GeometryItemType(), out userUnit);

                    var spatialAxisAxisUnit = (eumUnit)userUnit;

                    var clone = base.SpatialAxis.Clone();
                    clone.AxisUnit = spatialAxisAxisUnit;

                    return clone;
                }
            }
        }
    }
}
