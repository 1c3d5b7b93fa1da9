using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

// ReSharper disable once CheckNamespace
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// A tool used to change data items of an <see cref="IResultData"/> object depending on an <see cref="IUnitProvider"/>
    /// </summary>
    public class ResultDataUnitConverter
    {
        private readonly IResultData _resultData;
        private readonly IUnitProvider _unitProvider;
        
        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="resultData">The result data to convert</param>
        public ResultDataUnitConverter(IResultData resultData)
        {
            _resultData = resultData;
            // Uses the unit provider from the result data's parameters with the SI system.
            _unitProvider = _resultData.Parameters.GetUnitProvider(UnitSystem.Default);
        }

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="resultData">The result data to convert</param>
        /// <param name="unitProvider">A unit provider</param>
        public ResultDataUnitConverter(IResultData resultData, IUnitProvider unitProvider)
        {
            _resultData = resultData;
            _unitProvider = unitProvider;
        }
        
        /// <summary>
        /// Perform conversion, change units to user units
        /// </summary>
        public void Convert()
        {
            // Without a unit provider nothing is converted.
            if (_unitProvider == null) return;

            // Items share quantities, so each item is converted from the unit its quantity had
            // when first seen, not from a unit an earlier item has already changed.
            var storedUnits = new Dictionary<eumQuantity, eumUnit>();
            foreach (var item in _resultData.DataItems)
            {
                if (!storedUnits.TryGetValue(item.Quantity.EumQuantity, out var storedUnit))
                    storedUnits.Add(item.Quantity.EumQuantity, storedUnit = item.Quantity.EumQuantity.Unit);

                // Items whose unit is undefined are left as they are.
                if (storedUnit == eumUnit.eumUUnitUndefined) continue;
                
                var userUnit = _unitProvider.GetUserUnit(item.Quantity.Id, item.Quantity.EumQuantity.Item);
                if (userUnit == eumUnit.eumUUnitUndefined || userUnit == storedUnit) continue;

                // Items are skipped when no conversion factors exist between the two units.
                if (!Util.UnitConversionFactors(userUnit, storedUnit, out var coefficient, out var delta, true)) continue;

                // The unit is changed before the values, so if value conversion throws, the item
                // reports the new unit over partly converted data.
                item.Quantity.EumQuantity.Unit = userUnit;

                for (int i = 0; i < item.NumberOfTimeSteps; i++)
                {
                    for (int j = 0; j < item.NumberOfElements; j++)
                    {
                        float value = item.TimeData.GetValue(i, j);
                        // Affine conversion; for instance coefficient 1 and delta 273.15 turn 20
                        // into 293.15. The result is stored as float.
                        value = (float) (coefficient*value + delta);
                        item.TimeData.SetValue(i, j, value);
                    }
                }
            }
        }
    }
}
