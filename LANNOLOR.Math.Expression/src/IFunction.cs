using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a function expression, for example Sin.
    /// </summary>
    public interface IFunction : ITypedExpression
    {
        /// <summary>
        /// Gets the function name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        IList<ITypedExpression> Arguments { get; }
    }
}
