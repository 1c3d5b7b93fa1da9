/*
 * Holds one mutable value of type T as an expression leaf whose evaluation returns the current
 * value and whose result type is T.
 */
namespace LANNOLOR.Math.Expression {
    public class Constant<T> : IExpression<T>, ITypedExpression, IExpressionAcceptor, IConstant {
        private T _value;

        public Constant(T value) {
            this._value = value;
        }

        public T Value {
            get { return _value; }
            set { _value = value; }
        }

        public System.Type ResultType => typeof(T);

        public T Evaluate() {
            return _value;
        }

        object ITypedExpression.Evaluate() {
            return Evaluate();
        }

        public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor) {
            // A visitor gets VisitConstant unless asBaseExpression asks for the generic
            // VisitExpression path instead.
            if (!asBaseExpression) {
                return visitor.VisitConstant(this);
            }
            return visitor.VisitExpression<T>(this);
        }
    }
}
