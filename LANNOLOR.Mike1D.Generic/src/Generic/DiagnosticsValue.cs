namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// A value inserted in a diagnostics message: a string or a double
  /// (a double may have a quantity, then it is shown in the user unit).
  /// </summary>
  public partial class DiagnosticsValue
  {
    /// <summary>
    /// Type of value
    /// </summary>
    public enum DiagnosticsValueType
    {
      String,
      Double,
      Int,
    }

    public DiagnosticsValue(string value)
    {
      ValueType = DiagnosticsValueType.String;
      ValueString = value;
    }

    public DiagnosticsValue(double value)
    {
      ValueType = DiagnosticsValueType.Double;
      Value = value;
    }

    public DiagnosticsValueType ValueType { get; }

    public string ValueString { get; }

    public int ValueInt { get; }

    public double Value { get; }
  }
}
