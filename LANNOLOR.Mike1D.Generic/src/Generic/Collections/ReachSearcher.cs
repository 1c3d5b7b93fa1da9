using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// Finds reaches (or other items located on a span of a named reach) by name and chainage.
  /// A reach name can have several items, each on its own chainage span.
  /// </summary>
  public class ReachSearcher<T> where T : class
  {
    private readonly Dictionary<string, List<KeyValuePair<ILocationSpan, T>>> _map;

    public ReachSearcher(bool caseInsensitive)
    {
      _map = new Dictionary<string, List<KeyValuePair<ILocationSpan, T>>>(
        caseInsensitive ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
    }

    /// <summary>
    /// Add an item located on the span
    /// </summary>
    public void Add(ILocationSpan span, T item)
    {
      List<KeyValuePair<ILocationSpan, T>> list;
      if (!_map.TryGetValue(span.ID, out list))
      {
        list = new List<KeyValuePair<ILocationSpan, T>>();
        _map.Add(span.ID, list);
      }
      list.Add(new KeyValuePair<ILocationSpan, T>(span, item));
    }

    /// <summary>
    /// All items with the reach name, an empty list if none
    /// </summary>
    public IList<T> FindReaches(string reachName)
    {
      var result = new List<T>();
      List<KeyValuePair<ILocationSpan, T>> list;
      if (_map.TryGetValue(reachName, out list))
        foreach (var pair in list)
          result.Add(pair.Value);
      return result;
    }

    /// <summary>
    /// The first item with the reach name whose span contains the chainage, null if none
    /// </summary>
    public T FindReach(string reachName, double chainage)
    {
      List<KeyValuePair<ILocationSpan, T>> list;
      if (!_map.TryGetValue(reachName, out list))
        return null;
      foreach (var pair in list)
        if (pair.Key.ContainsChainage(chainage))
          return pair.Value;
      return null;
    }

    /// <summary>
    /// The item with the reach name whose span contains the chainage. Where two spans meet at the
    /// chainage, the one downstream of it (starting there) is found when <paramref name="downstream"/>
    /// is true, otherwise the one upstream (ending there). Null if none.
    /// </summary>
    public T FindReach(string reachName, double chainage, bool downstream)
    {
      List<KeyValuePair<ILocationSpan, T>> list;
      if (!_map.TryGetValue(reachName, out list))
        return null;
      T found = null;
      foreach (var pair in list)
      {
        if (!pair.Key.ContainsChainage(chainage))
          continue;
        double start = Math.Min(pair.Key.StartChainage, pair.Key.EndChainage);
        double end = Math.Max(pair.Key.StartChainage, pair.Key.EndChainage);
        bool atOtherEnd = downstream ? Util.ChainageEquals(end, chainage) : Util.ChainageEquals(start, chainage);
        if (!atOtherEnd)
          return pair.Value;
        if (found == null)
          found = pair.Value;
      }
      return found;
    }
  }
}
