using System;
using System.Collections.Generic;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Base class for typed operators.
    /// </summary>
    public abstract class TypeOp
    {
        /// <summary>
        /// The shared empty arguments list.
        /// </summary>
        protected static ITypedExpression[] _zeroArguments = new ITypedExpression[0];

        /// <summary>
        /// Unary operator base.
        /// </summary>
        /// <typeparam name="T">The operand and result type.</typeparam>
        public abstract class UnaryOperator<T>
        {
            /// <summary>
            /// The operand.
            /// </summary>
            protected readonly IExpression<T> _arg;

            /// <summary>
            /// The unary operator type.
            /// </summary>
            protected readonly UnaryOperatorType _operator;

            /// <summary>
            /// Initializes a new instance of the <see cref="UnaryOperator{T}"/> class.
            /// </summary>
            /// <param name="op">The operator type.</param>
            /// <param name="arg">The operand.</param>
            protected UnaryOperator(UnaryOperatorType op, IExpression<T> arg)
            {
                // Operand and operator are stored as given, with no null check, so a null operand
                // only fails later when Evaluate or a visitor reaches it.
                _operator = op;
                _arg = arg;
            }

            /// <summary>
            /// Gets the operator.
            /// </summary>
            public UnaryOperatorType Operator => _operator;

            /// <summary>
            /// Gets the operand.
            /// </summary>
            public ITypedExpression Operand => _arg;

            /// <summary>
            /// Gets the result type.
            /// </summary>
            public Type ResultType => typeof(T);
        }

        /// <summary>
        /// Generic unary operator class implemented with a function (delegate).
        /// </summary>
        /// <typeparam name="T">The operand and result type.</typeparam>
        public class UnaryOperatorFunc<T> : UnaryOperator<T>, IExpression<T>, IUnaryOperator
        {
            /// <summary>
            /// The delegate holds the operator's semantics, so one class serves every unary
            /// operator type; the stored UnaryOperatorType is only a tag for visitors.
            /// </summary>
            private readonly Func<T, T> _func;

            /// <summary>
            /// Internal so that only this assembly can pair an operator type with its delegate;
            /// outside code sees the node through IUnaryOperator.
            /// </summary>
            internal UnaryOperatorFunc(UnaryOperatorType op, IExpression<T> arg, Func<T, T> func) : base(op, arg)
            {
                _func = func;
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The evaluation result.</returns>
            public T Evaluate()
            {
                // The operand is evaluated on every call, with no caching, so a variable below
                // this node is read afresh each time.
                return _func(_arg.Evaluate());
            }

            /// <summary>
            /// Evaluates the concrete implementation expression.
            /// </summary>
            /// <returns>The result expressed as a boxed type.</returns>
            object ITypedExpression.Evaluate()
            {
                // Boxes the typed result so callers that only hold an ITypedExpression can
                // evaluate without knowing T; a value type result yields a new box on each call.
                return Evaluate();
            }

            /// <summary>
            /// Accepts a visitor of type <typeparamref name="TT"/>.
            /// </summary>
            /// <typeparam name="TT">The type of the return value.</typeparam>
            /// <param name="asBaseExpression">If true visits as an <see cref="IExpression{T}"/>; else, as an <see cref="IUnaryOperator"/>.</param>
            /// <param name="visitor">the visitor.</param>
            /// <returns>The result of the visit.</returns>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // The flag picks the visitor entry point: true routes to the generic
                // VisitExpression, keeping the static type T, while false routes to
                // VisitUnaryOperator, where the visitor sees only the loosely typed interface.
                return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitUnaryOperator(this);
            }
        }

        /// <summary>
        /// Base class for binary operators.
        /// </summary>
        /// <typeparam name="T">The operand type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public abstract class BinaryOperator<T, TRes>
        {
            /// <summary>
            /// The left operand.
            /// </summary>
            protected readonly IExpression<T> _left;

            /// <summary>
            /// The right operand.
            /// </summary>
            protected readonly IExpression<T> _right;

            /// <summary>
            /// The operator type.
            /// </summary>
            protected readonly BinaryOperatorType _operator;

            /// <summary>
            /// Initializes a new instance of the <see cref="BinaryOperator{T,TRes}"/> class.
            /// </summary>
            /// <param name="op">The operator.</param>
            /// <param name="left">The left operand.</param>
            /// <param name="right">The right operand.</param>
            protected BinaryOperator(BinaryOperatorType op, IExpression<T> left, IExpression<T> right)
            {
                // Both operands share type T, so this base cannot express mixed operand types; the
                // three-parameter BinaryOperator exists for that case.
                _operator = op;
                _left = left;
                _right = right;
            }

            /// <summary>
            /// Gets the result type.
            /// </summary>
            public Type ResultType => typeof(TRes);

            /// <summary>
            /// Gets the operator type.
            /// </summary>
            public BinaryOperatorType Operator => _operator;

            /// <summary>
            /// Gets the left operand.
            /// </summary>
            public ITypedExpression Left => _left;

            /// <summary>
            /// Gets the right operand.
            /// </summary>
            public ITypedExpression Right => _right;
        }

        /// <summary>
        /// Base class for binary operators.
        /// </summary>
        /// <typeparam name="TL">The left operand type.</typeparam>
        /// <typeparam name="TR">The right operand type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public abstract class BinaryOperator<TL, TR, TRes>
        {
            /// <summary>
            /// The left operand.
            /// </summary>
            protected readonly IExpression<TL> _left;

            /// <summary>
            /// The right operand.
            /// </summary>
            protected readonly IExpression<TR> _right;

            /// <summary>
            /// Initializes a new instance of the <see cref="BinaryOperator{TL, TR, TRes}" /> class.
            /// </summary>
            /// <param name="id">The operator.</param>
            /// <param name="left">The left operand.</param>
            /// <param name="right">The right operand.</param>
            protected BinaryOperator(BinaryOperatorType id, IExpression<TL> left, IExpression<TR> right)
            {
                // Unlike the two-type base, the operator type is a property with a protected
                // setter, so a derived class may relabel it after construction.
                this.Operator = id;
                _left = left;
                _right = right;
            }

            /// <summary>
            /// Gets the operator type.
            /// </summary>
            public BinaryOperatorType Operator { get; protected set; }

            /// <summary>
            /// Gets the result type.
            /// </summary>
            public Type ResultType => typeof(TRes);

            /// <summary>
            /// Gets the left operand.
            /// </summary>
            public ITypedExpression Left => _left;

            /// <summary>
            /// Gets the right operand.
            /// </summary>
            public ITypedExpression Right => _right;
        }

        /// <summary>
        /// Binary operator implemented with a function (delegate).
        /// </summary>
        /// <typeparam name="TL">The left operand type.</typeparam>
        /// <typeparam name="TR">The right operand type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class BinaryOperatorFunc<TL, TR, TRes> : BinaryOperator<TL, TR, TRes>, IExpression<TRes>, IBinaryOperator
        {
            /// <summary>
            /// The delegate maps the left and right operand types to TRes, which lets comparisons
            /// produce bool from numeric operands, for example.
            /// </summary>
            private readonly Func<TL, TR, TRes> _func;

            /// <summary>
            /// Internal so that operator nodes are only built inside this assembly, where the
            /// operator type and delegate are matched.
            /// </summary>
            internal BinaryOperatorFunc(BinaryOperatorType id, IExpression<TL> left, IExpression<TR> right, Func<TL, TR, TRes> func) : base(id, left, right)
            {
                _func = func;
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result of type <typeparamref name="TRes"/>.</returns>
            public TRes Evaluate()
            {
                // The left operand is evaluated before the right one, so any side effects in
                // operands happen in that order; both are always evaluated, with no short circuit
                // even for Or and And.
                return _func(_left.Evaluate(), _right.Evaluate());
            }

            /// <summary>
            /// Evaluates the expression.
            /// </summary>
            /// <returns>The result as a boxed type.</returns>
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            /// <summary>
            /// Accepts a visitor.
            /// </summary>
            /// <typeparam name="TT">The return type of the visit.</typeparam>
            /// <param name="asBaseExpression">If <c>true</c> visit as <see cref="IExpression{T}"/>; else, as an <see cref="IBinaryOperator"/>.</param>
            /// <param name="visitor">the visitor.</param>
            /// <returns>The result of the visit.</returns>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // Visitors that choose the base path get VisitExpression with TRes inferred from
                // this node's IExpression interface.
                return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// Binary operator implemented with a function (delegate).
        /// </summary>
        /// <typeparam name="T">The operand type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class BinaryOperatorFunc<T, TRes> : BinaryOperatorFunc<T, T, TRes>
        {
            /// <summary>
            /// Convenience form where both operands share type T; it passes everything to the
            /// three-type form unchanged.
            /// </summary>
            internal BinaryOperatorFunc(BinaryOperatorType id, IExpression<T> left, IExpression<T> right, Func<T, T, TRes> func) : base(id, left, right, func)
            {
            }
        }

        /// <summary>
        /// Base class for functions that take no arguments.
        /// </summary>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class NullaryFuncBase<TRes>
        {
            /// <summary>
            /// The name of the function.
            /// </summary>
            protected readonly string _name;

            /// <summary>
            /// Initializes a new instance of the <see cref="NullaryFuncBase{TRes}"/> class.
            /// </summary>
            /// <param name="name">the name of the function.</param>
            public NullaryFuncBase(string name)
            {
                // The name is kept as given; an empty or null name is not rejected here.
                _name = name;
            }

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            public string Name => _name;

            /// <summary>
            /// Gets the (empty) arguments list.
            /// </summary>
            public IList<ITypedExpression> Arguments => _zeroArguments;

            /// <summary>
            /// Gets the result type.
            /// </summary>
            public Type ResultType => typeof(TRes);
        }

        /// <summary>
        /// Represents a function with no arguments.
        /// </summary>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class NullaryFunc<TRes> : NullaryFuncBase<TRes>, IExpression<TRes>, IFunction
        {
            /// <summary>
            /// A zero-argument delegate, so the result can change between calls (a clock, for
            /// instance) even though the node has no arguments.
            /// </summary>
            private readonly Func<TRes> _func;

            /// <summary>
            /// Initializes a new instance of the <see cref="NullaryFunc{TRes}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="func">The function.</param>
            public NullaryFunc(string name, Func<TRes> func) : base(name)
            {
                // No null check, so a null delegate only fails on the first Evaluate.
                _func = func;
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result of type <typeparamref name="TRes"/>.</returns>
            public TRes Evaluate()
            {
                // Called on every evaluation, with no caching of the result.
                return _func();
            }

            /// <summary>
            /// Evaluates the expression.
            /// </summary>
            /// <returns>The result as a boxed type.</returns>
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            /// <summary>
            /// Accepts a visitor.
            /// </summary>
            /// <typeparam name="TT">The return type of the visit.</typeparam>
            /// <param name="asBaseExpression">If <c>true</c> visit as <see cref="IExpression{T}"/>; else, as an <see cref="IFunction"/>.</param>
            /// <param name="visitor">the visitor.</param>
            /// <returns>The result of the visit.</returns>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // Visitors that choose the non-base path see this node only as an IFunction, whose
                // Arguments list is the shared empty array.
                return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitFunction(this);
            }
        }

        /// <summary>
        /// Base class for functions that take a single argument.
        /// </summary>
        /// <typeparam name="T">The argument type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class UnaryFuncBase<T, TRes>
        {
            /// <summary>
            /// The name of the function.
            /// </summary>
            protected readonly string _name;

            /// <summary>
            /// The argument.
            /// </summary>
            protected readonly IExpression<T> _arg;

            /// <summary>
            /// Initializes a new instance of the <see cref="UnaryFuncBase{T,TRes}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="arg">The argument.</param>
            public UnaryFuncBase(string name, IExpression<T> arg)
            {
                // The argument is stored as given; Arguments wraps it in a new one-element array
                // on each read.
                _name = name;
                _arg = arg;
            }

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            public string Name => _name;

            /// <summary>
            /// Gets the argument.
            /// </summary>
            public ITypedExpression Argument => _arg;

            /// <summary>
            /// Gets the list of arguments.
            /// </summary>
            public IList<ITypedExpression> Arguments => new ITypedExpression[] { _arg };

            /// <summary>
            /// Gets the result type.
            /// </summary>
            public Type ResultType => typeof(TRes);
        }

        /// <summary>
        /// Represents a function with a single argument.
        /// </summary>
        /// <typeparam name="T">The argument type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class UnaryFunc<T, TRes> : UnaryFuncBase<T, TRes>, IExpression<TRes>, IUnaryFunction
        {
            private readonly Func<T, TRes> _func;

            /// <summary>
            /// Initializes a new instance of the <see cref="UnaryFunc{T,TRes}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="arg">The argument.</param>
            /// <param name="func">The function.</param>
            public UnaryFunc(string name, IExpression<T> arg, Func<T, TRes> func) : base(name, arg)
            {
                // Typed from argument T to TRes, so a function such as a conversion can change the
                // result type.
                _func = func;
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result of type <typeparamref name="TRes"/>.</returns>
            public TRes Evaluate()
            {
                // The argument is evaluated before the delegate runs, once per call.
                return _func(_arg.Evaluate());
            }

            /// <summary>
            /// Evaluates the expression.
            /// </summary>
            /// <returns>The result as a boxed type.</returns>
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            /// <summary>
            /// Accepts a visitor.
            /// </summary>
            /// <typeparam name="TT">The return type of the visit.</typeparam>
            /// <param name="asBaseExpression">If <c>true</c> visit as <see cref="IExpression{T}"/>; else, as an <see cref="IFunction"/>.</param>
            /// <param name="visitor">the visitor.</param>
            /// <returns>The result of the visit.</returns>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitFunction(this);
            }
        }

        /// <summary>
        /// Represents an unary function that returns an integer result.
        /// </summary>
        /// <typeparam name="T">The argument type.</typeparam>
        public class UnaryFuncInt<T> : UnaryFuncBase<T, int>, IExpression<int>, IExpression<long>, IExpression<double>, IUnaryFunction
        {
            /// <summary>
            /// The delegate always yields int; the widening views below are derived from this
            /// single result.
            /// </summary>
            private readonly Func<T, int> _func;

            /// <summary>
            /// Initializes a new instance of the <see cref="UnaryFuncInt{T}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="arg">The argument.</param>
            /// <param name="func">The function.</param>
            public UnaryFuncInt(string name, IExpression<T> arg, Func<T, int> func) : base(name, arg)
            {
                _func = func;
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result of type <see cref="Int32"/>.</returns>
            public int Evaluate()
            {
                // This one int result also backs the long and double views, so every view agrees
                // on the same value.
                return _func(_arg.Evaluate());
            }


            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result of type <see cref="long"/>.</returns>
            long IExpression<long>.Evaluate()
            {
                // Lets the node be used where an IExpression<long> is expected; the implicit
                // int-to-long conversion cannot lose data.
                return this.Evaluate();
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result of type <see cref="double"/>.</returns>
            double IExpression<double>.Evaluate()
            {
                // Lets the node be used where an IExpression<double> is expected; every int
                // converts to double exactly, for example 7 becomes 7.0.
                return this.Evaluate();
            }

            /// <summary>
            /// Evaluates the implementing typed expression.
            /// </summary>
            /// <returns>The result as a boxed type.</returns>
            object ITypedExpression.Evaluate()
            {
                // Boxes the int result, so ResultType typeof(int) matches the boxed object even
                // though the node also implements long and double views.
                return Evaluate();
            }

            /// <summary>
            /// Accepts a visitor.
            /// </summary>
            /// <typeparam name="TT">The return type of the visit.</typeparam>
            /// <param name="asBaseExpression">If <c>true</c> visit as <see cref="IExpression{T}"/>; else, as an <see cref="IFunction"/>.</param>
            /// <param name="visitor">the visitor.</param>
            /// <returns>The result of the visit.</returns>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // The explicit type argument is needed because the class implements IExpression
                // for int, long and double, so inference would be ambiguous.
                return asBaseExpression ? visitor.VisitExpression<int>(this) : visitor.VisitFunction(this);
            }
        }

        /// <summary>
        /// Represents a function with a single argument.
        /// </summary>
        /// <typeparam name="T">The argument and result type.</typeparam>
        public class UnaryFunc<T> : UnaryFunc<T, T>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="UnaryFunc{T}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="arg">The argument.</param>
            /// <param name="func">The function.</param>
            public UnaryFunc(string name, IExpression<T> arg, Func<T, T> func) : base(name, arg, func)
            {
            }
        }

        /// <summary>
        /// Base class for binary functions.
        /// </summary>
        /// <typeparam name="T">The operand type.</typeparam>
        public abstract class BinaryFuncBase<T> : BinaryFuncBase<T, T, T>
        {
            /// <summary>
            /// Internal so that only this assembly can derive from it; it fixes both operands and
            /// the result to the same type T.
            /// </summary>
            internal BinaryFuncBase(string name, IExpression<T> left, IExpression<T> right) : base(name, left, right)
            {
            }
        }

        /// <summary>
        /// Base class for binary functions.
        /// </summary>
        /// <typeparam name="T1">The first operand type.</typeparam>
        /// <typeparam name="T2">The second operand type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public abstract class BinaryFuncBase<T1, T2, TRes>
        {
            /// <summary>
            /// The name of the function.
            /// </summary>
            protected readonly string _name;

            /// <summary>
            /// The first operand.
            /// </summary>
            protected readonly IExpression<T1> _first;

            /// <summary>
            /// The second operand.
            /// </summary>
            protected readonly IExpression<T2> _second;

            /// <summary>
            /// Initializes a new instance of the <see cref="BinaryFuncBase{T1, T2, TRes}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="left">The left operand.</param>
            /// <param name="right">The right operand.</param>
            internal BinaryFuncBase(string name, IExpression<T1> left, IExpression<T2> right)
            {
                // The constructor parameters are named left and right, but they are stored as
                // first and second, which are the names the public properties expose.
                _name = name;
                _first = left;
                _second = right;
            }

            /// <summary>
            /// Gets the type of the result.
            /// </summary>
            public Type ResultType => typeof(TRes);

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            public string Name => _name;

            /// <summary>
            /// Gets the first argument.
            /// </summary>
            public ITypedExpression First => _first;

            /// <summary>
            /// Gets the second argument.
            /// </summary>
            public ITypedExpression Second => _second;

            /// <summary>
            /// Gets the list of arguments, including the left and right arguments.
            /// </summary>
            public IList<ITypedExpression> Arguments => new ITypedExpression[] { _first, _second };
        }

        /// <summary>
        /// Represents a binary function.
        /// </summary>
        /// <typeparam name="T">The operand type.</typeparam>
        public class BinaryFunc<T> : BinaryFunc<T, T, T>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="BinaryFunc{T}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="first">The first argument.</param>
            /// <param name="second">The second argument.</param>
            /// <param name="func">The function.</param>
            public BinaryFunc(string name, IExpression<T> first, IExpression<T> second, Func<T, T, T> func) : base(name, func, first, second)
            {
            }
        }

        /// <summary>
        /// Represents a binary function.
        /// </summary>
        /// <typeparam name="T1">The first operand type.</typeparam>
        /// <typeparam name="T2">The second operand type.</typeparam>
        /// <typeparam name="TRes">The result type.</typeparam>
        public class BinaryFunc<T1, T2, TRes> : IExpression<TRes>, IBinaryFunction
        {
            /// <summary>
            /// This class keeps its own copies of these fields and does not derive from
            /// BinaryFuncBase, so changes to that base class do not reach it.
            /// </summary>
            private readonly Func<T1, T2, TRes> _func;
            protected readonly string _name;
            protected readonly IExpression<T1> _first;
            protected readonly IExpression<T2> _second;

            /// <summary>
            /// Initializes a new instance of the <see cref="BinaryFunc{T1, T2, TRes}"/> class.
            /// </summary>
            /// <param name="name">The name of the function.</param>
            /// <param name="func">The function.</param>
            /// <param name="left">The left operand.</param>
            /// <param name="right">The right operand.</param>
            internal BinaryFunc(string name, Func<T1, T2, TRes> func, IExpression<T1> left, IExpression<T2> right)
            {
                // The constructor takes the delegate second, before the operands, which is unlike
                // the other constructors in this file; BinaryFunc of T passes its arguments in
                // that order.
                _name = name;
                _first = left;
                _second = right;
                _func = func;
            }

            /// <summary>
            /// Gets the type of the result.
            /// </summary>
            public Type ResultType => typeof(TRes);

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            public string Name => _name;

            /// <summary>
            /// Gets the first argument.
            /// </summary>
            public ITypedExpression First => _first;

            /// <summary>
            /// Gets the second argument.
            /// </summary>
            public ITypedExpression Second => _second;

            /// <summary>
            /// Gets the list of arguments, including the left and right arguments.
            /// </summary>
            public IList<ITypedExpression> Arguments => new ITypedExpression[] { _first, _second };

            /// <summary>
            /// Evaluates this function. 
            /// </summary>
            /// <returns>The evaluation result.</returns>
            public TRes Evaluate()
            {
                // The first argument is evaluated before the second, and both are evaluated on
                // every call.
                return this._func(_first.Evaluate(), _second.Evaluate());
            }


            /// <summary>
            /// Evaluates this function.
            /// </summary>
            /// <returns>The evaluation result.</returns>
            object ITypedExpression.Evaluate()
            {
                // Boxes TRes for callers that only know ITypedExpression.
                return this.Evaluate();
            }

            /// <summary>
            /// Accepts a visit.
            /// </summary>
            /// <typeparam name="TT">The return type of the visit.</typeparam>
            /// <param name="asBaseExpression">If true visit as <see cref="IExpression{T}"/>; else as an <see cref="IFunction"/>.</param>
            /// <param name="visitor">The visitor.</param>
            /// <returns>The result of visiting.</returns>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // On the non-base path the visitor receives an IFunction, but the node is also an
                // IBinaryFunction, so the visitor can test for that to reach First and Second.
                return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitFunction(this);
            }
        }
    }
}
