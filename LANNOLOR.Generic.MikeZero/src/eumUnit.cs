/*
 * Defines unit codes as an enum whose numeric values are the codes passed to the unit library.
 * Several names are aliases that share one code.
 */
namespace LANNOLOR.Generic.MikeZero {
    /// <summary>
    /// Units of the unit system. The numbers are the unit codes that files and the unit library
    /// use: units come in groups of one hundred, one group per dimension (1000 lengths, 1800
    /// discharges, ...), and 0 is the undefined unit.
    /// </summary>
    public enum eumUnit {
        eumUUnitUndefined = 0,
        /// <summary>
        /// Alias of the undefined unit. Both names have the value 0 and compare equal.
        /// </summary>
        eumUnknownUnit = eumUUnitUndefined,

        eumUmeter = 1000,
        eumUmillimeter = 1002,
        /// <summary>
        /// Only the casing differs from eumUmillimeter; both are code 1002.
        /// </summary>
        eumUMilliMeter = eumUmillimeter,
        eumUfeet = 1003,
        eumUinch = 1004,

        eumUsec = 1400,
        eumUminute = 1401,

        eumUm3 = 1600,
        eumUft3 = 1603,

        eumUm3PerSec = 1800,
        eumUft3PerSec = 1801,
        eumUm3PerHour = 1802,
        eumUMgalPerDay = 1803,
        eumUacftPerDay = 1804,
        eumUGalPerMin = 1818,
        /// <summary>
        /// Same code (1818) as eumUGalPerMin. Enum.ToString on this value may return either name.
        /// </summary>
        eumUgalPerMin = eumUGalPerMin,
        eumUliterPerSec = 1819,
        eumUliterPerMin = 1820,
        eumUm3PerDay = 1821,
        eumUMlPerDay = 1822,
        eumUMgalUKPerDay = 1823,

        eumUmeterPerSec = 2000,
        eumUfeetPerSec = 2002,
        eumUmillimeterPerHour = 2004,
        eumUinchPerHour = 2016,

        eumUkgPerm3 = 2200,
        eumUmilliGramPerL = 2203,

        eumUm2 = 2800,

        eumUkg = 3200,

        eumUm3PerM = 3300,
        eumUm3PrMeterPrDay = 3400,

        eumUkgsPerSec = 4203,

        eumUkgPerMeterPerSec = 4300,

        eumUkwatt = 4702,

        eumUdegreeCelsius = 5800,
        eumUdegreeKelvin = 5801,
        eumUdegreeFahrenheit = 5802,

        eumUPascal = 6100,
        eumUNewtonPerSqrMeter = 6101,
        eumUkiloPascal = 6102,
        eumUPSI = 6103,
        eumUpsi = eumUPSI,
        eumUmeterOfWater = 6105,
        /// <summary>
        /// Alias of eumUmeterOfWater, code 6105.
        /// </summary>
        eumUmetresOfWater = eumUmeterOfWater,

        eumUPerSec = 6200,
        eumUPerM = 6300,

        eumUlongitudedegree = 6400,

        eumUUSDollar = 6500,

        eumUintCode = 6600,

        eumUdimensionless = 9900,
        eumUDimensionlessNumber = 9901,
        eumUPerCent = 9902,
        eumUPercent = eumUPerCent,
        /// <summary>
        /// Three names share code 9902, so parsing any of them gives the same value.
        /// </summary>
        eumUpercent = eumUPerCent,
    }
}
