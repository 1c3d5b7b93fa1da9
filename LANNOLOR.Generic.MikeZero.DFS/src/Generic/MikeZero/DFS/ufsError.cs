using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Error codes of the ufs file buffer.
    /// </summary>
    internal enum ufsError
    {
		#region General errors
        /// <summary>
        /// No error
        /// </summary>
        F_NO_ERROR = 0,
        /// <summary>
        /// In file buffer is empty
        /// </summary>
        F_END_OF_FILE = 1,
        #endregion
        #region Data errors
        /// <summary>
        /// failure data not found
        /// </summary>
        F_FAIL_DATA = 1000,
        /// <summary>
        /// Timestep index for file is out of range
        /// </summary>
        F_FAIL_ILLEGEAL_TSTEP = 1001,
        /// <summary>
        /// Item number index for file is out of range
        /// </summary>
        F_FAIL_ILLEGEAL_ITEM = 1002,
        #endregion
        #region General structure errors
		/// <summary>
		/// No memory to allocate
		/// </summary>
		F_ERR_MALLOC = 2000,
        /// <summary>
        /// Major read failure
        /// </summary>
        F_ERR_READ = 2001,
        /// <summary>
        /// Major write failure
        /// </summary>
        F_ERR_WRITE = 2002,
        /// <summary>
        /// Failed to open file
        /// </summary>
        F_ERR_OPEN = 2003,
        /// <summary>
        /// Failed to close file
        /// </summary>
        F_ERR_CLOSE = 2004,
        /// <summary>
        /// Flush error
        /// </summary>
        F_ERR_FLUSH = 2005,
		/// <summary>
		/// Seek error
		/// </summary>
		F_ERR_SEEK = 2006,
        /// <summary>
        /// Item number invalid
        /// </summary>
        F_ERR_ITEMNO = 2007,
        /// <summary>
        /// Time step index invalid
        /// </summary>
        F_ERR_INDEX = 2008,
        /// <summary>
        /// Data type invalid
        /// </summary>
        F_ERR_DTYPE = 2009,
        /// <summary>
        /// General data error
        /// </summary>
        F_ERR_DATA = 2010,
        /// <summary>
        /// Date stamp incorrect for time axis type
        /// </summary>
        F_ERR_DATE_FORMAT = 2011,
        /// <summary>
        /// Time stamp incorrect for time axis type
        /// </summary>
        F_ERR_TIME_FORMAT = 2012,
        /// <summary>
        /// Size error
        /// </summary>
        F_ERR_SIZE = 2013,
        /// <summary>
        /// Stream corrupted
        /// </summary>
        F_ERR_TAG = 2014,
        /// <summary>
        /// Read only file
        /// </summary>
        F_ERR_READONLY = 2015,
        /// <summary>
        /// Read operation skipped or corrupted
        /// </summary>
        F_ERR_SKIP = 2016,
        /// <summary>
        /// Application tag identifier invalid
        /// </summary>
        F_ERR_APPTAG = 2017,
        /// <summary>
        /// Spatial axis type invalid
        /// </summary>
        F_ERR_AXIS = 2018,
        /// <summary>
        /// Item conversion invalid
        /// </summary>
        F_ERR_CTYPE = 2019,
        /// <summary>
        /// Eum type invalid
        /// </summary>
		F_ERR_EUM = 2020,
		/// <summary>
		/// File is not of the dtx type
		/// </summary>
		F_ERR_NOT_DTX = 2021,
        /// <summary>
        /// General plug in error
        /// </summary>
        F_ERR_PLUGIN = 2022,

        #endregion
    };
}
