using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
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
