namespace LANNOLOR.Generic.MikeZero.EUM {
    /// <summary>
    /// Conversion of values between a unit and the base (SI) unit of its dimension.
    /// </summary>
    public static class eumUnitExtensions {

        /// <summary>
        /// Converts a value given in the unit into the base unit. An unknown unit leaves the value
        /// unchanged.
        /// </summary>
        public static double ConvertToBase(this eumUnit unit, double value) {
            int baseUnit;
            string baseText;
            double result;
            if(EUMWrapper.eumGetBaseUnit((int)unit, out baseUnit, out baseText) && EUMWrapper.eumConvertUnit((int)unit, value, baseUnit, out result))
                return result;
            return value;
        }

        /// <summary>
        /// Converts a value given in the base unit into the unit. An unknown unit leaves the value
        /// unchanged.
        /// </summary>
        public static double ConvertFromBase(this eumUnit unit, double value) {
            int baseUnit;
            string baseText;
            double result;
            if(EUMWrapper.eumGetBaseUnit((int)unit, out baseUnit, out baseText) && EUMWrapper.eumConvertUnit(baseUnit, value, (int)unit, out result))
                return result;
            return value;
        }
    }
}
