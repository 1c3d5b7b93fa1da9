namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// Represents a constant expression.
    /// </summary>
    public interface IConstant : ITypedExpression
    {
    }
}
