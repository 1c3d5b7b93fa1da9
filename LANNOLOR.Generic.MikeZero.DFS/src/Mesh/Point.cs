namespace LANNOLOR.Mesh
{
    /// <summary>
    /// Point class can be used in QuadTree and Query with QueryExtent
    /// </summary>
    public class Point : ITreeItem
    {
        /// <summary>
        /// Gets or sets the x coordinate.
        /// </summary>
        /// <value>The x coordinate.</value>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate.
        /// </summary>
        /// <value>The y coordinate.</value>
        public double Y { get; set; }

        /// <summary>
        /// override the IsEqul function
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsEqual(ITreeItem item)
        {
            Point p = item as Point;
            if (p == null)
                return false;

            // Exact floating-point equality: points that differ by any rounding are treated as
            // distinct and both are stored.
            return X == p.X && Y == p.Y;
        }
    }
}
