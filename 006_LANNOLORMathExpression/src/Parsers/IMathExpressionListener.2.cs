// Generated from MathExpression.g4 by ANTLR 4.7.2


using Antlr4.Runtime.Misc;
using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;
using IToken = Antlr4.Runtime.IToken;

namespace LANNOLOR.Math.Expression.Parsers
{
/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="MathExpressionParser"/>.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
[System.CLSCompliant(false)]
public interface IMathExpressionListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.mathExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMathExpression([NotNull] MathExpressionParser.MathExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.mathExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMathExpression([NotNull] MathExpressionParser.MathExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.conditionalExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterConditionalExpression([NotNull] MathExpressionParser.ConditionalExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.conditionalExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitConditionalExpression([NotNull] MathExpressionParser.ConditionalExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.logicalOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLogicalOrExpression([NotNull] MathExpressionParser.LogicalOrExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.logicalOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLogicalOrExpression([NotNull] MathExpressionParser.LogicalOrExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.logicalAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLogicalAndExpression([NotNull] MathExpressionParser.LogicalAndExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.logicalAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLogicalAndExpression([NotNull] MathExpressionParser.LogicalAndExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.bitwiseOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBitwiseOrExpression([NotNull] MathExpressionParser.BitwiseOrExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.bitwiseOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBitwiseOrExpression([NotNull] MathExpressionParser.BitwiseOrExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.bitwiseXOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBitwiseXOrExpression([NotNull] MathExpressionParser.BitwiseXOrExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.bitwiseXOrExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBitwiseXOrExpression([NotNull] MathExpressionParser.BitwiseXOrExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.bitwiseAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBitwiseAndExpression([NotNull] MathExpressionParser.BitwiseAndExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.bitwiseAndExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBitwiseAndExpression([NotNull] MathExpressionParser.BitwiseAndExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.equalityExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterEqualityExpression([NotNull] MathExpressionParser.EqualityExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.equalityExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitEqualityExpression([NotNull] MathExpressionParser.EqualityExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.relationalExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRelationalExpression([NotNull] MathExpressionParser.RelationalExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.relationalExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRelationalExpression([NotNull] MathExpressionParser.RelationalExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.shiftExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterShiftExpression([NotNull] MathExpressionParser.ShiftExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.shiftExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitShiftExpression([NotNull] MathExpressionParser.ShiftExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.additiveExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAdditiveExpression([NotNull] MathExpressionParser.AdditiveExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.additiveExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAdditiveExpression([NotNull] MathExpressionParser.AdditiveExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.multiplicativeExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMultiplicativeExpression([NotNull] MathExpressionParser.MultiplicativeExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.multiplicativeExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMultiplicativeExpression([NotNull] MathExpressionParser.MultiplicativeExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.unaryExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUnaryExpression([NotNull] MathExpressionParser.UnaryExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.unaryExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUnaryExpression([NotNull] MathExpressionParser.UnaryExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.primaryExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPrimaryExpression([NotNull] MathExpressionParser.PrimaryExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.primaryExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPrimaryExpression([NotNull] MathExpressionParser.PrimaryExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValue([NotNull] MathExpressionParser.ValueContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValue([NotNull] MathExpressionParser.ValueContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.expressionList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpressionList([NotNull] MathExpressionParser.ExpressionListContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.expressionList"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpressionList([NotNull] MathExpressionParser.ExpressionListContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.arguments"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArguments([NotNull] MathExpressionParser.ArgumentsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.arguments"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArguments([NotNull] MathExpressionParser.ArgumentsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="MathExpressionParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIdentifier([NotNull] MathExpressionParser.IdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="MathExpressionParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIdentifier([NotNull] MathExpressionParser.IdentifierContext context);
}
}
