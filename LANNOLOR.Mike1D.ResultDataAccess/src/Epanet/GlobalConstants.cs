namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Limits of the text input file readers.
    /// </summary>
    internal static class GlobalConstants
    {
        /// <summary>
        /// Maximum number of fields on one line; longer lines are skipped.
        /// </summary>
        public const int MAXTOKS = 40;

        /// <summary>
        /// Maximum line length in characters.
        /// </summary>
        public const int MAXLINE = 1024;
    }
}
