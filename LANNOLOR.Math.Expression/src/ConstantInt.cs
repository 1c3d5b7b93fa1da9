/*
 * Wraps an int constant so it also serves as a long or double expression, widening the inherited
 * result implicitly.
 */
using System;

namespace LANNOLOR.Math.Expression
{
    public class ConstantInt : Constant<int>, IExpression<long>, IExpression<double>
    {
        public ConstantInt(Int32 value) : base(value) { }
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
