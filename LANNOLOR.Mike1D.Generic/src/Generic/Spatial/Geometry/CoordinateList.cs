using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic.Spatial.Geometry
{
  /// <summary>
  /// List of coordinates of one <see cref="CoordinateType"/>. A list can be set to be
  /// sorted by M; coordinates added are then inserted in increasing M order.
  /// </summary>
  [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "Coordinate")]
  [KnownType(typeof(Coordinate))]
  public class CoordinateList : List<ICoordinate>, ICoordinateSequence
  {
    private CoordinateType _coordinateType;
    private bool _sortByM;

    public CoordinateList()
    {
    }

    private CoordinateList(CoordinateType coordinateType, int capacity)
      : base(capacity)
    {
      _coordinateType = coordinateType;
    }

    public CoordinateType CoordinateType => _coordinateType;

    /// <summary>
    /// Add a coordinate. If the list is sorted by M, it is inserted after the
    /// coordinates with an M less than or equal to its M.
    /// </summary>
    public new void Add(ICoordinate coordinate)
    {
      if (!_sortByM || Count == 0 || this[Count - 1].M <= coordinate.M)
      {
        base.Add(coordinate);
        return;
      }
      int index = 0;
      while (index < Count && this[index].M <= coordinate.M)
        index++;
      Insert(index, coordinate);
    }

    public static CoordinateList Create(CoordinateType coordinateType)
    {
      return new CoordinateList(coordinateType, 0);
    }

    public static CoordinateList Create(CoordinateType coordinateType, int capacity)
    {
      return new CoordinateList(coordinateType, capacity);
    }

    /// <summary>
    /// Create a list with clones of the coordinates
    /// </summary>
    public static CoordinateList Create(CoordinateType coordinateType, IEnumerable<ICoordinate> coordinates)
    {
      var list = new CoordinateList(coordinateType, 0);
      foreach (ICoordinate coordinate in coordinates)
        list.Add(coordinate.Clone());
      return list;
    }

    /// <summary>
    /// Set the list to be sorted by M. The coordinates already in the list are sorted.
    /// </summary>
    public static CoordinateList SetSortByM(CoordinateList list)
    {
      list._sortByM = true;
      var coordinates = new List<ICoordinate>(list);
      list.Clear();
      foreach (ICoordinate coordinate in coordinates)
        list.Add(coordinate);
      return list;
    }

    /// <summary>
    /// The coordinate at M, interpolated between the coordinates around it.
    /// Outside the coordinates, null is returned, or with <paramref name="extrapolate"/>
    /// a linearly extrapolated coordinate.
    /// </summary>
    public ICoordinate LocateAlong(double m, bool extrapolate = false)
    {
      return SpatialExtensions.LocateAlong(this, m, extrapolate ? ExtrapolationTypes.Linear : ExtrapolationTypes.NotAllowed);
    }

    /// <summary>
    /// The M values of a coordinate sequence, for searching with <see cref="MathUtil.GetInterval(double, MathUtil.IDataForSearching, out double, int)"/>
    /// </summary>
    public class MValueForSearch : MathUtil.IDataForSearching
    {
      private readonly IList<ICoordinate> _coordinates;

      public MValueForSearch(IList<ICoordinate> coordinates)
      {
        _coordinates = coordinates;
      }

      public int Count => _coordinates.Count;

      public double this[int index] => _coordinates[index].M;
    }
  }
}
