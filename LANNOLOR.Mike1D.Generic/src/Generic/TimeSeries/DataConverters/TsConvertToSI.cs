/*
 * Converts item values from their stated unit to the EUM base unit and back. ConvertItem looks up
 * the base unit, rewrites the item's quantity to it and remembers the original unit. Convert then
 * converts arrays in place from the original unit to the base unit, and Revert does the reverse,
 * both through EUMWrapper and both passing the item's delete value. Items whose item and unit are
 * both undefined pass through untouched. So do items with no remembered original unit.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters
{
  /// <summary>
  /// Time series data converter converting always to SI units
  /// </summary>
  public class TsConvertToSI : ITsDataConverter
  {
    /// <summary>
    /// Filled by ConvertItem only when the unit actually changed. Convert and Revert leave an
    /// item's values as they are when it has no entry here.
    /// </summary>
    private readonly Dictionary<TsItem, eumUnit> _originalItemUnit = new Dictionary<TsItem, eumUnit>();

    public Array Convert(TsItem item, Array array)
    {

      if (item.EumQuantity.Item == eumItem.eumIItemUndefined && item.EumQuantity.Unit == eumUnit.eumUUnitUndefined)
        return array;

      eumUnit originalUnit;
      // Conversion goes from the remembered original unit to the item's current unit, which
      // ConvertItem set to the base unit.
      if (_originalItemUnit.TryGetValue(item, out originalUnit))
      {
        if (array is double[])
        {
          var values = (double[])array;
          if (!EUMWrapper.eumConvertItemArrayD((int)originalUnit, (int)item.EumQuantity.Unit, values, values.Length, item.Properties.DeleteValue))
            throw new Exception("Can not convert data (TsConvertToSI - error in EUMWrapper)");
        }
        else if (array is float[])
        {
          var values = (float[])array;
          // The delete value is narrowed to float to match the array's element type.
          if (!EUMWrapper.eumConvertItemArrayF((int)originalUnit, (int)item.EumQuantity.Unit, values, values.Length, System.Convert.ToSingle(item.Properties.DeleteValue)))
            throw new Exception("Can not convert data (TsConvertToSI - error in EUMWrapper)");
        }
        else
          throw new NotSupportedException("Can not convert data - type not supported " + array.GetType() + "(TsConvertToSI)");
      }

      return array;
    }

    public Array Revert(TsItem item, Array array)
    {
      if (item.EumQuantity.Item == eumItem.eumIItemUndefined && item.EumQuantity.Unit == eumUnit.eumUUnitUndefined)
        return array;

      eumUnit originalUnit;
      if (_originalItemUnit.TryGetValue(item, out originalUnit))
      {
        if (array is double[])
        {
          var values = (double[])array;
          // The unit arguments are swapped relative to Convert, mapping base-unit values back to
          // the original unit.
          if (!EUMWrapper.eumConvertItemArrayD((int)item.EumQuantity.Unit, (int)originalUnit, values, values.Length, item.Properties.DeleteValue))
            throw new Exception("Can not convert data (TsConvertToSI - error in EUMWrapper)");
        }
        else if (array is float[])
        {
          var values = (float[])array;
          if (!EUMWrapper.eumConvertItemArrayF((int)item.EumQuantity.Unit, (int)originalUnit, values, values.Length, System.Convert.ToSingle(item.Properties.DeleteValue)))
            throw new Exception("Can not convert data (TsConvertToSI - error in EUMWrapper)");
        }
        else
          throw new NotSupportedException("Can not convert data - type not supported " + array.GetType() + "(TsConvertToSI)");
      }

      return array;
    }

    public TsItem ConvertItem(TsItem item)
    {
      if (item.EumQuantity.Item == eumItem.eumIItemUndefined && item.EumQuantity.Unit == eumUnit.eumUUnitUndefined)
        return item;

      eumUnit originalUnit = item.EumQuantity.Unit;

      int siUnitCode;
      string unitDescription;
      // unitDescription is not used; only the base unit id matters.
      EUMWrapper.eumGetBaseUnit((int)originalUnit, out siUnitCode, out unitDescription);

      var newUnit = (eumUnit)siUnitCode;

      // Only a changed unit is recorded, so an item already in its base unit keeps its quantity
      // and is later skipped by Convert and Revert.
      if (originalUnit != newUnit)
      {
        var siQuantity =  new eumQuantity(item.EumQuantity.Item, newUnit);
        
        item.EumQuantity = siQuantity;
        _originalItemUnit.Add(item, originalUnit);
      }

      return item;
    }
  }
}
