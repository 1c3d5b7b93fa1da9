namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Linear conversion of values read from a flat result file: value * Factor + Offset.
    /// </summary>
    public class UnitConversionFactors
    {
        /// <summary>Factor</summary>
        public double Factor = 1;

        /// <summary>Offset, added after the factor</summary>
        public double Offset;

        /// <summary>No conversion: factor 1 and offset 0</summary>
        public static UnitConversionFactors Default()
        {
            return new UnitConversionFactors();
        }

        /// <summary>The converted value</summary>
        public double Convert(double value)
        {
            return value * Factor + Offset;
        }
    }
}
