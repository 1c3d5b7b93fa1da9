using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Graph
{
    /// <summary>
    /// Vertex of a graph. Its Edges are those departing from it, so each should have StartVertex
    /// equal to this Index.
    /// </summary>
    public interface IVertex
    {
        /// <summary>
        /// Gets 0-based index of the node. 
        /// Index should be unique and non-negative across the entire graph. 
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets list of edges departing form the vertex
        /// </summary>
        IReadOnlyList<IEdge> Edges { get; }
    }
}
