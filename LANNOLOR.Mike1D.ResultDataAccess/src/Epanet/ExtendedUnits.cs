namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    using LANNOLOR.Generic.MikeZero;

    /// <summary>
    /// Units of water distribution results that the unit table has under another name.
    /// </summary>
    internal static class ExtendedUnits
    {
        /// <summary>
        /// Water age, in hours (unit code 1402, the hour of the time group that starts at 1400
        /// seconds).
        /// </summary>
        public static readonly eumUnit eumUHoursAge = (eumUnit)1402;
    }
}
