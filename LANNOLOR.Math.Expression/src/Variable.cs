/*
 * Holds a named, mutable value of type T that an expression reads through Evaluate. The typed
 * Value property sets it directly, while the untyped IVariable.Value setter converts other values
 * first. Accept sends visitors to VisitVariable unless the base path is requested.
 */
using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Variable expression.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Variable<T> : IVariable, IExpression<T>
    {
        private readonly string _name;
        private T _value;

        internal Variable(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Value
        /// </summary>
        public T Value
        {
            get => _value;
            set => _value = value;
        }

        #region IExpression

        /// <summary>
        /// ResultType
        /// </summary>
        public Type ResultType => typeof(T);

        /// <summary>
        /// Accept
        /// </summary>
        /// <param name="asBaseExpression"></param>
        /// <param name="visitor"></param>
        public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
        {
            return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitVariable(this);
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Evaluate
        /// </summary>
        public T Evaluate()
        {
            return _value;
        }

        object ITypedExpression.Evaluate()
        {
            return Evaluate();
        }
        #endregion

        #region IVariable

        object IVariable.Value
        {
            get => _value; 
            set
            {
                // A value already of type T is stored as is. Anything else goes through
                // Convert.ChangeType, so a long 5 assigned to an int variable is stored as 5.
                if (value is T)
                {
                    _value = (T)value;
                    return;
                }
                try
                {
                    _value = (T)Convert.ChangeType(value, typeof(T));
                }
                catch (Exception ex)
                {
                    // Any conversion failure, such as text that is not a number or a value out of
                    // range, is rethrown as ArgumentException with the original as the inner
                    // exception; a null value is named as null in the message.
                    throw new ArgumentException($"Type mismatch: Value of type {value?.GetType().Name ?? "null"} is not assignable to variable of type {typeof(T).Name}", ex);
                }              
            }
        }
        #endregion
    }
}
