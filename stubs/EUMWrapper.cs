// Stands in for the native unit library and its binding class EUMWrapper: a managed table of
// the item types and units the code names, each unit with its scale and offset to the base
// (SI) unit of its dimension (base = value * scale + offset), and the conversions built on it.
// The user unit of an item is the first unit of its unit sequence.
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero {
    public static class EUMWrapper {

        private class UnitDef {
            public int Code;
            public string Key;
            public string Abbreviation;
            public string Description;
            public string Dimension;
            public double Scale;
            public double Offset;
        }

        private class ItemDef {
            public int Code;
            public string Key;
            public string Description;
            public string Dimension;
        }

        // Dimension keys
        private const string Undef = "undefined";
        private const string L = "L";
        private const string T = "T";
        private const string L2 = "L2";
        private const string L3 = "L3";
        private const string L3T = "L3/T";
        private const string LT = "L/T";
        private const string ML3 = "M/L3";
        private const string M = "M";
        private const string MT = "M/T";
        private const string MLT = "M/L/T";
        private const string L3L = "L3/L";
        private const string L2T = "L2/T";
        private const string Power = "M*L2/T3";
        private const string Temp = "Temperature";
        private const string Press = "M/L/T2";
        private const string PerT = "1/T";
        private const string PerL = "1/L";
        private const string Angle = "Angle";
        private const string Currency = "Currency";
        private const string Code = "Code";
        private const string Dimless = "-";

        private const double Ft = 0.3048;
        private const double Ft3 = Ft * Ft * Ft;
        private const double UsGal = 0.003785411784;
        private const double UkGal = 0.00454609;
        private const double AcreFt = 1233.48183754752;
        private const double Day = 86400.0;

        // Units of one dimension are listed base unit first.
        private static readonly UnitDef[] _unitTable = {
            U(0, "eumUUnitUndefined", "", "undefined", Undef, 1.0, 0.0),

            U(1000, "eumUmeter", "m", "meter", L, 1.0, 0.0),
            U(1002, "eumUmillimeter", "mm", "millimeter", L, 0.001, 0.0),
            U(1003, "eumUfeet", "ft", "feet", L, Ft, 0.0),
            U(1004, "eumUinch", "in", "inch", L, 0.0254, 0.0),

            U(1400, "eumUsec", "sec", "second", T, 1.0, 0.0),
            U(1401, "eumUminute", "min", "minute", T, 60.0, 0.0),

            U(1600, "eumUm3", "m^3", "cubic meter", L3, 1.0, 0.0),
            U(1603, "eumUft3", "ft^3", "cubic feet", L3, Ft3, 0.0),

            U(1800, "eumUm3PerSec", "m^3/s", "cubic meter per second", L3T, 1.0, 0.0),
            U(1801, "eumUft3PerSec", "ft^3/s", "cubic feet per second", L3T, Ft3, 0.0),
            U(1802, "eumUm3PerHour", "m^3/hour", "cubic meter per hour", L3T, 1.0 / 3600.0, 0.0),
            U(1803, "eumUMgalPerDay", "Mgal/day", "million US gallons per day", L3T, 1.0e6 * UsGal / Day, 0.0),
            U(1804, "eumUacftPerDay", "acft/day", "acre feet per day", L3T, AcreFt / Day, 0.0),
            U(1818, "eumUGalPerMin", "gal/min", "US gallons per minute", L3T, UsGal / 60.0, 0.0),
            U(1819, "eumUliterPerSec", "l/s", "liter per second", L3T, 0.001, 0.0),
            U(1820, "eumUliterPerMin", "l/min", "liter per minute", L3T, 0.001 / 60.0, 0.0),
            U(1821, "eumUm3PerDay", "m^3/day", "cubic meter per day", L3T, 1.0 / Day, 0.0),
            U(1822, "eumUMlPerDay", "Ml/day", "megaliter per day", L3T, 1000.0 / Day, 0.0),
            U(1823, "eumUMgalUKPerDay", "MgalUK/day", "million UK gallons per day", L3T, 1.0e6 * UkGal / Day, 0.0),

            U(2000, "eumUmeterPerSec", "m/s", "meter per second", LT, 1.0, 0.0),
            U(2002, "eumUfeetPerSec", "ft/s", "feet per second", LT, Ft, 0.0),
            U(2004, "eumUmillimeterPerHour", "mm/hour", "millimeter per hour", LT, 0.001 / 3600.0, 0.0),
            U(2016, "eumUinchPerHour", "in/hour", "inch per hour", LT, 0.0254 / 3600.0, 0.0),

            U(2200, "eumUkgPerm3", "kg/m^3", "kilogram per cubic meter", ML3, 1.0, 0.0),
            U(2203, "eumUmilliGramPerL", "mg/l", "milligram per liter", ML3, 0.001, 0.0),

            U(2800, "eumUm2", "m^2", "square meter", L2, 1.0, 0.0),
            U(2801, "eumUft2", "ft^2", "square feet", L2, Ft * Ft, 0.0),

            U(3200, "eumUkg", "kg", "kilogram", M, 1.0, 0.0),
            U(3202, "eumUlb", "lb", "pound", M, 0.45359237, 0.0),
            U(3203, "eumUton", "ton", "short ton", M, 907.18474, 0.0),

            U(3300, "eumUm3PerM", "m^3/m", "cubic meter per meter", L3L, 1.0, 0.0),

            U(3400, "eumUm3PrMeterPrDay", "m^3/m/day", "cubic meter per meter per day", L2T, 1.0 / Day, 0.0),

            U(4203, "eumUkgsPerSec", "kg/s", "kilogram per second", MT, 1.0, 0.0),

            U(4300, "eumUkgPerMeterPerSec", "kg/m/s", "kilogram per meter per second", MLT, 1.0, 0.0),

            U(4702, "eumUkwatt", "kW", "kilowatt", Power, 1000.0, 0.0),

            U(5800, "eumUdegreeCelsius", "deg C", "degree Celsius", Temp, 1.0, 0.0),
            U(5801, "eumUdegreeKelvin", "deg K", "degree Kelvin", Temp, 1.0, -273.15),
            U(5802, "eumUdegreeFahrenheit", "deg F", "degree Fahrenheit", Temp, 5.0 / 9.0, -32.0 * 5.0 / 9.0),

            U(6100, "eumUPascal", "Pa", "pascal", Press, 1.0, 0.0),
            U(6101, "eumUNewtonPerSqrMeter", "N/m^2", "newton per square meter", Press, 1.0, 0.0),
            U(6102, "eumUkiloPascal", "kPa", "kilopascal", Press, 1000.0, 0.0),
            U(6103, "eumUPSI", "psi", "pound per square inch", Press, 6894.757293168361, 0.0),
            U(6105, "eumUmeterOfWater", "m H2O", "meter of water", Press, 9806.65, 0.0),

            U(6200, "eumUPerSec", "1/s", "per second", PerT, 1.0, 0.0),

            U(6300, "eumUPerM", "1/m", "per meter", PerL, 1.0, 0.0),

            U(6400, "eumUlongitudedegree", "deg", "degree", Angle, 1.0, 0.0),

            U(6500, "eumUUSDollar", "$", "US dollar", Currency, 1.0, 0.0),

            U(6600, "eumUintCode", "int code", "integer code", Code, 1.0, 0.0),

            U(9900, "eumUdimensionless", "-", "dimensionless", Dimless, 1.0, 0.0),
            U(9901, "eumUDimensionlessNumber", "()", "dimensionless number", Dimless, 1.0, 0.0),
            U(9902, "eumUPerCent", "%", "percent", Dimless, 0.01, 0.0),
        };

        private static readonly ItemDef[] _itemTable = {
            I(999, "eumIItemUndefined", "Undefined", Undef),

            I(100000, "eumIWaterLevel", "Water Level", L),
            I(100001, "eumIDischarge", "Discharge", L3T),
            I(100006, "eumIArea", "Area", L2),
            I(100007, "eumIConcentration", "Concentration", ML3),
            I(100010, "eumI100010", "Load Volume", L3T),
            I(100011, "eumI100011", "Item 100011", L),
            I(100016, "eumIVelocity", "Velocity", LT),
            I(100026, "eumI100026", "Item 100026", M),
            I(100035, "eumI100035", "Item 100035", L3),
            I(100036, "eumI100036", "Item 100036", M),
            I(100037, "eumI100037", "Item 100037", L3),
            I(100038, "eumI100038", "Item 100038", L3),
            I(100046, "eumIMassTransport", "Mass Transport", MT),
            I(100059, "eumI100059", "Item 100059", L),
            I(100061, "eumIInfiltration", "Infiltration", LT),
            I(100062, "eumIRainfallIntensity", "Rainfall Intensity", LT),
            I(100069, "eumI100069", "Item 100069", L),
            I(100070, "eumI100070", "Item 100070", LT),
            I(100089, "eumIWaterDemand", "Water Demand", L3T),
            I(100143, "eumI100143", "Item 100143", L),
            I(100146, "eumIWaterDepth", "Water Depth", L),
            I(100178, "eumI100178", "Item 100178", Temp),
            I(100185, "eumI100185", "Item 100185", L),
            I(100186, "eumI100186", "Item 100186", L),
            I(100269, "eumI100269", "Item 100269", LT),
            I(100280, "eumI100280", "Item 100280", L),
            I(100307, "eumI100307", "Item 100307", L),
            I(100372, "eumIHead", "Head", L),
            I(100384, "eumI100384", "Item 100384", LT),
            I(100399, "eumI100399", "Water Age", T),
            I(100430, "eumI100430", "Flow", L3T),
            I(100432, "eumI100432", "Item 100432", LT),
            I(100442, "eumI100442", "Liquid Level", L),
            I(100450, "eumIPressure", "Pressure", Press),
            I(100461, "eumIMeanParticleDiameter", "Mean Particle Diameter", L),
            I(110220, "eumI110220", "Item 110220", L),
            I(110230, "eumI110230", "Item 110230", L3),

            I((int)eumItem.eumIAccumulatedEntityPerTime, "eumIAccumulatedEntityPerTime", "Accumulated Entity per Time", L3),
            I((int)eumItem.eumIAirFlow, "eumIAirFlow", "Air Flow", L3T),
            I((int)eumItem.eumIBathymetry, "eumIBathymetry", "Bathymetry", L),
            I((int)eumItem.eumIBedLevel, "eumIBedLevel", "Bed Level", L),
            I((int)eumItem.eumIBedLevelChange, "eumIBedLevelChange", "Bed Level Change", L),
            I((int)eumItem.eumIBedLoad, "eumIBedLoad", "Bed Load", MLT),
            I((int)eumItem.eumICapillaryFlux, "eumICapillaryFlux", "Capillary Flux", LT),
            I((int)eumItem.eumIChainage, "eumIChainage", "Chainage", L),
            I((int)eumItem.eumICompMass, "eumICompMass", "Component Mass", M),
            I((int)eumItem.eumICompTransp, "eumICompTransp", "Component Transport", MT),
            I((int)eumItem.eumIConcentrationNonDim, "eumIConcentrationNonDim", "Concentration, Non-dimensional", Undef),
            I((int)eumItem.eumIDemand, "eumIDemand", "Demand", L3T),
            I((int)eumItem.eumIDemandFraction, "eumIDemandFraction", "Demand Fraction", L3T),
            I((int)eumItem.eumIDepth, "eumIDepth", "Depth", L),
            I((int)eumItem.eumIDiameter, "eumIDiameter", "Diameter", L),
            I((int)eumItem.eumIDimensionlessShearStress, "eumIDimensionlessShearStress", "Dimensionless Shear Stress", Dimless),
            I((int)eumItem.eumIDischargeIntegrated, "eumIDischargeIntegrated", "Discharge, Integrated", L3),
            I((int)eumItem.eumIDischargeIntegratedOverTime, "eumIDischargeIntegratedOverTime", "Discharge Integrated over Time", L3),
            I((int)eumItem.eumIEasting, "eumIEasting", "Easting", L),
            I((int)eumItem.eumIEffectCalculated, "eumIEffectCalculated", "Effect, Calculated", Power),
            I((int)eumItem.eumIEfficiency, "eumIEfficiency", "Efficiency", Dimless),
            I((int)eumItem.eumIEvaporation, "eumIEvaporation", "Evaporation", L),
            I((int)eumItem.eumIEvaporationIntensity, "eumIEvaporationIntensity", "Evaporation Intensity", LT),
            I((int)eumItem.eumIEvaporationRate, "eumIEvaporationRate", "Evaporation Rate", LT),
            I((int)eumItem.eumIExpenses, "eumIExpenses", "Expenses", Currency),
            I((int)eumItem.eumIFlowVelocity, "eumIFlowVelocity", "Flow Velocity", LT),
            I((int)eumItem.eumIFluidVolume, "eumIFluidVolume", "Fluid Volume", L3),
            I((int)eumItem.eumIFrictionFactor, "eumIFrictionFactor", "Friction Factor", Undef),
            I((int)eumItem.eumIGeneralWaterQuality, "eumIGeneralWaterQuality", "Water Quality", ML3),
            I((int)eumItem.eumIGeographicalCoordinate, "eumIGeographicalCoordinate", "Geographical Coordinate", L),
            I((int)eumItem.eumIGeometricalVolume, "eumIGeometricalVolume", "Geometrical Volume", L3),
            I((int)eumItem.eumIHeadLoss, "eumIHeadLoss", "Head Loss", L),
            I((int)eumItem.eumIInfiltrationDepth, "eumIInfiltrationDepth", "Infiltration Depth", L),
            I((int)eumItem.eumIIntegerCode, "eumIIntegerCode", "Integer Code", Code),
            I((int)eumItem.eumIIrrigation, "eumIIrrigation", "Irrigation", L),
            I((int)eumItem.eumIIrrigationRate, "eumIIrrigationRate", "Irrigation Rate", LT),
            I((int)eumItem.eumIItemGeometry1D, "eumIItemGeometry1D", "Item Geometry 1D", L),
            I((int)eumItem.eumILayerThickness, "eumILayerThickness", "Layer Thickness", L),
            I((int)eumItem.eumILength, "eumILength", "Length", L),
            I((int)eumItem.eumILoadFraction, "eumILoadFraction", "Load Fraction", Dimless),
            I((int)eumItem.eumILongitude, "eumILongitude", "Longitude", Angle),
            I((int)eumItem.eumIMassModelVolume, "eumIMassModelVolume", "Mass Model Volume", L3),
            I((int)eumItem.eumIMassOnCatchment, "eumIMassOnCatchment", "Mass on Catchment", M),
            I((int)eumItem.eumIMassPerUnitArea, "eumIMassPerUnitArea", "Mass per Unit Area", M),
            I((int)eumItem.eumIMass_transport, "eumIMass_transport", "Mass Transport", MT),
            I((int)eumItem.eumIPercentage, "eumIPercentage", "Percentage", Dimless),
            I((int)eumItem.eumIPumpSetting, "eumIPumpSetting", "Pump Setting", Undef),
            I((int)eumItem.eumIPumpStatusCode, "eumIPumpStatusCode", "Pump Status Code", Undef),
            I((int)eumItem.eumIRainfall, "eumIRainfall", "Rainfall", L),
            I((int)eumItem.eumIRainfallRate, "eumIRainfallRate", "Rainfall Rate", LT),
            I((int)eumItem.eumIRateOfChangeItem, "eumIRateOfChangeItem", "Rate of Change", LT),
            I((int)eumItem.eumIReactionRate, "eumIReactionRate", "Reaction Rate", Undef),
            I((int)eumItem.eumIRecharge, "eumIRecharge", "Recharge", LT),
            I((int)eumItem.eumIResistance, "eumIResistance", "Resistance", L),
            I((int)eumItem.eumIShearStress, "eumIShearStress", "Shear Stress", Press),
            I((int)eumItem.eumITimeVaryingLayerDistributionSedimentTransportModel1D, "eumITimeVaryingLayerDistributionSedimentTransportModel1D", "Time Varying Layer Distribution", Dimless),
            I((int)eumItem.eumITotalSedimentVolumeChangePrLength, "eumITotalSedimentVolumeChangePrLength", "Total Sediment Volume Change per Length", L2T),
            I((int)eumItem.eumIVolume, "eumIVolume", "Volume", L3),
            I((int)eumItem.eumIWaterVolume, "eumIWaterVolume", "Water Volume", L3),
            I((int)eumItem.eumIY_coordinate, "eumIY_coordinate", "Y-coordinate", L),
            I((int)eumItem.eumI_Time_since_start, "eumI_Time_since_start", "Time since Start", T),
        };

        /// <summary>
        /// Only the units and item types in the two tables above are known here. Any other code
        /// makes every lookup and conversion return false, while the native library knows many more
        /// units and item types.
        /// </summary>
        private static readonly Dictionary<int, UnitDef> _units = new Dictionary<int, UnitDef>();
        private static readonly Dictionary<int, ItemDef> _items = new Dictionary<int, ItemDef>();

        static EUMWrapper() {
            foreach(UnitDef u in _unitTable)
                _units.Add(u.Code, u);
            foreach(ItemDef i in _itemTable)
                _items.Add(i.Code, i);
        }

        private static UnitDef U(int code, string key, string abbreviation, string description, string dimension, double scale, double offset) {
            return new UnitDef { Code = code, Key = key, Abbreviation = abbreviation, Description = description, Dimension = dimension, Scale = scale, Offset = offset };
        }

        private static ItemDef I(int code, string key, string description, string dimension) {
            return new ItemDef { Code = code, Key = key, Description = description, Dimension = dimension };
        }

        private static UnitDef FindUnit(int unit) {
            UnitDef u;
            return _units.TryGetValue(unit, out u) ? u : null;
        }

        private static ItemDef FindItem(int item) {
            ItemDef i;
            return _items.TryGetValue(item, out i) ? i : null;
        }

        /// <summary>
        /// The units of the item's dimension, base unit first.
        /// </summary>
        private static List<UnitDef> ItemUnits(ItemDef item) {
            List<UnitDef> list = new List<UnitDef>();
            foreach(UnitDef u in _unitTable)
                if(u.Dimension == item.Dimension)
                    list.Add(u);
            return list;
        }

        private static double ToUnit(UnitDef from, double value, UnitDef to) {
            return (value * from.Scale + from.Offset - to.Offset) / to.Scale;
        }

        /// <summary>
        /// Converts value from unit fromUnit to unit toUnit. False if a unit is unknown or the units
        /// are of different dimensions; result is then 0.
        /// </summary>
        public static bool eumConvertUnit(int fromUnit, double value, int toUnit, out double result) {
            result = 0;
            UnitDef from = FindUnit(fromUnit), to = FindUnit(toUnit);
            if(from == null || to == null || from.Dimension != to.Dimension)
                return false;
            result = ToUnit(from, value, to);
            return true;
        }

        /// <summary>
        /// The unit at position seq (1 = the item's base unit) of the item's unit sequence and its
        /// abbreviation. False past the end of the sequence or for an unknown item.
        /// </summary>
        public static bool eumGetItemUnitSeq(int item, int seq, out int unit, out string abbreviation) {
            unit = 0;
            abbreviation = null;
            ItemDef i = FindItem(item);
            if(i == null)
                return false;
            List<UnitDef> units = ItemUnits(i);
            if(seq < 1 || seq > units.Count)
                return false;
            unit = units[seq - 1].Code;
            abbreviation = units[seq - 1].Abbreviation;
            return true;
        }

        /// <summary>
        /// The base (SI) unit of the unit's dimension and the base unit's abbreviation.
        /// </summary>
        public static bool eumGetBaseUnit(int unit, out int baseUnit, out string baseAbbreviation) {
            baseUnit = 0;
            baseAbbreviation = null;
            UnitDef u = FindUnit(unit);
            if(u == null)
                return false;
            foreach(UnitDef b in _unitTable) {
                if(b.Dimension == u.Dimension) {
                    baseUnit = b.Code;
                    baseAbbreviation = b.Abbreviation;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if both units are known and of the same dimension.
        /// </summary>
        public static bool eumUnitsEqv(int unit1, int unit2) {
            UnitDef u1 = FindUnit(unit1), u2 = FindUnit(unit2);
            return u1 != null && u2 != null && u1.Dimension == u2.Dimension;
        }

        /// <summary>
        /// True if the unit belongs to the item. The undefined item takes any known unit.
        /// </summary>
        public static bool eumItemUnitEqv(int item, int unit) {
            ItemDef i = FindItem(item);
            UnitDef u = FindUnit(unit);
            return i != null && u != null && (i.Dimension == u.Dimension || i.Code == (int)eumItem.eumIItemUndefined);
        }

        /// <summary>
        /// The unit the user shows the item in: the first unit of the item's unit sequence.
        /// </summary>
        public static bool eumGetItemUserUnit(int item, out int unit) {
            string abbreviation;
            return eumGetItemUnitSeq(item, 1, out unit, out abbreviation);
        }

        /// <summary>
        /// Converts value from unit to the user unit of the item.
        /// </summary>
        public static bool eumConvertToUserUnit(int item, int unit, double value, out double result) {
            int userUnit;
            if(!eumGetItemUserUnit(item, out userUnit)) {
                result = 0;
                return false;
            }
            return eumConvertUnit(unit, value, userUnit, out result);
        }

        /// <summary>
        /// Converts the first count values in place from fromUnit to toUnit. Values equal to
        /// deleteValue are left as they are.
        /// </summary>
        public static bool eumConvertItemArrayD(int fromUnit, int toUnit, double[] values, int count, double deleteValue) {
            UnitDef from = FindUnit(fromUnit), to = FindUnit(toUnit);
            if(from == null || to == null || from.Dimension != to.Dimension)
                return false;
            for(int k = 0; k < count; k++)
                if(values[k] != deleteValue)
                    values[k] = ToUnit(from, values[k], to);
            return true;
        }

        /// <summary>
        /// Float version of eumConvertItemArrayD.
        /// </summary>
        public static bool eumConvertItemArrayF(int fromUnit, int toUnit, float[] values, int count, float deleteValue) {
            UnitDef from = FindUnit(fromUnit), to = FindUnit(toUnit);
            if(from == null || to == null || from.Dimension != to.Dimension)
                return false;
            for(int k = 0; k < count; k++)
                if(values[k] != deleteValue)
                    values[k] = (float)ToUnit(from, values[k], to);
            return true;
        }

        /// <summary>
        /// Converts the first count values in place from unit to the user unit of the item.
        /// </summary>
        public static bool eumConvertItemArrayToUserUnitD(int item, int unit, double[] values, int count, double deleteValue) {
            int userUnit;
            return eumGetItemUserUnit(item, out userUnit) && eumConvertItemArrayD(unit, userUnit, values, count, deleteValue);
        }

        public static bool eumConvertItemArrayToUserUnitF(int item, int unit, float[] values, int count, float deleteValue) {
            int userUnit;
            return eumGetItemUserUnit(item, out userUnit) && eumConvertItemArrayF(unit, userUnit, values, count, deleteValue);
        }

        /// <summary>
        /// Finds a unit from its tag: its abbreviation or its key, compared without case.
        /// </summary>
        public static bool eumGetUnitTag(string tag, out int unit) {
            unit = 0;
            if(tag == null)
                return false;
            foreach(UnitDef u in _unitTable) {
                if(string.Equals(u.Abbreviation, tag, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(u.Key, tag, StringComparison.OrdinalIgnoreCase)) {
                    unit = u.Code;
                    return true;
                }
            }
            return false;
        }

        public static bool eumGetUnitAbbreviation(int unit, out string abbreviation) {
            UnitDef u = FindUnit(unit);
            abbreviation = u == null ? null : u.Abbreviation;
            return u != null;
        }

        public static bool eumGetUnitDescription(int unit, out string description) {
            UnitDef u = FindUnit(unit);
            description = u == null ? null : u.Description;
            return u != null;
        }

        public static bool eumGetUnitKey(int unit, out string key) {
            UnitDef u = FindUnit(unit);
            key = u == null ? null : u.Key;
            return u != null;
        }

        public static bool eumGetItemTypeKey(int item, out string key) {
            ItemDef i = FindItem(item);
            key = i == null ? null : i.Key;
            return i != null;
        }

        public static bool eumGetItemTypeDescription(int item, out string description) {
            ItemDef i = FindItem(item);
            description = i == null ? null : i.Description;
            return i != null;
        }

        /// <summary>
        /// Scale and offset of the unit to the base unit of its dimension (base = value * scale +
        /// offset). The exponent arrays are not filled.
        /// </summary>
        public static bool eumUnitGetParameters(int unit, out double scale, out double offset, double[] exponents, double[] unitExponents) {
            UnitDef u = FindUnit(unit);
            scale = u == null ? 1.0 : u.Scale;
            offset = u == null ? 0.0 : u.Offset;
            return u != null;
        }
    }
}
