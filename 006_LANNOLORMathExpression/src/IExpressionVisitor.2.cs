using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Implements a visitor of an expression tree.
    /// </summary>
    /// <typeparam name="T">The visitor's return type.</typeparam>
    public interface IExpressionVisitor<out T>
    {
        /// <summary>
        /// Gets a value indicating whether to visit typed expressions as base expressions (as overload'ed <see cref="VisitExpression{TT}"/>).
        /// </summary>
        bool AsBaseExpression { get; }

        /// <summary>
        /// Visits an implementing typed expression of type <typeparamref name="TT"/>.
        /// </summary>
        T VisitExpression<TT>(IExpression<TT> expr);

        /// <summary>
        /// Visits a loosely typed expression.
        /// </summary>
        /// <param name="expr">The expression to visit.</param>
        /// <returns>The result of the visit.</returns>
        T Visit(ITypedExpression expr);

        /// <summary>
        /// Visits a typed variable expression.
        /// </summary>
        /// <param name="variable">The variable to visit.</param>
        /// <returns>The result of the visit.</returns>
        T VisitVariable(IVariable variable);

        /// <summary>
        /// Visits a typed constant expression.
        /// </summary>
        /// <param name="constant">The constant expression to visit.</param>
        /// <returns>The result of the visit.</returns>
        T VisitConstant(IConstant constant);

        /// <summary>
        /// Visits a unary operator expression.
        /// </summary>
        /// <param name="unaryOperator">The expression to visit.</param>
        /// <returns>The result of the visit.</returns>
        T VisitUnaryOperator(IUnaryOperator unaryOperator);

        /// <summary>
        /// Visits a binary operator expression.
        /// </summary>
        /// <param name="binaryOperator">The expression to visit.</param>
        /// <returns>The result of the visit.</returns>
        T VisitBinaryOperator(IBinaryOperator binaryOperator);

        /// <summary>
        /// Visits an if-then-else operator expression.
        /// </summary>
        /// <param name="expression">The expression to visit.</param>
        /// <returns>The result of the visit.</returns>
        T VisitIfThenElseOperator(IIfThenElseOperator expression);

        /// <summary>
        /// Visits a function expression.
        /// </summary>
        /// <param name="function">The function expression to visit.</param>
        /// <returns>The result of the visit.</returns>
        T VisitFunction(IFunction function);
    }
}
