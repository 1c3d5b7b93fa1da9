/*
 * Builds expression-tree nodes over long operands, in the same way as the int set. Factories wrap
 * child nodes in nested classes whose Evaluate applies the C# long operator or a System.Math call,
 * and whose Accept hands visitors either a generic long expression or the operator or function
 * view. Arithmetic nodes add an IExpression<double> view that widens the long result. Convert
 * brings int-typed trees into long: a node that already implements IExpression<long> is returned
 * as is, and other int expressions are wrapped in CConvertIntLong, which reports itself as a no-op
 * unary operator. Other types make Convert throw, unless silent mode asks for null instead.
 */
using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Holds only nested node classes and static factories; it keeps no state of its own.
    /// </summary>
    public class LongOp
    {
        /// <summary>
        /// Unary minus over long. Unlike the int version it has no narrower view, only the added
        /// IExpression&lt;double&gt;.
        /// </summary>
        public class CNegate : TypeOp.UnaryOperator<long>, IExpression<long>, IExpression<double>, IUnaryOperator
        {
            public CNegate(IExpression<long> arg) : base(UnaryOperatorType.Negate, arg)
            {
            }

            public long Evaluate()
            {
                // -long.MinValue has no long counterpart; for that input the outcome follows the
                // build's overflow-checking setting.
                return -_arg.Evaluate();
            }
            double IExpression<double>.Evaluate()
            {
                // The long-to-double widening is implicit but can round: longs beyond 2^53 in
                // magnitude, such as 9007199254740993, are not all exactly representable as
                // double.
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // <long> is spelled out because the node implements both IExpression<long> and
                // IExpression<double>, so T cannot be inferred from this.
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitUnaryOperator(this);
            }
        }

        public static IExpression<long> Negate(IExpression<long> arg)
        {
            return new CNegate(arg);
        }
        /// <summary>
        /// Comparison nodes take IExpression&lt;long&gt; children and produce bool. IntegerOp
        /// arithmetic nodes already implement IExpression&lt;long&gt; and can be passed directly;
        /// other int expressions go through Convert first.
        /// </summary>
        public class CEqual : TypeOp.BinaryOperator<long, bool>, IExpression<bool>, IBinaryOperator
        {
            public CEqual(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Equal, left, right)
            {
            }

            public bool Evaluate()
            {
                // The left child is evaluated before the right, and both are evaluated on every
                // call: 5L == 5L is true.
                return _left.Evaluate() == _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public static IExpression<bool> Equal(IExpression<long> left, IExpression<long> right)
        {
            return new CEqual(left, right);
        }

        /// <summary>
        /// Strict less-than over long: 3L &lt; 3L is false.
        /// </summary>
        public class CLesser : TypeOp.BinaryOperator<long, bool>, IExpression<bool>, IBinaryOperator
        {
            public CLesser(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Lesser, left, right)
            {
            }

            public bool Evaluate()
            {
                return _left.Evaluate() < _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public static IExpression<bool> Lesser(IExpression<long> left, IExpression<long> right)
        {
            return new CLesser(left, right);
        }

        /// <summary>
        /// Strict greater-than over long. Its factory, Greater, is declared after the comparison
        /// classes.
        /// </summary>
        public class CGreater : TypeOp.BinaryOperator<long, bool>, IExpression<bool>, IBinaryOperator
        {
            public CGreater(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Greater, left, right)
            {
            }

            public bool Evaluate()
            {
                return _left.Evaluate() > _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// Non-strict comparison: 4L &lt;= 4L is true.
        /// </summary>
        public class CLesserOrEqual : TypeOp.BinaryOperator<long, bool>, IExpression<bool>, IBinaryOperator
        {
            public CLesserOrEqual(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.LesserOrEqual, left, right)
            {
            }

            public bool Evaluate()
            {
                return _left.Evaluate() <= _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// Non-strict comparison: 3L &gt;= 4L is false.
        /// </summary>
        public class CGreaterOrEqual : TypeOp.BinaryOperator<long, bool>, IExpression<bool>, IBinaryOperator
        {
            public CGreaterOrEqual(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.GreaterOrEqual, left, right)
            {
            }

            public bool Evaluate()
            {
                return _left.Evaluate() >= _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// True exactly when CEqual on the same operands would be false.
        /// </summary>
        public class CNotEqual : TypeOp.BinaryOperator<long, bool>, IExpression<bool>, IBinaryOperator
        {
            public CNotEqual(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.NotEqual, left, right)
            {
            }

            public bool Evaluate()
            {
                return _left.Evaluate() != _right.Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// Each comparison factory keeps both operand nodes as given, without copying or converting
        /// them.
        /// </summary>
        public static IExpression<bool> Greater(IExpression<long> left, IExpression<long> right)
        {
            return new CGreater(left, right);
        }

        public static IExpression<bool> LesserOrEqual(IExpression<long> left, IExpression<long> right)
        {
            return new CLesserOrEqual(left, right);
        }

        public static IExpression<bool> GreaterOrEqual(IExpression<long> left, IExpression<long> right)
        {
            return new CGreaterOrEqual(left, right);
        }

        public static IExpression<bool> NotEqual(IExpression<long> left, IExpression<long> right)
        {
            return new CNotEqual(left, right);
        }

        /// <summary>
        /// Long addition. Passing IntegerOp nodes through their long views adds in long, so
        /// children evaluating to int.MaxValue and 1 give 2147483648 here, where IntegerOp.Add
        /// would not.
        /// </summary>
        public class CAdd : TypeOp.BinaryOperator<long, long>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CAdd(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Add, left, right)
            {
            }

            public long Evaluate()
            {
                // Overflow past long range follows the build's overflow-checking setting.
                return _left.Evaluate() + _right.Evaluate();
            }

            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CSub : TypeOp.BinaryOperator<long, long>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CSub(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Sub, left, right)
            {
            }

            public long Evaluate()
            {
                // Subtracts right from left: 2L - 5L gives -3L.
                return _left.Evaluate() - _right.Evaluate();
            }

            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CMul : TypeOp.BinaryOperator<long, long>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CMul(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Mul, left, right)
            {
            }

            public long Evaluate()
            {
                // The product is formed in long, so 50000L * 50000L gives 2500000000 without loss.
                return _left.Evaluate() * _right.Evaluate();
            }

            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CDiv : TypeOp.BinaryOperator<long, long>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CDiv(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Div, left, right)
            {
            }

            public long Evaluate()
            {
                // Truncates toward zero: -9L / 4L is -2. A zero divisor throws
                // DivideByZeroException, the double view included, because the division happens in
                // long first.
                return _left.Evaluate() / _right.Evaluate();
            }

            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CRemainder : TypeOp.BinaryOperator<long, long>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CRemainder(IExpression<long> left, IExpression<long> right) : base(BinaryOperatorType.Rem, left, right)
            {
            }

            public long Evaluate()
            {
                // The remainder follows the dividend's sign: -9L % 4L is -1 and 9L % -4L is 1. A
                // zero divisor throws DivideByZeroException.
                return _left.Evaluate() % _right.Evaluate();
            }

            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// Two-argument function named "Max"; visitors reach it through VisitFunction, not
        /// VisitBinaryOperator.
        /// </summary>
        public class CMax : TypeOp.BinaryFuncBase<long>, IExpression<long>, IExpression<double>, IBinaryFunction
        {
            public CMax(IExpression<long> left, IExpression<long> right) : base("Max", left, right)
            {
            }

            public long Evaluate()
            {
                // Overload resolution picks Math.Max(long, long), so the result stays long.
                return System.Math.Max(_first.Evaluate(), _second.Evaluate());
            }
            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                    ? visitor.VisitExpression<long>(this)
                    : visitor.VisitFunction(this);
            }
        }

        public class CMin : TypeOp.BinaryFuncBase<long>, IExpression<long>, IExpression<double>, IBinaryFunction
        {
            public CMin(IExpression<long> left, IExpression<long> right) : base("Min", left, right)
            {
            }

            public long Evaluate()
            {
                // Math.Min(long, long); equal operands return that shared value.
                return System.Math.Min(_first.Evaluate(), _second.Evaluate());
            }
            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                    ? visitor.VisitExpression<long>(this)
                    : visitor.VisitFunction(this);
            }
        }

        /// <summary>
        /// The arithmetic factories return IExpression&lt;long&gt;; each node behind them also
        /// offers an IExpression&lt;double&gt; view.
        /// </summary>
        public static IExpression<long> Add(IExpression<long> left, IExpression<long> right)
        {
            return new CAdd(left, right);
        }

        public static IExpression<long> Sub(IExpression<long> left, IExpression<long> right)
        {
            return new CSub(left, right);
        }

        public static IExpression<long> Mul(IExpression<long> left, IExpression<long> right)
        {
            return new CMul(left, right);
        }

        public static IExpression<long> Div(IExpression<long> left, IExpression<long> right)
        {
            return new CDiv(left, right);
        }

        public static IExpression<long> Remainder(IExpression<long> left, IExpression<long> right)
        {
            return new CRemainder(left, right);
        }

        public static IExpression<long> Min(IExpression<long> left, IExpression<long> right)
        {
            return new CMin(left, right);
        }

        public static IExpression<long> Max(IExpression<long> left, IExpression<long> right)
        {
            return new CMax(left, right);
        }

        public static IExpression<long> Abs(IExpression<long> arg)
        {
            // `new UnaryFunc` here binds to LongOp.UnaryFunc, so System.Math.Abs resolves to
            // Math.Abs(long). That call throws OverflowException for long.MinValue.
            return new UnaryFunc("Abs", arg, System.Math.Abs);
        }

        /// <summary>
        /// Returns IExpression&lt;int&gt;, not long, because Math.Sign(long) yields -1, 0 or 1 as
        /// an int: -40L gives -1.
        /// </summary>
        public static IExpression<int> Sign(IExpression<long> arg)
        {
            return new TypeOp.UnaryFuncInt<long>("Sign", arg, System.Math.Sign);
        }

        /// <summary>
        /// Adapter that presents an int expression as a long one. It implements IUnaryOperator
        /// directly instead of deriving from TypeOp.UnaryOperator, and keeps the int child so that
        /// both the int and the long views can read it.
        /// </summary>
        public class CConvertIntLong : IExpression<long>, IExpression<int>, IExpression<double>, IUnaryOperator
        {
            /// <summary>
            /// The wrapped int subtree, set once in the constructor and exposed through Operand.
            /// </summary>
            private readonly IExpression<int> _expr;

            public CConvertIntLong(IExpression<int> intExpr)
            {
                _expr = intExpr;
            }

            public UnaryOperatorType Operator
            {
                // UnaryOperatorType.Nothing tells a visitor walking operators that this unary node
                // applies no operation, only a change of type.
                get { return UnaryOperatorType.Nothing; }
            }
            public ITypedExpression Operand
            {
                get { return _expr; }
            }
            public Type ResultType
            {
                // Reports long whichever view the caller evaluates through, the int view included.
                get { return typeof(long); }
            }
            
            public long Evaluate()
            {
                // Widens the child's int implicitly. Every int fits in long, so -7 becomes -7L
                // exactly.
                return _expr.Evaluate();
            }
            int IExpression<int>.Evaluate()
            {
                // The int view skips widening and returns the child's value directly, so the
                // adapter still works where an int expression is expected.
                return _expr.Evaluate();
            }
            double IExpression<double>.Evaluate()
            {
                // Goes through the long value; any int-derived long converts to double exactly.
                return Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                // Boxes a long, consistent with ResultType.
                return Evaluate();
            }



            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // <long> is needed because three IExpression<T> interfaces are implemented;
                // visitors see the adapter as a long expression or, with asBaseExpression false,
                // as a unary operator.
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitUnaryOperator(this);
            }
        }
        /// <summary>
        /// The same adapter shape with a long child: the value passes through unchanged, with
        /// Operator Nothing and ResultType long.
        /// </summary>
        public class CConvertLongLong : IExpression<long>, IExpression<double>, IUnaryOperator
        {
            /// <summary>
            /// The wrapped long subtree, assigned once in the constructor and returned as Operand.
            /// </summary>
            private readonly IExpression<long> _expr;
            public CConvertLongLong(IExpression<long> intExpr)
            {
                _expr = intExpr;
            }

            public UnaryOperatorType Operator
            {
                get { return UnaryOperatorType.Nothing; }
            }
            public ITypedExpression Operand
            {
                get { return _expr; }
            }
            public Type ResultType
            {
                get { return typeof(long); }
            }

            public long Evaluate()
            {
                return _expr.Evaluate();
            }
            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }



            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return asBaseExpression
                           ? visitor.VisitExpression<long>(this)
                           : visitor.VisitUnaryOperator(this);
            }
        }

        /// <summary>
        /// Long counterpart of IntegerOp.UnaryFunc: a named Func&lt;long, long&gt; applied by the
        /// TypeOp.UnaryFunc&lt;long&gt; base, plus a double view.
        /// </summary>
        public class UnaryFunc : TypeOp.UnaryFunc<long>, IExpression<double>
        {
            public UnaryFunc(string name, IExpression<long> arg, Func<long, long> func) : base(name, arg, func)
            {
            }

            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
        }

        /// <summary>
        /// Strict form: passes silent as false, so an expression that cannot be converted throws
        /// instead of returning null.
        /// </summary>
        public static IExpression<long> Convert(ITypedExpression expression)
        {
            return Convert(expression, false);
        }

        public static IExpression<long> Convert(ITypedExpression expression, bool silent)
        {
            // Any node with a long view is reused as is. That includes IntegerOp arithmetic nodes,
            // whose long view widens their int result, so they are never wrapped.
            var e = expression as IExpression<long>;
            if (e != null)
            {
                return e;
            }

            // Checked only after the cast fails. A null expression passes the as-cast and throws
            // NullReferenceException here when ResultType is read.
            if (expression.ResultType == typeof(int))
            {
                return Convert(expression as IExpression<int>);
            }

            // Silent mode lets callers probe convertibility: a double or bool expression, for
            // example, yields null here.
            if (silent)
            {
                return null;
            }

            // The message names both types by Type.Name, for example Double and Int64.
            throw new Exception(string.Format("Failed converting expression of type '{0}' to type '{1}'", expression.ResultType.Name, typeof(long).Name));
        }

        /// <summary>
        /// Prevents double wrapping: an int expression that already implements
        /// IExpression&lt;long&gt; is returned unchanged, and only the others get a
        /// CConvertIntLong.
        /// </summary>
        public static IExpression<long> Convert(IExpression<int> expr)
        {
            return expr as IExpression<long> ?? new CConvertIntLong(expr);
        }
    }
}
