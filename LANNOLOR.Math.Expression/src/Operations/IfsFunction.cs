using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// A multi-branch If function expression returning the value of the first true condition, or the else value
    /// </summary>
    public class IfsFunction<T> : IExpression<T>,IFunction
    {
        /// <summary>
        /// Arguments is kept only for visitors and is never used in evaluation; evaluation relies
        /// on the condition, branch and else arrays alone.
        /// </summary>
        private readonly ITypedExpression[] _arguments;
        private readonly IExpression<bool>[] _conditions;
        private readonly IExpression<T>[] _trueExpressions;
        private readonly IExpression<T> _falseExpression;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfsFunction(ITypedExpression[] arguments, IExpression<bool>[] conditions, IExpression<T>[] trueExpressions, IExpression<T> falseExpression)
        {
            _arguments = arguments;
            _conditions = conditions;
            _trueExpressions = trueExpressions;
            _falseExpression = falseExpression;
        }

        /// <summary>
        /// The name
        /// </summary>
        public string Name
        {
            get { return "Ifs"; }
        }

        /// <summary>
        /// The arguments in order
        /// </summary>
        public System.Collections.Generic.IList<ITypedExpression> Arguments
        {
            get { return _arguments; }
        }

        /// <summary>
        /// The result type
        /// </summary>
        public Type ResultType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Evaluates the expression
        /// </summary>
        /// <returns>The value</returns>
        public T Evaluate()
        {
            // The conditions are tested in order and the first true one wins; later conditions are
            // not evaluated. _trueExpressions must be at least as long as _conditions, or the
            // index runs out of range.
            for (int a = 0; a < _conditions.Length; ++a)
                if (_conditions[a].Evaluate())
                    return _trueExpressions[a].Evaluate();

            // Reached when every condition is false, or when there are no conditions at all.
            return _falseExpression.Evaluate();
        }

        object ITypedExpression.Evaluate()
        {
            return Evaluate();
        }


        /// <summary>
        /// Accepts the visitor
        /// </summary>
        /// <param name="visitor">The visitor</param>
        public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
        {
            return !asBaseExpression ? visitor.VisitFunction(this) : visitor.VisitExpression(this);
        }
    }

    /// <summary>
    /// A multi-branch If function expression where the expressions are ints
    /// </summary>
    public class IfsFunctionInt: IfsFunction<int>,IExpression<long>,IExpression<double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IfsFunctionInt(ITypedExpression[] arguments, IExpression<bool>[] conditions, IExpression<int>[] trueExpressions, IExpression<int> falseExpression) : base (arguments,conditions,trueExpressions,falseExpression)
        {}

        long IExpression<long>.Evaluate()
        {
            return Evaluate();
        }

        double IExpression<double>.Evaluate()
        {
            return Evaluate();
        }
    }

    /// <summary>
    /// A multi-branch If function expression where the expressions are long
    /// </summary>
    public class IfsFunctionLong : IfsFunction<long>, IExpression<double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IfsFunctionLong(ITypedExpression[] arguments, IExpression<bool>[] conditions, IExpression<long>[] trueExpressions, IExpression<long> falseExpression) : base(arguments, conditions, trueExpressions, falseExpression)
        { }

        double IExpression<double>.Evaluate()
        {
            return Evaluate();
        }
    }
}
