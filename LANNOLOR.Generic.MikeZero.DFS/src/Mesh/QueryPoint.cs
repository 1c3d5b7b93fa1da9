namespace LANNOLOR.Mesh
{
    /// <summary>
    /// Summary description for QueryPoint.
    /// </summary>
    public class QueryPoint : IQuery
    {
        /// <summary>
        /// The X value (horizontal position)
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// The Y value (vertical position)
        /// </summary>
        public double Y { get; set; }
    }
}
