using System;
using System.Linq;
using LANNOLOR.Math.Expression.Operations;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Static factory for double-valued expression nodes and the nested node classes they build.
    /// Each factory returns a new node wrapping the given argument expressions; nothing is
    /// evaluated at construction, so every child is evaluated again on each Evaluate call of the
    /// node.
    /// </summary>
    public class DoubleOp
    {
        /// <summary>
        /// Returns a negated expression
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Negate(IExpression<double> arg)
        {
            // The argument is stored as given; a null argument is not rejected here and would only
            // fail once the node is evaluated.
            return new CNegate(arg);
        }

        /// <summary>
        /// Returns a comparer expression testing if the arguments are equal
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<bool> Equal(IExpression<double> left, IExpression<double> right)
        {
            // Comparisons take double operands and produce a bool node, so they can feed the
            // condition of the if-then-else and Ifs expressions.
            return new CEqual(left, right);
        }

        /// <summary>
        /// Returns a comparer expression testing if the left argument is lesser than the right
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<bool> Lesser(IExpression<double> left, IExpression<double> right)
        {
            return new CLesser(left, right);
        }

        /// <summary>
        /// Returns a comparer expression testing if the left argument is greater than the right
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<bool> Greater(IExpression<double> left, IExpression<double> right)
        {
            return new CGreater(left, right);
        }

        /// <summary>
        /// Returns a comparer expression testing if the left argument is lesser than or equal then the right
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<bool> LesserOrEqual(IExpression<double> left, IExpression<double> right)
        {
            return new CLesserOrEqual(left, right);
        }

        /// <summary>
        /// Returns a comparer expression testing if the left argument is greater than or equal to the right
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<bool> GreaterOrEqual(IExpression<double> left, IExpression<double> right)
        {
            return new CGreaterOrEqual(left, right);
        }

        /// <summary>
        /// Returns a comparer expression testing if the arguments are not equal
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<bool> NotEqual(IExpression<double> left, IExpression<double> right)
        {
            return new CNotEqual(left, right);
        }

        /// <summary>
        /// Returns an expression adding the arguments
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Add(IExpression<double> left, IExpression<double> right)
        {
            return new CAdd(left, right);
        }

        /// <summary>
        /// Returns an expression subtracting the arguments
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Sub(IExpression<double> left, IExpression<double> right)
        {
            return new CSub(left, right);
        }

        /// <summary>
        /// Returns an expression multiplying the arguments
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Mul(IExpression<double> left, IExpression<double> right)
        {
            return new CMul(left, right);
        }

        /// <summary>
        /// Returns an expression dividing the arguments
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Div(IExpression<double> left, IExpression<double> right)
        {
            // Division follows IEEE double rules and never throws on zero: 1/0 gives positive
            // infinity, -1/0 negative infinity, and 0/0 gives NaN.
            return new CDiv(left, right);
        }

        /// <summary>
        /// Returns an expression caluculating the remainder of the left argument divided by the right
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Remainder(IExpression<double> left, IExpression<double> right)
        {
            // The remainder keeps the sign of the left operand, as the C# % operator does on
            // doubles: 7 % 3 is 1, -7 % 3 is -1, and x % 0 is NaN.
            return new CRemainder(left, right);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Abs(IExpression<double> arg)
        {
            // The string passed to UnaryFunc is the function name a visitor sees; each
            // one-argument math function is bound here to its System.Math method group.
            return new TypeOp.UnaryFunc<double>("Abs", arg, System.Math.Abs);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Acos(IExpression<double> arg)
        {
            // Acos and Asin return NaN for arguments outside [-1, 1] rather than throwing.
            return new TypeOp.UnaryFunc<double>("Acos", arg, System.Math.Acos);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Asin(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Asin", arg, System.Math.Asin);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Atan(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Atan", arg, System.Math.Atan);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Ceiling(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Ceiling", arg, System.Math.Ceiling);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Cos(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Cos", arg, System.Math.Cos);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Cosh(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Cosh", arg, System.Math.Cosh);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Exp(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Exp", arg, System.Math.Exp);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Floor(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Floor", arg, System.Math.Floor);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Log(IExpression<double> arg)
        {
            // Natural logarithm: 0 gives negative infinity and a negative argument gives NaN.
            return new TypeOp.UnaryFunc<double>("Log", arg, System.Math.Log);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Log10(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Log10", arg, System.Math.Log10);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Round(IExpression<double> arg)
        {
            // Rounds halves away from zero, not the banker's rounding that System.Math.Round uses
            // by default: 2.5 gives 3 and -2.5 gives -3, where the default would give 2 and -2.
            return new TypeOp.UnaryFunc<double>("Round", arg, d => System.Math.Round(d, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Sin(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Sin", arg, System.Math.Sin);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Sinh(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Sinh", arg, System.Math.Sinh);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Sqrt(IExpression<double> arg)
        {
            // A negative argument gives NaN rather than an exception.
            return new TypeOp.UnaryFunc<double>("Sqrt", arg, System.Math.Sqrt);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Tan(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Tan", arg, System.Math.Tan);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Tanh(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Tanh", arg, System.Math.Tanh);
        }

        /// <summary>
        /// Creates an expression evaluating an functional expression
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Truncate(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double>("Truncate", arg, System.Math.Truncate);
        }

        /// <summary>
        /// Returns the sign of the expression
        /// </summary>
        /// <param name="arg">The argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<int> Sign(IExpression<double> arg)
        {
            // Uses UnaryFuncInt because the result type is int. System.Math.Sign throws
            // ArithmeticException for NaN, so the evaluation fails there instead of returning a
            // value.
            return new TypeOp.UnaryFuncInt<double>("Sign", arg, System.Math.Sign);
        }

        /// <summary>
        /// Returns an expression that converts the argument to int type
        /// </summary>
        /// <param name="arg">the argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<int> ToInt(IExpression<double> arg)
        {
            // The resulting node evaluates with System.Convert.ToInt32, which rounds rather than
            // truncates; see CToInt.
            return new CToInt(arg);
        }

        /// <summary>
        /// Returns an expression that takes the minimum value of the two arguments
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Min(IExpression<double> left, IExpression<double> right)
        {
            return new CMin(left, right);
        }

        /// <summary>
        /// Returns an expression that takes the maximum value of the two arguments
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Max(IExpression<double> left, IExpression<double> right)
        {
            return new CMax(left, right);
        }

        /// <summary>
        /// Returns an expression that raises the left value to the power of the right
        /// </summary>
        /// <param name="left">The left argument</param>
        /// <param name="right">The right argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Power(IExpression<double> left, IExpression<double> right)
        {
            return new CPow(left, right);
        }

        /// <summary>
        ///  Returns an expression evaluating the expression by a function that takes two argument
        /// </summary>
        /// <param name="y">The y argument</param>
        /// <param name="x">The x argument</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Atan2(IExpression<double> y, IExpression<double> x)
        {
            // The argument order is y then x, matching System.Math.Atan2, so swapping them changes
            // the quadrant of the result.
            return new TypeOp.BinaryFunc<double>("Atan2", y, x, System.Math.Atan2);
        }

        /// <summary>
        /// Returns an expression evaluating the expression by a function that takes two argument
        /// </summary>
        /// <param name="arg">The argument as an expression</param>
        /// <param name="digits">The digits as an expression</param>
        /// <returns>The new expression</returns>
        public static IExpression<double> Round(IExpression<double> arg, IExpression<int> digits)
        {
            // This overload uses the default midpoint rule of System.Math.Round, round half to
            // even, unlike the one-argument Round above: 2.5 with 0 digits gives 2.
            // System.Math.Round throws ArgumentOutOfRangeException when digits is outside 0 to 15.
            return new TypeOp.BinaryFunc<double, int, double>("Round", System.Math.Round, arg, digits);
        }

        /// <summary>
        /// Returns a double expression converting the argument
        /// </summary>
        /// <param name="expression">The argument</param>
        /// <returns>The converted expression</returns>
        public static IExpression<double> Convert(ITypedExpression expression)
        {
            // The non-silent overload throws on an unsupported type.
            return Convert(expression, false);
        }

        /// <summary>
        /// Returns a double expression converting the argument
        /// </summary>
        /// <param name="expression">The argument</param>
        /// <param name="silent">If true, null is returned instead of throwing when the conversion fails</param>
        /// <returns>The converted expression</returns>
        public static IExpression<double> Convert(ITypedExpression expression, bool silent)
        {
            // A node that already implements IExpression<double> is returned unchanged. This
            // includes int nodes such as CToInt or IfThenElseOperatorInt that also implement the
            // double interface, so those get no conversion wrapper.
            var doubleExpr = expression as IExpression<double>;
            if (doubleExpr != null)
                return doubleExpr;

            // Only int and long result types are widened. Every other type either returns null or
            // throws, depending on silent.
            if (expression.ResultType == typeof (int))
                return Convert(expression as IExpression<int>);

            if (expression.ResultType == typeof (long))
                return Convert(expression as IExpression<long>);


            // With silent set, callers must handle a null result themselves.
            if (silent) 
                return null;

            // Throws the plain Exception type, so callers cannot catch this failure separately
            // from other exceptions.
            throw new Exception(
                   string.Format("Failed converting expression of type '{0}' to type '{1}'",
                       expression.ResultType.Name,
                       typeof (double).Name));
        }

        /// <summary>
        /// Returns a double expression converting the argument
        /// </summary>
        /// <param name="expr">The argument</param>
        /// <returns>The converted expression</returns>
        public static IExpression<double> Convert(IExpression<int> expr)
        {
            // Reuses an int node that already exposes a double view. Otherwise it wraps the node
            // in a converter that widens on each evaluation.
            return expr as IExpression<double> ?? new CConvertIntDouble(expr);
        }

        /// <summary>
        /// Returns a double expression converting the argument
        /// </summary>
        /// <param name="expr">The argument</param>
        /// <returns>The converted expression</returns>
        public static IExpression<double> Convert(IExpression<long> expr)
        {
            // Long to double can lose precision above 2^53: 9007199254740993 evaluates to
            // 9007199254740992.
            return expr as IExpression<double> ?? new CConvertLongDouble(expr);
        }

        /// <summary>
        /// A negation expression
        /// </summary>
        public class CNegate: TypeOp.UnaryOperator<double>, IExpression<double>, IUnaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="arg">The argument</param>
            public CNegate(IExpression<double> arg) : base(UnaryOperatorType.Negate, arg)
            {}

            /// <summary>
            /// The ID
            /// </summary>
            public string Id
            {
                get { return "-"; }
            }

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                // NaN stays NaN, and negating 0.0 gives -0.0, which still compares equal to 0.0.
                return -_arg.Evaluate();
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
                // When asBaseExpression is true, the visitor's generic VisitExpression is called
                // instead of the node-specific method. This lets a visitor fall back to plain
                // handling of any node.
                return !asBaseExpression ? visitor.VisitUnaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// An equality comparer expression
        /// </summary>
        public class CEqual : TypeOp.BinaryOperator<double, bool>, IExpression<bool>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CEqual(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Equal,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public bool Evaluate()
            {
                // Compares exactly, with no tolerance: 0.1 + 0.2 == 0.3 is false. NaN is never
                // equal to anything, itself included.
                return _left.Evaluate() == _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A lesser than comparer expression
        /// </summary>
        public class CLesser : TypeOp.BinaryOperator<double, bool>, IExpression<bool>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CLesser(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Lesser,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public bool Evaluate()
            {
                // Every ordered comparison with NaN is false, so Lesser and GreaterOrEqual can
                // both be false for the same operands.
                return _left.Evaluate() < _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A greater than comparer expression
        /// </summary>
        public class CGreater : TypeOp.BinaryOperator<double, bool>, IExpression<bool>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CGreater(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Greater,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public bool Evaluate()
            {
                return _left.Evaluate() > _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A lesser than or equal comparer expression
        /// </summary>
        public class CLesserOrEqual : TypeOp.BinaryOperator<double, bool>, IExpression<bool>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CLesserOrEqual(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.LesserOrEqual,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public bool Evaluate()
            {
                return _left.Evaluate() <= _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A greater than or equal comparer expression
        /// </summary>
        public class CGreaterOrEqual : TypeOp.BinaryOperator<double, bool>, IExpression<bool>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CGreaterOrEqual(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.GreaterOrEqual,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public bool Evaluate()
            {
                return _left.Evaluate() >= _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A not equal comparer expression
        /// </summary>
        public class CNotEqual : TypeOp.BinaryOperator<double, bool>, IExpression<bool>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CNotEqual(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.NotEqual,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public bool Evaluate()
            {
                // Written as the negation of ==, so it returns true when either side is NaN.
                return !(_left.Evaluate() == _right.Evaluate());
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// An addition expression
        /// </summary>
        public class CAdd : TypeOp.BinaryOperator<double, double>, IExpression<double>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CAdd(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Add,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return _left.Evaluate() + _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A subtraction expression
        /// </summary>
        public class CSub : TypeOp.BinaryOperator<double, double>, IExpression<double>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CSub(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Sub,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return _left.Evaluate() - _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A multiplication expression
        /// </summary>
        public class CMul : TypeOp.BinaryOperator<double, double>, IExpression<double>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CMul(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Mul,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return _left.Evaluate() * _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A division expression
        /// </summary>
        public class CDiv : TypeOp.BinaryOperator<double, double>, IExpression<double>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CDiv(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Div,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return _left.Evaluate() / _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A remainder expression
        /// </summary>
        public class CRemainder : TypeOp.BinaryOperator<double, double>, IExpression<double>, IBinaryOperator
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The left argument</param>
            /// <param name="right">The right argument</param>
            public CRemainder(IExpression<double> left, IExpression<double> right): base(BinaryOperatorType.Rem,left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return _left.Evaluate() % _right.Evaluate();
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
                return !asBaseExpression ? visitor.VisitBinaryOperator(this) : visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// A maximum expression
        /// </summary>
        public class CMax : TypeOp.BinaryFuncBase<double>, IExpression<double>, IBinaryFunction
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The first argument</param>
            /// <param name="right">The second argument</param>
            public CMax(IExpression<double> left, IExpression<double> right): base("Max",left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                // System.Math.Max returns NaN if either argument is NaN.
                return System.Math.Max(_first.Evaluate(), _second.Evaluate());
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
        /// A minimum expression
        /// </summary>
        public class CMin : TypeOp.BinaryFuncBase<double>, IExpression<double>, IBinaryFunction
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The first argument</param>
            /// <param name="right">The second argument</param>
            public CMin(IExpression<double> left, IExpression<double> right): base("Min",left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return System.Math.Min(_first.Evaluate(),_second.Evaluate());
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
        /// A power expression
        /// </summary>
        public class CPow : TypeOp.BinaryFuncBase<double>, IExpression<double>, IBinaryFunction
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">The first argument</param>
            /// <param name="right">The second argument</param>
            public CPow(IExpression<double> left, IExpression<double> right): base("Pow",left,right)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public double Evaluate()
            {
                return System.Math.Pow(_first.Evaluate(), _second.Evaluate());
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
        /// A to int expression
        /// </summary>
        public class CToInt : TypeOp.UnaryFuncBase<double,int>, IExpression<int>,IExpression<long>,IExpression<double>, IUnaryFunction
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="arg">The argument</param>
            public CToInt(IExpression<double> arg) : base("ToInt", arg)
            {}

            /// <summary>
            /// Evaluates the expression
            /// </summary>
            /// <returns>The value</returns>
            public int Evaluate()
            {
                // System.Convert.ToInt32 rounds half to even: 2.5 gives 2 and 3.5 gives 4. It
                // throws OverflowException for NaN, infinities, and values outside the int range.
                return System.Convert.ToInt32(_arg.Evaluate());
            }

            /// <summary>
            /// The long and double views widen the same rounded int, so all three views agree: 2.7
            /// evaluates to 3 in each.
            /// </summary>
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


            /// <summary>
            /// Accepts the visitor
            /// </summary>
            /// <param name="visitor">The visitor</param>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // The base-expression visit is pinned to int, its primary result type, even though
                // the node also implements long and double.
                return !asBaseExpression ? visitor.VisitFunction(this) : visitor.VisitExpression<int>(this);
            }
        }

        /// <summary>
        /// An expression converting an integer to a double
        /// </summary>
        public class CConvertIntDouble : IExpression<double>, IExpression<long>, IExpression<int>, IUnaryOperator
        {
            /// <summary>
            /// A widening adapter that is visited as a unary operator with operator type Nothing,
            /// so a visitor can pass through to Operand.
            /// </summary>
            private readonly IExpression<int> _expr;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="intExpr">The integer expression to convert</param>
            public CConvertIntDouble(IExpression<int> intExpr)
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
                get { return typeof(double); }
            }

            public double Evaluate()
            {
                // An int always fits a double exactly, so this widening never loses precision.
                return _expr.Evaluate();
            }

            int IExpression<int>.Evaluate()
            {
                return _expr.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return _expr.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                // The boxed value is the double view, matching ResultType, not the int of the
                // operand.
                return ((IExpression<double>)this).Evaluate();
            }


            /// <summary>
            /// Accepts the visitor
            /// </summary>
            /// <param name="visitor">The visitor</param>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return !asBaseExpression ? visitor.VisitUnaryOperator(this) : visitor.VisitExpression<double>(this);
            }
        }

        /// <summary>
        /// An expression converting a long integer to a double
        /// </summary>
        public class CConvertLongDouble : IExpression<double>, IExpression<long>, IUnaryOperator
        {
            private readonly IExpression<long> _expr;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="longExpr">The long argument</param>
            public CConvertLongDouble(IExpression<long> longExpr)
            {
                _expr = longExpr;
            }

            public UnaryOperatorType Operator
            {
                // Operator type Nothing marks a type conversion, not an arithmetic operation.
                get { return UnaryOperatorType.Nothing; }
            }

            public ITypedExpression Operand
            {
                get { return _expr; }
            }

            public Type ResultType
            {
                get { return typeof(double); }
            }

            public double Evaluate()
            {
                return _expr.Evaluate();
            }

            long IExpression<long>.Evaluate()
            {
                return _expr.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return ((IExpression<double>)this).Evaluate();
            }


            /// <summary>
            /// Accepts the visitor
            /// </summary>
            /// <param name="visitor">The visitor</param>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return !asBaseExpression ? visitor.VisitUnaryOperator(this) : visitor.VisitExpression<double>(this);
            }
        }

        /// <summary>
        /// An expression converting a double to a double
        /// </summary>
        public class CConvertDoubleDouble : IExpression<double>, IUnaryOperator
        {
            /// <summary>
            /// A pass-through wrapper that only adds a unary-operator node around a double
            /// expression; evaluation returns the operand's value unchanged.
            /// </summary>
            private readonly IExpression<double> _expr;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="longExpr">The double argument</param>
            public CConvertDoubleDouble(IExpression<double> longExpr)
            {
                _expr = longExpr;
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
                get { return typeof(double); }
            }

            public double Evaluate()
            {
                return _expr.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return ((IExpression<double>)this).Evaluate();
            }


            /// <summary>
            /// Accepts the visitor
            /// </summary>
            /// <param name="visitor">The visitor</param>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                return !asBaseExpression ? visitor.VisitUnaryOperator(this) : visitor.VisitExpression<double>(this);
            }
        }
    }
}
