namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Enum for prolog item type.
    /// </summary>
    public enum PrologItemType
    {
        /// <summary>
        /// Passed by value to the native prolog calls; -1 is outside the valid kinds.
        /// </summary>
        Undefined = -1,
        Tank = 0,
        Junction = 1
    }
}
