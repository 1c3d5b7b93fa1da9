/*
 * Builds typed expression trees from pieces that are already parsed: named variables, constant
 * values, unary and binary operators, the ?: conditional and named function calls. Each Create
 * method looks at the ResultType of operand expressions it has already received and picks an int,
 * long, double, bool, DateTime, TimeSpan or string operation node. When no combination fits, it
 * throws an Exception with a formatted message naming the operator or function and the types
 * involved. A function name is resolved in a fixed order: user function factories first, then the
 * registered user function dictionary, then the built-in switch. The culture, the string
 * comparison and the AlwaysUseDoubleOperators setting are read when a node is created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LANNOLOR.Math.Expression.Operations;
using static LANNOLOR.Math.Expression.Operations.BoolOp;

namespace LANNOLOR.Math.Expression
{
    public class ExpressionFactory : IExpressionFactory<ITypedExpression>
    {
        /// <summary>
        /// Name-to-variable map read by CreateVariable. With the three-argument constructor this is
        /// the caller's own dictionary, so the caller and the factory share it. The key comparison
        /// is whatever comparer that dictionary carries; the default constructor's Dictionary
        /// compares names case-sensitively.
        /// </summary>
        private readonly IDictionary<string, IVariable> _variables;
        /// <summary>
        /// User function specifications keyed by the identifier exactly as the caller writes it.
        /// CreateFunction consults this dictionary after every factory in _userFunctionFactories
        /// has declined, and before the built-in names.
        /// </summary>
        private readonly Dictionary<string, IUserFunctionSpecification> _userfunctions;
        /// <summary>
        /// Factories tried in list order for every function call. The first one that returns a
        /// function without messages wins. Messages from a factory are kept as a pending error, and
        /// the search moves on to the next factory.
        /// </summary>
        private readonly List<IUserFunctionFactory> _userFunctionFactories;

        /// <summary>
        /// Message templates: {0} receives the name or operator, and the later slots receive the
        /// type or types that did not fit.
        /// </summary>
        private const string VariableNotDefined = "Variable [{0}] is not defined";
        private const string FunctionNotRecognized = "Function '{0}' is not recognized";

        private const string ApplyErrorBinaryOpTypeMismatch =
            "Can not apply operator '{0}' to arguments of type '{1}' and '{2}'";

        private const string ApplyErrorUnaryFunTypeMismatch =
            "Can not apply function '{0}' to argument of type '{1}'";

        private const string ApplyErrorBinaryFunTypeMismatch =
            "Can not apply function '{0}' to arguments of type '{1}' and '{2}'";

        /// <summary>
        /// The placeholders are numbered out of order on purpose of string.Format positions:
        /// callers pass the identifier first, so it fills {0} (the function), and the type name
        /// fills {1}.
        /// </summary>
        private const string ApplyErrorFunction1TypeMismatch = "Can not apply argument of type {1} to function {0}";
        /// <summary>
        /// Public, so other code can report arity problems in the same wording. {1} is the required
        /// count, which is sometimes passed as text such as "1/2", and {2} is the count actually
        /// given.
        /// </summary>
        public const string ApplyErrorFunctionNumArgsMismatch = "Function '{0}' requires {1} argument(s) but called with {2}";
        public const string ApplyErrorFunctionNumArgsMinMismatch = "Function '{0}' requires minimum {1} argument(s) but called with {2}";
        /// <summary>
        /// Used for positional type errors. {1} is the 1-based argument position, {2} the expected
        /// type name and {3} the type found.
        /// </summary>
        public const string ApplyErrorFunction2TypeMismatch = "Type mismatch in function '{0}', argument {1}, expected type '{2}' but found type '{3}'";
        /// <summary>
        /// Culture handed to StringOp.ToString when a ToString call is built. It defaults to
        /// invariant, so number and date formatting do not follow the machine's settings unless
        /// Culture is set.
        /// </summary>
        private CultureInfo _culture = CultureInfo.InvariantCulture;
        /// <summary>
        /// When true, CreateFunction passes the identifier through UppercaseFirst before matching
        /// factories and built-in names. For example, "SQRT" and "sqrt" both become "Sqrt". It does
        /// not change the lookup in _userfunctions or in _variables.
        /// </summary>
        public bool CaseInsensitive { get; set; }
        /// <summary>
        /// Both constructors set this to true. Then +, -, *, /, % and the Min/Max functions convert
        /// both number operands to double and use the DoubleOp variant, even when both operands are
        /// int. Comparisons and the conditional ignore this flag and keep the widest operand type.
        /// </summary>
        public bool AlwaysUseDoubleOperators { get; set; }

        /// <summary>
        /// Used by StartsWith, EndsWith and Contains. The matching _stringComparer is used by ==
        /// and !=. Both default to ordinal ignore-case, so string equality is case-insensitive
        /// unless this property is changed.
        /// </summary>
        private StringComparison _stringComparison = StringComparison.OrdinalIgnoreCase;
        public StringComparison StringComparison {
            get
            {
                return _stringComparison;
            }
            set {
                _stringComparison = value;
                // Each enum value is mapped to the StringComparer with the same meaning, so == and
                // != compare strings the same way as the substring functions. A value outside the
                // six named members throws ArgumentOutOfRangeException.
                switch (_stringComparison)
                {
                    case StringComparison.CurrentCulture:
                        _stringComparer = StringComparer.CurrentCulture;
                        break;
                    case StringComparison.CurrentCultureIgnoreCase:
                        _stringComparer = StringComparer.CurrentCultureIgnoreCase;
                        break;
                    case StringComparison.InvariantCulture:
                        _stringComparer = StringComparer.InvariantCulture;
                        break;
                    case StringComparison.InvariantCultureIgnoreCase:
                        _stringComparer = StringComparer.InvariantCultureIgnoreCase;
                        break;
                    case StringComparison.Ordinal:
                        _stringComparer = StringComparer.Ordinal;
                        break;
                    case StringComparison.OrdinalIgnoreCase:
                        _stringComparer = StringComparer.OrdinalIgnoreCase;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Comparer handed to StringOp.Equal and StringOp.NotEqual when an equality node over two
        /// strings is built. It is replaced only through the StringComparison setter.
        /// </summary>
        private StringComparer _stringComparer = StringComparer.OrdinalIgnoreCase;
        /// <summary>
        /// Read when ToString nodes are created. A ToString node built earlier keeps the culture it
        /// was given then.
        /// </summary>
        public CultureInfo Culture {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
            }
        }

        /// <summary>
        /// Starts with empty variable, user function and factory collections. Before CreateVariable
        /// or a user function call can succeed, callers must fill them through Userfunctions,
        /// UserFunctionFactories or the other constructor.
        /// </summary>
        public ExpressionFactory()
        {
            AlwaysUseDoubleOperators = true;
            _variables = new Dictionary<string, IVariable>();
            _userfunctions = new Dictionary<string, IUserFunctionSpecification>();
            _userFunctionFactories = new List<IUserFunctionFactory>();
        }

        /// <summary>
        /// The three collections are stored as given, not copied. Entries the caller adds later are
        /// therefore seen by this factory, and entries added through Userfunctions and
        /// UserFunctionFactories are seen by the caller.
        /// </summary>
        public ExpressionFactory(IDictionary<string, IVariable> variables, Dictionary<string, IUserFunctionSpecification> userFunctions, List<IUserFunctionFactory> userFunctionFactories)
        {
            AlwaysUseDoubleOperators = true;
            _variables = variables;
            _userfunctions = userFunctions;
            _userFunctionFactories = userFunctionFactories;
        }

        /// <summary>
        /// These expose the same instances held in the fields, so adding to them registers
        /// functions for later CreateFunction calls.
        /// </summary>
        public Dictionary<string, IUserFunctionSpecification> Userfunctions => _userfunctions;
        public IList<IUserFunctionFactory> UserFunctionFactories => _userFunctionFactories;

        /// <summary>
        /// Returns the registered variable object itself. Every reference to the same name in built
        /// expressions therefore shares one instance. A name not in the map throws an Exception
        /// built from VariableNotDefined.
        /// </summary>
        public virtual ITypedExpression CreateVariable(string name)
        {
            if (_variables.TryGetValue(name, out var variable))
            {
                return variable;
            }
            throw new Exception(string.Format(VariableNotDefined, name));
        } 

        /// <summary>
        /// GetResultType classifies the value first. Unsupported types throw there, before any node
        /// exists. int and long get the specialised ConstantInt and ConstantLong classes. A string
        /// is the only value that reaches the default branch, because GetResultType returns String
        /// only for strings and the switch has no String case. A null value fails at the GetType
        /// call inside GetResultType.
        /// </summary>
        public virtual ITypedExpression CreateConstant(object value)
        {
            switch (GetResultType(value))
            {
                case ResultType.Boolean:
                    return new Constant<bool>((bool) value);
                case ResultType.Integer:
                    return new ConstantInt((int) value);
                case ResultType.Long:
                    return new ConstantLong((long) value);
                case ResultType.Double:
                    return new Constant<double>((double) value);
                case ResultType.DateTime:
                    return new Constant<DateTime>((DateTime) value);
                case ResultType.TimeSpan:
                    return new Constant<TimeSpan>((TimeSpan) value);
                default:
                    // Closes the open Constant<> over the value's runtime type (string here) and
                    // calls its constructor with the value through reflection. The result is cast
                    // back to ITypedExpression.
                    Type tValueExpr = typeof(Constant<>);
                    Type[] genericArgs = { value.GetType() };
                    return (ITypedExpression)Activator.CreateInstance(tValueExpr.MakeGenericType(genericArgs), value);
            }
        }

        
        /// <summary>
        /// If either operand is null the result is null. A failed sub-expression therefore passes
        /// up without an exception. Otherwise each operator tries candidate type pairs in a fixed
        /// order, and the first pair that fits decides the node. If none fits, an Exception names
        /// the operator symbol and both ResultTypes.
        /// </summary>
        public virtual ITypedExpression CreateBinaryExpression(BinaryOperatorType type, ITypedExpression leftExpression, ITypedExpression rightExpression)
        {
            if(leftExpression == null || rightExpression == null)
            {
                return null;
            }

            switch (type)
            {
                // And and Or accept only two bool operands. Anything else, such as a number on
                // either side, throws a type-mismatch error.
                case BinaryOperatorType.And:
                    {
                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<bool> leftBool, out IExpression<bool> rightBool))
                        {
                            return new CAnd(leftBool, rightBool);
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "And/&&",leftExpression.ResultType, rightExpression.ResultType));
                    }
                case BinaryOperatorType.Or:
                    {
                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<bool> leftBool, out IExpression<bool> rightBool))
                        {
                            return new COr(leftBool, rightBool);
                        } 
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "Or/||", leftExpression.ResultType, rightExpression.ResultType));
                    }
                // Candidates are tried in this order: both bool, both numbers, both TimeSpan or
                // both DateTime, both string. Mixed kinds, such as int against string, fall
                // through every test and throw.
                case BinaryOperatorType.NotEqual:
                    {
                        
                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<bool> leftBool, out IExpression<bool> rightBool))
                        {
                            return new CNotEqual(leftBool, rightBool);
                        }

                        // The false argument means the comparison never goes through
                        // AlwaysUseDoubleOperators. An int compared with a long is compared as
                        // long, and only a double operand makes it a double comparison.
                        if (TryNumberExpression(IntegerOp.NotEqual, LongOp.NotEqual, DoubleOp.NotEqual, leftExpression, rightExpression, out var expression, false))
                        {
                            return expression;
                        }

                        if (TryDateTimeSpanExpression(TimeSpanOp.NotEqual, DateTimeOp.NotEqual, leftExpression, rightExpression, out expression))
                        {
                            return expression;
                        }

                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<string> leftStr, out IExpression<string> rightStr))
                        {
                            // String inequality uses _stringComparer, which by default ignores
                            // case. With the default setting, "abc" != "ABC" is false.
                            return StringOp.NotEqual(leftStr, rightStr, _stringComparer);
                        } 


                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "!=", leftExpression.ResultType, rightExpression.ResultType));
                    }
                // Ordering comparisons have only number and date/time candidates. Two strings or
                // two bools throw here, unlike == and !=.
                case BinaryOperatorType.LesserOrEqual:
                    {
                        if (TryNumberExpression(IntegerOp.LesserOrEqual, LongOp.LesserOrEqual, DoubleOp.LesserOrEqual, leftExpression, rightExpression, out var expression, false))
                        {
                            return expression;
                        }

                        if (TryDateTimeSpanExpression(TimeSpanOp.LesserOrEqual, DateTimeOp.LesserOrEqual, leftExpression, rightExpression, out expression))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "<=", leftExpression.ResultType, rightExpression.ResultType));
                    }
                case BinaryOperatorType.GreaterOrEqual:
                    {
                        if (TryNumberExpression(IntegerOp.GreaterOrEqual, LongOp.GreaterOrEqual, DoubleOp.GreaterOrEqual, leftExpression, rightExpression, out var expression, false))
                        {
                            return expression;
                        }

                        if (TryDateTimeSpanExpression(TimeSpanOp.GreaterOrEqual, DateTimeOp.GreaterOrEqual, leftExpression, rightExpression, out expression))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, ">=", leftExpression.ResultType, rightExpression.ResultType));
                    }
                case BinaryOperatorType.Lesser:
                    {
                        if (TryNumberExpression(IntegerOp.Lesser, LongOp.Lesser, DoubleOp.Lesser, leftExpression, rightExpression, out var expression, false))
                        {
                            return expression;
                        }

                        if (TryDateTimeSpanExpression(TimeSpanOp.Lesser, DateTimeOp.Lesser, leftExpression, rightExpression, out expression))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "<", leftExpression.ResultType, rightExpression.ResultType));
                    }
                case BinaryOperatorType.Greater:
                    {
                        if (TryNumberExpression(IntegerOp.Greater, LongOp.Greater, DoubleOp.Greater, leftExpression, rightExpression, out var expression, false))
                        {
                            return expression;
                        }

                        if (TryDateTimeSpanExpression(TimeSpanOp.Greater, DateTimeOp.Greater, leftExpression, rightExpression, out expression))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, ">", leftExpression.ResultType, rightExpression.ResultType));
                    }
                // Same candidate order as NotEqual. Bool equality is tried first, so two bool
                // operands never reach the number or string tests.
                case BinaryOperatorType.Equal:
                    {
                        
                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<bool> leftBool, out IExpression<bool> rightBool))
                        {
                            return new CEqual(leftBool, rightBool);
                        }

                        if (TryNumberExpression(IntegerOp.Equal, LongOp.Equal, DoubleOp.Equal, leftExpression, rightExpression, out var expression, false))
                        {
                            return expression;
                        }

                        if (TryDateTimeSpanExpression(TimeSpanOp.Equal, DateTimeOp.Equal, leftExpression, rightExpression, out expression))
                        {
                            return expression;
                        }

                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<string> leftStr, out IExpression<string> rightStr))
                        {
                            return StringOp.Equal(leftStr, rightStr, _stringComparer);
                        }

                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "==", leftExpression.ResultType, rightExpression.ResultType));
                    }
                // Numbers come first and follow AlwaysUseDoubleOperators. After that, three
                // date/time forms are accepted: DateTime - TimeSpan gives DateTimeOp.SubSpan,
                // DateTime - DateTime gives DateTimeOp.Sub, and TimeSpan - TimeSpan gives
                // TimeSpanOp.Sub. TimeSpan - DateTime matches none of them and throws.
                case BinaryOperatorType.Sub:
                    {
                        if (TryNumberExpression(IntegerOp.Sub, LongOp.Sub, DoubleOp.Sub, leftExpression, rightExpression, out var expression, AlwaysUseDoubleOperators))
                        {
                            return expression;
                        }

                        // A DateTime left side with any other right type falls out of this block.
                        // The TimeSpan-pair test below then fails too, and the mismatch error is
                        // thrown.
                        if (leftExpression.ResultType == typeof(DateTime))
                        {
                            if (rightExpression.ResultType == typeof(TimeSpan))
                            {
                                var dateTimeLeft = CheckConvert<DateTime>(leftExpression);
                                var timeSpanRight = CheckConvert<TimeSpan>(rightExpression);
                                return DateTimeOp.SubSpan(dateTimeLeft, timeSpanRight);
                            }
                            
                            if (rightExpression.ResultType == typeof(DateTime))
                            {
                                var dateTimeLeft = CheckConvert<DateTime>(leftExpression);
                                var dateTimeRight = CheckConvert<DateTime>(rightExpression);
                                return DateTimeOp.Sub(dateTimeLeft, dateTimeRight);
                            }
                        }

                        if (leftExpression.ResultType == typeof(TimeSpan) && rightExpression.ResultType == typeof(TimeSpan))
                        {
                            var timeSpanLeft = CheckConvert<TimeSpan>(leftExpression);
                            var timeSpanRight = CheckConvert<TimeSpan>(rightExpression);
                            return TimeSpanOp.Sub(timeSpanLeft, timeSpanRight);
                        }

                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "-", leftExpression.ResultType, rightExpression.ResultType));
                }
                // Numbers follow AlwaysUseDoubleOperators. Then DateTime + TimeSpan is accepted in
                // that order only, so TimeSpan + DateTime throws. Two TimeSpans are added. Two
                // strings become StringOp.Add. A string plus a number throws, because both sides
                // must be strings.
                case BinaryOperatorType.Add:
                    {
                        if (TryNumberExpression(IntegerOp.Add, LongOp.Add, DoubleOp.Add, leftExpression, rightExpression, out var expression, AlwaysUseDoubleOperators))
                        {
                            return expression;
                        }

                        if (leftExpression.ResultType == typeof(DateTime) && rightExpression.ResultType == typeof(TimeSpan))
                        {
                            var dateTimeLeft = CheckConvert<DateTime>(leftExpression);
                            var timeSpanRight = CheckConvert<TimeSpan>(rightExpression);
                            return DateTimeOp.AddSpan(dateTimeLeft, timeSpanRight);
                            
                        }

                        if (leftExpression.ResultType == typeof(TimeSpan) && rightExpression.ResultType == typeof(TimeSpan))
                        {
                            var timeSpanLeft = CheckConvert<TimeSpan>(leftExpression);
                            var timeSpanRight = CheckConvert<TimeSpan>(rightExpression);
                            return TimeSpanOp.Add(timeSpanLeft, timeSpanRight);
                        }


                        if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<string> leftStr, out IExpression<string> rightStr))
                        {
                            return StringOp.Add(leftStr, rightStr);
                        }

                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "+", leftExpression.ResultType, rightExpression.ResultType));
                    }
                // Remainder, division and multiplication accept only number pairs. With
                // AlwaysUseDoubleOperators on, two int operands are combined by the DoubleOp
                // variant.
                case BinaryOperatorType.Rem:
                    {
                        if (TryNumberExpression(IntegerOp.Remainder, LongOp.Remainder, DoubleOp.Remainder, leftExpression, rightExpression, out var expression, AlwaysUseDoubleOperators))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "%", leftExpression.ResultType, rightExpression.ResultType));
                    }
                case BinaryOperatorType.Div:
                    {
                        if (TryNumberExpression(IntegerOp.Div, LongOp.Div, DoubleOp.Div, leftExpression, rightExpression, out var expression, AlwaysUseDoubleOperators))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "/", leftExpression.ResultType, rightExpression.ResultType));
                    }
                case BinaryOperatorType.Mul:
                    {
                        if (TryNumberExpression(IntegerOp.Mul, LongOp.Mul, DoubleOp.Mul, leftExpression, rightExpression, out var expression, AlwaysUseDoubleOperators))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryOpTypeMismatch, "*", leftExpression.ResultType, rightExpression.ResultType));
                    }
                // The bitwise and shift operators are always rejected. Each message points to the
                // logical or comparison operator with a similar symbol.
                case BinaryOperatorType.BitwiseOr:
                    throw new NotSupportedException("Bitwise-or is not supported, did you mean logical-or: '||'");
                case BinaryOperatorType.BitwiseAnd:
                    throw new NotSupportedException("Bitwise-and is not supported, did you mean logical-and: '&&'");
                case BinaryOperatorType.BitwiseXOr:
                    throw new NotSupportedException("Bitwise-xor is not supported");
                case BinaryOperatorType.LeftShift:
                    throw new NotSupportedException("Left shift is not supported, did you mean less than: '<'");
                case BinaryOperatorType.RightShift:
                    throw new NotSupportedException("Right shift is not supported, did you mean greater than: '>'");
                // Unknown gets a plain Exception. The default branch catches values outside the
                // named enum members.
                case BinaryOperatorType.Unknown:
                    throw new Exception("Unknown binary operator");
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        /// <summary>
        /// Any null argument makes the whole call return null, the same way failed operands do in
        /// CreateBinaryExpression. The name is then tried against factories, the user function
        /// dictionary and the built-in switch, in that order.
        /// </summary>
        public virtual ITypedExpression CreateFunction(string identifier, params ITypedExpression[] arguments)
        {
            for (var i = 0; i < arguments.Length; i++)
            {
                if (arguments[i] == null)
                    return null;
            }

            // Holds the latest failure from a user function source. It is thrown only if the
            // built-in switch does not match either. A built-in name therefore replaces a failed
            // user function of the same name, and a later factory's success discards an earlier
            // factory's messages.
            Exception cachedException = null;

            // Under CaseInsensitive, "TOTALDAYS" becomes "Totaldays". That spelling is why many
            // built-in cases list both the exact and the normalised form. Error messages below
            // mostly report this normalised name.
            string functionName = CaseInsensitive ? UppercaseFirst(identifier) : identifier;

            foreach (var userFunctionFactory in _userFunctionFactories)
            {
                // Every factory receives the normalised name. A null function with no messages
                // means the factory does not know the name, and the loop simply continues.
                var userFunction = userFunctionFactory.TryCreateUserFunction(functionName, arguments, out var messages);
                if (messages != null && messages.Count > 0)
                {
                    cachedException = new Exception(string.Join("; ", messages));
                    continue;
                }

                if (userFunction != null)
                {
                    // The wrapper is named with the identifier as written, not the normalised
                    // name. The visitor recovers the user function's result type T so that a typed
                    // UserFunctionWrapper<T> can be built.
                    var userFuncWrapCreateVisitor = new UserFuncWrapCreateVisitor() {Arguments = arguments, Name = identifier};
                    return userFunction.Accept(userFuncWrapCreateVisitor);
                }

            }

            // Looked up with the raw identifier, so CaseInsensitive has no effect here unless the
            // dictionary carries its own comparer. The argument count is checked before Validate.
            // A null or empty message list counts as success. The spec must also implement
            // IUserFunction for the cast below to succeed.
            if (_userfunctions.TryGetValue(identifier, out var spec))
            {
                if (spec.NumberOfArguments == arguments.Length)
                {
                    var msgs = spec.Validate(arguments);
                    if (msgs == null || msgs.Count == 0)
                    {
                        var userFuncWrapCreateVisitor = new UserFuncWrapCreateVisitor() {Arguments = arguments, Name = identifier};
                        return ((IUserFunction)spec).Accept(userFuncWrapCreateVisitor);
                    }

                    cachedException = new Exception(string.Join("; ", msgs));
                }
                else
                {
                    // An arity mismatch is only stored, not thrown. A built-in function with the
                    // same name can still match below.
                    cachedException =
                        new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, spec.NumberOfArguments,
                            arguments.Length));
                }
            }

            // Matching is ordinal on the possibly normalised name. The "if" and "IF" labels can
            // match only when CaseInsensitive is off, because UppercaseFirst always yields "If".
            // Under CaseInsensitive, a name with inner capitals matches only where its lowercased
            // spelling is also listed as a case.
            switch (functionName)
            {
                case "if":
                case "If":
                case "IF":
                    {
                        // cond, t, f
                        if (arguments.Length == 3)
                        {
                            // The true flag builds the IfThenElseFunction node variants and makes
                            // type errors mention the If function rather than the ?: operator.
                            return CreateIfThenElseExpression(arguments[0], arguments[1], arguments[2], true);
                        }
                        throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, 3,
                            arguments.Length));
                    }
                case "Ifs":
                    return CreateIfsFunction(arguments);
                // Abs keeps the operand's own number type, so an int argument gives an int Abs and
                // no conversion to double. A TimeSpan uses TimeSpanOp.Abs. Any other type, or any
                // argument count other than one, throws.
                case "Abs":
                {
                    if (arguments.Length == 1)
                    {
                        var arg = arguments[0];
                        if (TryNumberExpression(IntegerOp.Abs, LongOp.Abs, DoubleOp.Abs, arg, out var expression))
                        {
                            return expression;
                        }

                        if (arg.ResultType == typeof(TimeSpan))
                        {
                            var expressionTimeSpan = CheckConvert<TimeSpan>(arg);
                            return TimeSpanOp.Abs(expressionTimeSpan);
                        }
                       throw new Exception(string.Format(ApplyErrorUnaryFunTypeMismatch, functionName, arg.ResultType));
                    }
                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, 1, arguments.Length));
                }
                // Each of these math functions accepts one int, long or double argument.
                // CreateDoubleOpFunc1 converts it to double before applying the DoubleOp
                // operation. The raw identifier, not the normalised name, goes into their error
                // messages.
                case "Acos":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Acos);
                case "Asin":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Asin);
                case "Atan":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Atan);
                case "Ceiling":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Ceiling);
                case "Cos":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Cos);
                case "Cosh":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Cosh);
                case "Exp":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Exp);
                case "Floor":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Floor);
                case "Log":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Log);
                case "Log10":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Log10);
                // One argument rounds through the single-argument DoubleOp.Round. With two
                // arguments, the compiler binds DoubleOp.Round to the CreateDoubleOpFunc2 overload
                // whose delegate type matches Round's two-parameter signature. Any other count
                // throws with "1/2" as the required count.
                case "Round":
                    // overload of round 
                    if (arguments.Length == 1)
                    {
                        return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Round);
                    }
                    else if(arguments.Length == 2)
                    {
                        return CreateDoubleOpFunc2(identifier, arguments, DoubleOp.Round);
                    }
                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, "Round", "1/2", arguments.Length));
				case "Sin":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Sin);
                case "Sinh":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Sinh);
                case "Sqrt":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Sqrt);
                case "Tan":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Tan);
                case "Tanh":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Tanh);
			    // ToInt and Truncate also convert their one number argument to double first, so
			    // they accept int and long as well as double.
			    case "ToInt":
                case "Toint":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.ToInt);
			    case "Truncate":
                    return CreateDoubleOpFunc1(identifier, arguments, DoubleOp.Truncate); 
                // Like Abs, Sign keeps the operand's number type and is not affected by
                // AlwaysUseDoubleOperators. It has no TimeSpan branch.
                case "Sign":
                {
                    if (arguments.Length == 1)
                    {
                        var arg = arguments[0];
                        if (TryNumberExpression(IntegerOp.Sign, LongOp.Sign, DoubleOp.Sign, arg, out var expression))
                        {
                            return expression;
                        }
                        throw new Exception(string.Format(ApplyErrorUnaryFunTypeMismatch, functionName, arg.ResultType));
                    }
                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, 1, arguments.Length));
                }
                // Both arguments are converted to double, and a non-number argument is reported by
                // its 1-based position. Pow and Power build the same node.
                case "Atan2":
                    return CreateDoubleOpFunc2(identifier, arguments, DoubleOp.Atan2);
                case "Pow":
                case "Power":
                    return CreateDoubleOpFunc2(identifier, arguments, DoubleOp.Power);
                // Exactly two arguments. A number pair follows AlwaysUseDoubleOperators, so with
                // the default setting Min(1, 2) is evaluated on doubles. Then a TimeSpan pair and
                // a DateTime pair are tried. A mixed pair, such as DateTime with TimeSpan, throws.
                case "Min":
                {
                    if (arguments.Length == 2)
                    {
                        var left = arguments[0];
                        var right = arguments[1];

                        if (TryNumberExpression(IntegerOp.Min, LongOp.Min, DoubleOp.Min, left, right, out var expression, AlwaysUseDoubleOperators))
                        {
                            return expression;
                        }

                        if (CheckBinaryExpressionTypes(left, right, out IExpression<TimeSpan> leftTimeSpan, out IExpression<TimeSpan> rightTimeSpan))
                        {
                            return TimeSpanOp.Min(leftTimeSpan, rightTimeSpan);
                        }

                        if (CheckBinaryExpressionTypes(left, right, out IExpression<DateTime> leftDateTime, out IExpression<DateTime> rightDateTime))
                        {
                            return DateTimeOp.Min(leftDateTime, rightDateTime);
                        }
                        throw new Exception(string.Format(ApplyErrorBinaryFunTypeMismatch, functionName, left.ResultType, right.ResultType));
                    }

                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, 2, arguments.Length));
                }
                // Same argument checks and candidate order as Min, using the Max operations.
                case "Max":
                    {
                        if (arguments.Length == 2)
                        {
                            var left = arguments[0];
                            var right = arguments[1];

                            if (TryNumberExpression(IntegerOp.Max, LongOp.Max, DoubleOp.Max, left, right, out var expression, AlwaysUseDoubleOperators))
                            {
                                return expression;
                            }

                            if (CheckBinaryExpressionTypes(left, right, out IExpression<TimeSpan> leftTimeSpan, out IExpression<TimeSpan> rightTimeSpan))
                            {
                                return TimeSpanOp.Max(leftTimeSpan, rightTimeSpan);
                            }

                            if (CheckBinaryExpressionTypes(left, right, out IExpression<DateTime> leftDateTime, out IExpression<DateTime> rightDateTime))
                            {
                                return DateTimeOp.Max(leftDateTime, rightDateTime);
                            }
                            throw new Exception(string.Format(ApplyErrorBinaryFunTypeMismatch, functionName, left.ResultType, right.ResultType));
                        }

                        throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, 2, arguments.Length));
                    }
                // Timespan (8:45:34.09)
                case "Days":
                    // TryFunc<TimeSpan> requires exactly one argument whose ResultType is exactly
                    // TimeSpan. No conversion is attempted, so a DateTime argument throws.
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.Days);
                case "Hours":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.Hours);
                case "Minutes":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.Minutes);
                case "Seconds":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.Seconds);
                case "TotalDays":
                case "Totaldays":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.TotalDays);
                case "TotalHours":
                case "Totalhours":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.TotalHours);
                case "TotalMinutes":
                case "Totalminutes":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.TotalMinutes);
                case "TotalSeconds":
                case "Totalseconds":
                    return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.TotalSeconds);
                // The argument's ResultType must be exactly double, because TryFunc does not
                // widen. For example, TimeSpanFromDays with an int-typed argument throws a type
                // mismatch, while the same value typed as double succeeds.
                case "TimeSpanFromDays":
                case "Timespanfromdays":
                    // returns TimeSpan
                    return TryFunc<double>(arguments, functionName, TimeSpanOp.TimeSpanFromDays);
                case "TimeSpanFromHours":
                case "Timespanfromhours":
                    return TryFunc<double>(arguments, functionName, TimeSpanOp.TimeSpanFromHours);
                case "TimeSpanFromMinutes":
                case "Timespanfromminutes":
                    return TryFunc<double>(arguments, functionName, TimeSpanOp.TimeSpanFromMinutes);
                case "TimeSpanFromSeconds":
                case "Timespanfromseconds":
                    return TryFunc<double>(arguments, functionName, TimeSpanOp.TimeSpanFromSeconds);
               case "TimeSpanFromTicks":
                case "Timespanfromticks":
                    // This one requires a long-typed argument exactly; an int or double argument
                    // is rejected.
                    return TryFunc<long>(arguments, functionName, TimeSpanOp.TimeSpanFromTicks);
                case "Now":
                    // Now takes no arguments, and passing any throws an arity error.
                    return TryFunc(arguments, functionName, DateTimeOp.Now);
                case "Year":
                    // The DateTime component functions each require one argument whose ResultType
                    // is exactly DateTime.
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Year);
                case "Month":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Month);
                case "Day":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Day);
                case "Hour":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Hour);
                case "Minute":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Minute);
                case "Second":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Second);
                case "Millis":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Millis);
                case "DayOfWeek":
                case "Dayofweek":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.DayOfWeek);
                case "DayOfWeek0":
                case "Dayofweek0":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.DayOfWeek0);
                case "DayOfYear":
                case "Dayofyear":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.DayOfYear);
                case "TotalYears":
                case "Totalyears":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.TotalYears);
                case "YearFraction":
                case "Yearfraction":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.YearFraction);
                case "DayFraction":
                case "Dayfraction":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.DayFraction);
                case "TimeOfDay":
                case "Timeofday":
                    return TryFunc<DateTime>(arguments, functionName, DateTimeOp.TimeOfDay);
                case "DateTimeFromString":
                    return TryFunc<string>(arguments, functionName, DateTimeOp.DateTimeFromString);
                // Dispatches on the single argument's type to the DateTime or TimeSpan tick count.
                // Every other case ends at the arity message below.
                case "Ticks":
                    if (arguments.Length == 1)
                    {
                        var arg = arguments[0];
                        if (arg.ResultType == typeof(DateTime))
                        {
                            return TryFunc<DateTime>(arguments, functionName, DateTimeOp.Ticks);
                        }

                        if (arg.ResultType == typeof(TimeSpan))
                        {
                            return TryFunc<TimeSpan>(arguments, functionName, TimeSpanOp.Ticks);
                        }
                    }

                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, functionName, 1, arguments.Length));

                // Functions on strings
                case "Concat":
                    {
                        // At least two arguments, all of ResultType string, checked one by one.
                        // The nodes are folded from the left, so Concat(a, b, c) becomes
                        // Concat(Concat(a, b), c). Type errors report the 1-based argument
                        // position (i + 1).
                        if (arguments.Length < 2)
                        {
                            throw new Exception(string.Format(ApplyErrorFunctionNumArgsMinMismatch, functionName, 2, arguments.Length));
                        }

                        if (arguments[0].ResultType != typeof(string))
                        {
                            throw new Exception(string.Format("Concat function argument 1 is not a string but a {0}", arguments[0].ResultType));
                        }
                        var expression = (IExpression<string>)arguments[0];
                        int i = 1;
                        while (i < arguments.Length)
                        {
                            if (arguments[i].ResultType != typeof(string))
                            {
                                throw new Exception(string.Format("Concat function argument {1} is not a string but a {0}", arguments[i].ResultType, i+1));
                            }
                            var rightExpression = (IExpression<string>) arguments[i];
                            expression = StringOp.Concat(expression, rightExpression);
                            i++;
                        }
                        return expression;
                    }
                case "Substring":
                {
                    // The first argument must have ResultType string. The index and length are
                    // tested with an is-check against IExpression<int>, so long or double
                    // expressions are rejected, not converted. The two-argument form returns
                    // before the length is examined.
                    if (arguments.Length == 2 || arguments.Length == 3)
                    {
                        if (arguments[0].ResultType != typeof(string))
                        {
                            throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, functionName, 1, "string", arguments[0].ResultType));
                        }
                        var expression = (IExpression<string>)arguments[0];
                        if (!(arguments[1] is IExpression<int> index))
                        {
                            throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, functionName, 2, "int", arguments[1].ResultType));
                        }

                        if (arguments.Length == 2)
                        {
                            return StringOp.Substring(expression, index);
                        }

                        if (!(arguments[2] is IExpression<int>))
                        {
                            throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, functionName, 3, "int", arguments[2].ResultType));
                        }

                        return StringOp.Substring(expression, (IExpression<int>)arguments[1], (IExpression<int>)arguments[2]);
                    }
                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMinMismatch, functionName, "2/3", arguments.Length));
                }
                case "StartsWith":
                case "Startswith":
                case "EndsWith":
                case "Endswith":
                case "Contains":
                {
                    if (arguments.Length == 2)
                    {
                        if (arguments[0].ResultType != typeof(string))
                        {
                            throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, functionName, 1, "string", arguments[0].ResultType));
                        }
                        if (arguments[1].ResultType != typeof(string))
                        {
                            throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, functionName, 2, "string", arguments[1].ResultType));
                        }
                        var expressionFirst = (IExpression<string>) arguments[0];
                        var expressionSecond = (IExpression<string>) arguments[1];
                        // This switch always matches, because its labels are the same set as the
                        // outer case. The throw after it is reached only when the count is not
                        // two. These three functions use _stringComparison, not _stringComparer.
                        switch (functionName)
                        {
                            case "StartsWith":
                            case "Startswith":
                                return StringOp.StartsWith(expressionFirst, expressionSecond, _stringComparison);
                            case "EndsWith":
                            case "Endswith":
                                return StringOp.EndsWith(expressionFirst, expressionSecond, _stringComparison);
                            case "Contains":
                                return StringOp.Contains(expressionFirst, expressionSecond, _stringComparison);
                        }
                    }
                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMinMismatch, functionName, "2", arguments.Length));
                }
                case "Trim":
                {
                    // Trim
                    if (arguments.Length == 1)
                    {
                        if (arguments[0].ResultType != typeof(string))
                        {
                            throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, functionName, 1, "string", arguments[0].ResultType));
                        }
                        return StringOp.Trim((IExpression<string>) arguments[0]);
                    }
                    throw new Exception(string.Format(ApplyErrorFunctionNumArgsMinMismatch, functionName, "1", arguments.Length));
                }
                // "tostring" can match only when CaseInsensitive is off, because normalisation
                // yields "Tostring". For one argument, each of the five known types gets a typed
                // StringOp.ToString with a null format. Any other type, such as bool or string,
                // goes through the untyped overload.
                case "ToString":
                case "Tostring":
                case "tostring":
                    {
                        if (arguments.Length == 1)
                        {
                            var resultType = arguments[0].ResultType;
                            if (resultType == typeof(double))
                            {
                                return StringOp.ToString(CheckConvert<double>(arguments[0]), null, _culture);
                            }
                            if (resultType == typeof(int))
                            {
                                return StringOp.ToString(CheckConvert<int>(arguments[0]), null, _culture);
                            }
                            if (resultType == typeof(long))
                            {
                                return StringOp.ToString(CheckConvert<long>(arguments[0]), null, _culture);
                            }
                            if (resultType == typeof(DateTime))
                            {
                                return StringOp.ToString(CheckConvert<DateTime>(arguments[0]), null, _culture);
                            }
                            if (resultType == typeof(TimeSpan))
                            {
                                return StringOp.ToString(CheckConvert<TimeSpan>(arguments[0]), null, _culture);
                            }
                            return StringOp.ToString(arguments[0], _culture);
                        }
                        // With two arguments, the second must be a string format. The first must
                        // be one of double, int, long, DateTime or TimeSpan; other types throw,
                        // because the untyped overload takes no format.
                        if (arguments.Length == 2)
                        {
                            if (arguments[1].ResultType != typeof(string))
                            {
                                throw new Exception(string.Format("Function {0}, format argument (argument 2) must be of type string but was {1}", functionName, arguments[1].ResultType.Name));
                            }

                            var formatArg = (IExpression<string>) arguments[1];
                            var resType = arguments[0].ResultType;
                            if (resType == typeof(double))
                            {
                                return StringOp.ToString(CheckConvert<double>(arguments[0]), formatArg, _culture);
                            }
                            if (resType == typeof(int))
                            {
                                return StringOp.ToString(CheckConvert<int>(arguments[0]), formatArg, _culture);
                            }
                            if (resType == typeof(long))
                            {
                                return StringOp.ToString(CheckConvert<long>(arguments[0]), formatArg, _culture);
                            }
                            if (resType == typeof(DateTime))
                            {
                                return StringOp.ToString(CheckConvert<DateTime>(arguments[0]), formatArg, _culture);
                            }
                            if (resType == typeof(TimeSpan))
                            {
                                return StringOp.ToString(CheckConvert<TimeSpan>(arguments[0]), formatArg, _culture);
                            }
                            throw new Exception(string.Format("Function {0} with format argument is not supported for argument of type {1}", functionName, resType.Name));
                        }
                        throw new Exception(string.Format(ApplyErrorFunctionNumArgsMinMismatch, functionName, "1/2", arguments.Length));
                    }
            }

            // Reached only when no built-in name matched. A stored user function error takes
            // priority over the generic "not recognized" message, which reports the normalised
            // name.
            if (cachedException != null)
            {
                throw cachedException;
            }
            throw new Exception(string.Format(FunctionNotRecognized, functionName));
        }

        /// <summary>
        /// Entry point for the ?: operator. It passes asFunc false, so the node is an
        /// IfThenElseOperator variant and error messages mention "?:" rather than If.
        /// </summary>
        public virtual ITypedExpression CreateIfThenElseExpression(ITypedExpression condition, ITypedExpression trueExpression, ITypedExpression falseExpression)
        {
            return CreateIfThenElseExpression(condition, trueExpression, falseExpression, false);
        }
        /// <summary>
        /// Static, so it never reads instance settings: AlwaysUseDoubleOperators does not apply
        /// here. The condition must be bool. Two number branches are unified to the most precise
        /// type. Two branches of the same other type go through a visitor. Any other pair throws,
        /// with wording chosen by asFunc.
        /// </summary>
        private static ITypedExpression CreateIfThenElseExpression(ITypedExpression condition, ITypedExpression trueExpression, ITypedExpression falseExpression, bool asFunc)
        {
            if (condition.ResultType != typeof(bool))
            {
                if (!asFunc)
                {
                    throw new Exception(string.Format(
                        "Type mismatch, condition in if-then-else (?:) expected type 'bool' but found type '{0}'",
                        condition.ResultType.Name));
                }
                throw new Exception(string.Format(
                    "Type mismatch, first argument in if-then-else function (If) expected type 'bool' but found type '{0}'",
                    condition.ResultType.Name));
            }
            var cond = (IExpression<bool>)condition;

            // For example, an int true branch and a double false branch give the most precise type
            // double. Both branches go through DoubleOp.Convert, and a double node results.
            if (AreNumberTypes(trueExpression.ResultType, falseExpression.ResultType))
            {
                var mostPreciseType = GetMostPreciseNumberType(trueExpression.ResultType, falseExpression.ResultType);
                var typeCode = Type.GetTypeCode(mostPreciseType);
                switch (typeCode)
                {
                    // The most precise type is int only when both branches are int, so
                    // CheckConvert is used directly without conversion.
                    case TypeCode.Int32:
                    {
                        var t = CheckConvert<int>(trueExpression);
                        var f = CheckConvert<int>(falseExpression);
                        if (!asFunc)
                        {
                            return new IfThenElseOperatorInt(cond, t, f);
                        }
                        return new IfThenElseFunctionInt(cond, t, f);
                    }
                    // Long is chosen when at least one branch is long and neither is double. Each
                    // branch therefore goes through LongOp.Convert instead of a direct cast, so
                    // that an int branch is also accepted.
                    case TypeCode.Int64:
                    {
                        var t = LongOp.Convert(trueExpression, true);
                        var f = LongOp.Convert(falseExpression, true);
                        if (!asFunc)
                        {
                            return new IfThenElseOperatorLong(cond, t, f);
                        }
                        return new IfThenElseFunctionLong(cond, t, f);
                    }
                    default:
                    {
                        var t = DoubleOp.Convert(trueExpression, true);
                        var f = DoubleOp.Convert(falseExpression, true);
                        if (!asFunc)
                        {
                            return new IfThenElseOperator<double>(cond, t, f);
                        }
                        return new IfThenElseFunction<double>(cond, t, f);
                    }
                }
            }

            if (trueExpression.ResultType == falseExpression.ResultType)
            {
                // The true branch must implement IExpressionAcceptor. Its Accept calls
                // IfThenElseCreator's generic VisitExpression with a concrete TT, so a typed node
                // can be built without a switch over every possible type.
                return ((IExpressionAcceptor)trueExpression).Accept(true, new IfThenElseCreator(cond, trueExpression, falseExpression, asFunc));
            }

            if (!asFunc)
            {
                throw new Exception(string.Format(
                    "Type mismatch, true and false expression in if-then-else (?:) must be of same type, found true type '{0}', false type '{1}'",
                    trueExpression.ResultType.Name, falseExpression.ResultType.Name));
            }

            throw new Exception(string.Format(
                "Type mismatch, true and false expression in if-then-else function (If) must be of same type, found true type '{0}', false type '{1}'",
                trueExpression.ResultType.Name, falseExpression.ResultType.Name));
        }

        /// <summary>
        /// Visitor that turns the two same-typed branches into IfThenElseOperator&lt;TT&gt; or
        /// IfThenElseFunction&lt;TT&gt;, once the visited expression has fixed TT.
        /// </summary>
        private class IfThenElseCreator : ExpressionBaseVisitor<ITypedExpression>
        {
            private readonly IExpression<bool> _cond;
            private readonly ITypedExpression _trueExpression;
            private readonly ITypedExpression _falseExpression;
            private readonly bool _asFunc;
            public IfThenElseCreator(IExpression<bool> cond, ITypedExpression trueExpression, ITypedExpression falseExpression, bool asFunc)
            {
                _cond = cond;
                _trueExpression = trueExpression;
                _falseExpression = falseExpression;
                _asFunc = asFunc;
            }

            /// <summary>
            /// Both branches are cast to IExpression&lt;TT&gt;. If either cast fails even though
            /// the ResultTypes matched, an Exception is thrown instead of building an untyped node.
            /// </summary>
            public override ITypedExpression VisitExpression<TT>(IExpression<TT> expr)
            {
                var t = _trueExpression as IExpression<TT>;
                var f = _falseExpression as IExpression<TT>;
                if (t == null || f == null)
                {
                    throw new Exception(
                        string.Format("Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                            typeof(TT).Name));
                }

                if (!_asFunc)
                {
                    return new IfThenElseOperator<TT>(_cond, t, f);
                }
                return new IfThenElseFunction<TT>(_cond, t, f);
            }
        }

        /// <summary>
        /// Arguments alternate as condition, value, condition, value and so on, followed by a
        /// default value. There must be at least three, and the count must be odd. For five
        /// arguments, the conditions are at 0 and 2, the values at 1 and 3, the default at 4, and
        /// numCaseArgs is 2.
        /// </summary>
        private static ITypedExpression CreateIfsFunction(ITypedExpression[] arguments)
        {
            if (arguments.Length < 3)
            {
                throw new Exception(string.Format(ApplyErrorFunctionNumArgsMinMismatch, "Ifs", 3, arguments.Length));
            }

            if (arguments.Length % 2 != 1)
            {
                throw new Exception(
                    string.Format("Function Ifs requires an odd number of arguments, but called with {0}",
                        arguments.Length));
            }

            var expr = arguments[arguments.Length - 1];
            var numCaseArgs = (arguments.Length - 1) / 2;

            var exprType = expr.ResultType;
            // exprType starts as the default's type and is folded with each value's type through
            // CompatibleType. For example, default int with values long and double goes
            // int+long=long, then long+double=double. Once it is null it stays null, but the
            // remaining conditions are still checked for bool.
            bool allowSpecializations = true;
            // Check type consistency
            for (int i = 0; i < numCaseArgs; i++)
            {
                // A non-bool condition throws at once, reporting its 1-based argument position (2
                // * i + 1). This check wins over a value type mismatch found earlier in the loop.
                var condType = arguments[2 * i].ResultType;
                if (condType != typeof(bool))
                {
                    throw new Exception(
                        string.Format(
                            "Function Ifs requires all condition arguments to be boolean, but argument {0} has type '{1}'",
                            2 * i + 1, arguments[2 * i].ResultType.Name));
                }

                var argExprType = arguments[2 * i + 1].ResultType;
                exprType = CompatibleType(exprType, argExprType);
                if (exprType == null)
                {
                    allowSpecializations = false;
                    continue;
                }
            }

            if (!allowSpecializations)
            {
                // Lists every value type, with the default's type last, so the error shows the
                // whole set. The capacity is only an initial size estimate.
                var typesBuilder = new StringBuilder(5 * (numCaseArgs + 1));
                for (int i = 0; i < numCaseArgs; i++)
                {
                    typesBuilder.Append(arguments[2 * i + 1].ResultType.Name);
                    typesBuilder.Append(",");
                }
                typesBuilder.Append(expr.ResultType.Name);
                throw new Exception(string.Format("Function Ifs requires all value expression to have same type, but found types '{0}'", typesBuilder));
            }

            // Number result types use dedicated builders that convert each value to the common
            // type. Exactly one of these three tests can be true.
            if (typeof(double) == exprType)
            {
                return IfsCreator.CreateExpressionDouble(arguments);
            }

            if (typeof(long) == exprType)
            {
                return IfsCreator.CreateExpressionLong(arguments);
            }

            if (typeof(int) == exprType)
            {
                return IfsCreator.CreateExpressionInt(arguments);
            }
            // For a common type that is not a number, the default expression is visited so that
            // IfsCreator.CreateExpression runs with the concrete TT. The default must implement
            // IExpressionAcceptor.
            return ((IExpressionAcceptor)expr).Accept(true, new IfsCreator(arguments));
        }

        /// <summary>
        /// Builds typed Ifs nodes by splitting the flat argument array into condition and value
        /// arrays of length (n - 1) / 2.
        /// </summary>
        private class IfsCreator : ExpressionBaseVisitor<ITypedExpression>
        {
            private readonly ITypedExpression[] _arguments;

            public IfsCreator(ITypedExpression[] arguments)
            {
                _arguments = arguments;
            }

            public override ITypedExpression VisitExpression<TT>(IExpression<TT> expr)
            {
                return CreateExpression<TT>(_arguments);
            }

            /// <summary>
            /// Every condition must cast to IExpression&lt;bool&gt; and every value, including the
            /// default, to IExpression&lt;TT&gt;. Any failed cast throws. The original argument
            /// array is passed to the node along with the typed arrays.
            /// </summary>
            public static ITypedExpression CreateExpression<TT>(ITypedExpression[] arguments)
            {
                var numCaseArgs = (arguments.Length - 1) / 2;
                var conds = new IExpression<bool>[numCaseArgs];
                var exprArgs = new IExpression<TT>[numCaseArgs];
                var expr = arguments[arguments.Length - 1] as IExpression<TT>;
                for (int i = 0; i < numCaseArgs; i++)
                {
                    conds[i] = arguments[i * 2] as IExpression<bool>;
                    exprArgs[i] = arguments[i * 2 + 1] as IExpression<TT>;
                    if (conds[i] == null || exprArgs[i] == null)
                    {
                        throw new Exception(
                            string.Format(
                                "Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                                typeof(TT).Name));
                    }
                }

                if (expr == null)
                {
                    throw new Exception(
                        string.Format("Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                            typeof(TT).Name));
                }

                return new IfsFunction<TT>(arguments, conds, exprArgs, expr);
            }

            /// <summary>
            /// Each value, and the default, goes through DoubleOp.Convert, so int and long values
            /// are accepted alongside double ones. A null conversion result is treated as a type
            /// mismatch.
            /// </summary>
            public static ITypedExpression CreateExpressionDouble(ITypedExpression[] arguments)
            {
                var numCaseArgs = (arguments.Length - 1) / 2;
                var conds = new IExpression<bool>[numCaseArgs];
                var exprArgs = new IExpression<double>[numCaseArgs];
                var expr = DoubleOp.Convert(arguments[arguments.Length - 1]);
                for (int i = 0; i < numCaseArgs; i++)
                {
                    conds[i] = arguments[i * 2] as IExpression<bool>;
                    exprArgs[i] = DoubleOp.Convert(arguments[i * 2 + 1]);
                    if (conds[i] == null || exprArgs[i] == null)
                    {
                        throw new Exception(
                            string.Format(
                                "Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                                typeof(double).Name));
                    }
                }

                if (expr == null)
                {
                    throw new Exception(
                        string.Format("Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                            typeof(double).Name));
                }

                return new IfsFunction<double>(arguments, conds, exprArgs, expr);
            }

            /// <summary>
            /// Same as the double builder but converting through LongOp.Convert, and producing the
            /// specialised IfsFunctionLong node.
            /// </summary>
            public static ITypedExpression CreateExpressionLong(ITypedExpression[] arguments)
            {
                var numCaseArgs = (arguments.Length - 1) / 2;
                var conds = new IExpression<bool>[numCaseArgs];
                var exprArgs = new IExpression<long>[numCaseArgs];
                var expr = LongOp.Convert(arguments[arguments.Length - 1]);
                for (int i = 0; i < numCaseArgs; i++)
                {
                    conds[i] = arguments[i * 2] as IExpression<bool>;
                    exprArgs[i] = LongOp.Convert(arguments[i * 2 + 1]);
                    if (conds[i] == null || exprArgs[i] == null)
                    {
                        throw new Exception(
                            string.Format(
                                "Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                                typeof(long).Name));
                    }
                }

                if (expr == null)
                {
                    throw new Exception(
                        string.Format("Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                            typeof(long).Name));
                }

                return new IfsFunctionLong(arguments, conds, exprArgs, expr);
            }

            /// <summary>
            /// Reached only when every value and the default are int, because CompatibleType widens
            /// otherwise. Plain casts are therefore enough here.
            /// </summary>
            public static ITypedExpression CreateExpressionInt(ITypedExpression[] arguments)
            {
                var numCaseArgs = (arguments.Length - 1) / 2;
                var conds = new IExpression<bool>[numCaseArgs];
                var exprArgs = new IExpression<int>[numCaseArgs];
                var expr = arguments[arguments.Length - 1] as IExpression<int>;
                for (int i = 0; i < numCaseArgs; i++)
                {
                    conds[i] = arguments[i * 2] as IExpression<bool>;
                    exprArgs[i] = arguments[i * 2 + 1] as IExpression<int>;
                    if (conds[i] == null || exprArgs[i] == null)
                    {
                        throw new Exception(
                            string.Format(
                                "Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                                typeof(int).Name));
                    }
                }

                if (expr == null)
                {
                    throw new Exception(
                        string.Format("Type mismatch, reporting type '{0}', but conversion to IExpresion{0} failed",
                            typeof(int).Name));
                }

                return new IfsFunctionInt(arguments, conds, exprArgs, expr);
            }
        }

        /// <summary>
        /// A null operand gives a null result, as with binary expressions. Not requires a bool
        /// operand. Negate keeps the operand's number type, or accepts a TimeSpan. BitwiseNot
        /// always throws NotImplementedException.
        /// </summary>
        public virtual ITypedExpression CreateUnaryExpression(UnaryOperatorType type, ITypedExpression operand)
        {
            if (operand == null)
            {
                return null;
            }

            switch (type)
            {
                case UnaryOperatorType.Not:
                    if (operand.ResultType == typeof(bool))
                    {
                        var logOperand = CheckConvert<bool>(operand);
                        return new CNot(logOperand);
                    }
                    throw new Exception(string.Format("Unary operator '{0}' is not applicable to type {1}", "!", operand.ResultType));
                case UnaryOperatorType.Negate:
                    if (TryNumberExpression(IntegerOp.Negate, LongOp.Negate, DoubleOp.Negate, operand, out var expression))
                    {
                        return expression;
                    }

                    if (operand.ResultType == typeof(TimeSpan))
                    {
                        var timeOperand = CheckConvert<TimeSpan>(operand);
                        return TimeSpanOp.Negate(timeOperand);
                    }

                    throw new Exception(string.Format("Unary operator '{0}' is not applicable to type {1}", "-", operand.ResultType));
                case UnaryOperatorType.BitwiseNot:
                    throw new NotImplementedException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }


        /// <summary>
        /// For functions that take no arguments, such as Now. Any argument makes it throw an arity
        /// error reporting zero as the required count.
        /// </summary>
        private static ITypedExpression TryFunc(ITypedExpression[] arguments, string funIdentifier, Func<ITypedExpression> typeOp)
        {
            if (arguments.Length == 0)
            {
                return typeOp.Invoke();
            }
            throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, funIdentifier, 0, arguments.Length));
        }

        /// <summary>
        /// Requires exactly one argument whose ResultType equals T exactly, with no number
        /// widening. The count is checked before the type, so a wrong count is reported even when
        /// the type would fit.
        /// </summary>
        private static ITypedExpression TryFunc<T>(ITypedExpression[] arguments, string funIdentifier, Func<IExpression<T>, ITypedExpression> typeOp)
        {
            if (arguments.Length == 1)
            {
                var baseOperand = arguments[0];
                if (baseOperand.ResultType == typeof(T))
                {
                    var operand = CheckConvert<T>(baseOperand);
                    return typeOp.Invoke(operand);
                }
                throw new Exception(string.Format(ApplyErrorUnaryFunTypeMismatch, funIdentifier, baseOperand.ResultType));
            }
            throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, funIdentifier, 1, arguments.Length));
        }

        /// <summary>
        /// The one argument must be int, long or double. It is converted to double before the
        /// operation is applied. Other types throw a message with the type's short Name.
        /// </summary>
        private ITypedExpression CreateDoubleOpFunc1(string identifier, ITypedExpression[] arguments, Func<IExpression<double>, ITypedExpression> creator)
        {
            if (arguments.Length == 1)
            {
                var arg = arguments[0];
                if (IsNumberType(arg.ResultType))
                {
                    return creator.Invoke(DoubleOp.Convert(arg, true));
                }

                throw new Exception(string.Format(ApplyErrorFunction1TypeMismatch, identifier, arguments[0].ResultType.Name));
            }
            throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, identifier, 1, arguments.Length));
        }

        /// <summary>
        /// Unlike the one-argument helper, there is no IsNumberType check first. A null result from
        /// DoubleOp.Convert is what signals a non-number argument, and it is reported by position 1
        /// or 2.
        /// </summary>
        private ITypedExpression CreateDoubleOpFunc2(string identifier, ITypedExpression[] arguments,
            Func<IExpression<double>, IExpression<double>, ITypedExpression> creator)
        {
            if (arguments.Length == 2)
            {
                var left = DoubleOp.Convert(arguments[0], true);
                if (left == null)
                {
                    throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, identifier, 1, typeof(double).Name, arguments[0].ResultType.Name));
                }
                var right = DoubleOp.Convert(arguments[1], true);
                if (right== null)
                {
                    throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, identifier, 2, typeof(double).Name, arguments[1].ResultType.Name));
                }
                return creator.Invoke(left, right);
            }
            throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, identifier, 2, arguments.Length));
        }

        /// <summary>
        /// The first argument is converted to double, but the second must already be an
        /// IExpression&lt;int&gt;. A long or double second argument is rejected, not converted.
        /// </summary>
        private ITypedExpression CreateDoubleOpFunc2(string identifier, ITypedExpression[] arguments,
            Func<IExpression<double>, IExpression<int>, ITypedExpression> creator)
        {
            if (arguments.Length == 2)
            {
                var left = DoubleOp.Convert(arguments[0], true);
                if (left == null)
                {
                    throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, identifier, 1, typeof(double).Name, arguments[0].ResultType.Name));
                }
                var right = arguments[1] as IExpression<int>;
                if (right== null)
                {
                    throw new Exception(string.Format(ApplyErrorFunction2TypeMismatch, identifier, 2, typeof(int).Name, arguments[1].ResultType.Name));
                }
                return creator.Invoke(left, right);
            }
            throw new Exception(string.Format(ApplyErrorFunctionNumArgsMismatch, identifier, 2, arguments.Length));
        }
        
        /// <summary>
        /// Keeps the operand's own type: an int gets the int operation, a long the long one and a
        /// double the double one. It returns false with a null expression for any non-number, and
        /// callers then try other types.
        /// </summary>
        private static bool TryNumberExpression(Func<IExpression<int>, ITypedExpression> intOp,
            Func<IExpression<long>, ITypedExpression> longOp, Func<IExpression<double>, ITypedExpression> doubleOp,
            ITypedExpression argument, out ITypedExpression expression)
        {
            if (IsNumberType(argument.ResultType))
            {
                var typeCode = Type.GetTypeCode(argument.ResultType);
                switch (typeCode)
                {
                    case TypeCode.Int32:
                    {
                        var operand = CheckConvert<int>(argument);
                        expression = intOp.Invoke(operand);
                        return true;
                    }
                    case TypeCode.Int64:
                    {
                        var operand = LongOp.Convert(argument, true);
                        expression = longOp.Invoke(operand);
                        return true;
                    }
                    case TypeCode.Double:
                    {
                        var operand = DoubleOp.Convert(argument, true);
                        expression = doubleOp.Invoke(operand);
                        return true;
                    }
                }
            }
            expression = null;
            return false;
        }


        /// <summary>
        /// Both operands must be numbers. If alwaysUseDoubleOperators is true, both are converted
        /// to double. Otherwise the most precise type decides: int with long becomes a long
        /// operation through LongOp.Convert, and the Int32 branch is reached only when both
        /// operands are int.
        /// </summary>
        private bool TryNumberExpression(Func<IExpression<int>, IExpression<int>, ITypedExpression> intOp,
            Func<IExpression<long>, IExpression<long>, ITypedExpression> longOp,
            Func<IExpression<double>, IExpression<double>, ITypedExpression> doubleOp, ITypedExpression leftExpression,
            ITypedExpression rightExpression, out ITypedExpression expression, bool alwaysUseDoubleOperators)
        {
            if (AreNumberTypes(leftExpression.ResultType, rightExpression.ResultType))
            {
                TypeCode typeCode;
                if (alwaysUseDoubleOperators)
                {
                    typeCode = TypeCode.Double;
                }
                else
                {
                    var mostPreciseType =
                        GetMostPreciseNumberType(leftExpression.ResultType, rightExpression.ResultType);
                    typeCode = Type.GetTypeCode(mostPreciseType);
                }

                switch (typeCode)
                {
                    case TypeCode.Int32:
                    {
                        var left = CheckConvert<int>(leftExpression);
                        var right = CheckConvert<int>(rightExpression);
                        expression = intOp.Invoke(left, right);
                        return true;
                    }
                    case TypeCode.Int64:
                    {
                        var left = LongOp.Convert(leftExpression, true);
                        var right = LongOp.Convert(rightExpression, true);
                        expression = longOp.Invoke(left, right);
                        return true;
                    }
                    case TypeCode.Double:
                    {
                        var left = DoubleOp.Convert(leftExpression, true);
                        var right = DoubleOp.Convert(rightExpression, true);
                        expression = doubleOp.Invoke(left, right);
                        return true;
                    }
                }
            }

            expression = null;
            return false;
        }

        /// <summary>
        /// Succeeds only for two TimeSpans or two DateTimes. A mixed DateTime/TimeSpan pair returns
        /// false, so comparisons between them end in the caller's mismatch error.
        /// </summary>
        private static bool TryDateTimeSpanExpression(
            Func<IExpression<TimeSpan>, IExpression<TimeSpan>, ITypedExpression> timespanOp,
            Func<IExpression<DateTime>, IExpression<DateTime>, ITypedExpression> datetimeOp, ITypedExpression leftExpression,
            ITypedExpression rightExpression, out ITypedExpression expression)
        {
            if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<TimeSpan> leftTimeSpan, out IExpression<TimeSpan> rightTimeSpan))
            {
                expression = timespanOp.Invoke(leftTimeSpan, rightTimeSpan);
                return true;
            }
            if (CheckBinaryExpressionTypes(leftExpression, rightExpression, out IExpression<DateTime> leftDateTime, out IExpression<DateTime> rightDateTime))
            {
                expression = datetimeOp.Invoke(leftDateTime, rightDateTime);
                return true;
            }

            expression = null;
            return false;

        }

        /// <summary>
        /// Tests the expression's actual interface, not its ResultType. An expression reporting one
        /// type but implementing another still throws here.
        /// </summary>
        private static IExpression<T> CheckConvert<T>(ITypedExpression expression)
        {
            if (expression is IExpression<T> expressionT)
            {
                return expressionT;
            }
            var type = typeof (T);
            throw new Exception("Expression type mismatch, expecting expression of type " + type.Name);
        }

        /// <summary>
        /// Both sides must implement IExpression&lt;T&gt;. On a false return one out value may
        /// still be non-null, so callers read them only after a true return.
        /// </summary>
        private static bool CheckBinaryExpressionTypes<T>(ITypedExpression left, ITypedExpression right,
            out IExpression<T> leftT, out IExpression<T> rightT)
        {
            leftT = left as IExpression<T>;
            rightT = right as IExpression<T>;
            if (leftT != null && rightT != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// The order double, long, int is the precision ranking that GetMostPreciseNumberType
        /// relies on. Only these three exact types count as numbers; float, decimal and short do
        /// not.
        /// </summary>
        private static readonly Type[] NumberTypes = new[] {typeof (double), typeof (long), typeof (int)};

        /// <summary>
        /// Returns the first listed type that matches either argument. For example, (int, long)
        /// finds long before int and returns long. If neither is a number, it falls back to a.
        /// </summary>
        private static Type GetMostPreciseNumberType(Type a, Type b)
        {
            foreach (var type in NumberTypes)
            {
                if (a == type || b == type)
                {
                    return type;
                }
            }
            return a;
        }

        /// <summary>
        /// Exact type equality against NumberTypes, so subclasses and other numeric types return
        /// false.
        /// </summary>
        protected static bool IsNumberType(Type a)
        {
            foreach (var type in NumberTypes)
            {
                if (a == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when both types appear in NumberTypes. One scan sets both flags.
        /// </summary>
        internal static bool AreNumberTypes(Type a, Type b)
        {
            bool aNum = false;
            bool bNum = false;
            foreach (var type in NumberTypes)
            {
                if (a == type)
                {
                    aNum = true;
                }
                if (b == type)
                {
                    bNum = true;
                }
            }
            return aNum && bNum;
        }

        /// <summary>
        /// Null on either side stays null, which lets CreateIfsFunction's fold keep a mismatch.
        /// Equal types return themselves, strings included. Two numbers return the wider one.
        /// Anything else is null. For example, (int, double) gives double and (string, int) gives
        /// null.
        /// </summary>
        internal static Type CompatibleType(Type a, Type b)
        {
            if (a == null || b == null)
            {
                return null;
            }

            if (a == b)
            {
                return a;
            }

            if (AreNumberTypes(a, b))
            {
                return GetMostPreciseNumberType(a, b);
            }
            return null;
        }

        /// <summary>
        /// TimeSpan has no TypeCode of its own and reports Object, so it is recognised by an
        /// is-test. Any other Object-coded type throws an Exception. Other primitive codes, such as
        /// Single, Decimal or Char, throw ArgumentOutOfRangeException.
        /// </summary>
        private static ResultType GetResultType(object o)
        {
            var type = o.GetType();
            var typeCode = Type.GetTypeCode(type);
            switch (typeCode)
            {
                case TypeCode.Object:
                    if (o is TimeSpan)
                    {
                        return ResultType.TimeSpan;
                    }
                    throw new Exception(string.Format("Result of type {0} is not supported", type.Name));
                case TypeCode.Boolean:
                    return ResultType.Boolean;
                case TypeCode.Int32:
                    return ResultType.Integer;
                case TypeCode.Int64:
                    return ResultType.Long; 
                case TypeCode.Double:
                    return ResultType.Double;
                case TypeCode.DateTime:
                    return ResultType.DateTime;
                case TypeCode.String:
                    return ResultType.String;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Descriptive catalogue of built-in names, each with a description, argument text and
        /// category. CreateFunction does not read it, so adding a case to the switch adds no entry
        /// here, and an entry here adds no behaviour.
        /// </summary>
        public static readonly FunctionInfo[] BuildInFunctions = new[]
        {
            new FunctionInfo("If", "If-then-else", "bool,trueExpression,falseExpression", "Control structures"),
            new FunctionInfo("Ifs", "If-then else-if-then ... else", "condition, value, [condition, value,]... defaultValue", "Control structures"),

            new FunctionInfo("Abs", "Absolute value", "Number/TimeSpan", "Standard Math functions on double arguments"),
            new FunctionInfo("Acos", "Arc-cosine in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Asin", "Arc-sine in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Atan", "Arc-tangent in radians", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Ceiling", "Rounds x upward, returning the smallest integral value that is not less than x", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Cos", "Cosine of x in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Cosh", "Hyperbolic cosine of x in radians", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Exp", "Exponential function", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Floor", "Rounds x downward, returning the largest integral value that is not greater than x", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Log", "Natural logarithm", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Log10", "Base-10 logarithm", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Round", "Returns the integral value that is nearest to x.", "Number", "Standard Math functions on double arguments"),


            new FunctionInfo("Sin", "Sine of x in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Sinh", "Hyperbolic sine of x in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Sqrt", "Square root", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Tan", "Tangent of x in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Tanh", "Hyperbolic tangent of x in radians", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("ToInt", "Integral value from double value, rounding to nearest)", "Double", "Standard Math functions on double arguments"),
            new FunctionInfo("Truncate", "Integral value from double value, rounding towards zero", "Double", "Standard Math functions on double arguments"),
            new FunctionInfo("Sign", "Sign, returning one of -1, 0, 1", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Atan2", "Arc tangent in radians of y/x", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Pow", "a to the power of b", "Number", "Standard Math functions on double arguments"),
            new FunctionInfo("Power", "a to the power of b", "Number", "Standard Math functions on double arguments"),

            new FunctionInfo("Min", "Smallest of a and b", "Number/DateTime/TimeSpan", "Math functions on numerical types"),
            new FunctionInfo("Max", "Largest of a and b", "Number/DateTime/TimeSpan", "Math functions on numerical types"),


            new FunctionInfo("Days", "Day component, integral value", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Hours", "Hour component, integral value", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Minutes", "Minute component, integral value", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Seconds", "Second component, integral value", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TotalDays", "Value as whole and fractional days", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TotalHours", "Value as whole and fractional hours", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TotalMinutes", "Value as whole and fractional minutes", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TotalSeconds", "Value as whole and fractional seconds", "TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TimeSpanFromDays", "Returns a TimeSpan from a number representing whole and fractional days", "Number", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TimeSpanFromHours", "Returns a TimeSpan from a number representing whole and fractional hours", "Number", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TimeSpanFromMinutes", "Returns a TimeSpan from a number representing whole and fractional minutes", "Number", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TimeSpanFromSeconds", "Returns a TimeSpan from a number representing whole and fractional seconds", "Number", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TimeSpanFromTicks", "Returns a TimeSpan from a number of ticks", "Long", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("DateTimeFromString", "Returns a DataTime from a string representing it", "String", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Now", "Current DateTime on this computer", "", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Year", "Year component", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Month", "Month component", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Day", "Day of month", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Hour", "Hour component", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Minute", "Minute component", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Second", "Seconds component", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("DayOfWeek", "Day of week, 0 being sunday and 6 being saturday", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("DayOfYear", "Day of year", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TotalYears", "Whole and fractional year", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("YearFraction", "Fraction of year", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("DayFraction", "Fraction of day", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("TimeOfDay", "Time of day as a TimeSpan", "DateTime", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Millis", "Milliseconds component", "DateTime/TimeSpan", "Functions on DateTime/TimeSpan"),
            new FunctionInfo("Ticks", "Number of Ticks, integral (long) value", "DateTime/TimeSpan", "Functions on DateTime/TimeSpan"),

            new FunctionInfo("ToString", "Returns value as string", "Number/DateTime/TimeSpan", "Functions on strings"),
            new FunctionInfo("Concat", "Concatenate two or more strings", "strings", "Functions on strings"),
            new FunctionInfo("Substring", "Concatenate two or more strings", "string,startIndex[,length]", "Functions on strings"),
            new FunctionInfo("Trim", "Remove leading/trailing white-space characters", "string", "Functions on strings"),
            new FunctionInfo("Contains", "Returns whether the specified substring occurs within a string", "string, string", "Functions on strings"),
            new FunctionInfo("StartsWith", "Returns whether a string starts with the specified substring.", "string, string", "Functions on strings"),
            new FunctionInfo("EndsWith", "Returns whether a string ends with the specified substring.", "string, string", "Functions on strings")

        };

        /// <summary>
        /// Ordinal, case-sensitive scan of the catalogue. "Sqrt" returns true but "sqrt" returns
        /// false, whatever CaseInsensitive is set to.
        /// </summary>
        public static bool IsBuildInFunction(string name)
        {
            for (int i = 0; i < BuildInFunctions.Length; i++)
            {
                if (StringComparer.Ordinal.Equals(BuildInFunctions[i].Name, name))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The casts through object are needed because the compiler cannot convert TT to int, or
        /// ConstantInt to Constant&lt;TT&gt;, directly. The casts back to Constant&lt;TT&gt;
        /// succeed only if ConstantInt is a Constant&lt;int&gt; and ConstantLong a
        /// Constant&lt;long&gt;.
        /// </summary>
        public Constant<TT> CreateConstant<TT>(TT value)
        {
            if (typeof(TT) == typeof(int))
            {
                return (Constant<TT>)(object)new ConstantInt((int)(object)value);
            }
            if (typeof(TT) == typeof(long))
            {
                return (Constant<TT>)(object)new ConstantLong((long)(object)value);
            }
            return new Constant<TT>(value);
        }
        /// <summary>
        /// Creates a new variable and does not register it. CreateVariable(string) will not find it
        /// unless the caller adds it to the variable dictionary.
        /// </summary>
        public Variable<TT> CreateVariable<TT>(string name)
        {
            if (typeof(TT) == typeof(int))
            {
                return (Variable<TT>)(object)new VariableInt(name);
            }
            if (typeof(TT) == typeof(long))
            {
                return (Variable<TT>)(object)new VariableLong(name);
            }
            return new Variable<TT>(name);
        }

        /// <summary>
        /// The expression must implement IExpressionAcceptor. Visiting it gives the concrete TT, so
        /// a typed VariableExpression&lt;TT&gt; can be built from an untyped expression.
        /// </summary>
        public IVariableExpression CreateVariableExpression(string name, ITypedExpression expression)
        {
            return ((IExpressionAcceptor)expression).Accept(true, new VariableExpressionCreator(name));
        }
        public VariableExpression<TT> CreateVariableExpression<TT>(string name, IExpression<TT> expression)
        {
            return new VariableExpression<TT>(name, expression);
        }

        private class VariableExpressionCreator : ExpressionBaseVisitor<IVariableExpression>
        {
            private readonly string _name;
            /// <summary>
            /// A fresh default factory is held per visitor, used only for the generic
            /// CreateVariableExpression, which reads no instance settings.
            /// </summary>
            private readonly ExpressionFactory _exprFactory = new ExpressionFactory();
            public VariableExpressionCreator(string name)
            {
                _name = name;
            }

            public override IVariableExpression VisitExpression<TT>(IExpression<TT> expr)
            {
                return _exprFactory.CreateVariableExpression(_name, expr);
            }
        }

        /// <summary>
        /// Upper-cases the first character and lower-cases the rest, using the current culture's
        /// rules. For example, "TimeSpanFromDays" becomes "Timespanfromdays". Null and empty
        /// strings are returned unchanged.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1).ToLower();
        }

        /// <summary>
        /// Visitor used for user functions. Visit&lt;T&gt; receives the function's result type, so
        /// a typed UserFunctionWrapper&lt;T&gt; is built with the call name and the argument
        /// expressions. Name and Arguments must be set before Accept is called.
        /// </summary>
        private class UserFuncWrapCreateVisitor : IUserFunctionVisitor<ITypedExpression>
        {
            public string Name;

            public IList<ITypedExpression> Arguments
            {
                get;
                set;
            }
            public ITypedExpression Visit<T>(IUserFunction<T> userFunc)
            {
                return new UserFunctionWrapper<T>(Name, userFunc, Arguments);
            }
        }
    }
}
