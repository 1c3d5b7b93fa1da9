namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents an operator type.
    /// </summary>
    public enum Operator
    {
        /// <summary>
        /// Conditional (X ? Y : Z) operator type.
        /// </summary>
        Conditional,

        /// <summary>
        /// Logical OR (||) operator type.
        /// </summary>
        LogicalOr, // ||

        /// <summary>
        /// Logical AND (&amp;&amp;) operator type.
        /// </summary>
        LogicalAnd, // &&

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
        NotEqual, // != <>

        /// <summary>
        /// Less (&lt;) operator type.
        /// </summary>
        Lesser, // <

        /// <summary>
        /// Greater (&gt;) operator type.
        /// </summary>
        Greater, // >

        /// <summary>
        /// Less or equal (&lt;=) operator type.
        /// </summary>
        LesserOrEqual,// <=

        /// <summary>
        /// Greater or equal (&gt;=) operator type.
        /// </summary>
        GreaterOrEqual, // >=

        /// <summary>
        /// Left shift (&lt;&lt;) operator type.
        /// </summary>
        LeftShift, // <<

        /// <summary>
        /// Right shift (&gt;&gt;) operator type.
        /// </summary>
        RightSift, // >>
        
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
        /// Unary NOT (!) operator type.
        /// </summary>
        Not, // !

        /// <summary>
        /// Unary bitwise NOT (~) operator type.
        /// </summary>
        BitwiseNot, // ~

        /// <summary>
        /// Unary negate (-) operator type.
        /// </summary>
        Negate,

        /// <summary>
        /// Unary power (e.g. X^Y) operator type.
        /// </summary>
        Power,
        
        /// <summary>
        /// Function operator type.
        /// </summary>
        Function,

        /// <summary>
        /// Constant operator type.
        /// </summary>
        Constant,

        /// <summary>
        /// Variable operator type.
        /// </summary>
        Variable
    }
}
