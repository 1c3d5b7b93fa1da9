using System;
using System.Diagnostics;

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// Accumulates the time of repeated Start/Stop periods
  /// </summary>
  public class StopwatchCollection
  {
    private readonly Stopwatch _stopwatch = new Stopwatch();

    /// <summary>
    /// Number of periods timed
    /// </summary>
    public int Count { get; private set; }

    /// <summary>
    /// Total time of all periods
    /// </summary>
    public TimeSpan Elapsed => _stopwatch.Elapsed;

    public void Start()
    {
      _stopwatch.Start();
    }

    public void Stop()
    {
      if (_stopwatch.IsRunning)
        Count++;
      _stopwatch.Stop();
    }
  }
}
