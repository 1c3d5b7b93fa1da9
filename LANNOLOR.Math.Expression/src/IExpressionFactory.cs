namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Specifies a factory interface for creating expressions.
    /// </summary>
    /// <typeparam name="T">The expression type.</typeparam>
    public interface IExpressionFactory<T>
    {
        /// <summary>
        /// Creates a variable.
        /// </summary>
        T CreateVariable(string name);

        /// <summary>
        /// Creates a constant.
        /// </summary>
        T CreateConstant(object value);

        /// <summary>
        /// Creates an unary operator.
        /// </summary>
        T CreateUnaryExpression(UnaryOperatorType type, T operand);

        /// <summary>
        /// Creates a binary operator.
        /// </summary>
        T CreateBinaryExpression(BinaryOperatorType type, T leftExpression, T rightExpression);

        /// <summary>
        /// Creates a function.
        /// </summary>
        T CreateFunction(string identifier, T[] arguments);

        /// <summary>
        /// Create an if-then-else operator.
        /// </summary>
        T CreateIfThenElseExpression(T condition, T trueExpression, T falseExpression);
    }
}
