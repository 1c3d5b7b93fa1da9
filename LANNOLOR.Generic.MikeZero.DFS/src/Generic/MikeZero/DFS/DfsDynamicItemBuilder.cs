using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Generic.MikeZero.DFS
{
  /// <summary>
  /// Builder of the two types of dynamic items: Para = parameter = value or Codedvalue = parameterAsCode = integer/enum value
  /// </summary>
  public class DfsDynamicItemBuilder : DfsAbstractItemBuilder
  {
    /// <summary>
    /// Tracks whether SetValueType has been called, because ValueType alone cannot show that it was
    /// never set.
    /// </summary>
    private bool _isSetDataValueType;
    private DfsDynamicItemInfo _dynamicItemInfo;

    internal DfsDynamicItemBuilder()
    {
      _dynamicItemInfo = new DfsDynamicItemInfo();
    }


    internal override DfsItemInfo ItemInfo { get { return _dynamicItemInfo; } }


    /// <summary>
    /// Set the Data Value Type, which defines the change in the dynamic item for each timestep.
    /// </summary>
    /// <param name="valueType">the dynamic item</param>
    public void SetValueType(DataValueType valueType)
    {
      _dynamicItemInfo.ValueType = valueType;
      _isSetDataValueType = true;
    }

    /// <summary>
    /// Each call appends the number, so calling twice with the same number records it twice. The
    /// list is created on first use.
    /// </summary>
    public void SetAssociatedStaticItem(int staticItemNumber)
    {
      if (_dynamicItemInfo.AssociatedStaticItemNumbers == null)
      {
        _dynamicItemInfo.AssociatedStaticItemNumbers = new List<int>();
      }
      _dynamicItemInfo.AssociatedStaticItemNumbers.Add(staticItemNumber);
    }

    /// <summary>
    /// Check that everything has been set
    /// </summary>
    /// <returns>List of error messages</returns>
    public override List<string> Validate()
    {
      var result = base.Validate();
      if (!_isSetDataValueType)
      {
        result.Add(string.Format("Data valueType has not been set.", new object[0]));
      }
      return result;
    }

    /// <summary>
    /// Throws a DfsException listing every validation message if the builder is incomplete.
    /// </summary>
    public IDfsDynamicItemInfo GetDynamicItemInfo()
    {
      var list = Validate();
      if (list.Count > 0)
      {
        throw new DfsException(DfsBuilder.ErrorMessage(list));
      }
      var dfsDynamicItemInfo = _dynamicItemInfo;
      // The built object is handed out, and the builder continues with a new instance constructed
      // from it. Later setter calls therefore act on the new instance.
      _dynamicItemInfo = new DfsDynamicItemInfo(dfsDynamicItemInfo);
      return dfsDynamicItemInfo;
    }
  }
}
