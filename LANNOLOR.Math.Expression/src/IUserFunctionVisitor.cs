namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Implements a visitor of a <see cref="IUserFunction{T}"/> tree.
    /// </summary>
    /// <typeparam name="TT">The visitors return type.</typeparam>
    public interface IUserFunctionVisitor<out TT>
    {
        /// <summary>
        /// Visits a user function.
        /// </summary>
        /// <typeparam name="T">The user function result type.</typeparam>
        /// <param name="userFunc">The user function.</param>
        /// <returns>The result of the visit.</returns>
        TT Visit<T>(IUserFunction<T> userFunc);
    }
}
