using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Types of unit conversion available.
    /// </summary>
    [Guid("038A7008-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    public enum UnitConversionType
    {
        /// <summary>
        /// The data stored on disk is given to the user directly without any
        /// data conversions being applied. The user is responsible for conversion
        /// of all unit values that are given in the file.
        /// </summary>
        NoConversion,
        /// <summary>
        /// All dynamic item and spatial axis units are substituted to 'base' dimensional.ics
        /// units. These are meters (m), seconds  (s), kilograms (kg), degrees celcius (c),
        /// and for angles radians (rad).
        /// </summary>
        UbgConversion,
        /// <summary>
        /// Dynamic item data values are converted to a specified unit. Data is
        /// still read and stored on disk as they are. This is for example converting between
        /// meters and kilometers.
        /// </summary>
        FreeConversion,
        /// <summary>
        /// Today this conversion type treats data as a read-only file. This conversion type
        /// is only used when working with an old file that has a specific unit not in the current
        /// eum registration structure.
        /// </summary>
        FirstRegisteredUnitConversion
    };
}
