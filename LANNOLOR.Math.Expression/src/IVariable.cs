using System.CodeDom.Compiler;
using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a variable expression.
    /// </summary>
    public interface IVariable : ITypedExpression
    {

        /// <summary>
        /// Gets the variable name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the variable value. Allows get/set same type (<see cref="ITypedExpression.ResultType"/>) as <see cref="ITypedExpression.Evaluate()"/>, boxed in an object.
        /// </summary>
        object Value { get; set; }
    }
}
