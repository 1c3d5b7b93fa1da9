namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents an expression result type.
    /// </summary>
    internal enum ResultType
    {
        /// <summary>
        /// Boolean type.
        /// </summary>
        Boolean,

        /// <summary>
        /// Integer type.
        /// </summary>
        Integer,

        /// <summary>
        /// Long type.
        /// </summary>
        Long,

        /// <summary>
        /// Double type.
        /// </summary>
        Double,

        /// <summary>
        /// DateTime type.
        /// </summary>
        DateTime,

        /// <summary>
        /// TimeSpan type.
        /// </summary>
        TimeSpan,

        /// <summary>
        /// String type.
        /// </summary>
        String
    }
}
