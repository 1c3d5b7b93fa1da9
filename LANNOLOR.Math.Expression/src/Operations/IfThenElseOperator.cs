using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// An If-Then-Else operator expression
    /// </summary>
    public class IfThenElseOperator<T> : IExpression<T>, IIfThenElseOperator
    {
        /// <summary>
        /// Both branches must produce T. Only the selected branch is evaluated, so side effects or
        /// exceptions in the other branch never occur.
        /// </summary>
        private readonly IExpression<bool> _condition;
        private readonly IExpression<T> _trueExpression;
        private readonly IExpression<T> _falseExpression;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition">The "IF" part</param>
        /// <param name="trueExpression">The "THEN" part</param>
        /// <param name="falseExpression">The "ELSE" part</param>
        public IfThenElseOperator(IExpression<bool> condition, IExpression<T> trueExpression, IExpression<T> falseExpression)
        {
            _condition = condition;
            _trueExpression = trueExpression;
            _falseExpression = falseExpression;
        }

        /// <summary>
        /// The "IF" part
        /// </summary>
        public IExpression<bool> Condition
        {
            get { return _condition; }
        }

        /// <summary>
        /// The "THEN" part
        /// </summary>
        public ITypedExpression TrueExpression
        {
            get { return _trueExpression; }
        }

        /// <summary>
        /// The "ELSE" part
        /// </summary>
        public ITypedExpression FalseExpression
        {
            get { return _falseExpression; }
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
            // The condition is evaluated once, before either branch. Inverting this test would
            // swap the branch that runs.
            return !_condition.Evaluate() ? _falseExpression.Evaluate() : _trueExpression.Evaluate();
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
            // Visited as an operator node, whereas IfThenElseFunction has the same evaluation but
            // is visited as a function named "If".
            return !asBaseExpression ? visitor.VisitIfThenElseOperator(this) : visitor.VisitExpression(this);
        }
    }

    /// <summary>
    /// An If-Then-Else operator expression where the expressions are ints
    /// </summary>
    public class IfThenElseOperatorInt: IfThenElseOperator<int>, IExpression<long>, IExpression<double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition">The "IF" part</param>
        /// <param name="trueExpression">The "THEN" part</param>
        /// <param name="falseExpression">The "ELSE" part</param>
        public IfThenElseOperatorInt(IExpression<bool> condition, IExpression<int> trueExpression, IExpression<int> falseExpression) : base (condition,trueExpression,falseExpression)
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
    /// An If-Then-Else operator expression where the expressions are long
    /// </summary>
    public class IfThenElseOperatorLong: IfThenElseOperator<long>, IExpression<double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition">The "IF" part</param>
        /// <param name="trueExpression">The "THEN" part</param>
        /// <param name="falseExpression">The "ELSE" part</param>
        public IfThenElseOperatorLong(IExpression<bool> condition, IExpression<long> trueExpression, IExpression<long> falseExpression) : base (condition,trueExpression,falseExpression)
        {}

        double IExpression<double>.Evaluate()
        {
            return Evaluate();
        }
    }

    /// <summary>
    /// An If-Then-Else function expression
    /// </summary>
    public class IfThenElseFunction<T> : IExpression<T>, IFunction
    {
        /// <summary>
        /// Same semantics as IfThenElseOperator; only the visitor path differs.
        /// </summary>
        private readonly IExpression<bool> _condition;
        private readonly IExpression<T> _trueExpression;
        private readonly IExpression<T> _falseExpression;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition">The "IF" part</param>
        /// <param name="trueExpression">The "THEN" part</param>
        /// <param name="falseExpression">The "ELSE" part</param>
        public IfThenElseFunction(IExpression<bool> condition, IExpression<T> trueExpression, IExpression<T> falseExpression)
        {
            _condition = condition;
            _trueExpression = trueExpression;
            _falseExpression = falseExpression;
        }

        /// <summary>
        /// The "IF" part
        /// </summary>
        public IExpression<bool> Condition
        {
            get { return _condition; }
        }

        /// <summary>
        /// The "THEN" part
        /// </summary>
        public ITypedExpression TrueExpression
        {
            get { return _trueExpression; }
        }

        /// <summary>
        /// The "ELSE" part
        /// </summary>
        public ITypedExpression FalseExpression
        {
            get { return _falseExpression; }
        }

        /// <summary>
        /// The name
        /// </summary>
        public string Name
        {
            get { return "If"; }
        }

        /// <summary>
        /// The arguments in order
        /// </summary>
        public System.Collections.Generic.IList<ITypedExpression> Arguments
        {
            // A new array is built on each call in the order condition, then, else, so changes to
            // the returned list do not affect this node.
            get { return new ITypedExpression[] { _condition, _trueExpression, _falseExpression }; }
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
            return _condition.Evaluate() ? _trueExpression.Evaluate() : _falseExpression.Evaluate();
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
    /// An If-Then-Else function expression where the expressions are ints
    /// </summary>
    public class IfThenElseFunctionInt: IfThenElseFunction<int>, IExpression<long>, IExpression<double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition">The "IF" part</param>
        /// <param name="trueExpression">The "THEN" part</param>
        /// <param name="falseExpression">The "ELSE" part</param>
        public IfThenElseFunctionInt(IExpression<bool> condition, IExpression<int> trueExpression, IExpression<int> falseExpression) : base (condition,trueExpression,falseExpression)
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
    /// An If-Then-Else function expression where the expressions are long
    /// </summary>
    public class IfThenElseFunctionLong: IfThenElseFunction<long>, IExpression<double>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition">The "IF" part</param>
        /// <param name="trueExpression">The "THEN" part</param>
        /// <param name="falseExpression">The "ELSE" part</param>
        public IfThenElseFunctionLong(IExpression<bool> condition, IExpression<long> trueExpression, IExpression<long> falseExpression) : base(condition, trueExpression, falseExpression)
        { }

        double IExpression<double>.Evaluate()
        {
            return Evaluate();
        }
    }
}
