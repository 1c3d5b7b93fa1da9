/*
 * Builds boolean expression-tree nodes. Each nested class wraps one or two IExpression<bool>
 * children, and its constructor hands an operator-type tag and those children to the TypeOp base
 * class. A node computes its value by evaluating its children on demand. The static factory
 * methods at the end create these nodes and return them typed only as IExpression<bool>. Each node
 * answers the untyped ITypedExpression.Evaluate by boxing its bool result. Each node routes
 * visitors through Accept, which lets the caller choose between the operator-specific visit and
 * the generic expression visit.
 */
using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Operations on boolean Expression trees.
    /// </summary>
    public class BoolOp
    {
        /// <summary>
        /// Represents the logical negation operation.
        /// </summary>
        public class CNot : TypeOp.UnaryOperator<bool>, IExpression<bool>, IUnaryOperator
        {
            public CNot(IExpression<bool> arg) : base(UnaryOperatorType.Not, arg)
            {
            }
            
            /// <summary>
            /// The child is evaluated again on every call and nothing is cached, so repeated
            /// evaluation reflects any change in what the child reads.
            /// </summary>
            public bool Evaluate()
            {
                return !_arg.Evaluate();
            }

            /// <summary>
            /// This explicit interface member gives untyped callers the same result as the typed
            /// Evaluate, boxed as an object.
            /// </summary>
            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            /// <summary>
            /// With asBaseExpression false, the visitor sees this node as a unary operator. With
            /// true, it gets the node through its generic VisitExpression handler instead.
            /// </summary>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                if (!asBaseExpression)
                    return visitor.VisitUnaryOperator(this);
                return visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// Represents the logical and operation.
        /// </summary>
        public class CAnd : TypeOp.BinaryOperator<bool, bool>, IExpression<bool>, IBinaryOperator
        {
            public CAnd(IExpression<bool> left, IExpression<bool> right) : base(BinaryOperatorType.And, left, right)
            {
            }

            public bool Evaluate()
            {
                // The && operator short-circuits: when the left child yields false, the right
                // child is never evaluated, so any work or exception inside it is skipped.
                return _left.Evaluate() && _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            /// <summary>
            /// This Accept follows the same pattern as CNot, but routes to VisitBinaryOperator when
            /// asBaseExpression is false.
            /// </summary>
            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                if (!asBaseExpression)
                    return visitor.VisitBinaryOperator(this);
                return visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// Represents the logical or operation.
        /// </summary>
        public class COr : TypeOp.BinaryOperator<bool, bool>, IExpression<bool>, IBinaryOperator
        {
            public COr(IExpression<bool> left, IExpression<bool> right) : base(BinaryOperatorType.Or, left, right)
            {
            }

            public bool Evaluate()
            {
                // The || operator short-circuits: when the left child yields true, the right child
                // is never evaluated.
                return _left.Evaluate() || _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                if (!asBaseExpression)
                    return visitor.VisitBinaryOperator(this);
                return visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// Represents the logical equality operation.
        /// </summary>
        public class CEqual : TypeOp.BinaryOperator<bool, bool>, IExpression<bool>, IBinaryOperator
        {
            public CEqual(IExpression<bool> left, IExpression<bool> right) : base(BinaryOperatorType.Equal, left, right)
            {
            }

            public bool Evaluate()
            {
                // Both children are always evaluated, and the result is true when their values
                // match. For example, false == false gives true and true == false gives false.
                return _left.Evaluate() == _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                if (!asBaseExpression)
                    return visitor.VisitBinaryOperator(this);
                return visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// Represents the logical not equal operation.
        /// </summary>
        public class CNotEqual : TypeOp.BinaryOperator<bool, bool>, IExpression<bool>, IBinaryOperator
        {
            public CNotEqual(IExpression<bool> left, IExpression<bool> right) : base(BinaryOperatorType.NotEqual, left, right)
            {
            }

            public bool Evaluate()
            {
                // Both children are always evaluated, and the result is true only when they
                // differ, acting as exclusive or. For example, true != false gives true and true
                // != true gives false.
                return _left.Evaluate() != _right.Evaluate();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                if (!asBaseExpression)
                    return visitor.VisitBinaryOperator(this);
                return visitor.VisitExpression(this);
            }
        }

        /// <summary>
        /// These factories expose only the interface type, so callers depend on
        /// IExpression&lt;bool&gt; rather than on the concrete node classes.
        /// </summary>
        public static IExpression<bool> Not(IExpression<bool> arg)
        {
            return new CNot(arg);
        }

        public static IExpression<bool> And(IExpression<bool> left, IExpression<bool> right)
        {
            return new CAnd(left, right);
        }

        public static IExpression<bool> Or(IExpression<bool> left, IExpression<bool> right)
        {
            return new COr(left, right);
        }

        public static IExpression<bool> Equal(IExpression<bool> left, IExpression<bool> right)
        {
            return new CEqual(left, right);
        }

        public static IExpression<bool> NotEqual(IExpression<bool> left, IExpression<bool> right)
        {
            return new CNotEqual(left, right);
        }
    }
}
