using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Specifies the common interface for non-generic user function specifications.
    /// </summary>
    public interface IUserFunctionSpecification : IUserFunction
    {
        /// <summary>
        /// Gets the name (identifier) of the user function.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the number of arguments.
        /// </summary>
        int NumberOfArguments { get; }

        /// <summary>
        /// Validates the specified list of arguments given the user function specification, for example number of arguments and argument types.
        /// </summary>
        /// <param name="arguments">The arguments (AST nodes) to validate the specification against.</param>
        /// <returns>A list of errors (empty, if successful).</returns>
        IList<string> Validate(IList<ITypedExpression> arguments);
    }
}
