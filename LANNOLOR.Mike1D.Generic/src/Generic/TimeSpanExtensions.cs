using System;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Arithmetic on time spans
  /// </summary>
  public static class TimeSpanExtensions
  {
    /// <summary>
    /// The largest multiple of <paramref name="dt"/> that is less than or equal to <paramref name="span"/>.
    /// </summary>
    public static TimeSpan LargestMultipleOf(this TimeSpan span, TimeSpan dt)
    {
      long n = span.Ticks / dt.Ticks;
      if (n * dt.Ticks > span.Ticks)
        n--;
      return TimeSpan.FromTicks(n * dt.Ticks);
    }

    /// <summary>
    /// The time span multiplied by <paramref name="factor"/>
    /// </summary>
    public static TimeSpan Multiply(this TimeSpan span, int factor)
    {
      return TimeSpan.FromTicks(span.Ticks * factor);
    }
  }
}
