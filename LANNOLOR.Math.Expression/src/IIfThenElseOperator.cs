/*
 * Exposes a conditional node's boolean condition and its two branch expressions.
 */
namespace LANNOLOR.Math.Expression
{
    public interface IIfThenElseOperator : ITypedExpression
    {
        /// <summary>
        /// Only the condition is fixed to boolean; branches are untyped.
        /// </summary>
        IExpression<bool> Condition { get; }

        ITypedExpression TrueExpression { get; }

        ITypedExpression FalseExpression { get; }
    }
}
