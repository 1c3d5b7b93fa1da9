/*
 * Collects the settings of one item through the ItemInfo object that a subclass supplies, passing
 * each setter straight on to it. Set and SetAxis also record that they have been called, and
 * Validate reports which of those two calls is still missing; the reference, orientation and unit
 * conversion setters are not tracked. SetDefaults puts both the value and the axis unit conversion
 * to NoConversion with an undefined unit.
 */
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Defines an item in a dfs file
    /// </summary>
    public abstract class DfsAbstractItemBuilder
    {
        /// <summary>
        /// Only Set and SetAxis turn these on, and nothing turns them off again, so Validate only
        /// checks that each call happened at least once.
        /// </summary>
        protected bool _isSetNameQuantityDataType;
        protected bool _isSetSpatialAxis;

        internal abstract DfsItemInfo ItemInfo { get; }

        protected void SetDefaults()
        {
            ItemInfo.SetUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
            ItemInfo.SetAxisUnitConversion(UnitConversionType.NoConversion, eumUnit.eumUUnitUndefined);
        }

        internal IDfsSpatialAxis SpatialAxis
        {
            get { return ItemInfo.SpatialAxis; }
        }

        internal DfsSimpleType DataType
        {
            get { return ItemInfo.DataType; }
        }

        public void Set(string name, eumQuantity quantity, DfsSimpleType dataType)
        {
            ItemInfo.Name = name;
            ItemInfo.Quantity = quantity;
            ItemInfo.DataType = dataType;
            _isSetNameQuantityDataType = true;
        }

        public void SetAxis(IDfsSpatialAxis spatialAxis)
        {
            ItemInfo.SpatialAxis = spatialAxis;
            // The element count comes from the axis given here, through its SizeOfData, in the
            // same call.
            ItemInfo.ElementCount = spatialAxis.SizeOfData;
            _isSetSpatialAxis = true;
        }

        public void SetReferenceCoordinates(float x, float y, float z)
        {
            ItemInfo.SetReferenceCoordinates(x, y, z);
        }

        public void SetOrientation(float alpha, float phi, float theta)
        {
            ItemInfo.SetOrientation(alpha, phi, theta);
        }

        public void SetUnitConversion(UnitConversionType convType, eumUnit unit)
        {
            ItemInfo.SetUnitConversion(convType, unit);
        }

        public void SetAxisUnitConversion(UnitConversionType convType, eumUnit unit)
        {
            ItemInfo.SetAxisUnitConversion(convType, unit);
        }

        /// <summary>
        /// Returns a list of error messages. If list is empty everything is fine
        /// </summary>
        public virtual List<string> Validate()
        {
            // Both checks always run, so a builder with neither call made gets two messages.
            var errorList = new List<string>();

            if (!_isSetNameQuantityDataType)
                errorList.Add(string.Format("Name, Quantity and DataType has not been set."));
            if (!_isSetSpatialAxis)
                errorList.Add(string.Format("Spatial axis has not been set."));

            return errorList;
        }
    }
}
