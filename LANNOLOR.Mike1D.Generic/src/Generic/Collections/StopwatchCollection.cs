using System.Diagnostics;

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// Accumulates the time of repeated Start/Stop periods
  /// </summary>
  public class StopwatchCollection
  {
    private readonly Stopwatch _stopwatch = new Stopwatch();

    public void Start()
    {
      _stopwatch.Start();
    }

    public void Stop()
    {
      _stopwatch.Stop();
    }
  }
}
