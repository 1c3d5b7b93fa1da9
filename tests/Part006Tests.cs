/*
 * Exercises the expression engine end to end: each test builds a MathExpression from text, binds
 * any variables and user functions, then parses, compiles or evaluates it and checks results,
 * result types and reported errors. Variables are mutable handles from one shared factory; they
 * are added before Compile or Evaluate so their names resolve. The serializer tests compile an
 * expression, write it back to text and check that reparsing gives the same value, type and text,
 * which fixes where brackets, spaces and escapes appear. Culture tests switch the thread culture
 * through InCulture, which always restores it.
 */
using System;
using System.Linq;
using LANNOLOR.Math.Expression;
using Xunit;

namespace LANNOLOR.Tests
{
    public class Part006Tests
    {
        /// <summary>
        /// One factory serves every test; it is used only to create variables and constants.
        /// </summary>
        private static readonly ExpressionFactory Factory = new ExpressionFactory();

        /// <summary>
        /// Returns the boxed result, so each assertion also checks the runtime type: 7 matches an
        /// int result, 3000000001L a long and 2.0 a double.
        /// </summary>
        private static object Eval(string text)
        {
            return new MathExpression(text).Evaluate();
        }

        [Fact]
        public void ArithmeticFollowsPrecedenceAndAssociativity()
        {
            // Multiplication binds tighter than addition: 2 * 3 = 6 first, then 1 + 6 = 7.
            Assert.Equal(7, Eval("1 + 2 * 3"));
            Assert.Equal(9, Eval("(1 + 2) * 3"));
            // Subtraction is left associative: (10 - 4) - 3 = 3, whereas 10 - (4 - 3) would give
            // 9.
            Assert.Equal(3, Eval("10 - 4 - 3"));
            Assert.Equal(-6, Eval("-2 * 3"));
            // The literal 3000000000 exceeds the int range, so the sum comes back as a long; an
            // int expectation would not match the boxed value.
            Assert.Equal(3000000001L, Eval("3000000000 + 1"));
            // Evaluate<double> converts the result; the double operand makes this a real division,
            // 3.5 rather than 3.
            Assert.Equal(3.5, new MathExpression("7 / 2.0").Evaluate<double>());
            Assert.Equal(7.0, new MathExpression("1 + 2 * 3").Evaluate<double>());
        }

        [Fact]
        public void ComparisonsAndLogic()
        {
            // && binds tighter than ||, and ! negates the bracketed comparison, so this reads (1 <
            // 2 && true) || false.
            Assert.Equal(true, Eval("1 < 2 && !(3 == 4) || false"));
            // The word forms and and not, and <> for inequality, are accepted alongside the symbol
            // forms.
            Assert.Equal(true, Eval("1 <> 2 and 2 >= 2 and not (1.5 > 2)"));
            // and binds tighter than or: true or (false and false) is true, whereas strict
            // left-to-right grouping would give false.
            Assert.Equal(true, Eval("true or false and false"));
            // Strings compare ignoring case by default.
            Assert.Equal(true, Eval("'abc' == 'ABC'"));
            // Text between # signs is a date literal, and dates compare chronologically.
            Assert.Equal(true, Eval("#2020-01-02# > #2020-01-01#"));
        }

        [Fact]
        public void IfThenElseChoosesBranch()
        {
            // The result depends on x, and changing x.Value after AddVariable changes the next
            // Evaluate without building a new expression.
            var expr = new MathExpression("x > 0 ? 1.5 : -1.5");
            var x = Factory.CreateVariable<double>("x");
            expr.AddVariable(x);
            x.Value = 3;
            Assert.Equal(1.5, expr.Evaluate<double>());
            x.Value = -3;
            Assert.Equal(-1.5, expr.Evaluate<double>());

            // If takes a condition, a then-value and an else-value; 1 > 2 is false, so 2.
            Assert.Equal(2, Eval("If(1 > 2, 1, 2)"));
            // Ifs takes condition/value pairs and a final default, and the first true condition
            // wins: false skips 10, then 1 == 1 selects 30.
            Assert.Equal(30, Eval("Ifs(false, 10, 1 == 1, 30, 40)"));
        }

        [Fact]
        public void BuiltInFunctions()
        {
            // Mixing an int and a double gives a double result, 2.5.
            Assert.Equal(2.5, Eval("Min(3, 2.5)"));
            // Two int arguments keep an int result, 3.
            Assert.Equal(3, Eval("Max(3, 2)"));
            Assert.Equal(4, Eval("Abs(-4)"));
            // Sqrt returns a double even for an int argument.
            Assert.Equal(2.0, Eval("Sqrt(4)"));
            Assert.Equal(2020, Eval("Year(#2020-03-15 10:30:00#)"));
            // #+hh:mm:ss# is a time span literal; 1 hour 30 minutes is 1.5 total hours.
            Assert.Equal(1.5, Eval("TotalHours(#+01:30:00#)"));
            // Abs also applies to time spans, turning minus 1:30 into plus 90 minutes.
            Assert.Equal(TimeSpan.FromMinutes(90), Eval("Abs(#-01:30:00#)"));
            // A date plus a span gives a date: 1.5 days after midnight on the 1st is noon on the
            // 2nd.
            Assert.Equal(new DateTime(2020, 1, 2, 12, 0, 0), Eval("#2020-01-01# + TimeSpanFromDays(1.5)"));
            // A date minus a date gives a time span.
            Assert.Equal(TimeSpan.FromDays(1), Eval("#2020-01-02# - #2020-01-01#"));
            Assert.Equal(TimeSpan.FromHours(2), Eval("Max(#+01:00:00#, #+02:00:00#)"));
            // 2023-01-01 is a Sunday, and DayOfWeek returns 7 for it.
            Assert.Equal(7, Eval("DayOfWeek(#2023-01-01#)"));
            // Substring takes a zero-based start and a length: from index 1, three characters give
            // bcd.
            Assert.Equal("bcd", Eval("Substring('abcde', 1, 3)"));
            Assert.Equal("ab-cd", Eval("Concat('ab', '-', 'cd')"));
            // Prefix matching ignores case here: 'he' matches 'Hello'.
            Assert.Equal(true, Eval("StartsWith('Hello', 'he')"));
            Assert.Equal("1.5", Eval("ToString(1.5)"));
        }

        [Fact]
        public void VariablesOfEachTypeAreBoundByName()
        {
            // Square brackets allow a name with a space; every name in the text needs a variable
            // of that name.
            var expr = new MathExpression(
                "If(b && s == 'on' && d > #2000-01-01# && t < #+1.00:00:00#, i + l + x + [my var], 0.0)");
            var b = Factory.CreateVariable<bool>("b");
            var s = Factory.CreateVariable<string>("s");
            var d = Factory.CreateVariable<DateTime>("d");
            var t = Factory.CreateVariable<TimeSpan>("t");
            var i = Factory.CreateVariable<int>("i");
            var l = Factory.CreateVariable<long>("l");
            var x = Factory.CreateVariable<double>("x");
            var m = Factory.CreateVariable<double>("my var");
            // Each typed variable is registered through the common IVariable interface and bound
            // to the text by name.
            foreach (var v in new IVariable[] { b, s, d, t, i, l, x, m })
                expr.AddVariable(v);
            // s is ON while the text compares with 'on', which still passes because string
            // equality ignores case.
            b.Value = true; s.Value = "ON"; d.Value = new DateTime(2020, 1, 1); t.Value = TimeSpan.FromHours(1);
            i.Value = 1; l.Value = 2; x.Value = 0.5; m.Value = 0.25;

            // All four conditions hold, so the sum 1 + 2 + 0.5 + 0.25 = 3.75 is returned, with the
            // int and long terms widened to double.
            Assert.Equal(3.75, expr.Evaluate<double>());
            // The compiled tree reads the variables afresh on each evaluation.
            b.Value = false;
            // With b false the whole && chain fails and the else value 0.0 is taken.
            Assert.Equal(0.0, expr.Evaluate<double>());

            // ExpressionVariables names each variable used in the text; sorting keeps the check
            // independent of the order it returns them in.
            Assert.Equal(new[] { "b", "d", "i", "l", "my var", "s", "t", "x" }, expr.ExpressionVariables.OrderBy(n => n).ToArray());
        }

        [Fact]
        public void UserFunctionIsCalled()
        {
            var expr = new MathExpression("Twice(x) + 1");
            // Create<double, double> wraps a one-argument delegate under the name used in the
            // text.
            expr.AddUserFunction(UserFunction.Create<double, double>("Twice", v => 2 * v));
            var x = Factory.CreateVariable<double>("x");
            x.Value = 3;
            expr.AddVariable(x);
            // Twice(3) + 1 = 2 * 3 + 1 = 7.
            Assert.Equal(7.0, expr.Evaluate<double>());
            // ExpressionUserFunctions lists the user function names used in the text.
            Assert.Equal(new[] { "Twice" }, expr.ExpressionUserFunctions.ToArray());
        }

        [Fact]
        public void TypeErrorsAreReportedAsCompileErrors()
        {
            // Compile returns the errors rather than throwing; int plus bool has no matching
            // operator.
            var errors = new MathExpression("1 + true").Compile();
            var error = Assert.Single(errors);
            Assert.Equal("Error building plus (+) expression", error.Header);
            Assert.Contains("Can not apply operator '+'", error.Message);
            Assert.Equal(1, error.StartChar);

            errors = new MathExpression("2 * y").Compile();
            Assert.Contains("Variable [y] is not defined", Assert.Single(errors).Message);

            errors = new MathExpression("Foo(1)").Compile();
            Assert.Contains("Function 'Foo' is not recognized", Assert.Single(errors).Message);

            errors = new MathExpression("Min(1)").Compile();
            Assert.Contains("requires 2 argument(s) but called with 1", Assert.Single(errors).Message);

            // The two branches of ?: have different types, int and string, and that yields exactly
            // one error.
            errors = new MathExpression("1 > 0 ? 1 : 'a'").Compile();
            Assert.Single(errors);

            // Compile<bool> also checks the result type, so an int sum fails with a return-type
            // error.
            errors = new MathExpression("1 + 2").Compile<bool>();
            Assert.Equal("Error in return type", Assert.Single(errors).Header);

            // Assert.Throws matches the exact type, so Evaluate throws a plain Exception, not a
            // subclass, when compilation fails.
            var ex = Assert.Throws<Exception>(() => new MathExpression("true - 1").Evaluate());
            Assert.StartsWith("There where errors:", ex.Message);
        }

        [Fact]
        public void SyntaxErrorsAreReported()
        {
            // Parse checks syntax only; the missing operand gives at least one error, each with
            // the same header.
            var errors = new MathExpression("1 + * 2").Parse();
            Assert.NotEmpty(errors);
            Assert.All(errors, e => Assert.Equal("Syntax error", e.Header));

            // An unknown character is a lexer error.
            errors = new MathExpression("1 $ 2").Parse();
            // The '$' is at zero-based index 2 of "1 $ 2", and the first error points there.
            Assert.Equal(2, errors.First().StartChar);

            // Compile also reports the syntax error of the unclosed argument list.
            errors = new MathExpression("Max(1, 2").Compile();
            Assert.NotEmpty(errors);

            // An empty string yields a single error instead of an empty expression.
            errors = new MathExpression("").Parse();
            Assert.Equal("Expression string is empty", Assert.Single(errors).Message);

            // Evaluate throws on syntax errors just as it does on type errors.
            Assert.Throws<Exception>(() => new MathExpression("(1 + 2").Evaluate());
        }

        [Fact]
        public void SyntaxErrorsAreReportedAgainAndStopEvaluation()
        {
            // Parsing twice reports the errors both times, and a later Evaluate still refuses to
            // run the broken expression.
            var expr = new MathExpression("1 + * 2");
            Assert.NotEmpty(expr.Parse());
            Assert.NotEmpty(expr.Parse());
            Assert.Throws<Exception>(() => expr.Evaluate());
        }

        [Fact]
        public void SerializeAndReadBack()
        {
            // The texts cover brackets, unary minus, the ternary, date and span literals with
            // fractions, escaped quotes and backslashes, a double written with .0, exponent
            // notation and a bracketed name.
            var texts = new[]
            {
                "(1 + 2) * 3",
                "10 - (4 - 3)",
                "x > 0 && !(x == 2)?x:-x",
                "Max(#2020-01-01 12:30:45.250#, #2020-01-01#)",
                "#-01:30:00# + #+1.02:00:00#",
                "'it\\'s' + 'a\\\\b'",
                "3.0 * 2",
                "1.5E+20 / 1E-05",
                "[my var] + 1",
            };
            foreach (var text in texts)
            {
                var expr = new MathExpression(text);
                // Both variables are bound to every expression, used or not, so every text
                // compiles.
                var x = Factory.CreateVariable<double>("x");
                x.Value = 5;
                var mv = Factory.CreateVariable<double>("my var");
                mv.Value = 2;
                expr.AddVariable(x);
                expr.AddVariable(mv);
                // Success is signalled by null, not by an empty list.
                Assert.Null(expr.Compile());
                var serialized = Serializer.ToString(expr);

                var back = new MathExpression(serialized);
                back.AddVariable(x);
                back.AddVariable(mv);
                Assert.Null(back.Compile());
                Assert.Equal(expr.ReturnType, back.ReturnType);
                Assert.Equal(expr.Evaluate(), back.Evaluate());
                // Serializing the read-back tree gives the same text again.
                Assert.Equal(serialized, Serializer.ToString(back));
            }

            // Only the brackets that change the result are kept: those around a sum inside a
            // product, and around the right operand of a subtraction.
            Assert.Equal("(1 + 2) * 3", Serializer.ToString(Compiled("(1 + 2) * 3")));
            Assert.Equal("10 - (4 - 3)", Serializer.ToString(Compiled("10 - (4 - 3)")));
            // Spacing around the operator is normalised, and 3.0 stays written as a double rather
            // than 3.
            Assert.Equal("3.0 * 2", Serializer.ToString(Compiled("3.0*2")));
            Assert.Equal("#2020-01-01 12:30:45.250#", Serializer.ToString(Compiled("#2020-01-01 12:30:45.250#")));
            Assert.Equal("#-01:30:00#", Serializer.ToString(Compiled("#-01:30:00#")));
            // The escaped quote stays escaped in the written text.
            Assert.Equal("'it\\'s'", Serializer.ToString(Compiled("'it\\'s'")));
        }

        [Fact]
        public void SerializedProductKeepsBracketsOnRightRemainder()
        {
            // 5 % 3 = 2, so the expected 4 = 2 * 2 shows that the written text still groups the
            // remainder first.
            string serialized = Serializer.ToString(Compiled("2 * (5 % 3)"));
            Assert.Equal("2 * (5 % 3)", serialized);
            Assert.Equal(4, Eval(serialized));
        }

        [Fact]
        public void SerializedNestedConditionalKeepsBrackets()
        {
            // The ternary is written without spaces, and a nested ternary, whether it is a branch
            // or the condition, is wrapped in brackets.
            Assert.Equal("true?(false?1:2):3", Serializer.ToString(Compiled("true ? (false ? 1 : 2) : 3")));
            Assert.Equal("(true?false:true)?1:2", Serializer.ToString(Compiled("(true ? false : true) ? 1 : 2")));
            // The written text still evaluates as written: false takes the bracketed else branch,
            // and true inside it gives 2.
            Assert.Equal(2, Eval(Serializer.ToString(Compiled("false ? 1 : (true ? 2 : 3)"))));
        }

        [Fact]
        public void UnescapeExpressionKeepsEscapedQuoteInsideLiteral()
        {
            // Inside literals, backslash-quote becomes a quote and a doubled backslash becomes
            // one; the escaped quote does not end the literal.
            Assert.Equal("Concat('it's', 'a\\b')", Serializer.UnescapeExpression("Concat('it\\'s', 'a\\\\b')"));
            // A literal ending in an escaped backslash still closes at the quote that follows it.
            Assert.Equal("'a\\' + 'b'", Serializer.UnescapeExpression("'a\\\\' + 'b'"));
        }

        [Fact]
        public void CultureConversionLeavesStringLiteralsAlone()
        {
            // Under de-DE, semicolon argument separators become commas, the decimal comma becomes
            // a dot and an en dash outside quotes becomes a minus; text inside quotes, escapes
            // included, is left unchanged.
            InCulture("de-DE", () =>
            {
                Assert.Equal("Concat('a,b; c\u2013d', ToString(1.5 - 2), 'it\\'s, \\\\')",
                    Serializer.ToInvariantCulture("Concat('a,b; c\u2013d'; ToString(1,5 \u2013 2); 'it\\'s, \\\\')"));
                // ToLocalCulture goes the other way: commas outside quotes become semicolons and
                // 1.5 becomes 1,5, while the quoted dots and commas stay.
                Assert.Equal("Concat('a.b, c'; 1,5; 'it\\'s. x')",
                    Serializer.ToLocalCulture("Concat('a.b, c', 1.5, 'it\\'s. x')"));
            });
            InCulture("en-US", () =>
                Assert.Equal("'c\u2013d' + 'e' - 1", Serializer.ToInvariantCulture("'c\u2013d' + 'e' \u2013 1")));
        }

        [Fact]
        public void DecimalConstantIsWrittenWithInvariantSeparator()
        {
            // A decimal constant is written with a dot even while the thread culture uses a
            // decimal comma.
            InCulture("de-DE", () => Assert.Equal("1.5", Serializer.ToString(Factory.CreateConstant(1.5m))));
        }

        /// <summary>
        /// Restores the previous culture in finally, so a failing assertion inside the action
        /// cannot leave a foreign culture set for later tests on the thread.
        /// </summary>
        private static void InCulture(string name, Action action)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
                action();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Gives an expression already compiled without errors, which each of these serializer
        /// checks starts from.
        /// </summary>
        private static MathExpression Compiled(string text)
        {
            var expr = new MathExpression(text);
            Assert.Null(expr.Compile());
            return expr;
        }
    }
}
