/*
 * A long variable that can also be read as double; that Evaluate converts the current value
 * implicitly.
 */
namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Variable expression.
    /// </summary>
    public class VariableLong : Variable<long>, IExpression<double>
    {
        internal VariableLong(string name) : base(name)
        {
        }

        double IExpression<double>.Evaluate()
        {
            return Evaluate();
        }
    }
}
