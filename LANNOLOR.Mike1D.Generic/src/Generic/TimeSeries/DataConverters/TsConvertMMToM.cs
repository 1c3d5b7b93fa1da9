/*
 * Rescales millimetre series to metres in place. ConvertItem must see an item first. When the
 * item's unit is millimetre, ConvertItem switches the item's quantity to metre and records the
 * item. Convert multiplies a recorded item's values by 0.001, so 25 mm becomes 0.025 m, and Revert
 * multiplies by 1000.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters
{
	/// <summary>
	/// Time series data converter converting millimeter to meter
	/// </summary>
	public class TsConvertMMToM : ITsDataConverter
	{
		/// <summary>
		/// Membership decides whether Convert and Revert touch an item's array at all.
		/// </summary>
		private readonly HashSet<TsItem> _itemsToConvert = new HashSet<TsItem>();

		public Array Convert(TsItem item, Array array)
		{
			if (_itemsToConvert.Contains(item))
			{
				// Arrays are modified in place and the same instance is returned; arrays that are
				// neither float nor double lists pass unchanged.
				if (array is IList<float>)
				{
					var floats = (IList<float>)array;
					for (int i = 0; i < floats.Count; i++)
					{
						floats[i] = 0.001f * floats[i];
					}
				}
				else if (array is IList<double>)
				{
					var doubles = (IList<double>)array;
					for (int i = 0; i < doubles.Count; i++)
					{
						doubles[i] = 0.001 * doubles[i];
					}
				}
			}

			return array;
		}

		public Array Revert(TsItem item, Array array)
		{
			if (_itemsToConvert.Contains(item))
			{
				if (array is IList<float>)
				{
					var floats = (IList<float>)array;
					for (int i = 0; i < floats.Count; i++)
					{
						floats[i] = 1000f * floats[i];
					}
				}
				else if (array is IList<double>)
				{
					var doubles = (IList<double>)array;
					for (int i = 0; i < doubles.Count; i++)
					{
						doubles[i] = 1000 * doubles[i];
					}
				}
			}
			return array;
		}

		public TsItem ConvertItem(TsItem item)
		{
			if (item.EumQuantity.Unit.Equals(eumUnit.eumUmillimeter))
			{
				item.EumQuantity = new eumQuantity(item.EumQuantity.Item, eumUnit.eumUmeter);
				_itemsToConvert.Add(item);
			}
			return item;
		}
	}
}
