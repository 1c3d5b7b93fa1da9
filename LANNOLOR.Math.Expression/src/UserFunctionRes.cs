using System;
using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// User function.
    /// </summary>
    /// <typeparam name="TRes"></typeparam>
    public class UserFunction<TRes> : UserFunctionBase<TRes>
    {
        private readonly Func<TRes> _func;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="func"></param>
        public UserFunction(string name, Func<TRes> func) : base(name)
        {
            _func = func;
        }

        /// <summary>
        /// Number of arguments
        /// </summary>
        public override int NumberOfArguments => 0;

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override IList<string> Validate(IList<ITypedExpression> arguments)
        {
            // A function with no arguments reports no errors, even when arguments are given.
            return null;
        }

        /// <summary>
        /// Evaluate expression
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override TRes Evaluate(IList<ITypedExpression> arguments)
        {
            return _func();
        }

        /// <summary>
        /// Accept visitor
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override T Accept<T>(IUserFunctionVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// User function. One argument
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TRes"></typeparam>
    public class UserFunction<T, TRes> : UserFunctionBase<TRes>
    {
        private readonly Func<T, TRes> _func;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="func"></param>
        public UserFunction(string name, Func<T, TRes> func) : base(name)
        {
            _func = func;
        }

        /// <summary>
        /// Number of arguments
        /// </summary>
        public override int NumberOfArguments => 1;

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override IList<string> Validate(IList<ITypedExpression> arguments)
        {
            // The error list stays null when there are no errors, so callers must treat both null
            // and empty as success.
            List<string> errors = null;
            if (arguments.Count != 1)
            {
                AddString(ref errors, ArgumentNumberMismatch(arguments.Count));
                return errors;
            }

            var arg1 = CheckConvertExpression<T>(0, arguments, ref errors);
            if (errors == null || errors.Count == 0)
            {
                // The argument is replaced with its converted form only on success, so Evaluate's
                // cast to IExpression<T> holds.
                arguments[0] = arg1;
            }
            return errors;
        }

        /// <summary>
        /// Evaluate expression
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override TRes Evaluate(IList<ITypedExpression> arguments)
        {
            return _func(((IExpression<T>)arguments[0]).Evaluate());
        }

        /// <summary>
        /// Accept visitor
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override TT Accept<TT>(IUserFunctionVisitor<TT> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// User function. Two argument
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="TRes"></typeparam>
    public class UserFunction<T1, T2, TRes> : UserFunctionBase<TRes>
    {
        private readonly Func<T1, T2, TRes> _func;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="func"></param>
        public UserFunction(string name, Func<T1, T2, TRes> func) : base(name)
        {
            _func = func;
        }

        /// <summary>
        /// Number of arguments
        /// </summary>
        public override int NumberOfArguments => 2;

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override IList<string> Validate(IList<ITypedExpression> arguments)
        {
            List<string> errors = null;
            if (arguments.Count != 2)
            {
                AddString(ref errors, ArgumentNumberMismatch(arguments.Count));
                return errors;
            }

            // All arguments are checked before any return, so every type mismatch is reported at
            // once.
            var arg1 = CheckConvertExpression<T1>(0, arguments, ref errors);
            var arg2 = CheckConvertExpression<T2>(1, arguments, ref errors);
            // The converted arguments are written back only when all of them passed; on any
            // failure the list is left unchanged.
            if (errors == null || errors.Count == 0)
            {
                arguments[0] = arg1;
                arguments[1] = arg2;
            }
            return errors;
        }

        /// <summary>
        /// Evaluate expression
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override TRes Evaluate(IList<ITypedExpression> arguments)
        {
            return _func(
                    ((IExpression<T1>)arguments[0]).Evaluate(),
                    ((IExpression<T2>)arguments[1]).Evaluate()
                   );
        }

        /// <summary>
        /// Accept visitor
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override TT Accept<TT>(IUserFunctionVisitor<TT> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// User function. Three argument
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>    
    /// <typeparam name="TRes"></typeparam>
    public class UserFunction<T1, T2, T3, TRes> : UserFunctionBase<TRes>
    {
        private readonly Func<T1, T2, T3, TRes> _func;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="func"></param>
        public UserFunction(string name, Func<T1, T2, T3, TRes> func) : base(name)
        {
            _func = func;
        }

        /// <summary>
        /// Number of arguments
        /// </summary>
        public override int NumberOfArguments => 3;

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override IList<string> Validate(IList<ITypedExpression> arguments)
        {
            List<string> errors = null;
            if (arguments.Count != 3)
            {
                AddString(ref errors, ArgumentNumberMismatch(arguments.Count));
                return errors;
            }

            var arg1 = CheckConvertExpression<T1>(0, arguments, ref errors);
            var arg2 = CheckConvertExpression<T2>(1, arguments, ref errors);
            var arg3 = CheckConvertExpression<T3>(2, arguments, ref errors);
            if (errors == null || errors.Count == 0)
            {
                arguments[0] = arg1;
                arguments[1] = arg2;
                arguments[2] = arg3;
            }
            return errors;
        }

        /// <summary>
        /// Evaluate expression
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override TRes Evaluate(IList<ITypedExpression> arguments)
        {
            return _func(
                    ((IExpression<T1>)arguments[0]).Evaluate(),
                    ((IExpression<T2>)arguments[1]).Evaluate(),
                    ((IExpression<T3>)arguments[2]).Evaluate()
                   );
        }

        /// <summary>
        /// Accept visitor
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override TT Accept<TT>(IUserFunctionVisitor<TT> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// UserFunctionBase.
    /// </summary>
    public abstract class UserFunctionBase<TRes> : IUserFunction<TRes>, IUserFunctionSpecification
    {
        /// <summary>
        /// Name of the function
        /// </summary>
        protected string _name;

        /// <summary>
        /// Constructor
        /// </summary>        
        /// <param name="name"></param>
        protected UserFunctionBase(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Result type
        /// </summary>
        public Type ResultType => typeof(TRes);

        /// <summary>
        /// Number of arguments
        /// </summary>
        public abstract int NumberOfArguments { get; }

        /// <summary>
        /// Validate expression arguments
        /// </summary>
        /// <returns></returns>
        public abstract IList<string> Validate(IList<ITypedExpression> arguments);

        /// <summary>
        /// Accept method to visitor
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public abstract T Accept<T>(IUserFunctionVisitor<T> visitor);

        /// <summary>
        /// Evaluate
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public abstract TRes Evaluate(IList<ITypedExpression> arguments);

        #region Protected Methods

        /// <summary>
        /// Check if conversion is possible
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="argIndex"></param>
        /// <param name="arguments"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        protected IExpression<T> CheckConvertExpression<T>(int argIndex, IList<ITypedExpression> arguments, ref List<string> errors)
        {
            // An index outside the list returns null with no error added; the count is checked
            // earlier by callers.
            if (arguments.Count > argIndex)
            {
                var arg = arguments[argIndex];
                if (arg.ResultType == typeof(T))
                {
                    // An exact type match is returned as it is, with no wrapper.
                    return (IExpression<T>)arg;
                }

                //test for different number types
                if (ExpressionFactory.AreNumberTypes(typeof(T), arg.ResultType))
                {
                    var typeCode = Type.GetTypeCode(typeof(T));
                    var argTypeCode = Type.GetTypeCode(arg.ResultType);
                    // Any numeric argument can widen to double. Only int widens to long; other
                    // pairs, such as double to int, fall through to a type mismatch error.
                    if (typeCode == TypeCode.Double)
                    {
                        return (IExpression<T>)Operations.DoubleOp.Convert(arg, true);
                    }
                    if (typeCode == TypeCode.Int64 && argTypeCode == TypeCode.Int32)
                    {
                        return (IExpression<T>)Operations.LongOp.Convert(arg, true);
                    }
                }

                // The argument number in the message is 1-based, although argIndex starts at 0.
                AddString(ref errors, ArgumentTypeMismatch(argIndex + 1, typeof(T), arg.ResultType));
            }
            return null;
        }

        /// <summary>
        /// Argument number mismatch message
        /// </summary>
        /// <param name="numArgsIn"></param>
        /// <returns></returns>
        protected string ArgumentNumberMismatch(int numArgsIn)
        {
            return string.Format("Function '{0}' requires {1} argument(s) but called with {2}", _name, NumberOfArguments, numArgsIn);
        }

        /// <summary>
        /// Argument type mismatch
        /// </summary>
        /// <param name="argNumberIn"></param>
        /// <param name="typeExpected"></param>
        /// <param name="typeActual"></param>
        /// <returns></returns>
        protected string ArgumentTypeMismatch(int argNumberIn, Type typeExpected, Type typeActual)
        {
            return string.Format("Type mismatch in function '{0}', argument {1}, expected type '{2}' but found type '{3}'",
                                 _name, argNumberIn, typeExpected.Name, typeActual.Name);
        }

        /// <summary>
        /// Add string
        /// </summary>
        /// <param name="list"></param>
        /// <param name="str"></param>
        protected void AddString(ref List<string> list, string str)
        {
            // The list is created lazily, so a clean validation allocates nothing.
            if (list == null)
                list = new List<string>();
            list.Add(str);
        }
        #endregion
    }
}
