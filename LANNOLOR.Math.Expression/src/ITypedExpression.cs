using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents an expression with a type result.
    /// </summary>
    /// <remarks>
    /// This interface is implemented by the generic expression tree and the loosely typed expression builder.
    /// An implementation should let the return value be a typed value boxed in an object. As a consequence
    /// the <see cref="Evaluate"/> method can be called without knowing the type of the evaluation result.
    /// </remarks>
    public interface ITypedExpression : IExpressionAcceptor
    {
        /// <summary>
        /// Gets the type of the evaluation result.
        /// </summary>
        Type ResultType { get; }

        /// <summary>
        /// Evaluates the concrete implementation expression.
        /// </summary>
        /// <returns>The result expressed as a boxed type.</returns>
        object Evaluate();
    }
}
