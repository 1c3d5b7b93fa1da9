namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Namespaces used by the data contracts
  /// </summary>
  public static class DataContractNamespace
  {
    /// <summary>
    /// Data contract namespace of the Mike1D data classes
    /// </summary>
    public const string Mike1D = "LANNOLOR.Mike1D";
  }
}
