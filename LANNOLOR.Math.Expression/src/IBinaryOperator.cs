namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a binary operator, for example the add operator.
    /// </summary>
    public interface IBinaryOperator : ITypedExpression
    {
        /// <summary>
        /// Gets the operator type.
        /// </summary>
        BinaryOperatorType Operator { get; }

        /// <summary>
        /// Gets the left operand.
        /// </summary>
        ITypedExpression Left { get; }

        /// <summary>
        /// Gets the right operand.
        /// </summary>
        ITypedExpression Right { get; }
    }
}
