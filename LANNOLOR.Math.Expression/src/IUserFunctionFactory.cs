using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// The interface for all user function factories.
    /// </summary>
    public interface IUserFunctionFactory
    {
        /// <summary>
        /// Tries to create user function based on the specified name and arguments.
        /// </summary>
        /// <param name="name">The identifier (name) of the user function.</param>
        /// <param name="arguments">The function's arguments.</param>
        /// <param name="errors">A list of errors (if any) will be returned in this variable. A success is denoted by <c>errors.Count == 0</c>.</param>
        /// <returns>The user function specification.</returns>
        IUserFunction TryCreateUserFunction(string name, IList<ITypedExpression> arguments, out IList<string> errors);
    }
}
