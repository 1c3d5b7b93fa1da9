/*
 * Widens float value arrays to new double arrays on Convert and narrows them back to new float
 * arrays on Revert, passing any other array through unchanged. ConvertItem accepts only items
 * whose DataType is double and throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters
{
	/// <summary>
	/// Time series data converter converting float to double
	/// </summary>
	[DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class TsConvertFloatToDouble : ITsDataConverter
	{
		public Array Convert(TsItem item, Array array)
		{
			if (array is IList<float>)
			{
				var floats = (IList<float>)array;
				var doubles = new double[floats.Count];
				for (int i = 0; i < floats.Count; i++)
				{
					doubles[i] = floats[i];
				}
				return doubles;
			}

			return array;
		}

		public Array Revert(TsItem item, Array array)
		{
			if (array is IList<double>)
			{
				var doubles = (IList<double>)array;
				var floats = new float[doubles.Count];
				for (int i = 0; i < doubles.Count; i++)
				{
					// Values that a float cannot represent exactly lose precision here.
					floats[i] = (float)doubles[i];
				}
				return floats;
			}
			return array;
		}

		public TsItem ConvertItem(TsItem item)
		{
			if (item.DataType != typeof(double))
				throw new NotSupportedException("Can only handle TsItem's with double DataType");
			return item;
		}
	}
}
