using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// A value on a reach, at a chainage (a point value, with a direction) or on a span of chainages.
  /// </summary>
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class ReachLocationValue<T> : IReachLocationValue<T>
  {
    [DataMember(Name = "StartChainage")]
    private double _startChainage;

    [DataMember(Name = "EndChainage")]
    private double _endChainage;

    [DataMember(Name = "IsSpan")]
    private bool _isSpan;

    [DataMember(Name = "DirectionPositive")]
    private bool _directionPositive;

    [DataMember(Name = "Value")]
    private T _value;

    /// <summary>
    /// A value at a chainage
    /// </summary>
    public ReachLocationValue(double chainage, T value, bool directionPositive)
    {
      _startChainage = chainage;
      _endChainage = chainage;
      _value = value;
      _directionPositive = directionPositive;
      _isSpan = false;
    }

    /// <summary>
    /// A value on a span of chainages
    /// </summary>
    public ReachLocationValue(double startChainage, double endChainage, T value)
    {
      _startChainage = startChainage;
      _endChainage = endChainage;
      _value = value;
      _directionPositive = true;
      _isSpan = true;
    }

    public double StartChainage => _startChainage;

    public double EndChainage => _endChainage;

    public bool DirectionPositive => _directionPositive;

    public T Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public bool IsSpan => _isSpan;
  }
}
