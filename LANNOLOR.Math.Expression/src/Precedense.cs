namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents an operator precedense level (for ordered parsing methods).
    /// </summary>
    public enum Precedense
    {
        /// <summary>
        /// Conditional (X ? Y : Z) level.
        /// </summary>
        Conditional = 1,

        /// <summary>
        /// Logical OR (||) level.
        /// </summary>
        LogicalOr = 2,

        /// <summary>
        /// Logical AND (&amp;&amp;) level.
        /// </summary>
        LogicalAnd = 3,

        /// <summary>
        /// Bitwise OR (|) level.
        /// </summary>
        BitwiseOr = 4,

        /// <summary>
        /// Bitwise exclusive OR (^) level.
        /// </summary>
        BitwiseXOr = 5,

        /// <summary>
        /// Bitwise AND (&amp;)  level.
        /// </summary>
        BitwiseAnd = 6,

        /// <summary>
        /// Equality level.
        /// </summary>
        Equality = 7,

        /// <summary>
        /// Relational (e.g. Not equal, Less, Greater, etc.) level.
        /// </summary>
        Relational = 8,

        /// <summary>
        /// Bitwise shift (e.g. shift left) level.
        /// </summary>
        BitShift = 9,

        /// <summary>
        /// Add (+) and subtract (-) level.
        /// </summary>
        Additive = 10,

        /// <summary>
        /// Multiply (*), divide (/) and remainer (%) level.
        /// </summary>
        Multiplicative = 11,

        /// <summary>
        /// Unary operator (e.g. Not (!), bitwise Not (~), negate (-)) level.
        /// </summary>
        Unary = 12,

        /// <summary>
        /// Power (e.g. X^Y) level.
        /// </summary>
        Power = 13,

        /// <summary>
        /// Function level.
        /// </summary>
        Function = 14,

        /// <summary>
        /// Value level, e.g. brackets, constants and variables.
        /// </summary>
        Value = 15,
    }
}
