/*
 * Builds string-valued and string-comparing expression nodes from argument expressions. Each
 * factory pairs its arguments with a delegate inside a TypeOp node or the private StringFunc, so
 * nothing is evaluated until Evaluate is called on the returned node. Comparisons and searches
 * take their comparer or StringComparison when the node is built and capture it in the delegate.
 * The same comparison therefore applies on every evaluation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Operations on string Expression trees.
    /// </summary>
    public class StringOp
    {
        public static IExpression<bool> Equal(IExpression<string> left, IExpression<string> right, StringComparer comparer)
        {
            // comparer.Equals is passed as a method group and resolves to its (string, string)
            // overload.
            return new TypeOp.BinaryOperatorFunc<string, bool>(BinaryOperatorType.Equal, left, right, comparer.Equals);
        }

        public static IExpression<bool> NotEqual(IExpression<string> left, IExpression<string> right, StringComparer comparer)
        {
            return new TypeOp.BinaryOperatorFunc<string, bool>(BinaryOperatorType.NotEqual, left, right, (l, r) => !comparer.Equals(l, r));
        }

        public static IExpression<string> Add(IExpression<string> left, IExpression<string> right)
        {
            // Add produces an operator node, while Concat below produces a function node named
            // "Concat". Both compute string.Concat, which treats a null operand as empty, so
            // visitors see an operator in one case and a call in the other.
            return new TypeOp.BinaryOperatorFunc<string, string>(BinaryOperatorType.Add, left, right, string.Concat);
        }

        public static IExpression<string> Concat(IExpression<string> left, IExpression<string> right)
        {
            return new TypeOp.BinaryFunc<string>("Concat", left, right, string.Concat);
        }

        public static IExpression<string> Substring(IExpression<string> arg, IExpression<int> startIndex)
        {
            // Out-of-range start indices throw ArgumentOutOfRangeException when the node is
            // evaluated, not when it is built.
            return new TypeOp.BinaryFunc<string, int, string>("Substring", (s, i) => s.Substring(i), arg, startIndex);
        }

        public static IExpression<string> Substring(IExpression<string> arg, IExpression<int> startIndex, IExpression<int> length)
        {
            // The delegate evaluates arg, start and length itself. The array only exposes them
            // through Arguments. Example: "hello", 1, 3 gives "ell".
            return new StringFunc("Substring", new ITypedExpression[] { arg, startIndex, length },
                () => arg.Evaluate().Substring(startIndex.Evaluate(), length.Evaluate()));
        }

        public static IExpression<bool> StartsWith(IExpression<string> left, IExpression<string> right, StringComparison comparison)
        {
            return new TypeOp.BinaryFunc<string, string, bool>("StartsWith", (l, r) => l.StartsWith(r, comparison), left, right);
        }

        public static IExpression<bool> EndsWith(IExpression<string> left, IExpression<string> right, StringComparison comparison)
        {
            return new TypeOp.BinaryFunc<string, string, bool>("EndsWith", (l, r) => l.EndsWith(r, comparison), left, right);
        }

        public static IExpression<bool> Contains(IExpression<string> left, IExpression<string> right, StringComparison comparison)
        {
            // IndexOf is used so the given StringComparison applies. An empty right string is
            // found at index 0, so the result is true.
            return new TypeOp.BinaryFunc<string, string, bool>("Contains", (l, r) => l.IndexOf(r, comparison) >= 0, left, right);
        }

        public static IExpression<string> Trim(IExpression<string> arg)
        {
            return new TypeOp.UnaryFunc<string>("Trim", arg, s => s.Trim());
        }

        public static IExpression<string> ToString<T>(IExpression<T> arg, IExpression<string> format, CultureInfo culture) where T : IFormattable
        {
            // Without a format argument the node has one argument, so it serializes as ToString(x).
            if (format == null)
                return new TypeOp.UnaryFunc<T, string>("ToString", arg, v => v.ToString(null, culture));
            // The format is evaluated on every call and applied with the given culture. Example:
            // 3.5 with "F2" under the invariant culture gives "3.50".
            return new TypeOp.BinaryFunc<T, string, string>("ToString", (v, f) => v.ToString(f, culture), arg, format);
        }

        public static IExpression<string> ToString(ITypedExpression arg, CultureInfo culture)
        {
            // Works on any typed expression. The boxed result goes through Convert.ToString with
            // the culture, and a null result becomes an empty string.
            return new StringFunc("ToString", new[] { arg }, () => Convert.ToString(arg.Evaluate(), culture));
        }

        /// <summary>
        /// A string valued function over any number of arguments, evaluated by a delegate that
        /// reads the arguments itself.
        /// </summary>
        private class StringFunc : IExpression<string>, IFunction
        {
            /// <summary>
            /// Evaluation never reads this array. It exists only so visitors can walk the
            /// arguments.
            /// </summary>
            private readonly ITypedExpression[] _arguments;
            private readonly Func<string> _func;

            public StringFunc(string name, ITypedExpression[] arguments, Func<string> func)
            {
                Name = name;
                _arguments = arguments;
                _func = func;
            }

            public string Name { get; }

            public IList<ITypedExpression> Arguments => _arguments;

            public Type ResultType => typeof(string);

            public string Evaluate()
            {
                return _func();
            }

            object ITypedExpression.Evaluate()
            {
                return Evaluate();
            }

            public TT Accept<TT>(bool asBaseExpression, IExpressionVisitor<TT> visitor)
            {
                // When asBaseExpression is true the node is visited as a plain expression;
                // otherwise it is visited as a function.
                return asBaseExpression ? visitor.VisitExpression(this) : visitor.VisitFunction(this);
            }
        }
    }
}
