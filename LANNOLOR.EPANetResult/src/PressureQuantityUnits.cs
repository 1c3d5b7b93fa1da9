namespace LANNOLOR.EPANetWrapper
{
    /// <summary>
    /// Enum of the pressure units option stored in the result file header.
    /// </summary>
    public enum PressureQuantityUnits
    {
        /// <summary>
        /// Values are compared with the header's Pressure_Units_Option integer, so they must stay
        /// in this order starting at zero.
        /// </summary>
        PSI = 0,    //!< pounds per square inch
        KPA,        //!< kilopascals
        MCOL,       //!< meters of water column
    }
}
