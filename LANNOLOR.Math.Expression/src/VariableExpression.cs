using System;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// VariableExpression.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class VariableExpression<T> : IVariableExpression, IVariable, IExpression<T>
    {
        private readonly string _name;
        private IExpression<T> _expression;
        private T _value;

        /// <summary>
        /// While this property is set to false, the expression will not be evaluated when Evaluate is called, but its
        /// last value will be returned. You need timely call Update()
        /// to have the value updated.
        /// </summary>
        public bool AutoUpdate { get; set; }

        /// <summary>
        /// Get or set expression
        /// </summary>
        public IExpression<T> Expression
        {
            get => _expression;
            set => _expression = value;
        }

        internal VariableExpression(string name, IExpression<T> expression)
        {
            _name = name;
            _expression = expression;
        }

        /// <summary>
        /// Update expression 
        /// </summary>
        public void Update()
        {
            // The value is cached, so reads with AutoUpdate off return the last result. Before the
            // first Update the value is default(T).
            _value = _expression.Evaluate();
        }

        #region IExpression

        /// <summary>
        /// The results type.
        /// </summary>
        public Type ResultType => typeof(T);

        /// <summary>
        /// Accept method to visitor.
        /// </summary>
        /// <param name="asBaseExpression"></param>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
        {
            return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitVariable(this);
        }

        /// <summary>
        /// Expression name
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Evaluate expression
        /// </summary>
        /// <returns></returns>
        public T Evaluate()
        {
            // AutoUpdate defaults to false, so the nested expression is evaluated only through
            // explicit Update calls unless this is turned on.
            if (AutoUpdate)
                Update();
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
            // Reading through IVariable honours AutoUpdate and may evaluate the nested expression.
            get => Evaluate(); 
            set => throw new NotSupportedException("Cannot set value of an expression variable"); 
        }
        #endregion
    }
}
