using System;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Direction along a reach, as flags: a value can be asked for in the positive
  /// and/or negative direction, or none.
  /// </summary>
  [Flags]
  public enum Direction
  {
    None = 1,
    Positive = 2,
    Negative = 4,
    PositiveOrNone = Positive | None,
    NegativeOrNone = Negative | None,
  }
}
