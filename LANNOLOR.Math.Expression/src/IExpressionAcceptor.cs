namespace LANNOLOR.Math.Expression
{
    using Operations;

    /// <summary>
    /// Implemented by objects whose call pattern can be described recursively as methods on a specific visitor. See the "Visitor" pattern in the "Design Patterns" classic book.
    /// </summary>
    public interface IExpressionAcceptor
    {
        /// <summary>
        /// Accepts a visitor of type <typeparamref name="T"/>.
        /// </summary>
        T Accept<T>(bool asBaseExpression, IExpressionVisitor<T> visitor);
    }
}
