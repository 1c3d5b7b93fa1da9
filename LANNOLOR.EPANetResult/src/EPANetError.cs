namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Enum of the EPANet error codes.
    /// </summary>
    public enum EPANetError
    {
        // for functions
        F_NO_ERROR = 0,
        /// <summary>
        /// Values below 1000 are not failures; reaching the end of the file is reported as 1,
        /// distinct from the failure ranges.
        /// </summary>
        F_END_OF_FILE = 1,
        /// <summary>
        /// Codes 1000 and up mark a rejected request, such as an illegal time step or item number,
        /// rather than an I/O or format error.
        /// </summary>
        F_FAIL_DATA = 1000,
        F_FAIL_ILLEGEAL_TSTEP = 1001,
        F_FAIL_ILLEGEAL_ITEM = 1002,

        /// <summary>
        /// Codes 2000 and up come from resource, I/O and file format errors in the native library.
        /// </summary>
        F_ERR_MALLOC = 2000,
        F_ERR_READ = 2001,
        F_ERR_WRITE = 2002,
        F_ERR_OPEN = 2003,
        F_ERR_CLOSE = 2004,
        F_ERR_INVALID_FILE = 2005,
        F_ERR_FLUSH = 2006,
        F_ERR_SEEK = 2007,
        F_ERR_ITEMNO = 2008,
        F_ERR_INDEX = 2009,
        F_ERR_DTYPE = 2010,
        F_ERR_DATA = 2011,          // value for object property was illegal
        F_ERR_DATE_FORMAT = 2012,   // object data format is illegal
        F_ERR_TIME_FORMAT = 2013,   // time data format is illegal
        F_ERR_SIZE = 2014,          // read error for result file
        F_ERR_TAG = 2015,           // incompatible report tag read
        F_ERR_READONLY = 2016,      // file is read only
        F_ERR_SKIP = 2017,          // skip error for result file
        F_ERR_APPTAG = 2018,        // incompatible application tag
        F_ERR_AXIS = 2019,          // axis error for calibration data
        F_ERR_CTYPE = 2020,         // ctype error for calibration data
        F_ERR_EUM = 2021,           // unit error for calibration data
        F_ERR_NOT_DTX = 2022,       // failed to find DTX model file
        F_ERR_PLUGIN = 2023,        // failed to get plugin interface
        F_ERR_MAGICNUM = 2024,      // incompatible magic number
    }

    /// <summary>
    /// Ordinal values are passed as item numbers to the native reader, so the order must not
    /// change; node items come first, then link items.
    /// </summary>
    public enum ItemType
    {
        NodeDemand = 0,
        NodeHead,
        NodePressure,
        NodeWaterQuality,
        LinkFlow,
        LinkVelocity,
        LinkHeadlossPer1000Unit,
        LinkAvgWaterQuality,
        LinkStatusCode,
        LinkSetting,
        LinkReactorRate,
        LinkFrictionFactor,
    }

    /// <summary>
    /// Values are compared with the header's Time_Statistics_Flag, so they must stay in this order
    /// starting at zero.
    /// </summary>
    public enum TimeStatisticsFlag
    {
        TimeSeriesValues = 0,
        TimeAveragedValues,
        MinimumValues,
        MaximumValues,
        Ranges,
    }

    /// <summary>
    /// Order follows the link type codes read from the file, so PipeWithCV must stay at 0 and the
    /// others must keep their positions.
    /// </summary>
    public enum TypeCodeOfEachLink
    {
        PipeWithCV = 0,   //CVPIPE = 0
        Pipe,                  //PIPE
        Pump,                  //PUMP
        PRV,                   //PRV
        PSV,                   //PSV
        PBV,                   //PBV
        FCV,                   //FCV
        TCV,                   //TCV
        GPV                    //GPV
    }

    public enum QuantityUnitsOption
    {
        FlowQuantityUnits = 0,
        PressureQuantityUnits,
    }

    /// <summary>
    /// Value for WaterQualityOption.
    /// </summary>
    public enum WaterQualityOption
    {
        /// <summary>
        /// Explicit values match the header's Water_Quality_Option integer.
        /// </summary>
        None = 0,         //!< none
        Chemical = 1,     //!< Chemical
        Age = 2,          //!< Age
        SourceTrace = 3,  //!< SourceTrace
    }
}
