using System;

namespace LANNOLOR.Generic.MikeZero.eumUtil {
    /// <summary>
    /// Converts values from one unit into another unit of the same dimension. The scale and
    /// offset are looked up once, when the converter is made.
    /// </summary>
    public class UnitConverter {

        private readonly double _factor;
        private readonly double _offset;

        /// <summary>
        /// Throws if either unit is unknown or the two units are not of the same dimension.
        /// </summary>
        public UnitConverter(int fromUnit, int toUnit) {
            double fromScale, fromOffset, toScale, toOffset;
            if(!EUMWrapper.eumUnitsEqv(fromUnit, toUnit)
                || !EUMWrapper.eumUnitGetParameters(fromUnit, out fromScale, out fromOffset, new double[7], new double[7])
                || !EUMWrapper.eumUnitGetParameters(toUnit, out toScale, out toOffset, new double[7], new double[7]))
                throw new ArgumentException("Units " + fromUnit + " and " + toUnit + " are not equivalent");
            // base = value * scale + offset for both units.
            _factor = fromScale / toScale;
            _offset = (fromOffset - toOffset) / toScale;
        }

        public double Convert(double value) {
            return value * _factor + _offset;
        }

        /// <summary>
        /// Converts the values in place; values equal to the delete value are left as they are.
        /// </summary>
        public void Convert(double[] values, double deleteValue) {
            for (int i = 0; i < values.Length; i++) {
                if (values[i] != deleteValue)
                    values[i] = Convert(values[i]);
            }
        }
    }
}
