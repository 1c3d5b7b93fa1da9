namespace LANNOLOR.Generic.MikeZero.DFS.mesh
{
    /// <summary>
    /// A 2D mesh: nodes with coordinates and codes, and elements as lists of node numbers (1-based).
    /// </summary>
    public class MeshFile
    {
        public string ProjectionString { get; set; }
        public eumQuantity EumQuantity { get; set; }
        public int[] NodeIds { get; set; }
        public double[] X { get; set; }
        public double[] Y { get; set; }
        public double[] Z { get; set; }
        public int[] Code { get; set; }
        public int[] ElementIds { get; set; }

        /// <summary>Node numbers (1-based) of each element.</summary>
        public int[][] ElementTable { get; set; }
    }
}
