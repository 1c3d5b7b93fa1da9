namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents an updateable variable expression.
    /// </summary>
    public interface IVariableExpression : IVariable
    {
        /// <summary>
        /// Gets or sets a value indicating whether the expression should be updated when the variable value is changed.
        /// </summary>
        bool AutoUpdate { get; set; }

        /// <summary>
        /// Evaluates the expression to update the variable value.
        /// </summary>
        void Update();
    }
}
