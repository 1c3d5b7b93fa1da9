namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Gets and sets a double value
  /// </summary>
  public interface IDoubleGetSet : IDoubleGetter, IDoubleSetter
  {
  }

  /// <summary>
  /// Gets and sets the values of a vector of doubles
  /// </summary>
  public interface IDoubleVectorGetSet : IVectorGetter<double>, IDoubleVectorSetter
  {
  }

  /// <summary>
  /// Proxy giving access to values on an element set, one quantity at a time
  /// </summary>
  public interface IDoubleElementSetProxy : IQuantityProxy
  {
    /// <summary>
    /// Getter of the values of the quantity with index <paramref name="quantityIndex"/> in <see cref="IQuantityProxy.Offers"/>,
    /// and the element set the values are defined on.
    /// </summary>
    IVectorGetter<double> ValueGetter(int quantityIndex, out IElementSetDefinition elementSet);

    /// <summary>
    /// Setter of the values of the quantity with index <paramref name="quantityIndex"/> in <see cref="IQuantityProxy.Accepts"/>,
    /// and the element set the values are defined on.
    /// </summary>
    IDoubleVectorGetSet ValueSetter(int quantityIndex, out IElementSetDefinition elementSet);
  }

  public partial class EmptyDoubleElementSetProxy
  {
    public IVectorGetter<double> ValueGetter(int quantityIndex, out IElementSetDefinition elementSet)
    {
      throw new System.ArgumentOutOfRangeException(string.Format(LANNOLOR_Mike1D_Generic.GE_EXP_ValueGetterOutOfRange, Offers().Count - 1));
    }

    public IDoubleVectorGetSet ValueSetter(int quantityIndex, out IElementSetDefinition elementSet)
    {
      throw new System.ArgumentOutOfRangeException(string.Format(LANNOLOR_Mike1D_Generic.GE_EXP_ValueSetterOutOfRange, Offers().Count - 1));
    }
  }

  /// <summary>
  /// Marker interface of the table types
  /// </summary>
  public interface IAnyTable
  {
  }
}
