namespace LANNOLOR.Mesh
{
    /// <summary>
    /// PointQuaternary tree is derived from Quaternary tree with specialised functions
    /// </summary>
    public class PointQuadTree : QuadTree<Point>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointQuadTree"/> class.
        /// </summary>
        /// <param name="recExtent">The rectangle extent.</param>
        public PointQuadTree(RectangleExtent recExtent)
            : base(recExtent)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointQuadTree"/> class.
        /// </summary>
        /// <param name="recExtent">The rectangle extent.</param>
        /// <param name="itemsNumber">The items number.</param>
        public PointQuadTree(RectangleExtent recExtent, int itemsNumber) : base(recExtent, itemsNumber)
        {
        }

        /// <summary>
        /// Quarycondition of the PointQuadTree is overritten from the base class quadtree, and defined that a point 
        /// is in the quaryextent.
        /// </summary>
        /// <param name="term"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool QuaryCondition(IQuery term, Point item)
        {
            // Only a QueryExtent selects points; a QueryPoint, or any other query, matches nothing
            // in this tree.
            if (term is QueryExtent qe)
            {
                return qe.Contains(item.X, item.Y);
            }
            return false;
        }

        /// <summary>
        /// Inserts the condition.
        /// </summary>
        /// <param name="ext">The extent.</param>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public override bool InsertCondition(RectangleExtent ext, Point item)
        {
            // A point on a shared boundary of two sibling boxes is inserted into both, because
            // Contains includes the edges. Query returns such a point once.
            return ext.Contains(item.X, item.Y);
        }
    }
}
