namespace LANNOLOR.EPANetWrapper
{
    /// <summary>
    /// Enum of the flow units option stored in the result file header.
    /// </summary>
    public enum HydraulicFlowUnitsOption
    {
        /// <summary>
        /// Values are compared with the header's Flow_Units_Option integer, so they must stay in
        /// this order starting at zero.
        /// </summary>
        CFS = 0,    //!< cubic feet per second
        GPM,        //!< gallons per minute
        MGD,        //!< million gallons per day
        IMGD,       //!< imperial million gallons per day
        AFD,        //!< acre-feet per day
        LPS,        //!< liters per second
        LPM,        //!< liters per minute
        MLD,        //!< million liters per day
        CMH,        //!< cubic meters per hour
        CMD,        //!< cubic meters per day
    }
}
