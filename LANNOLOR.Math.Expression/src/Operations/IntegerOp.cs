/*
 * Builds typed expression-tree nodes over int operands. Static factories such as Add, Lesser or
 * Abs wrap their argument nodes in a nested class, and that class's Evaluate recursively evaluates
 * the children and applies the C# int operator or a System.Math call. Arithmetic, Min and Max
 * nodes also implement IExpression<long> and IExpression<double>, so an int subtree can sit where
 * a long or double one is expected; those views compute in int first and then widen. Comparison
 * nodes yield bool. Each node's Accept sends a visitor either to the generic expression callback
 * or to the operator- or function-specific one, chosen by the asBaseExpression flag.
 */
using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Holds only nested node classes and static factories and keeps no state. Each node stores its
    /// children through its TypeOp base and evaluates them again on every Evaluate call, with
    /// nothing cached.
    /// </summary>
    public class IntegerOp
    {
        /// <summary>
        /// Unary minus node. It passes UnaryOperatorType.Negate to its base so visitors can tell it
        /// from other unary operators. It also lists IExpression&lt;long&gt; and
        /// IExpression&lt;double&gt;, so callers needing a wider type can use it without a
        /// conversion wrapper.
        /// </summary>
        public class CNegate : TypeOp.UnaryOperator<int>, IExpression<int>, IExpression<long>, IExpression<double>, IUnaryOperator
        {
            public CNegate(IExpression<int> arg) : base(UnaryOperatorType.Negate, arg)
            {
            }

            public int Evaluate()
            {
                // Negates the child's int value. -int.MinValue has no int counterpart, so for that
                // one input the outcome follows the build's overflow-checking setting; it cannot
                // become 2147483648.
                return -_arg.Evaluate();
            }

            /// <summary>
            /// The long view calls the int Evaluate and widens its result, so the negation gains no
            /// range: a child value of 5 gives -5 as int, then -5L.
            /// </summary>
            long IExpression<long>.Evaluate()
            {
                return Evaluate();
            }
            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
            /// <summary>
            /// Boxes the int result for callers that hold only an untyped ITypedExpression. The
            /// boxed value is an int, whichever wider views the node also offers.
            /// </summary>
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // The explicit <int> is required because the class implements IExpression<T> for
                // int, long and double, so the compiler could not infer one T from this. Passing
                // int makes visitors see the node as an int expression. With asBaseExpression
                // false the visitor gets the IUnaryOperator view instead.
                return asBaseExpression
                           ? visitor.VisitExpression<int>(this)
                           : visitor.VisitUnaryOperator(this);
            }
        }

        /// <summary>
        /// Returns the node typed as IExpression&lt;int&gt;, so callers depend only on the
        /// interface and not on CNegate.
        /// </summary>
        public static IExpression<int> Negate(IExpression<int> arg)
        {
            return new CNegate(arg);
        }
        /// <summary>
        /// Int equality node whose result is bool. It implements only IExpression&lt;bool&gt;, so
        /// unlike the arithmetic nodes it offers no widened views.
        /// </summary>
        public class CEqual : TypeOp.BinaryOperator<int, bool>, IExpression<bool>, IBinaryOperator
        {
            public CEqual(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Equal, left, right)
            {
            }

            public bool Evaluate()
            {
                // C# evaluates the left operand before the right, so side effects in child nodes
                // happen in that order. Both operands are evaluated on every call.
                return _left.Evaluate() == _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // Here T is inferred as bool because the node implements IExpression<T> once only,
                // so no explicit type argument is needed.
                return asBaseExpression
                           ? visitor.VisitExpression(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public static IExpression<bool> Equal(IExpression<int> left, IExpression<int> right)
        {
            return new CEqual(left, right);
        }

        /// <summary>
        /// Strict less-than, reported as BinaryOperatorType.Lesser: 3 &lt; 3 is false, while
        /// CLesserOrEqual gives true for the same operands.
        /// </summary>
        public class CLesser : TypeOp.BinaryOperator<int, bool>, IExpression<bool>, IBinaryOperator
        {
            public CLesser(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Lesser, left, right)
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

        public static IExpression<bool> Lesser(IExpression<int> left, IExpression<int> right)
        {
            return new CLesser(left, right);
        }

        /// <summary>
        /// Strict greater-than. Its factory, Greater, is declared further down with the other late
        /// comparison factories.
        /// </summary>
        public class CGreater : TypeOp.BinaryOperator<int, bool>, IExpression<bool>, IBinaryOperator
        {
            public CGreater(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Greater, left, right)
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
        /// Non-strict comparison: 4 &lt;= 4 and 3 &lt;= 4 are both true.
        /// </summary>
        public class CLesserOrEqual : TypeOp.BinaryOperator<int, bool>, IExpression<bool>, IBinaryOperator
        {
            public CLesserOrEqual(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.LesserOrEqual, left, right)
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
        /// Non-strict comparison: 4 &gt;= 4 is true and 3 &gt;= 4 is false.
        /// </summary>
        public class CGreaterOrEqual : TypeOp.BinaryOperator<int, bool>, IExpression<bool>, IBinaryOperator
        {
            public CGreaterOrEqual(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.GreaterOrEqual, left, right)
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
        /// Inequality node, true exactly when CEqual on the same operands would be false.
        /// </summary>
        public class CNotEqual : TypeOp.BinaryOperator<int, bool>, IExpression<bool>, IBinaryOperator
        {
            public CNotEqual(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.NotEqual, left, right)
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
        /// Each comparison factory stores both operand nodes as given. Nothing stops the same child
        /// node from being placed in several trees.
        /// </summary>
        public static IExpression<bool> Greater(IExpression<int> left, IExpression<int> right)
        {
            return new CGreater(left, right);
        }

        public static IExpression<bool> LesserOrEqual(IExpression<int> left, IExpression<int> right)
        {
            return new CLesserOrEqual(left, right);
        }

        public static IExpression<bool> GreaterOrEqual(IExpression<int> left, IExpression<int> right)
        {
            return new CGreaterOrEqual(left, right);
        }

        public static IExpression<bool> NotEqual(IExpression<int> left, IExpression<int> right)
        {
            return new CNotEqual(left, right);
        }

        /// <summary>
        /// Int addition node. BinaryOperator&lt;int, int&gt; means both operands and the result are
        /// int.
        /// </summary>
        public class CAdd : TypeOp.BinaryOperator<int, int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CAdd(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Add, left, right)
            {
            }

            public int Evaluate()
            {
                // Adds in int. int.MaxValue + 1 does not fit, and its outcome follows the build's
                // overflow-checking setting. The long and double views inherit that outcome
                // because they widen this int result.
                return _left.Evaluate() + _right.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                           ? visitor.VisitExpression<int>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CSub : TypeOp.BinaryOperator<int, int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CSub(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Sub, left, right)
            {
            }

            public int Evaluate()
            {
                // Subtracts right from left, in that order: with 2 and 5 the result is -3.
                return _left.Evaluate() - _right.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                           ? visitor.VisitExpression<int>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CMul : TypeOp.BinaryOperator<int, int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CMul(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Mul, left, right)
            {
            }

            public int Evaluate()
            {
                // Multiplies in int before any widening: 50000 * 50000 exceeds int range even when
                // read through the long view.
                return _left.Evaluate() * _right.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                           ? visitor.VisitExpression<int>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CDiv : TypeOp.BinaryOperator<int, int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CDiv(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Div, left, right)
            {
            }

            public int Evaluate()
            {
                // Integer division truncates toward zero, so 7 / 2 is 3 and -7 / 2 is -3. A right
                // operand of 0 throws DivideByZeroException through every view, the double view
                // included, because the division happens in int.
                return _left.Evaluate() / _right.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                           ? visitor.VisitExpression<int>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        public class CRemainder : TypeOp.BinaryOperator<int, int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryOperator
        {
            public CRemainder(IExpression<int> left, IExpression<int> right) : base(BinaryOperatorType.Rem, left, right)
            {
            }

            public int Evaluate()
            {
                // The remainder takes the sign of the left operand: -7 % 3 is -1 and 7 % -3 is 1.
                // A zero right operand throws DivideByZeroException, as in CDiv.
                return _left.Evaluate() % _right.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                           ? visitor.VisitExpression<int>(this)
                           : visitor.VisitBinaryOperator(this);
            }
        }

        /// <summary>
        /// Max is modelled as a named two-argument function, not an operator. Its base takes the
        /// name "Max" and stores the operands as _first and _second, and Accept routes to
        /// VisitFunction instead of VisitBinaryOperator.
        /// </summary>
        public class CMax : TypeOp.BinaryFuncBase<int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryFunction
        {
            public CMax(IExpression<int> left, IExpression<int> right) : base("Max", left, right)
            {
            }

            public int Evaluate()
            {
                // Overload resolution picks Math.Max(int, int) because both children are int, so
                // no widening happens here.
                return System.Math.Max(_first.Evaluate(), _second.Evaluate());
            }
            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                    ? visitor.VisitExpression<int>(this)
                    : visitor.VisitFunction(this);
            }
        }

        public class CMin : TypeOp.BinaryFuncBase<int>, IExpression<int>, IExpression<long>, IExpression<double>, IBinaryFunction
        {
            public CMin(IExpression<int> left, IExpression<int> right) : base("Min", left, right)
            {
            }

            public int Evaluate()
            {
                // Math.Min(int, int); for equal operands such as Min(4, 4) the result is that
                // shared value, 4.
                return System.Math.Min(_first.Evaluate(), _second.Evaluate());
            }
            long IExpression<long>.Evaluate()
            {
                return Evaluate();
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
                    ? visitor.VisitExpression<int>(this)
                    : visitor.VisitFunction(this);
            }
        }

        /// <summary>
        /// Adds long and double views to the TypeOp.UnaryFunc&lt;int&gt; base. That base takes a
        /// display name and a Func&lt;int, int&gt; and supplies Evaluate.
        /// </summary>
        public class UnaryFunc : TypeOp.UnaryFunc<int>, IExpression<long>, IExpression<double>
        {
            public UnaryFunc(string name, IExpression<int> arg, Func<int, int> func) : base(name, arg, func)
            {
            }

            long IExpression<long>.Evaluate()
            {
                // Widens the value from the inherited Evaluate to long.
                return Evaluate();
            }
            double IExpression<double>.Evaluate()
            {
                return Evaluate();
            }
        }

        /// <summary>
        /// The arithmetic factories return IExpression&lt;int&gt;. Because each concrete node also
        /// implements IExpression&lt;long&gt; and IExpression&lt;double&gt;, callers can cast the
        /// result to those views.
        /// </summary>
        public static IExpression<int> Add(IExpression<int> left, IExpression<int> right)
        {
            return new CAdd(left, right);
        }

        public static IExpression<int> Sub(IExpression<int> left, IExpression<int> right)
        {
            return new CSub(left, right);
        }

        public static IExpression<int> Mul(IExpression<int> left, IExpression<int> right)
        {
            return new CMul(left, right);
        }

        public static IExpression<int> Div(IExpression<int> left, IExpression<int> right)
        {
            return new CDiv(left, right);
        }

        public static IExpression<int> Remainder(IExpression<int> left, IExpression<int> right)
        {
            return new CRemainder(left, right);
        }

        public static IExpression<int> Min(IExpression<int> left, IExpression<int> right)
        {
            return new CMin(left, right);
        }

        public static IExpression<int> Max(IExpression<int> left, IExpression<int> right)
        {
            return new CMax(left, right);
        }

        public static IExpression<int> Abs(IExpression<int> arg)
        {
            // The method group System.Math.Abs resolves to Math.Abs(int) to match Func<int, int>.
            // Math.Abs throws OverflowException for int.MinValue, because 2147483648 is not an
            // int.
            return new UnaryFunc("Abs", arg, System.Math.Abs);
        }

        public static IExpression<int> Sign(IExpression<int> arg)
        {
            // Uses TypeOp.UnaryFuncInt<int> instead of UnaryFunc because Math.Sign returns an int:
            // -12 gives -1, 0 gives 0 and 9 gives 1.
            return new TypeOp.UnaryFuncInt<int>("Sign", arg, System.Math.Sign);
        }
    }
}
