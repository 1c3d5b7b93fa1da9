namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a binary operator type.
    /// </summary>
    public enum BinaryOperatorType
    {
        /// <summary>
        /// Or expression.
        /// </summary>
        Or,

        /// <summary>
        /// And expression.
        /// </summary>
        And,

        /// <summary>
        /// Bitwise OR (|) operator type.
        /// </summary>
        BitwiseOr,

        /// <summary>
        /// Bitwise exclusive OR (^) operator type.
        /// </summary>
        BitwiseXOr,

        /// <summary>
        /// Bitwise AND (&amp;)  operator type.
        /// </summary>
        BitwiseAnd,

        /// <summary>
        /// Equal (==) operator type.
        /// </summary>
        Equal,

        /// <summary>
        /// Not equal (!=) operator type.
        /// </summary>
        NotEqual,

        /// <summary>
        /// Less (&lt;) operator type.
        /// </summary>
        Lesser,

        /// <summary>
        /// Greater (&gt;) operator type.
        /// </summary>
        Greater,

        /// <summary>
        /// Less or equal (&lt;=) operator type.
        /// </summary>
        LesserOrEqual,

        /// <summary>
        /// Greater or equal (&gt;=) operator type.
        /// </summary>
        GreaterOrEqual,

        /// <summary>
        /// Left shift (&lt;&lt;) operator type.
        /// </summary>
        LeftShift,

        /// <summary>
        /// Right shift (&gt;&gt;) operator type.
        /// </summary>
        RightShift,

        /// <summary>
        /// Add (+) operator type.
        /// </summary>
        Add,

        /// <summary>
        /// Subtract (-) operator type.
        /// </summary>
        Sub,

        /// <summary>
        /// Multiply (*) operator type.
        /// </summary>
        Mul,

        /// <summary>
        /// Divide (/) operator type.
        /// </summary>
        Div,

        /// <summary>
        ///  Remainder (%) operator type.
        /// </summary>
        Rem,

        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown,
    }
}
