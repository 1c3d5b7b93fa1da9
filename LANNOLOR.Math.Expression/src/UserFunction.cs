using System;
using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// UserFunction
    /// </summary>
    public abstract class UserFunction
    {
        /// <summary>
        /// Create UserFunction
        /// </summary>
        /// <typeparam name="TRes"></typeparam>
        /// <param name="name"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static UserFunction<TRes> Create<TRes>(string name, Func<TRes> func)
        {
            return new UserFunction<TRes>(name, func);
        }

        /// <summary>
        /// Create UserFunction
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TRes"></typeparam>
        /// <param name="name"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static UserFunction<T, TRes> Create<T, TRes>(string name, Func<T, TRes> func)
        {
            return new UserFunction<T, TRes>(name, func);
        }

        /// <summary>
        /// Create UserFunction
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="TRes"></typeparam>
        /// <param name="name"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static UserFunction<T1, T2, TRes> Create<T1, T2, TRes>(string name, Func<T1, T2, TRes> func)
        {
            return new UserFunction<T1, T2, TRes>(name, func);
        }

        /// <summary>
        /// Create UserFunction
        /// </summary>
        /// <param name="name"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static UserFunction<double, double, double> Create(string name, Func<double, double, double> func)
        {
            return new UserFunction<double, double, double>(name, func);
        }
    }

    /// <summary>
    /// User function.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class UserFunctionWrapper<T> : IExpression<T>, IFunction
    {
        private readonly string _name;
        private readonly IUserFunction<T> _userFunction;
        private readonly IList<ITypedExpression> _arguments;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="userFunction"></param>
        /// <param name="arguments"></param>
        public UserFunctionWrapper(string name, IUserFunction<T> userFunction, IList<ITypedExpression> arguments)
        {
            _name = name;
            _userFunction = userFunction;
            // The list is stored by reference; changes made to it afterwards, for example by
            // Validate, affect this node.
            _arguments = arguments;
        }

        /// <summary>
        /// Name of user function
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Arguments
        /// </summary>
        public IList<ITypedExpression> Arguments => _arguments;

        /// <summary>
        /// Result Type
        /// </summary>
        public Type ResultType => typeof(T);

        /// <summary>
        /// Evaluate
        /// </summary>
        /// <returns></returns>
        public T Evaluate()
        {
            // The arguments must already have passed Validate, because Evaluate casts them to the
            // exact parameter types.
            return _userFunction.Evaluate(_arguments);
        }

        object ITypedExpression.Evaluate()
        {
            return Evaluate();
        }

        /// <summary>
        /// Accept
        /// </summary>
        /// <param name="asBaseExpression"></param>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
        {
            // The same asBaseExpression pattern as other nodes: true routes to the generic
            // VisitExpression.
            return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitFunction(this);
        }
    }
}
