namespace LANNOLOR.Generic.MikeZero.DFS.mesh
{
    /// <summary>
    /// A 2D mesh: nodes with coordinates and codes, and elements as lists of node numbers (1-based).
    /// </summary>
    public class MeshFile
    {
        internal MeshFile()
        {
        }

        public string ProjectionString { get; internal set; }
        public eumQuantity EumQuantity { get; internal set; }
        public int[] NodeIds { get; internal set; }
        public double[] X { get; internal set; }
        public double[] Y { get; internal set; }
        public double[] Z { get; internal set; }
        public int[] Code { get; internal set; }
        public int[] ElementIds { get; internal set; }

        /// <summary>Node numbers (1-based) of each element.</summary>
        public int[][] ElementTable { get; internal set; }
    }
}
