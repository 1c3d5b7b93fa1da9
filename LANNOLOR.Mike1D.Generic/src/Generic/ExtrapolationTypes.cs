namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// How a table or a line is extrapolated outside the range of its points
  /// </summary>
  public enum ExtrapolationTypes
  {
    /// <summary>
    /// Extrapolation is not allowed
    /// </summary>
    NotAllowed,
    /// <summary>
    /// The value of the nearest end point is used
    /// </summary>
    Nearest,
    /// <summary>
    /// The value of the end point is kept constant outside the range
    /// </summary>
    Constant,
    /// <summary>
    /// The value is fixed at the end point
    /// </summary>
    Fixed,
    /// <summary>
    /// Linear extrapolation from the two end points
    /// </summary>
    Linear,
  }
}
