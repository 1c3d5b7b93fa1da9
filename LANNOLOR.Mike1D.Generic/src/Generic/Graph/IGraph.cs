using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Graph
{
	/// <summary>
	/// Graph held as a read-only list of vertices; edges are reached only through each vertex's
	/// Edges list.
	/// </summary>
	public interface IGraph
	{
		/// <summary>
		/// Gets vertices of the graph
		/// </summary>
		IReadOnlyList<IVertex> Vertices { get; }
	}
}
