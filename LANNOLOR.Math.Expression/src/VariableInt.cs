/*
 * An int variable that can also be read as long or double; both explicit Evaluate implementations
 * widen the current int value implicitly.
 */
namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Variable expression.
    /// </summary>
    public class VariableInt : Variable<int>, IExpression<long>, IExpression<double>
    {
        internal VariableInt(string name) : base(name)
        {
        }

        long IExpression<long>.Evaluate()
        {
            return Evaluate();
        }

        double IExpression<double>.Evaluate()
        {
            return Evaluate();
        }
    }
}
