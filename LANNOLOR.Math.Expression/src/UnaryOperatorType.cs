namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents an unary operator type.
    /// </summary>
    public enum UnaryOperatorType
    {
        /// <summary>
        /// Nothing operator type.
        /// </summary>
        /// <remarks>
        /// This is used in conversion expressions that basically adds Int to Double. This operator does nothing.
        /// </remarks>
        Nothing,

        /// <summary>
        /// Logical not (!) operator type.
        /// </summary>
        Not,

        /// <summary>
        /// Negate (-) operator type.
        /// </summary>
        Negate,

        /// <summary>
        /// Bitwise not (~) operator type.
        /// </summary>
        BitwiseNot,
    }
}
