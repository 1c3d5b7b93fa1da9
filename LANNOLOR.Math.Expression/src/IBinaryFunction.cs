namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represent a binary function.
    /// </summary>
    public interface IBinaryFunction : IFunction
    {
        /// <summary>
        /// Gets the first argument.
        /// </summary>
        ITypedExpression First { get; }

        /// <summary>
        /// Gets the second argument.
        /// </summary>
        ITypedExpression Second { get; }
    }
}
