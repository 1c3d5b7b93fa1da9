// ReSharper disable once CheckNamespace


namespace LANNOLOR.Mike1D.Generic.Graph
{
    /// <summary>
    /// Edge between two vertices, given by index. StartVertex and EndVertex are 0-based vertex
    /// indices, so they must match IVertex.Index values in the same graph.
    /// </summary>
    public interface IEdge
    {
        /// <summary>
        /// Gets 0-based index of the first vertex.
        /// </summary>
        int StartVertex { get; }

        /// <summary>
        /// Gets 0-based index of the second vertex.
        /// </summary>
        int EndVertex { get; }

        /// <summary>
        /// Gets weight of the edge (i.e. cost, capacity, length, etc.)
        /// </summary>
        double Weight { get; }
    }
}
