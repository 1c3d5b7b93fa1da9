using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// A location in a network: an id (of a reach or node) and a chainage along it.
  /// </summary>
  [Guid("6D1D5D0C-0E55-4E0E-8D93-55B1B0C61A10")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface ILocation : IComparable, ICloneable, IEquatable<ILocation>
  {
    /// <summary>
    /// The ID of the location
    /// </summary>
    string ID { get; set; }

    /// <summary>
    /// The chainage of the location
    /// </summary>
    double Chainage { get; }
  }
}
