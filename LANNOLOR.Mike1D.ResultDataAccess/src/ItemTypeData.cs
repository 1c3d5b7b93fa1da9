using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// What an item descriptor of a flat result file (crf, prf) stands for: the quantity of its
    /// channels, the network element they belong to and the conversion of their values.
    /// </summary>
    public class ItemTypeData
    {
        /// <summary>Quantity of the channels of this item type</summary>
        public IQuantity Quantity;

        /// <summary>Network element the channels belong to</summary>
        public GeometryType GeometryType;

        /// <summary>Conversion of the values of the channels</summary>
        public UnitConversionFactors UnitConversionFactors = UnitConversionFactors.Default();
    }
}
