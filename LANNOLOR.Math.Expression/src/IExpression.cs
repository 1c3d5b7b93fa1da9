using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a generic typed expression. Mainly used internally in the generic expression tree and typressions.
    /// </summary>
    /// <typeparam name="T">The type of the evaluated result.</typeparam>
    public interface IExpression<T> : ITypedExpression
    {
        /// <summary>
        /// Evaluates the expression.
        /// </summary>
        /// <returns>Returns a typed result.</returns>
        T Evaluate();
    }
}
