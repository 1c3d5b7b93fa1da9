namespace LANNOLOR.Mesh
{
    /// <summary>
    /// A QueryExtent is based on a rectangleExtent
    /// </summary>
    /// <seealso cref="RectangleExtent" />
    public class QueryExtent : RectangleExtent, IQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryExtent"/> class.
        /// </summary>
        /// <param name="ext">The extent.</param>
        public QueryExtent(RectangleExtent ext) : base(ext) { }
    }
}
