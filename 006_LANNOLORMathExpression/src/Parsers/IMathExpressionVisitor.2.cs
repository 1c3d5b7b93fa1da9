// Generated from MathExpression.g4 by ANTLR 4.7.2


using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using IToken = Antlr4.Runtime.IToken;

namespace LANNOLOR.Math.Expression.Parsers
{
/// <summary>
/// This interface defines a complete generic visitor for a parse tree produced
/// by <see cref="MathExpressionParser"/>.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
[System.CLSCompliant(false)]
public interface IMathExpressionVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.mathExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMathExpression([NotNull] MathExpressionParser.MathExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.conditionalExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitConditionalExpression([NotNull] MathExpressionParser.ConditionalExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.logicalOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLogicalOrExpression([NotNull] MathExpressionParser.LogicalOrExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.logicalAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLogicalAndExpression([NotNull] MathExpressionParser.LogicalAndExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.bitwiseOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBitwiseOrExpression([NotNull] MathExpressionParser.BitwiseOrExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.bitwiseXOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBitwiseXOrExpression([NotNull] MathExpressionParser.BitwiseXOrExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.bitwiseAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBitwiseAndExpression([NotNull] MathExpressionParser.BitwiseAndExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.equalityExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitEqualityExpression([NotNull] MathExpressionParser.EqualityExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.relationalExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRelationalExpression([NotNull] MathExpressionParser.RelationalExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.shiftExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitShiftExpression([NotNull] MathExpressionParser.ShiftExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.additiveExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAdditiveExpression([NotNull] MathExpressionParser.AdditiveExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.multiplicativeExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMultiplicativeExpression([NotNull] MathExpressionParser.MultiplicativeExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.unaryExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitUnaryExpression([NotNull] MathExpressionParser.UnaryExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.primaryExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPrimaryExpression([NotNull] MathExpressionParser.PrimaryExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitValue([NotNull] MathExpressionParser.ValueContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.expressionList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpressionList([NotNull] MathExpressionParser.ExpressionListContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.arguments"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitArguments([NotNull] MathExpressionParser.ArgumentsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="MathExpressionParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIdentifier([NotNull] MathExpressionParser.IdentifierContext context);
}
}
