namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Network element a channel of a flat result file (crf, prf) belongs to, derived from the
    /// result number of its item type.
    /// </summary>
    public enum GeometryType
    {
        /// <summary>Result number not known</summary>
        Undefined,
        /// <summary>Not tied to a network element (global or catchment values)</summary>
        None,
        /// <summary>The time channel</summary>
        Time,
        /// <summary>Grid point of a pipe or reach</summary>
        Pipe,
        /// <summary>Node</summary>
        Node,
        Pump,
        Valve,
        Curb,
        Weir,
        AllWeirs,
        Orifice,
    }
}
