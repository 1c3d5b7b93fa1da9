/*
 * Turns an ANTLR parse tree of a math expression into a T built by an IExpressionFactory. It
 * descends through one visit method per precedence level, from conditional down to primary, and
 * each level builds its operands by calling the next tighter level. Binary levels fold their
 * operands left to right, so a - b + c becomes (a - b) + c. When the factory throws, the error is
 * reported with its source range and CompileErrorCount grows. That node then yields default(T),
 * which is null because T is a class, and the null is passed upward as an ordinary operand.
 * Operator tokens that no case expects raise an exception instead of a report. VisitMathExpression
 * is the entry point and resets the error count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace LANNOLOR.Math.Expression.Parsers
{
    /// <summary>
    /// Visit methods call each other directly on typed child contexts rather than dispatching
    /// through Accept.
    /// </summary>
    public class ExpressionParseTreeVisitor<T> : AbstractParseTreeVisitor<T>, IMathExpressionVisitor<T> where T : class
    {
        private readonly IExpressionFactory<T> _factory;

        public ExpressionParseTreeVisitor(IExpressionFactory<T> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Raised once per reported error; with no subscriber, the error is written to standard
        /// error instead.
        /// </summary>
        public event CompileErrorListener CompileErrorEvent;
        /// <summary>
        /// Counts reported errors since the last VisitMathExpression call; visiting a sub-rule
        /// directly does not reset it.
        /// </summary>
        public int CompileErrorCount { get; private set; }

        /// <summary>
        /// Invariant culture keeps literal parsing independent of the machine's locale, so 1.5 is
        /// read as one and a half even where the comma is the decimal separator.
        /// </summary>
        private readonly CultureInfo _cultureInfo = CultureInfo.InvariantCulture;

        public T VisitMathExpression(MathExpressionParser.MathExpressionContext context)
        {
            CompileErrorCount = 0;
            return VisitConditionalExpression(context.conditionalExpression());
        }
        
        public T VisitConditionalExpression(MathExpressionParser.ConditionalExpressionContext context)
        {
            // Without both branches the condition alone is the result, so a plain expression
            // passes straight through this level.
            var result = VisitLogicalOrExpression(context.condition);

            if (context.exprTrue != null && context.exprFalse != null)
            {
                // Both branches are built before the factory call, so errors inside them are
                // reported even if the if-then-else itself then fails.
                var tBranch = VisitLogicalOrExpression(context.exprTrue);
                var fBranch = VisitLogicalOrExpression(context.exprFalse);
                try
                {
                    result = _factory.CreateIfThenElseExpression(result, tBranch, fBranch);
                }
                catch (Exception ex)
                {
                    HandleError(context, "Error building if-then-else expression", ex);
                    result = default(T);
                }
            }

            return result;
        }

        public T VisitLogicalOrExpression(MathExpressionParser.LogicalOrExpressionContext context)
        {
            var result = VisitLogicalAndExpression(context.left);

            // Children alternate operand, operator, operand, so n operands give 2n - 1 children
            // and (ChildCount + 1) / 2 is n. GetChild<T>(i) counts only children of type T, so
            // index i is the (i+1)th operand. For a || b || c, ChildCount is 5, the loop runs for
            // i = 1 and 2, and the result is (a || b) || c.
            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var right = context.GetChild<MathExpressionParser.LogicalAndExpressionContext>(i);

                var r = VisitLogicalAndExpression(right);
                try
                {
                    result = _factory.CreateBinaryExpression(BinaryOperatorType.Or, result, r);
                }
                catch (Exception ex)
                {
                    // A failed step abandons the remaining operands and returns null for the whole
                    // chain.
                    HandleError(context, "Error building or (||) expression", ex);
                    return default(T);
                }
            }

            return result;
        }

        public T VisitLogicalAndExpression(MathExpressionParser.LogicalAndExpressionContext context)
        {
            var result = VisitBitwiseOrExpression(context.left);

            // And chains fold the same way, with bitwise-or expressions as operands; a failure
            // also stops the fold.
            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var right = context.GetChild<MathExpressionParser.BitwiseOrExpressionContext>(i);

                var r = VisitBitwiseOrExpression(right);
                try
                {
                    result = _factory.CreateBinaryExpression(BinaryOperatorType.And, result, r);
                }
                catch (Exception ex)
                {
                    HandleError(context, "Error building and (&&) expression", ex);
                    return default(T);
                }
            }

            return result;
        }

        public T VisitBitwiseOrExpression(MathExpressionParser.BitwiseOrExpressionContext context)
        {
            // Precedence runs from loosest to tightest as or, and, bitwise or, xor, bitwise and,
            // equality, relational, shift, additive, multiplicative, unary. So x | y ^ z builds y
            // ^ z first and then ors x with it.
            var result = VisitBitwiseXOrExpression(context.left);

            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var right = context.GetChild<MathExpressionParser.BitwiseXOrExpressionContext>(i);

                var r = VisitBitwiseXOrExpression(right);
                try
                {
                    result = _factory.CreateBinaryExpression(BinaryOperatorType.BitwiseOr, result, r);
                }
                catch (Exception ex)
                {
                    HandleError(context, "Error building bitwise-or (|) expression", ex);
                    return default(T);
                }
            }

            return result;
        }

        public T VisitBitwiseXOrExpression(MathExpressionParser.BitwiseXOrExpressionContext context)
        {
            var result = VisitBitwiseAndExpression(context.left);

            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var right = context.GetChild<MathExpressionParser.BitwiseAndExpressionContext>(i);

                var r = VisitBitwiseAndExpression(right);
                try
                {
                    result = _factory.CreateBinaryExpression(BinaryOperatorType.BitwiseXOr, result, r);
                }
                catch (Exception ex)
                {
                    HandleError(context, "Error building bitwise-xor (xor) expression", ex);
                    return default(T);
                }
            }

            return result;
        }

        public T VisitBitwiseAndExpression(MathExpressionParser.BitwiseAndExpressionContext context)
        {
            var result = VisitEqualityExpression(context.left);

            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var right = context.GetChild<MathExpressionParser.EqualityExpressionContext>(i);

                var r = VisitEqualityExpression(right);
                try
                {
                    result = _factory.CreateBinaryExpression(BinaryOperatorType.BitwiseAnd, result, r);
                }
                catch (Exception ex)
                {
                    HandleError(context, "Error building bitwise-and (&) expression", ex);
                    return default(T);
                }
            }

            return result;
        }

        public T VisitEqualityExpression(MathExpressionParser.EqualityExpressionContext context)
        {
            var left = VisitRelationalExpression(context.left);

            // Unlike the chained levels, equality takes at most one operator: when right is set,
            // op is read as its operator; otherwise the node is just its left operand.
            if (context.right != null)
            {
                var right = VisitRelationalExpression(context.right);

                switch (context.op.Type)
                {
                    case MathExpressionParser.EQUAL:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.Equal, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building equal (==) expression", ex);
                            return default(T);
                        }
                    // Both not-equal token types map to the same NotEqual operator.
                    case MathExpressionParser.NOTEQUAL2:
                    case MathExpressionParser.NOTEQUAL:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.NotEqual, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building not-equal (!=) expression", ex);
                            return default(T);
                        }
                    // An unknown operator token is thrown rather than reported, so it does not add
                    // to CompileErrorCount.
                    default: throw new Exception($"Equality operator string not recognized: '{context.op.Text}'");
                }
            }

            return left;
        }

        public T VisitRelationalExpression(MathExpressionParser.RelationalExpressionContext context)
        {
            var left = VisitShiftExpression(context.left);

            // Relational and shift levels follow the same single-operator pattern as equality.
            if (context.right != null)
            {
                var right = VisitShiftExpression(context.right);
                switch (context.op.Type)
                {
                    case MathExpressionParser.LESSER:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.Lesser, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building lesser (<) expression", ex);
                            return default(T);
                        }
                    case MathExpressionParser.LESSEROREQUAL:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.LesserOrEqual, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building lesser-or-equal (<=) expression", ex);
                            return default(T);
                        }
                    case MathExpressionParser.GREATER:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.Greater, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building greater (>) expression", ex);
                            return default(T);
                        }
                    case MathExpressionParser.GREATEROREQUAL:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.GreaterOrEqual, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building greater-or-equal (>=) expression", ex);
                            return default(T);
                        }
                    default: throw new Exception($"Comparative operator string not recognized: '{context.op.Text}'");
                }
            }

            return left;
        }

        public T VisitShiftExpression(MathExpressionParser.ShiftExpressionContext context)
        {
            var left = VisitAdditiveExpression(context.left);

            if (context.right != null)
            {
                // Shift sits below relational, so a << 1 < b compares (a << 1) with b.
                var right = VisitAdditiveExpression(context.right);
                switch (context.op.Type)
                {
                    case MathExpressionParser.LEFTSHIFT:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.LeftShift, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building left-shift (<<) expression", ex);
                            return default(T);
                        }
                    case MathExpressionParser.RIGHTSHIFT:
                        try
                        {
                            return _factory.CreateBinaryExpression(BinaryOperatorType.RightShift, left, right);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building right-shift (>>) expression", ex);
                            return default(T);
                        }
                    default: throw new Exception($"Shift operator string not recognized: '{context.op.Text}'");
                }
            }

            return left;
        }

        public T VisitAdditiveExpression(MathExpressionParser.AdditiveExpressionContext context)
        {
            var left = VisitMultiplicativeExpression(context.left);

            // Operators are counted the same way as operands: GetChild<TerminalNodeImpl>(i - 1) is
            // the operator between operand i - 1 and operand i. For a - b + c, i = 1 takes '-' and
            // b, giving a - b, then i = 2 takes '+' and c.
            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var op = context.GetChild<TerminalNodeImpl>(i - 1).Symbol;
                var right = context.GetChild<MathExpressionParser.MultiplicativeExpressionContext>(i);

                var r = VisitMultiplicativeExpression(right);
                switch (op.Type)
                {
                    case MathExpressionParser.PLUS:
                        try
                        {
                            left = _factory.CreateBinaryExpression(BinaryOperatorType.Add, left, r);
                            break;
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building plus (+) expression", ex);
                            // Here the loop keeps going after a failure, so later operators
                            // receive null as their left operand.
                            left = default(T);
                            break;
                        }
                    case MathExpressionParser.MINUS:
                        try
                        {
                            left = _factory.CreateBinaryExpression(BinaryOperatorType.Sub, left, r);
                            break;
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building minus (-) expression", ex);
                            left = default(T);
                            break;
                        }
                    default: throw new Exception($"Additive operator string not recognized: '{op.Text}'");
                }
            }

            return left;
        }

        public T VisitMultiplicativeExpression(MathExpressionParser.MultiplicativeExpressionContext context)
        {
            var left = VisitUnaryExpression(context.left);

            // Same pairing of operator i - 1 with operand i as the additive level, so a * b % c
            // becomes (a * b) % c.
            for (int i = 1; i < (context.ChildCount + 1) / 2; i++)
            {
                var op = context.GetChild<TerminalNodeImpl>(i - 1).Symbol;
                var right = context.GetChild<MathExpressionParser.UnaryExpressionContext>(i);

                var r = VisitUnaryExpression(right);
                switch (op.Type)
                {
                    case MathExpressionParser.MUL:
                        try
                        {
                            left = _factory.CreateBinaryExpression(BinaryOperatorType.Mul, left, r);
                            break;
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building multiplication (*) expression", ex);
                            left = default(T);
                            break;
                        }
                    case MathExpressionParser.DIV:
                        try
                        {
                            left = _factory.CreateBinaryExpression(BinaryOperatorType.Div, left, r);
                            break;
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building division (/) expression", ex);
                            left = default(T);
                            break;
                        }
                    case MathExpressionParser.REM:
                        try
                        {
                            left = _factory.CreateBinaryExpression(BinaryOperatorType.Rem, left, r);
                            break;
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building remainder/modulo (%) expression", ex);
                            left = default(T);
                            break;
                        }
                    default: throw new Exception($"Multiplicative operator string not recognized: '{op.Text}'");
                }
            }

            return left;
        }

        public T VisitUnaryExpression(MathExpressionParser.UnaryExpressionContext context)
        {
            // The operand is built first; each unary context carries at most one operator over a
            // primary.
            var result = VisitPrimaryExpression(context.arg);

            if (context.op != null)
            {
                switch (context.op.Type)
                {

                    case MathExpressionParser.NOT:
                    {
                        try
                        {
                            return _factory.CreateUnaryExpression(UnaryOperatorType.Not, result);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building not (!) expression", ex);
                            return default(T);
                        }
                    }
                    case MathExpressionParser.BITWISENOT:
                    {
                        try
                        {
                            return _factory.CreateUnaryExpression(UnaryOperatorType.BitwiseNot, result);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building bitwise-not (~) expression", ex);
                            return default(T);
                        }
                    }
                    case MathExpressionParser.MINUS:
                    {
                        try
                        {
                            return _factory.CreateUnaryExpression(UnaryOperatorType.Negate, result);
                        }
                        catch (Exception ex)
                        {
                            HandleError(context, "Error building negate (-) expression", ex);
                            return default(T);
                        }
                    }
                    // Unary plus returns the operand unchanged without calling the factory.
                    case MathExpressionParser.PLUS:
                    {
                        return result;
                    }
                    default:
                    {
                        // An operator token with none of the expected types is still accepted as
                        // logical not when its text is the word not.
                        if (context.op.Text == "not")
                        {
                            try
                            {
                                return _factory.CreateUnaryExpression(UnaryOperatorType.Not, result);
                            }
                            catch (Exception ex)
                            {
                                HandleError(context, "Error building not (!) expression", ex);
                                return default(T);
                            }
                        }
                        break;
                    }
                }

                // Other operator texts are reported with an empty message, but the unmodified
                // operand is still returned.
                HandleError(context, $"Error building unary ({context.op.Text}) expression", string.Empty);
            }

            return result;
        }

        public T VisitPrimaryExpression(MathExpressionParser.PrimaryExpressionContext context)
        {
            // Parenthesised content re-enters at the conditional level, restarting the precedence
            // chain.
            if (context.expr != null)
                return VisitConditionalExpression(context.expr);
            
            if (context.val != null)
                return VisitValue(context.val);

            if (context.id != null)
            {
                if (context.args == null)
                {
                    var id = context.id;
                    string variableName;
                    // A NAME token's first and last characters are delimiters and are cut; other
                    // identifier forms use their text as is.
                    if (id.ID() != null)
                        variableName = id.ID().GetText();
                    else if (id.NAME() != null)
                    {
                        variableName = id.NAME().GetText();
                        variableName = variableName.Substring(1, variableName.Length - 2); // remove quotes around variableName
                    }
                    else
                        variableName = id.GetText();

                    try
                    {
                        return _factory.CreateVariable(variableName);
                    }
                    catch (Exception ex)
                    {
                        HandleError(context, "Error creating variable", ex);
                        return default(T);
                    }
                }
                else
                {
                    // BuildArguments yields an empty list for a call with no expression list, but
                    // BuildExpressionList yields null for a childless one. The ?. then passes a
                    // null array to CreateFunction.
                    var argExps = BuildArguments(context.args);
                    // The function name is the full identifier text, without the delimiter
                    // stripping used for variables.
                    var name = context.id.GetText();
                    try
                    {
                        return _factory.CreateFunction(name, argExps?.ToArray());
                    }
                    catch (Exception ex)
                    {
                        HandleError(context, "Error creating function", ex);
                        return default(T);
                    }
                }
            }
            
            // Reached only when none of expr, val or id is set.
            throw new Exception("Error: Unhandled parse tree structure!");
        }

        public T VisitValue(MathExpressionParser.ValueContext context)
        {
            // errorHeader is assigned before each parse and factory call, so it doubles as a
            // marker. An exception raised while it is still null, such as the default case's
            // ArgumentOutOfRangeException, is rethrown. Failures after it is set, including
            // literal parsing failures, are reported as compile errors.
            string errorHeader = null;
            try
            {
                switch (context.val.Type)
                {
                    case MathExpressionParser.INTEGER:
                    {
                        errorHeader = "Error creating integer/long constant";
                        // ParseInteger returns a boxed int or long, so the constant's runtime type
                        // depends on the literal's magnitude.
                        return _factory.CreateConstant(ParseInteger(context.INTEGER().GetText()));
                    }
                    case MathExpressionParser.FLOAT:
                    {
                        errorHeader = "Error creating double constant";
                        return _factory.CreateConstant(ParseFloat(context.FLOAT().GetText()));
                    }
                    case MathExpressionParser.STRING:
                    {
                        errorHeader = "Error creating string constant";
                        return _factory.CreateConstant(UnescapeString(context.STRING().GetText(), true));
                    }
                    case MathExpressionParser.DATETIME:
                    {
                        errorHeader = "Error creating datetime constant";
                        return _factory.CreateConstant(ParseDateTime(context.DATETIME().GetText()));
                    }
                    case MathExpressionParser.TIMESPAN:
                    {
                        errorHeader = "Error creating timespan constant";
                        return _factory.CreateConstant(ParseTimeSpan(context.TIMESPAN().GetText()));
                    }
                    case MathExpressionParser.TRUE:
                    {
                        errorHeader = "Error creating true constant";
                        return _factory.CreateConstant(true);
                    }
                    case MathExpressionParser.FALSE:
                    {
                        errorHeader = "Error creating false constant";
                        return _factory.CreateConstant(false);
                    }
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                if (string.IsNullOrEmpty(errorHeader))
                    throw;

                HandleError(context, errorHeader, ex);
                return default(T);
            }
        }

        public T VisitExpressionList(MathExpressionParser.ExpressionListContext context)
        {
            // Argument lists are built through BuildArguments and BuildExpressionList, which
            // return a list. These single-result visits are not supported, so VisitArguments
            // always throws too.
            throw new NotSupportedException();
        }

        public T VisitArguments(MathExpressionParser.ArgumentsContext context)
        {
            return VisitExpressionList(context.expressionList());
        }

        public T VisitIdentifier(MathExpressionParser.IdentifierContext context)
        {
            throw new NotSupportedException();
        }

        public List<T> BuildArguments(MathExpressionParser.ArgumentsContext context)
        {
            // Missing arguments or a missing expression list count as a call with no arguments.
            if (context == null || context.expressionList() == null)
                return new List<T>();

            return BuildExpressionList(context.expressionList());
        }

        public List<T> BuildExpressionList(MathExpressionParser.ExpressionListContext context)
        {
            // An expression list with no children gives null, not an empty list.
            if (context.ChildCount == 0)
                return null;

            var exprList = new List<T>();
            for (int i = 0; i < context.ChildCount; i++)
            {
                // Only expression children are kept and any other child is skipped. A failed
                // argument still adds its null entry, so later arguments keep their positions.
                if (context.children[i] is MathExpressionParser.ConditionalExpressionContext expr)
                {
                    var value = VisitConditionalExpression(expr);
                    exprList.Add(value);
                }
            }

            return exprList;
        }

        private object ParseInteger(string text)
        {
            // int is tried first, then long: 2147483647 becomes an int and 2147483648 a long.
            // Anything beyond long's range throws, which VisitValue reports.
            if (int.TryParse(text, NumberStyles.Integer, _cultureInfo, out int iresult))
                return iresult;

            if (long.TryParse(text, NumberStyles.Integer, _cultureInfo, out long lresult))
                return lresult;

            throw new Exception($"Coult not parse Integer: {text}");
        }

        private double ParseFloat(string text)
        {
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, but no thousands
            // separators.
            if (double.TryParse(text, NumberStyles.Float, _cultureInfo, out double result))
                return result;

            throw new Exception($"Coult not parse floating point number: {text}");
        }

        private TimeSpan ParseTimeSpan(string text)
        {
            string tmp;
            // The first and last characters are delimiters and are dropped, and a '+' in second
            // place is dropped too. For a 7-character token with '+' second, the four characters
            // at indices 2 to 5 are parsed. A leading '-' is kept for TimeSpan.TryParse to handle.
            if (text[1] == '+')
                tmp = text.Substring(2, text.Length - 3);
            else
                tmp = text.Substring(1, text.Length - 2);

            if (TimeSpan.TryParse(tmp, _cultureInfo, out var result))
                return result;

            throw new Exception($"Coult not parse TimeSpan: {text}");
        }

        private DateTime ParseDateTime(string text)
        {
            // The first and last characters are delimiters; the rest is parsed with invariant
            // culture and no style flags.
            if (DateTime.TryParse(text.Substring(1, text.Length - 2), _cultureInfo, DateTimeStyles.None, out var result))
                return result;

            throw new Exception($"Coult not parse DateTime: {text}");
        }

        public static string UnescapeString(string text, bool hasQuotes)
        {
            var builder = new StringBuilder(text); // must subtract quotes!
            // With quotes, the scan starts past the opening quote, and the quotes themselves are
            // cut only at the end, after all escapes are replaced.
            var startIndex = hasQuotes ? 1 : 0;
            int escIndex;
            // The current text is searched afresh on each pass because every replacement shortens
            // it.
            while ((escIndex = builder.ToString().IndexOf('\\', startIndex)) != -1)
            {
                switch (builder[escIndex + 1])
                {
                    case 'u':
                        {
                            string lowByteHex = builder[escIndex + 4].ToString() + builder[escIndex + 5].ToString();
                            string highByteHex = builder[escIndex + 2].ToString() + builder[escIndex + 3].ToString();
                            var c = Encoding.Unicode.GetChars(new byte[] { Convert.ToByte(lowByteHex, 16), Convert.ToByte(highByteHex, 16) })[0];
                            builder.Remove(escIndex, 6).Insert(escIndex, c);
                            break;
                        }
                    case 'n':
                        builder.Remove(escIndex, 2).Insert(escIndex, '\n');
                        break;
                    case 'r':
                        builder.Remove(escIndex, 2).Insert(escIndex, '\r');
                        break;
                    case 't':
                        builder.Remove(escIndex, 2).Insert(escIndex, '\t');
                        break;
                    case '\'':
                        builder.Remove(escIndex, 2).Insert(escIndex, '\'');
                        break;
                    case '\"':
                        builder.Remove(escIndex, 2).Insert(escIndex, '\"');
                        break;
                    case '\\':
                        builder.Remove(escIndex, 2).Insert(escIndex, '\\');
                        break;
                }

                // Resuming one past the escape keeps a character just inserted, such as the
                // backslash from an escaped backslash, from starting a new escape. An unrecognized
                // escape is left as is, and the scan moves past its backslash.
                startIndex = escIndex + 1;
            }

            if (hasQuotes)
            {
                builder.Remove(0, 1);
                builder.Remove(builder.Length - 1, 1);
            }

            return builder.ToString();
        }

        private void HandleError(ParserRuleContext context, string errorHeader, Exception exception)
        {
            // Only the exception's message is kept; its type and stack trace are not reported.
            var message = exception.Message;
            HandleError(context, errorHeader, message);
        }

        private void HandleError(ParserRuleContext context, string errorHeader, string message)
        {
            var start = context.Start;
            var end = context.Stop;
            // A context spanning one token ends at that token's last character. For a
            // three-character token at 0-based column 4 with StartIndex 10 and StopIndex 12, the
            // range is columns 5 to 7.
            if (start == end)
            {
                int rightCharPos = start.Column + (start.StopIndex - start.StartIndex); // length - 1 + 1 = length
                TriggerCompileError(errorHeader, message, start.Line, start.Column + 1, start.Line, rightCharPos + 1);
            }
            else
            {
                // For a multi-token context, the end is the column where the stop token starts,
                // not where it ends.
                TriggerCompileError(errorHeader, message, start.Line, start.Column + 1, end.Line, end.Column + 1); // 1-based index
            }
        }

        private void TriggerCompileError(string header, string message, int startline, int startchar, int endline, int endchar)
        {
            // The count grows whether or not anyone listens.
            CompileErrorCount++;


            // Without subscribers, the error is written to standard error as header
            // (line:character)=(start)-(end) : message.
            if (CompileErrorEvent != null)
            {
                CompileErrorEvent(header, message, startline, startchar, endline, endchar);
            }
            else
            {
                // ReSharper disable once UseStringInterpolation
                var output = string.Format("{0} (line:character)=({1}:{2})-({3}:{4}) : {5}", header, startline, startchar, endline, endchar, message);
                Console.Error.WriteLine(output);
            }
        }
    }
}
