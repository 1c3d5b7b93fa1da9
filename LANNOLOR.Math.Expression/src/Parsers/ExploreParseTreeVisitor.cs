/*
 * Walks a parsed math expression and collects the distinct names it refers to. Plain identifiers
 * become variables, and called identifiers become user functions unless ExpressionFactory reports
 * them as built-in. Each Visit call empties both sets first, so the lists read afterwards describe
 * only the last tree visited. Only primary expressions are handled here. Every other node falls
 * through to the generated base visitor, which walks its children and so reaches nested primaries,
 * including call arguments.
 */
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Tree;

namespace LANNOLOR.Math.Expression.Parsers
{
    public class ExploreParseTreeVisitor : MathExpressionBaseVisitor<bool>
    {
        private readonly HashSet<string> _variables = new HashSet<string>();
        private readonly HashSet<string> _userFunc = new HashSet<string>();

        /// <summary>
        /// Returns a new array each time, so callers cannot change the collected set through it.
        /// </summary>
        public IList<string> Variables
        {
            get { return _variables.ToArray(); }
        }

        public IList<string> UserFunctions
        {
            get { return _userFunc.ToArray(); }
        }

        public override bool Visit(IParseTree tree)
        {
            _variables.Clear();
            _userFunc.Clear();
            return base.Visit(tree);
        }

        public override bool VisitPrimaryExpression(MathExpressionParser.PrimaryExpressionContext context)
        {
            if (context.expr != null)
                return base.VisitPrimaryExpression(context);
            
            if (context.val != null)
                return base.VisitPrimaryExpression(context);

            if (context.id != null)
            {
                if (context.args == null)
                {
                    var id = context.id;
                    string variableName;
                    // A NAME token carries a delimiter at each end, so its first and last
                    // characters are cut. Any other identifier form uses its whole text as the
                    // name.
                    if (id.ID() != null)
                        variableName = id.ID().GetText();
                    else if (id.NAME() != null)
                    {
                        variableName = id.NAME().GetText();
                        variableName = variableName.Substring(1, variableName.Length - 2); // remove quotes around variableName
                    }
                    else
                        variableName = id.GetText();

                    if (!_variables.Contains(variableName)) // unique names only
                    {
                        _variables.Add(variableName);
                    }
                    return true;
                }
                else
                {
                    // The full identifier text is used here, without the delimiter stripping
                    // applied to variable names above.
                    var name = context.id.GetText();
                    if (!ExpressionFactory.IsBuildInFunction(name)) // skip built-in functions
                    {
                        if (!_userFunc.Contains(name)) // unique names only
                        {
                            _userFunc.Add(name);
                        }
                    }
                    return base.VisitPrimaryExpression(context); // continue with visits to arguments (parameters)
                }
            }
            
            // Reached only when a primary has none of expr, val or id set.
            throw new System.Exception("Error: Unhandled parse tree structure!");
        }
    }
}
