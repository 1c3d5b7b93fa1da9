namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Read bridge of a water distribution result file, telling the unit options of the file.
    /// </summary>
    public interface IEpanetResultReadBridge : IResultReadBridge
    {
        /// <summary>
        /// Flow unit option: 0 to 4 are US units (CFS, GPM, MGD, IMGD, AFD), 5 to 9 metric units
        /// (LPS, LPM, MLD, CMH, CMD).
        /// </summary>
        int FlowUnitOption { get; }

        /// <summary>
        /// Pressure unit option: 0 psi, 1 kPa, 2 metres.
        /// </summary>
        int PressureUnitOption { get; }

        /// <summary>
        /// Id of the source tracing node, null when there is none.
        /// </summary>
        string SourceTracingNode { get; }
    }
}
