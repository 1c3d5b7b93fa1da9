namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a unary operator, for example the negate operator.
    /// </summary>
    public interface IUnaryOperator : ITypedExpression
    {
        /// <summary>
        /// Gets the operator type.
        /// </summary>
        UnaryOperatorType Operator { get; }

        /// <summary>
        /// Gets the operand.
        /// </summary>
        ITypedExpression Operand { get; }
    }
}
