namespace LANNOLOR.Math.Expression
{
   // ReSharper disable once InconsistentNaming
   public interface IExpressionVisitor<out T>
   {
      bool AsBaseExpression { get; }

      T VisitExpression<TT>(IExpression<TT> expr);
      T Visit(ITypedExpression expr);
      T VisitVariable(IVariable variable);
      T VisitConstant(IConstant constant);
      T VisitUnaryOperator(IUnaryOperator unaryOperator);
      T VisitBinaryOperator(IBinaryOperator binaryOperator);
      T VisitIfThenElseOperator(IIfThenElseOperator expression);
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
