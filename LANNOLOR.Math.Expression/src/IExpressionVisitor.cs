namespace LANNOLOR.Math.Expression
{
   // ReSharper disable once InconsistentNaming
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

   // ReSharper disable once InconsistentNaming
   public abstract class ExpressionBaseVisitor<T> : IExpressionVisitor<T>
   {
      // This determines if the visitor should follow expressions on their baseExpression target.
      public bool AsBaseExpression { get; set; }

      public virtual T VisitExpression<TT>(IExpression<TT> expr)
      {
         return expr.Accept(AsBaseExpression, this);
      }

      public virtual T Visit(ITypedExpression expr)
      {
         return expr.Accept(AsBaseExpression, this);
      }

      public virtual T VisitVariable(IVariable variable)
      {
         return default(T);
      }

      public virtual T VisitConstant(IConstant constant)
      {
         return default(T);
      }

      public virtual T VisitUnaryOperator(IUnaryOperator unaryOperator)
      {
         return unaryOperator.Operand.Accept(AsBaseExpression, this);
      }

      /// <summary>
      /// Both operands are visited, but their results are dropped and default(T) is returned, so
      /// derived visitors that need the child results must override this.
      /// </summary>
      public virtual T VisitBinaryOperator(IBinaryOperator binaryOperator)
      {
         binaryOperator.Left.Accept(AsBaseExpression, this);
         binaryOperator.Right.Accept(AsBaseExpression, this);
         return default(T);
      }

      /// <summary>
      /// Condition, true branch and false branch are visited in that order, and the results are
      /// discarded.
      /// </summary>
      public virtual T VisitIfThenElseOperator(IIfThenElseOperator expression)
      {
         expression.Condition.Accept(AsBaseExpression, this);
         expression.TrueExpression.Accept(AsBaseExpression, this);
         expression.FalseExpression.Accept(AsBaseExpression, this);
         return default(T);
      }

      /// <summary>
      /// Arguments are visited by index in declaration order; a function with no arguments visits
      /// nothing.
      /// </summary>
      public virtual T VisitFunction(IFunction function)
      {
         for (var i = 0; i < function.Arguments.Count; i++)
            function.Arguments[i].Accept(AsBaseExpression, this);
         return default(T);
      }
   }
}
