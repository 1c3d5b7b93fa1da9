using System;
using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// The common interface for all user function (generic or non-generic).
    /// </summary>
    public interface IUserFunction
    {
        /// <summary>
        /// The type of the value the function returns; a generic IUserFunction of T is expected to
        /// report typeof(T) here.
        /// </summary>
        Type ResultType { get; }

        /// <summary>
        /// Accepts a visitor.
        /// </summary>
        /// <typeparam name="T">The visitor's result type.</typeparam>
        /// <param name="visitor">The visitor.</param>
        /// <returns>The result of the visit.</returns>
        T Accept<T>(IUserFunctionVisitor<T> visitor);
    }

    /// <summary>
    /// The interface of a generic user function.
    /// </summary>
    public interface IUserFunction<T> : IUserFunction
    {
        /// <summary>
        /// Evaluates the user function.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns>The result.</returns>
        T Evaluate(IList<ITypedExpression> arguments);
    }
}
