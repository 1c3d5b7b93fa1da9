/*
 * Turns an expression tree into text, and rewrites expression text between notations. ToString
 * builds a private visitor that walks the tree once and appends each node to one StringBuilder.
 * Operators ask a precedence visitor where brackets go, numbers use the invariant culture, string
 * literals are quoted and escaped, dates and time spans are wrapped in '#', and variables go in
 * square brackets. The static helpers escape or unescape the bodies of single-quoted literals.
 * They also convert decimal separators, list separators and dash characters between the current
 * culture and the invariant form, and leave quoted literals alone by tracking them with
 * StepLiteral.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LANNOLOR.Math.Expression.Parsers;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Serializer
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Every Visit* method writes into the shared builder and returns null, and the text is
        /// read afterwards from ExpressionString. Children are visited with asBaseExpression false,
        /// so each node dispatches to its specific Visit* method and not to VisitExpression, which
        /// throws.
        /// </summary>
        private sealed class Visitor : IExpressionVisitor<string>
        {
            /// <summary>
            /// A formatted double that contains any of these characters already reads as a
            /// floating-point literal; otherwise VisitConstant appends ".0".
            /// </summary>
            private static readonly char[] DoubleIdChars = new[] {'.', 'e', 'E'};
            /// <summary>
            /// Accumulates the output for the whole tree. Visit clears it first, so one visitor can
            /// be reused.
            /// </summary>
            private readonly System.Text.StringBuilder _stringBuilder;
            /// <summary>
            /// Fixed to the invariant culture in the constructor, so numeric and date output does
            /// not depend on the current thread culture.
            /// </summary>
            private readonly System.Globalization.CultureInfo _culture;
            /// <summary>
            /// Each operator and function pushes its precedence here before writing its children
            /// and pops it afterwards, so during a visit the stack holds the chain of enclosing
            /// operators.
            /// </summary>
            private readonly System.Collections.Generic.Stack<Operator> _operatorStack;
            /// <summary>
            /// Computes precedence values without writing any output. It is run on the current node
            /// and, separately, on each child before that child is written.
            /// </summary>
            private readonly PrecedenceVisitor _precedenceVisitor;

            internal static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> replaceChars = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
            {
                new System.Collections.Generic.KeyValuePair<string, string>("\\", "\\\\"),
                new System.Collections.Generic.KeyValuePair<string, string>("'", "\\'"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(0x0000), "\\u0000"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(0), "\\u0000"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(1), "\\u0001"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(2), "\\u0002"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(3), "\\u0003"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(4), "\\u0004"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(5), "\\u0005"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(6), "\\u0006"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(7), "\\u0007"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(8), "\\u0008"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(9), "\\t"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(10), "\\n"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(11), "\\u000B"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(12), "\\u000C"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(13), "\\r"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(14), "\\u000E"),
                new System.Collections.Generic.KeyValuePair<string, string>(System.Char.ConvertFromUtf32(15), "\\u000F"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(16), "\\u0010"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(17), "\\u0011"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(18), "\\u0012"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(19), "\\u0013"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(20), "\\u0014"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(21), "\\u0015"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(22), "\\u0016"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(23), "\\u0017"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(24), "\\u0018"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(25), "\\u0019"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(26), "\\u001A"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(27), "\\u001B"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(28), "\\u001C"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(29), "\\u001D"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(30), "\\u001E"),
                new System.Collections.Generic.KeyValuePair<string, string>(char.ConvertFromUtf32(31), "\\u001F")
            };

            public Visitor()
            {
                _stringBuilder = new System.Text.StringBuilder();
                _culture = CultureInfo.InvariantCulture;
                _operatorStack = new System.Collections.Generic.Stack<Operator>();
                _precedenceVisitor = new PrecedenceVisitor();
            }

            /// <summary>
            /// Only meaningful after Visit has run, because the Visit* methods themselves return
            /// null.
            /// </summary>
            public string ExpressionString => _stringBuilder.ToString();

            public bool AsBaseExpression => false;

            /// <summary>
            /// Reached only when a node is accepted with asBaseExpression true. This visitor never
            /// asks for that, so such a call is rejected.
            /// </summary>
            public string VisitExpression<T>(IExpression<T> expr)
            {
                throw new System.NotSupportedException();
            }

            /// <summary>
            /// Resets the stack and builder before walking, so a run that ended in an exception
            /// leaves no stale text or operators. Accept returns null here, and callers read
            /// ExpressionString.
            /// </summary>
            public string Visit(ITypedExpression expr)
            {
                _operatorStack.Clear();
                _stringBuilder.Clear();
                return expr.Accept(false, this);
            }

            /// <summary>
            /// Writes the name between square brackets, so a variable named x becomes [x]. The name
            /// itself is not escaped.
            /// </summary>
            public string VisitVariable(IVariable variable)
            {
                _stringBuilder.Append('[');
                _stringBuilder.Append(variable.Name);
                _stringBuilder.Append(']');
                return null;
            }

            /// <summary>
            /// Chooses the literal form from the TypeCode of the constant's result type, then casts
            /// to the matching Constant&lt;T&gt; to read the value. A type code with no case throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public string VisitConstant(IConstant constant)
            {
                var type = constant.ResultType;
                var typeCode = System.Type.GetTypeCode(type);

                switch (typeCode)
                {
                    case TypeCode.Object:

                        // Under TypeCode.Object, only TimeSpan has a written form here.
                        if (type == typeof(TimeSpan))
                        {
                            _stringBuilder.Append("#");
                            var val = ((Constant<TimeSpan>)constant).Value;
                            // The sign is always written explicitly and the magnitude is formatted
                            // without a sign. For example, minus one and a half hours is negated
                            // to 01:30:00 and written as #-01:30:00#, and zero gets '+'.
                            if (val.Ticks >= 0)
                                _stringBuilder.Append("+");
                            else
                            {
                                _stringBuilder.Append("-");
                                val = val.Negate();
                            }
                            _stringBuilder.Append(val.ToString());
                            _stringBuilder.Append("#");
                        }
                        break;

                    case TypeCode.Boolean:

                        // Written as the lowercase words true and false, unlike bool.ToString,
                        // which gives True and False.
                        if (((Constant<bool>)constant).Value)
                            _stringBuilder.Append("true");
                        else
                            _stringBuilder.Append("false");
                        break;

                    case TypeCode.Int32:

                        _stringBuilder.Append(((Constant<int>)constant).Value.ToString(_culture));
                        break;

                    case TypeCode.Int64:

                        _stringBuilder.Append(((Constant<long>)constant).Value.ToString(_culture));
                        break;

                    case TypeCode.Single:

                        _stringBuilder.Append(((Constant<float>)constant).Value.ToString(_culture));
                        break;

                    case TypeCode.Double:

                        // The R format keeps enough digits to round-trip the value. For example,
                        // 3.0 formats as 3, contains none of '.', 'e' or 'E', and becomes 3.0; 0.5
                        // stays 0.5, and 1E+20 is left as is because it has an E.
                        var dblstr = ((Constant<double>)constant).Value.ToString("R", _culture);
                        if (dblstr.IndexOfAny(DoubleIdChars) < 0)
                            dblstr += ".0";
                        _stringBuilder.Append(dblstr);
                        break;

                    case TypeCode.DateTime:

                        _stringBuilder.Append("#");
                        var dt = ((Constant<DateTime>)constant).Value;
                        // Picks the shortest of the three public formats that keeps the value. A
                        // non-zero millisecond uses DateTimeFormatMillis, any other non-midnight
                        // time uses DateTimeFormat, and an exact midnight writes only the date.
                        // Ticks below one millisecond are not written.
                        if (dt.Millisecond != 0)
                            _stringBuilder.Append(dt.ToString(Serializer.DateTimeFormatMillis, _culture));
                        else if (dt.TimeOfDay.TotalSeconds != 0)
                            _stringBuilder.Append(dt.ToString(Serializer.DateTimeFormat, _culture));
                        else
                            _stringBuilder.Append(dt.ToString(Serializer.DateFormat, _culture));
                        _stringBuilder.Append("#");
                        break;

                    case TypeCode.String:

                        // Reads the value through the untyped Evaluate, escapes it with the same
                        // table as EscapeString, then wraps it in single quotes, so it's becomes
                        // 'it\'s'.
                        var str = constant.Evaluate().ToString();
                        foreach (var kvp in replaceChars)
                        {
                            str = str.Replace(kvp.Key, kvp.Value);
                        }
                        _stringBuilder.Append("'");
                        _stringBuilder.Append(str);
                        _stringBuilder.Append("'");
                        break;

                    case TypeCode.Char:
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.UInt32:
                    case TypeCode.UInt64:
                    case TypeCode.Decimal:

                        // These types are written with the invariant culture, like the other numbers.
                        _stringBuilder.Append(System.Convert.ToString(constant.Evaluate(), _culture));
                        break;

                    default: throw new System.ArgumentOutOfRangeException();
                }

                return null;
            }

            public string VisitUnaryOperator(IUnaryOperator unaryOperator)
            {
                // A Nothing operator adds no text, so its operand is written directly, with no
                // precedence push and no brackets.
                if (unaryOperator.Operator == UnaryOperatorType.Nothing)
                    return unaryOperator.Operand.Accept(false, this);

                var theOp = _precedenceVisitor.VisitUnaryOperator(unaryOperator);
                var childOp = unaryOperator.Operand.Accept(false, _precedenceVisitor);
                // Decides brackets from this operator's precedence and the operand's. The operand
                // is passed with false, the same flag used for the right side of a binary
                // operator.
                var addBrackets = PrecedenceVisitor.NeedsBrackets(theOp, childOp, false);

                _operatorStack.Push(theOp);

                switch (unaryOperator.Operator)
                {
                    case UnaryOperatorType.Not:

                        _stringBuilder.Append("!");
                        break;

                    case UnaryOperatorType.Negate:

                        _stringBuilder.Append("-");
                        break;

                    case UnaryOperatorType.BitwiseNot:

                        _stringBuilder.Append("~");
                        break;

                    case UnaryOperatorType.Nothing:
                        if (addBrackets) _stringBuilder.Append("(");
                        unaryOperator.Operand.Accept(false, this);
                        if (addBrackets) _stringBuilder.Append(")");
                        _operatorStack.Pop();
                        return null;

                    default: throw new System.ArgumentOutOfRangeException();
                }

                // The symbol is written directly before the operand with no space, giving forms
                // such as -x, or !(a && b) when brackets are needed.
                if (addBrackets) _stringBuilder.Append("(");
                unaryOperator.Operand.Accept(false, this);
                if (addBrackets) _stringBuilder.Append(")");

                _operatorStack.Pop();
                return null;
            }

            public string VisitBinaryOperator(IBinaryOperator binaryOperator)
            {
                // Both children's precedence is computed before anything is written, so brackets
                // can be placed around each side independently.
                var theOp = _precedenceVisitor.VisitBinaryOperator(binaryOperator);
                _operatorStack.Push(theOp);

                var childAndTypeL = binaryOperator.Left.Accept(false, _precedenceVisitor);
                var childAndTypeR = binaryOperator.Right.Accept(false, _precedenceVisitor);

                // The left side is checked with true and the right side with false, which lets
                // NeedsBrackets treat the two operands of the same operator differently.
                var addBracketsL = PrecedenceVisitor.NeedsBrackets(theOp, childAndTypeL, true);
                var addBracketsR = PrecedenceVisitor.NeedsBrackets(theOp, childAndTypeR, false);

                if (addBracketsL) _stringBuilder.Append("(");
                binaryOperator.Left.Accept(false, this);
                if (addBracketsL) _stringBuilder.Append(")");

                // Binary operators get one space on each side, as in a + b.
                _stringBuilder.Append(" ");

                switch (binaryOperator.Operator)
                {
                    case BinaryOperatorType.Or:

                        _stringBuilder.Append("||");
                        break;

                    case BinaryOperatorType.And:

                        _stringBuilder.Append("&&");
                        break;

                    case BinaryOperatorType.BitwiseOr:

                        _stringBuilder.Append("|");
                        break;

                    case BinaryOperatorType.BitwiseXOr:

                        // The only operator written as a word; the surrounding spaces keep it
                        // apart from neighbouring names, giving a xor b.
                        _stringBuilder.Append("xor");
                        break;

                    case BinaryOperatorType.BitwiseAnd:

                        _stringBuilder.Append("&");
                        break;

                    case BinaryOperatorType.Equal:

                        _stringBuilder.Append("==");
                        break;

                    case BinaryOperatorType.NotEqual:

                        _stringBuilder.Append("!=");
                        break;

                    case BinaryOperatorType.Lesser:

                        _stringBuilder.Append("<");
                        break;

                    case BinaryOperatorType.Greater:

                        _stringBuilder.Append(">");
                        break;

                    case BinaryOperatorType.LesserOrEqual:

                        _stringBuilder.Append("<=");
                        break;

                    case BinaryOperatorType.GreaterOrEqual:

                        _stringBuilder.Append(">=");
                        break;

                    case BinaryOperatorType.LeftShift:

                        _stringBuilder.Append("<<");
                        break;

                    case BinaryOperatorType.RightShift:

                        _stringBuilder.Append(">>");
                        break;

                    case BinaryOperatorType.Add:

                        _stringBuilder.Append("+");
                        break;

                    case BinaryOperatorType.Sub:

                        _stringBuilder.Append("-");
                        break;

                    case BinaryOperatorType.Mul:

                        _stringBuilder.Append("*");
                        break;

                    case BinaryOperatorType.Div:

                        _stringBuilder.Append("/");
                        break;

                    case BinaryOperatorType.Rem:

                        _stringBuilder.Append("%");
                        break;

                    case BinaryOperatorType.Unknown:

                        // The Unknown kind has no symbol, so serialization stops with an
                        // exception.
                        throw new System.Exception("Unknown binary operator can not be serialzied");
                    default: throw new System.ArgumentOutOfRangeException();
                }

                _stringBuilder.Append(" ");
                if (addBracketsR) _stringBuilder.Append("(");
                binaryOperator.Right.Accept(false, this);
                if (addBracketsR) _stringBuilder.Append(")");

                _operatorStack.Pop();
                return null;
            }

            public string VisitIfThenElseOperator(IIfThenElseOperator expression)
            {
                // The parts are written without spaces. The ?: grammar takes no bare conditional
                // as a part, so a nested one is put in brackets.
                var theOp = _precedenceVisitor.VisitIfThenElseOperator(expression);
                _operatorStack.Push(theOp);

                // The condition is checked as a left child and both branches as right-side
                // children, so one precedence rule decides each of the three parts.
                var addBracketsC = PrecedenceVisitor.NeedsBrackets(theOp, expression.Condition.Accept(false, _precedenceVisitor), true);
                var addBracketsT = PrecedenceVisitor.NeedsBrackets(theOp, expression.TrueExpression.Accept(false, _precedenceVisitor), false);
                var addBracketsF = PrecedenceVisitor.NeedsBrackets(theOp, expression.FalseExpression.Accept(false, _precedenceVisitor), false);

                if (addBracketsC) _stringBuilder.Append("(");
                expression.Condition.Accept(false, this);
                if (addBracketsC) _stringBuilder.Append(")");
                _stringBuilder.Append("?");
                if (addBracketsT) _stringBuilder.Append("(");
                expression.TrueExpression.Accept(false, this);
                if (addBracketsT) _stringBuilder.Append(")");
                _stringBuilder.Append(":");
                if (addBracketsF) _stringBuilder.Append("(");
                expression.FalseExpression.Accept(false, this);
                if (addBracketsF) _stringBuilder.Append(")");

                _operatorStack.Pop();
                return null;
            }

            /// <summary>
            /// Writes name(arg1,arg2) with commas and no spaces. Arguments get no brackets because
            /// the parentheses and commas already delimit them, and a function with no arguments is
            /// written as name().
            /// </summary>
            public string VisitFunction(IFunction function)
            {
                _operatorStack.Push(_precedenceVisitor.VisitFunction(function));
                _stringBuilder.Append(function.Name);
                _stringBuilder.Append("(");

                for (var i = 0; i < function.Arguments.Count; i++)
                {
                    if (i > 0)
                        _stringBuilder.Append(",");
                    function.Arguments[i].Accept(false, this);
                }

                _stringBuilder.Append(")");

                _operatorStack.Pop();
                return null;
            }
        }

        /// <summary>
        /// Each character in this set becomes an ASCII '-' outside string literals in
        /// ToInvariantCulture and ReplaceHyphens.
        /// </summary>
        private const string HyphenChars = "\u05BE\u1806\u2010\u2011\u2012\u2013\u2014\u2015\u2053\u2212\uFE58\uFE63\uFF0D";
        /// <summary>
        /// DateTimeFormatMillis
        /// </summary>
        public const string DateTimeFormatMillis = "yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// DateTimeFormat
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// DateFormat
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd";

        /// <summary>
        /// String representation of expression within the evaluator
        /// </summary>
        /// <param name="mexpr">This MathExpression</param>
        /// <returns></returns>
        public static string ToString(MathExpression mexpr)
        {
            // Serializes the expression held by the evaluator of the given MathExpression; a null
            // argument fails when Evaluator is read.
            return Serializer.ToString(mexpr.Evaluator);
        }

        /// <summary>
        /// Serialize typed expression
        /// </summary>
        /// <param name="expr">Typed expression</param>
        /// <returns></returns>
        public static string ToString(ITypedExpression expr)
        {
            // A fresh visitor per call, so separate calls never share a builder or an operator
            // stack.
            var visitor = new Visitor();
            visitor.Visit(expr);
            return visitor.ExpressionString;
        }

        /// <summary>
        /// Unescape string
        /// </summary>
        /// <param name="str">String to unescape</param>
        /// <returns></returns>
        public static string UnescapeString(string str)
        {
            // The second argument tells the parser's unescape routine whether the text starts with
            // a single quote.
            return ExpressionParseTreeVisitor<object>.UnescapeString(str, str.StartsWith("'"));
        }

        /// <summary>
        /// Escape string
        /// </summary>
        /// <param name="str">String to escape</param>
        /// <returns></returns>
        public static string EscapeString(string str)
        {
            // Uses the same table, in the same order, as string constants: a backslash becomes two
            // backslashes and a quote becomes a backslash and a quote. The result is not wrapped
            // in quotes.
            foreach (var kvp in Visitor.replaceChars)
            {
                str = str.Replace(kvp.Key, kvp.Value);
            }
            return str;
        }

        /// <summary>
        /// Unescape expression
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UnescapeExpression(string str)
        {
            // Text without any quote has no literals to process and is returned unchanged.
            if (!str.Contains("'"))
                return str;

            var sb = new System.Text.StringBuilder(str.Length);
            var startIdx = 0;

            int idx;
            // Each pass copies the plain text up to and including an opening quote, then the
            // unescaped body and a closing quote, and resumes after the closing quote.
            while ((idx = str.IndexOf("'", startIdx, System.StringComparison.Ordinal)) >= 0)
            {
                // The length idx - startIdx + 1 includes the opening quote itself.
                sb.Append(str.Substring(startIdx, idx - startIdx + 1));
                // The closing quote is the next quote that no backslash escapes; a backslash
                // always takes the character after it, so "\\'" still ends the literal.
                var endIdx = idx + 1;
                while (endIdx < str.Length && str[endIdx] != '\'')
                    endIdx += str[endIdx] == '\\' ? 2 : 1;
                // An opening quote with no unescaped closing quote makes the text malformed, so an
                // ArgumentException is thrown.
                if (endIdx >= str.Length)
                    throw new System.ArgumentException("String is not a well-formed expression", str);
                var content = str.Substring(idx + 1, endIdx - idx - 1);
                // For example, x == 'it\'s' gives the body it\'s, which unescapes to it's, so the
                // output is x == 'it's'.
                content = UnescapeString(content);
                sb.Append(content);
                sb.Append('\'');
                startIdx = endIdx + 1;
            }
            // Appends whatever follows the last closing quote.
            sb.Append(str.Substring(startIdx));

            return sb.ToString();
        }

        /// <summary>
        /// Escape expression
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EscapeExpression(string str)
        {
            if (!str.Contains("'"))
                return str;

            var sb = new System.Text.StringBuilder(str.Length);
            var startIdx = 0;

            int idx;
            while ((idx = str.IndexOf("'", startIdx, System.StringComparison.Ordinal)) >= 0)
            {
                sb.Append(str.Substring(startIdx, idx - startIdx + 1));
                // Unlike UnescapeExpression, the literal ends at the very next quote, because the
                // bodies here are raw and unescaped; a body therefore cannot contain a quote. For
                // example, a = 'x\y' becomes a = 'x\\y'.
                var endIdx = str.IndexOf("'", idx + 1, System.StringComparison.Ordinal);
                // With an odd number of quotes, the last one opens a literal that never closes, so
                // an ArgumentException is thrown.
                if (endIdx < 0)
                    throw new System.ArgumentException("String is not a well-formed expression", str);
                var content = str.Substring(idx + 1, endIdx - idx - 1);
                content = EscapeString(content);
                sb.Append(content);
                sb.Append('\'');
                startIdx = endIdx + 1;
            }
            sb.Append(str.Substring(startIdx));

            return sb.ToString();
        }

        /// <summary>
        /// Converts any culture specific double separator (.) and list separator (,) 
        /// to invariant culture arguments
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToInvariantCulture(string str)
        {
            // Convert.ToChar accepts only a one-character string, so a culture whose decimal or
            // list separator is longer makes this throw FormatException.
            var decSept = System.Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            var listSept = System.Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
            // The current separators already match the invariant ones, so only the dash characters
            // need rewriting.
            if (decSept == '.' && listSept == ',')
                return Serializer.ReplaceHyphens(str);

            var sb = new System.Text.StringBuilder();
            var inString = false;
            var escaped = false;
            foreach (var ch in str)
            {
                // Outside a literal, any character listed in HyphenChars becomes '-' without
                // passing through the literal tracking.
                if (!inString && Serializer.HyphenChars.IndexOf(ch) >= 0)
                    sb.Append("-");
                else 
                { 
                    // Separators and dashes inside string literals are left alone.
                    if (!StepLiteral(ch, ref inString, ref escaped) && !inString)
                    { 
                        // Example with decimal separator ',' and list separator ';': f(1,5;2)
                        // becomes f(1.5,2). Quotes, backslashes and escaped characters, for which
                        // StepLiteral returns true, fall through and are copied unchanged.
                        if (ch == decSept)
                        {
                            sb.Append('.');
                            continue;
                        }

                        if (ch == listSept)
                        {
                            sb.Append(',');
                            continue;
                        }
                    }
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Follows single-quoted string literals one character at a time. A quote starts or ends
        /// a literal; inside one a backslash escapes the next character, so "\'" does not end it.
        /// Returns true when the character is such a quote, backslash or escaped character.
        /// </summary>
        private static bool StepLiteral(char ch, ref bool inString, ref bool escaped)
        {
            // Trace for 'a\'b': the first quote opens a literal; a returns false; the backslash
            // sets escaped; the next quote only clears escaped, so the literal stays open; b
            // returns false; the last quote closes it. Outside a literal, a backslash is an
            // ordinary character and returns false.
            if (inString && (escaped || ch == '\\'))
                escaped = !escaped;
            else if (ch == '\'')
                inString = !inString;
            else
                return false;
            return true;
        }

        /// <summary>
        /// Applies the same dash mapping as ToInvariantCulture without any separator changes.
        /// ToInvariantCulture uses it when the culture already has '.' and ','.
        /// </summary>
        private static string ReplaceHyphens(string inText)
        {
            var sb = new System.Text.StringBuilder();
            var inString = false;
            var escaped = false;
            foreach (var ch in inText)
            {
                // Dashes inside string literals are left alone, as in ToInvariantCulture.
                StepLiteral(ch, ref inString, ref escaped);
                if (!inString && Serializer.HyphenChars.IndexOf(ch) >= 0)
                    sb.Append("-");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts into local culture from invariant culture specific double separator (.) and list separator (,)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToLocalCulture(string str)
        {
            // Both separators need the same one-character length as in ToInvariantCulture.
            var decSept = System.Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            var listSept = System.Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
            // The current culture already uses the invariant separators, so the text is returned
            // unchanged; dash characters are not touched in this direction.
            if (decSept == '.' && listSept == ',')
                return str;

            var sb = new System.Text.StringBuilder();
            var inString = false;
            var escaped = false;

            foreach (var ch in str)
            {
                // String literals are skipped as in ToInvariantCulture.
                if (!StepLiteral(ch, ref inString, ref escaped) && !inString)
                {
                    // Every '.' outside string literals is replaced.
                    if (ch == '.')
                    {
                        // Example with decimal separator ',' and list separator ';': f(1.5,2)
                        // becomes f(1,5;2), while 'a.b' inside quotes stays as it is.
                        sb.Append(decSept);
                        continue;
                    }

                    if (ch == ',')
                    {
                        sb.Append(listSept);
                        continue;
                    }
                }

                sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
