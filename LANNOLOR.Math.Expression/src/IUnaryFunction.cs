namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a unary function, for example Sin.
    /// </summary>
    public interface IUnaryFunction : IFunction
    {
        /// <summary>
        /// Gets the function's argument expression.
        /// </summary>
        ITypedExpression Argument { get; }
    }
}
