namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>Time series type</summary>
    public enum TsTimeType
    {
        /// <summary>No time</summary>
        Undefined_Time = 0,
        /// <summary>Equidistant relative time axis</summary>
        Equidistant_Relative = 1,
        /// <summary>Non-equidistant relative time axis</summary>
        Non_Equidistant_Relative = 2,
        /// <summary>Equidistant calendar time axis</summary>
        Equidistant_Calendar = 3,
        /// <summary>Non-equidistant calendar time axis</summary>
        Non_Equidistant_Calendar = 4
    }

    /// <summary>Time series load state</summary>
    public enum TsLoadState
    {
        /// <summary>Non loaded</summary>
        NotLoaded = 0,
        /// <summary>Header loaded</summary>
        HeaderLoaded = 1,
        /// <summary>Data loaded</summary>
        DataLoaded = 2
    }
}
