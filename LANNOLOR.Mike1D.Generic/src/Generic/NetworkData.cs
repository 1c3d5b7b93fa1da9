using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Data defined on a network: a global value, values on nodes, and values on reaches,
  /// either one value for a whole reach (reach global value) or values at chainages and on
  /// chainage spans. Values on a reach are interpolated in between chainages when
  /// <see cref="CanInterpolate"/> is set.
  /// </summary>
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class NetworkData<T> : INetworkData<T>, INetworkDataInterpolator<T>
  {
    [DataMember(Name = "Interpolator")]
    private IInterpolatable<T> _interpolator;

    [DataMember(Name = "Quantity")]
    private Quantity _quantity;

    [DataMember(Name = "CanInterpolate")]
    private bool _canInterpolate;

    [DataMember(Name = "ExtrapolationDistance")]
    private double _extrapolationDistance;

    [DataMember(Name = "HasGlobalValue")]
    private bool _hasGlobalValue;

    [DataMember(Name = "GlobalValue")]
    private T _globalValue;

    [DataMember(Name = "NodeValues")]
    protected Dictionary<string, T> _nodeValueMap = new Dictionary<string, T>();

    [DataMember(Name = "ReachValues")]
    private Dictionary<string, NetworkReachDataSet<T>> _reachDataMap = new Dictionary<string, NetworkReachDataSet<T>>();

    public NetworkData()
    {
    }

    public NetworkData(IInterpolatable<T> interpolator)
    {
      _interpolator = interpolator;
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      if (_nodeValueMap == null)
        _nodeValueMap = new Dictionary<string, T>();
      if (_reachDataMap == null)
        _reachDataMap = new Dictionary<string, NetworkReachDataSet<T>>();
      foreach (NetworkReachDataSet<T> reachDataSet in _reachDataMap.Values)
        reachDataSet._networkData = this;
    }

    /// <summary>
    /// Quantity of the data
    /// </summary>
    public Quantity Quantity
    {
      get { return _quantity; }
      set { _quantity = value; }
    }

    IQuantity INetworkData<T>.Quantity => _quantity;

    /// <summary>
    /// True if values on a reach are interpolated in between chainages
    /// </summary>
    public bool CanInterpolate
    {
      get { return _canInterpolate; }
      set { _canInterpolate = value; }
    }

    /// <summary>
    /// Distance from a chainage with a value within which that value is used,
    /// when it can not be interpolated.
    /// </summary>
    public double ExtrapolationDistance
    {
      get { return _extrapolationDistance; }
      set { _extrapolationDistance = value; }
    }

    public bool HasValues => _hasGlobalValue || _nodeValueMap.Count > 0 || _reachDataMap.Count > 0;

    /// <summary>
    /// True if the network has a global value. Setting <see cref="GlobalValue"/> sets it.
    /// </summary>
    public bool HasGlobalValue
    {
      get { return _hasGlobalValue; }
      set { _hasGlobalValue = value; }
    }

    /// <summary>
    /// Value used everywhere no other value is defined.
    /// </summary>
    public T GlobalValue
    {
      get { return _globalValue; }
      set
      {
        _globalValue = value;
        _hasGlobalValue = true;
      }
    }

    public bool AddValue(ILocationSpan span, T value)
    {
      NetworkReachDataSet<T> reachData = GetOrCreateReachData(span.ID);
      if (reachData.IsGlobal())
        return false;
      return reachData.Add(span.StartChainage, span.EndChainage, value);
    }

    public bool AddValue(ILocation location, T value)
    {
      NetworkReachDataSet<T> reachData = GetOrCreateReachData(location.ID);
      if (reachData.IsGlobal())
        return false;
      return reachData.Add(location.Chainage, value);
    }

    /// <summary>
    /// Set one value for the whole reach. Values already set on the reach are replaced.
    /// </summary>
    public void AddGlobalReachValue(string reachID, T value)
    {
      var reachData = new NetworkReachDataSet<T>(reachID, true, _interpolator, this);
      reachData.GlobalValue = value;
      _reachDataMap[reachID] = reachData;
    }

    public bool AddValue(string nodeId, T value)
    {
      if (_nodeValueMap.ContainsKey(nodeId))
        return false;
      _nodeValueMap.Add(nodeId, value);
      return true;
    }

    public IEnumerable<KeyValuePair<string, T>> NodeIdValuePairs => _nodeValueMap;

    /// <summary>
    /// Get the value of the node, or the global value if the node has no value.
    /// </summary>
    public bool GetValue(string nodeId, out T val)
    {
      if (_nodeValueMap.TryGetValue(nodeId, out val))
        return true;
      return GetGlobalValue(out val);
    }

    /// <summary>
    /// Get the value at the location, from the values of its reach, or the global value if the reach has no value there.
    /// </summary>
    public bool GetValue(ILocation location, out T val)
    {
      NetworkReachDataSet<T> reachData = GetReachData(location.ID);
      if (reachData != null && reachData.GetValue(location.Chainage, out val))
        return true;
      return GetGlobalValue(out val);
    }

    public bool GetGlobalValue(out T val)
    {
      val = _hasGlobalValue ? _globalValue : default(T);
      return _hasGlobalValue;
    }

    /// <summary>
    /// Get the global value of the reach with the given id, or the network global value if the reach has none.
    /// </summary>
    public bool GetGlobalValue(string id, out T val)
    {
      NetworkReachDataSet<T> reachData = GetReachData(id);
      if (reachData != null && reachData.IsGlobal())
      {
        val = reachData.GlobalValue;
        return true;
      }
      return GetGlobalValue(out val);
    }

    /// <summary>
    /// The values of a reach, null if the reach has no values
    /// </summary>
    public NetworkReachDataSet<T> GetReachData(string reachId)
    {
      NetworkReachDataSet<T> reachData;
      _reachDataMap.TryGetValue(reachId, out reachData);
      return reachData;
    }

    INetworkReachData<T> INetworkData<T>.GetReachData(string reachId)
    {
      return GetReachData(reachId);
    }

    IReachDataInterpolator<T> INetworkDataInterpolator<T>.GetReachData(string reachId)
    {
      return GetReachData(reachId);
    }

    public IEnumerable<NetworkReachDataSet<T>> ReachData => _reachDataMap.Values;

    IEnumerable<INetworkReachData<T>> INetworkData<T>.ReachData => _reachDataMap.Values;

    private NetworkReachDataSet<T> GetOrCreateReachData(string reachId)
    {
      NetworkReachDataSet<T> reachData;
      if (!_reachDataMap.TryGetValue(reachId, out reachData))
      {
        reachData = new NetworkReachDataSet<T>(reachId, false, _interpolator, this);
        _reachDataMap.Add(reachId, reachData);
      }
      return reachData;
    }

    #region Point value enumeration

    /// <summary>
    /// Enumerates the node values and the point values on reaches (not spans and not reach global values).
    /// </summary>
    public class PointValueEnumerator : IEnumerator<KeyValuePair<INetworkLocation, T>>
    {
      private readonly NetworkData<T> _networkData;
      private IEnumerator<KeyValuePair<INetworkLocation, T>> _enumerator;

      public PointValueEnumerator(NetworkData<T> networkData)
      {
        _networkData = networkData;
        Reset();
      }

      private static IEnumerable<KeyValuePair<INetworkLocation, T>> Values(NetworkData<T> networkData)
      {
        foreach (KeyValuePair<string, T> pair in networkData._nodeValueMap)
          yield return new KeyValuePair<INetworkLocation, T>(new NetworkLocationNode(pair.Key), pair.Value);
        foreach (NetworkReachDataSet<T> reachData in networkData._reachDataMap.Values)
        {
          if (reachData.IsGlobal())
            continue;
          foreach (ReachLocationValue<T> value in reachData.ChainageSortedValues)
          {
            if (value.IsSpan)
              continue;
            var location = new NetworkLocationReach(new Location(reachData.ReachId, value.StartChainage));
            yield return new KeyValuePair<INetworkLocation, T>(location, value.Value);
          }
        }
      }

      public KeyValuePair<INetworkLocation, T> Current => _enumerator.Current;

      object IEnumerator.Current => Current;

      public bool MoveNext()
      {
        return _enumerator.MoveNext();
      }

      public void Reset()
      {
        _enumerator = Values(_networkData).GetEnumerator();
      }

      public void Dispose()
      {
        _enumerator.Dispose();
      }
    }

    /// <summary>
    /// Enumerable of the values of <see cref="PointValueEnumerator"/>
    /// </summary>
    public class PointValueEnumerable : IEnumerable<KeyValuePair<INetworkLocation, T>>
    {
      private readonly NetworkData<T> _networkData;

      public PointValueEnumerable(NetworkData<T> networkData)
      {
        _networkData = networkData;
      }

      public IEnumerator<KeyValuePair<INetworkLocation, T>> GetEnumerator()
      {
        return new PointValueEnumerator(_networkData);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }

    #endregion
  }
}
