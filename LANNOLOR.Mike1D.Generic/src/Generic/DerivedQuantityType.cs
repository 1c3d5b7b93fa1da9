namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// How a <see cref="DerivedQuantity"/> is derived from its base quantity
  /// </summary>
  public enum DerivedQuantityType
  {
    /// <summary>Statistics of the base quantity</summary>
    Statistics,
    /// <summary>Time integral (accumulated value)</summary>
    TimeIntegrate,
    /// <summary>Time integral of positive values</summary>
    TimeIntegratePositive,
    /// <summary>Time integral of negative values</summary>
    TimeIntegrateNegative,
    /// <summary>Time average</summary>
    Average,
    /// <summary>Maximum value</summary>
    Max,
    /// <summary>Minimum value</summary>
    Min,
    /// <summary>Time of maximum value</summary>
    MaxTime,
    /// <summary>Time of minimum value</summary>
    MinTime,
  }
}
