namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Flow unit options of the water distribution results (the "TargetUnitSystem" connection
    /// option and the files' flow unit option). 0 to 4 are US units, 5 to 9 metric units; KB1,
    /// LCD and KB2 have no flow unit of their own.
    /// </summary>
    public enum FlowUnitsType
    {
        CFS = 0,
        GPM = 1,
        MGD = 2,
        IMGD = 3,
        AFD = 4,
        LPS = 5,
        LPM = 6,
        MLD = 7,
        CMH = 8,
        CMD = 9,
        KB1 = 10,
        LCD = 11,
        KB2 = 12,
        CMS = 13,
    }

    /// <summary>
    /// The flow unit options of <see cref="FlowUnitsType"/> as the whrx bridge names them: TANK,
    /// HPS and PERMIN are the options without a flow unit of their own (10 to 12).
    /// </summary>
    public enum FlowUnitTypes
    {
        CFS = 0,
        GPM = 1,
        MGD = 2,
        IMGD = 3,
        AFD = 4,
        LPS = 5,
        LPM = 6,
        MLD = 7,
        CMH = 8,
        CMD = 9,
        TANK = 10,
        HPS = 11,
        PERMIN = 12,
    }

    /// <summary>
    /// Pressure unit options: psi, kilopascal, metres of water.
    /// </summary>
    public enum PressureUnits
    {
        PSI = 0,
        KPA = 1,
        KM = 2,
    }
}
