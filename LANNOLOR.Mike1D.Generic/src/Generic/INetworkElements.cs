using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Which end of a reach a node is connected to
  /// </summary>
  public enum NetworkReachEnd
  {
    /// <summary>The upstream end (start) of the reach</summary>
    eUpStream,
    /// <summary>The downstream end (end) of the reach</summary>
    eDownStream,
  }

  /// <summary>
  /// Connection of a node to a reach
  /// </summary>
  public interface INetworkReachConnection
  {
    /// <summary>
    /// The end of the reach that the node connects to
    /// </summary>
    NetworkReachEnd ReachEnd { get; }

    /// <summary>
    /// The reach
    /// </summary>
    INetworkReach Reach { get; }
  }

  /// <summary>
  /// A network of nodes and reaches
  /// </summary>
  public interface INetworkGeneric
  {
    IReadOnlyList<INetworkNode> Nodes { get; }

    IReadOnlyList<INetworkReach> Reaches { get; }
  }

  /// <summary>
  /// Cross section at an H grid point
  /// </summary>
  public interface INetworkCrossSection
  {
    /// <summary>
    /// True for an open cross section
    /// </summary>
    bool IsOpen { get; }

    /// <summary>
    /// Maximum width of the cross section
    /// </summary>
    double MaximumWidth { get; }
  }

  /// <summary>
  /// Point of a cross section: horizontal position X and level Z
  /// </summary>
  public interface INetworkCrossSectionPoint
  {
  }

  /// <summary>
  /// Open cross section, defined by its points
  /// </summary>
  public interface INetworkOpenCrossSection : INetworkCrossSection
  {
    IReadOnlyList<INetworkCrossSectionPoint> Points { get; }
  }

  /// <summary>
  /// Grid point where water level (H) is calculated, with its cross section
  /// </summary>
  public interface INetworkHGridPoint : INetworkGridPoint
  {
    INetworkCrossSection CrossSection { get; }
  }

  /// <summary>
  /// Grid point where discharge (Q) is calculated
  /// </summary>
  public interface INetworkQGridPoint : INetworkGridPoint
  {
  }

  /// <summary>
  /// Proxies to the values of a network, by node, reach and grid point
  /// </summary>
  public interface IDoubleNetworkProxy
  {
  }

  /// <summary>
  /// Zone of a cross section point
  /// </summary>
  public enum CrossSectionZone
  {
    MainFlood,
    LeftVegetation,
    MainVegetation,
    RightVegetation,
    LeftWithVegetation,
    MainWithVegetation,
    RightWithVegetation,
  }

  /// <summary>
  /// Type of a link of a pipe network. The numbers are the link type codes of the network result files.
  /// </summary>
  public enum TypeCode
  {
    CVPipe = 0,
    Pipe = 1,
    Pump = 2,
    TCV = 7,
    GPV = 8,
    Turbine = 9,
  }
}
