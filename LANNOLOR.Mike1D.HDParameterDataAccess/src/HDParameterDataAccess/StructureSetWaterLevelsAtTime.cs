namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    #region StructureSetWaterLevelsAtTime

    /// <summary>
    ///     Defines when the set water level is true.
    /// </summary>
    public enum StructureSetWaterLevelsAtTime
    {
        /// <summary>
        ///     The water level condition is true for the current step N.
        /// </summary>
        WaterLevelAtN,

        /// <summary>
        ///     The water level condition is true for the predicted step Nph.
        /// </summary>
        WaterLevelAtNph,

        /// <summary>
        ///     The water level condition is true for the next step N+1.
        /// </summary>
        WaterLevelAtNp1
    }

    #endregion StructureSetWaterLevelsAtTime
}
