using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Extension methods for working with IExpression and related expressions
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Does the expression return a result of type double
        /// </summary>
        /// <returns>
        /// True, if the expression return a result of type double
        /// </returns>
        public static bool ResultTypeIsDoubleType(this ITypedExpression expr)
        {
            // True only for types that implement IExpression<double>, so ConstantInt and
            // ConstantLong both count as double-typed.
            return expr is IExpression<double>;
        }
    }
}
