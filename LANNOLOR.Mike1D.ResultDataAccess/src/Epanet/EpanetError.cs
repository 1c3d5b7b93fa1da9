namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Error codes of the EPANET result file readers. The values are those of the native result
    /// file library, so a native return code casts straight to this type.
    /// </summary>
    public enum EpanetError
    {
        FNoError = 0,
        FErrNone = FNoError,
        FEndOfFile = 1,

        FFailData = 1000,
        FFailIllegalTstep = 1001,
        FFailIllegalItem = 1002,

        FErrMalloc = 2000,
        FErrRead = 2001,
        FErrWrite = 2002,
        FErrOpen = 2003,
        FErrClose = 2004,
        FErrInvalidFile = 2005,
        FErrFlush = 2006,
        FErrSeek = 2007,
        FErrItemno = 2008,
        FErrIndex = 2009,
        FErrDtype = 2010,
        FErrData = 2011,
        FErrDateFormat = 2012,
        FErrTimeFormat = 2013,
        FErrSize = 2014,
        FErrTag = 2015,
        FErrReadonly = 2016,
        FErrSkip = 2017,
        FErrApptag = 2018,
        FErrAxis = 2019,
        FErrCtype = 2020,
        FErrEum = 2021,
        FErrNotDtx = 2022,
        FErrPlugin = 2023,
        FErrMagicnum = 2024,
    }

    /// <summary>
    /// Readable text of an <see cref="EpanetError"/>.
    /// </summary>
    public static class EpanetErrorC
    {
        /// <summary>
        /// Same text as <see cref="WhResultFile.EpanetErrorToString"/>: empty for FNoError and
        /// "Unknown error" for an unlisted code.
        /// </summary>
        public static string EpanetErrorToString(EpanetError error)
        {
            return WhResultFile.EpanetErrorToString(error);
        }
    }

    /// <summary>
    /// Raised by the EPANET and water hammer result readers; Error keeps the code so callers can
    /// branch on it.
    /// </summary>
    public class EpanetResultFileException : System.Exception
    {
        public EpanetError Error { get; private set; }

        public EpanetResultFileException(EpanetError error, string message) : base(message)
        {
            this.Error = error;
        }
    }
}
