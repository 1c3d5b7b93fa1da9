using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// An element of an element set: an id and the vertices of its geometry (none for an id-based element)
  /// </summary>
  public interface IElementDefinition
  {
    /// <summary>
    /// Id of the element
    /// </summary>
    string ID { get; }

    /// <summary>
    /// Number of vertices
    /// </summary>
    int VertexCount { get; }

    /// <summary>
    /// The vertex at the index
    /// </summary>
    ICoordinate GetVertex(int index);
  }

  /// <summary>
  /// A set of elements that values are defined on
  /// </summary>
  public interface IElementSetDefinition
  {
    /// <summary>
    /// Number of vertices of the (first) element; zero for an id-based element set
    /// </summary>
    int ElementVertexCount { get; }

    /// <summary>
    /// The element at the index
    /// </summary>
    IElementDefinition this[int index] { get; }
  }

  /// <summary>
  /// Default <see cref="IElementSetDefinition"/> implementation
  /// </summary>
  public class ElementSetDefinition : IElementSetDefinition
  {
    private readonly List<IElementDefinition> _elements = new List<IElementDefinition>();

    public int ElementVertexCount => _elements.Count > 0 ? _elements[0].VertexCount : 0;

    public IElementDefinition this[int index] => _elements[index];

    /// <summary>
    /// Element set with one element identified by its id only
    /// </summary>
    public static ElementSetDefinition CreateIdElementSet(string id)
    {
      var set = new ElementSetDefinition();
      set._elements.Add(new ElementDefinition(id, null));
      return set;
    }

    /// <summary>
    /// Element set with one polygon element
    /// </summary>
    public static ElementSetDefinition CreatePolygonElementSet(CoordinateType coordinateType, ICoordinateSequence polygon)
    {
      var set = new ElementSetDefinition();
      set._elements.Add(new ElementDefinition(null, CoordinateList.Create(coordinateType, polygon)));
      return set;
    }

    private class ElementDefinition : IElementDefinition
    {
      private readonly IList<ICoordinate> _vertices;

      public ElementDefinition(string id, IList<ICoordinate> vertices)
      {
        ID = id;
        _vertices = vertices;
      }

      public string ID { get; }

      public int VertexCount => _vertices?.Count ?? 0;

      public ICoordinate GetVertex(int index)
      {
        return _vertices[index];
      }
    }
  }
}
