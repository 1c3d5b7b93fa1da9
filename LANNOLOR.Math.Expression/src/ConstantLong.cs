/*
 * Wraps a long constant as a double expression too, and boxes it for the untyped ITypedExpression
 * view.
 */
using System;

namespace LANNOLOR.Math.Expression
{
    public class ConstantLong : Constant<long>, IExpression<long>, IExpression<double>
    {
        public ConstantLong(Int64 value) : base(value) { }
        double IExpression<double>.Evaluate()
        {
            // Longs above 2^53 in magnitude may round to the nearest double.
            return Evaluate();
        }
        object ITypedExpression.Evaluate()
        {
            return Evaluate();
        }
    }
}
