using System;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Which result of a component a quantity holds
  /// </summary>
  public enum ComponentResultType
  {
    /// <summary>The result of the component itself</summary>
    Default = 0,
  }

  /// <summary>
  /// Type of an action of a control
  /// </summary>
  public enum ActionControlTypes
  {
  }

  /// <summary>
  /// Splits the extra text added to a quantity into the part added to the id (the text itself)
  /// and the part added to the description (", " and the text). An empty extra adds nothing.
  /// </summary>
  public class ExtraForQuantities
  {
    public ExtraForQuantities(string extra)
    {
      if (string.IsNullOrEmpty(extra))
      {
        ExtraForId = string.Empty;
        ExtraForDescription = string.Empty;
      }
      else
      {
        ExtraForId = extra;
        ExtraForDescription = ", " + extra;
      }
    }

    public string ExtraForId { get; }

    public string ExtraForDescription { get; }
  }

  /// <summary>
  /// How the quantity of a predefined quantity of a component is made: the extra text, and the
  /// method making it from the component quantity and the extra text.
  /// </summary>
  public class PredefinedQuantityProperties
  {
    public PredefinedQuantityProperties(string extra, Func<IQuantity, string, IQuantity> method)
    {
      Extra = extra;
      Method = method;
    }

    public string Extra { get; }

    public Func<IQuantity, string, IQuantity> Method { get; }
  }

  /// <summary>
  /// Quantities of advection-dispersion components. Each is made from the quantity of the
  /// component (its concentration): the id of the predefined quantity followed by the component id
  /// and the extra text, and the description of the predefined quantity, the component description
  /// and the extra text.
  /// </summary>
  public static class ADQuantities
  {
    /// <summary>
    /// The component quantity itself, with the extra text added
    /// </summary>
    public static IQuantity Create(IQuantity adQuantity, string extra)
    {
      var e = new ExtraForQuantities(extra);
      return new Quantity(adQuantity.Id + e.ExtraForId, adQuantity.Description + e.ExtraForDescription,
        adQuantity.EumQuantity.Item, adQuantity.EumQuantity.Unit)
      {
        TimeValueType = adQuantity.TimeValueType
      };
    }

    public static IQuantity Create(IQuantity adQuantity, PredefinedQuantityAD predefinedQuantity)
    {
      return Create(adQuantity, predefinedQuantity, string.Empty);
    }

    public static IQuantity Create(IQuantity adQuantity, PredefinedQuantityAD predefinedQuantity, ComponentResultType componentResultType)
    {
      return Create(Create(adQuantity, predefinedQuantity), componentResultType);
    }

    /// <summary>
    /// The quantity for the component result type; the default result type gives the quantity itself.
    /// </summary>
    public static IQuantity Create(IQuantity quantity, ComponentResultType componentResultType)
    {
      if (componentResultType == ComponentResultType.Default)
        return quantity;
      return Quantity.Append(quantity, componentResultType.ToString(), componentResultType.ToString());
    }

    private static IQuantity Create(IQuantity adQuantity, PredefinedQuantityAD predefinedQuantity, string extra)
    {
      if (predefinedQuantity == PredefinedQuantityAD.Concentration || predefinedQuantity == PredefinedQuantityAD.Undefined)
        return Create(adQuantity, extra);

      Quantity info;
      PredefinedQuantityDataAD.Table.TryGetValue(predefinedQuantity, out info);
      string id = info != null ? info.Id : predefinedQuantity.ToString();
      string description = info != null ? info.Description : predefinedQuantity.ToString();
      eumItem item = info != null ? info.EumQuantity.Item : eumItem.eumIItemUndefined;
      var e = new ExtraForQuantities(extra);
      return new Quantity(id + adQuantity.Id + e.ExtraForId, description + ", " + adQuantity.Description + e.ExtraForDescription, item)
      {
        TimeValueType = info != null ? info.TimeValueType : TimeValueType.Instantaneous
      };
    }

    public static IQuantity FaceTransport(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.Transport, extra);
    }

    public static IQuantity FaceTransportAccumulated(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.TransportAccumulated, extra);
    }

    public static IQuantity MassQuantity(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.Mass, extra);
    }

    public static IQuantity MassErrorQuantity(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.MassError, extra);
    }

    public static IQuantity MassPerTimeQuantity(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.Load, extra);
    }

    public static IQuantity DecayQuantity(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.Decay, extra);
    }

    public static IQuantity DecayAccQuantity(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.DecayAccumulated, extra);
    }

    public static IQuantity CatchmentDischargeTransport(IQuantity adQuantity, string extra)
    {
      return Create(adQuantity, PredefinedQuantityAD.CatchmentDischargeTransport, extra);
    }
  }
}
