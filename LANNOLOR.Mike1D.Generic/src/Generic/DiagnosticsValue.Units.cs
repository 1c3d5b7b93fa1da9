using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
  public partial class DiagnosticsValue
  {
    private eumQuantity _quantity;

    /// <summary>
    /// A double value of the given item, shown in the user unit of the item.
    /// </summary>
    public DiagnosticsValue(double value, eumItem item)
      : this(value)
    {
      _quantity = eumQuantity.Create(item);
    }

    /// <summary>
    /// Quantity of a double value, undefined if none given.
    /// </summary>
    public eumQuantity Quantity => _quantity ?? eumQuantity.UnDefined;

    public override string ToString()
    {
      switch (ValueType)
      {
        case DiagnosticsValueType.String:
          return ValueString;
        default:
          return Util.ValueInUserUnitToString(Quantity, Value);
      }
    }
  }

  /// <summary>
  /// Helpers for locations
  /// </summary>
  public static class LocationExtensions
  {
    /// <summary>
    /// True if the chainage of the location equals <paramref name="chainage"/> within the tolerance of <see cref="Util.ChainageEquals"/>
    /// </summary>
    public static bool ChainageEquals(this ILocation location, double chainage)
    {
      return Util.ChainageEquals(location.Chainage, chainage);
    }

    /// <summary>
    /// The chainage of the location as a diagnostics value, shown in the user unit of chainages.
    /// </summary>
    public static DiagnosticsValue ChainageAsDiagnosticsValue(this ILocation location)
    {
      return new DiagnosticsValue(location.Chainage, eumItem.eumIChainage);
    }
  }
}
