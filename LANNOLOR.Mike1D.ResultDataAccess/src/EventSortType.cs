namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Defines the types of sorting that can be performed on the event series.
    /// </summary>
    public enum EventSortType
    {
        /// <summary>
        /// Sorts on time (the default sorting)
        /// </summary>
        Time,
        /// <summary>
        /// Sorts on values
        /// </summary>
        Value
    }
}
