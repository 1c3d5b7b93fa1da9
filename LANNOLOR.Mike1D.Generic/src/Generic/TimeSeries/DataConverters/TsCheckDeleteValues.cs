/*
 * Scans a time series value array and throws a Mike1DException when a value equals the
 * collection's delete value. The exception's data carries the resource id
 * TS_ERR_CannotHandleDeleteValue and the offending index. Interior entries are always checked,
 * while the first and last entries are checked depending on the item's value type. The array is
 * returned unchanged and the item is left as is.
 */
using System;

namespace LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters
{
	/// <summary>
	/// Time series data converter ensuring no delete values are defined
	/// </summary>
	public class TsCheckDeleteValues : ITsDataConverter
	{
		/// <summary>
		/// Both fields are overwritten from the item's collection on every Convert call, so these
		/// starting values are never compared against.
		/// </summary>
		float _deleteValueFloat = -3.4028235e+38f;
		double _deleteValueDouble = -1.7976931348623157e308;

		public Array Convert(TsItem item, Array array)
		{
			_deleteValueDouble = item._tsCollection.DeleteValue;
			// Float arrays are compared with the delete value rounded to single precision.
			_deleteValueFloat = System.Convert.ToSingle(item._tsCollection.DeleteValue);

			var numberOfValues = array.Length;
			int i;

			//zero index check
			if (item.ValueType != TsItemValueType.StepAccumulated && item.ValueType != TsItemValueType.BackwardStep)
			{
				// Index 0 is skipped for StepAccumulated and BackwardStep items, e.g. a
				// BackwardStep series of 5 values is checked at indices 1 to 4 only.
				i = 0;
				if (array is double[])
				{
					if ((double)array.GetValue(i) == _deleteValueDouble)
					{
						Mike1DException ex = new Mike1DException("Resource based");
						ex.Data.Add("ResourceID", "TS_ERR_CannotHandleDeleteValue");
						ex.Data.Add("Values", new object[] { i });
						throw ex;
					}
				}
				else if (array is float[])
				{
					if ((float)array.GetValue(i) == _deleteValueFloat)
					{
						Mike1DException ex = new Mike1DException("Resource based");
						ex.Data.Add("ResourceID", "TS_ERR_CannotHandleDeleteValue");
						ex.Data.Add("Values", new object[] { i });
						throw ex;
					}
				}
				else
				{
					throw new NotSupportedException("Can not convert data - type not supported " + array.GetType() + "(TsCheckDeleteValue)");
				}
			}

			//in the middle check
			if (array is double[])
			{
				//work forwards from index=1
				i = 1;
				// Covers indices 1 to n-2; for n of 1 or 2 the loop does not run and only the edge
				// checks apply.
				while (i < numberOfValues - 1)
				{
					if ((double) array.GetValue(i) == _deleteValueDouble)
					{
						Mike1DException ex = new Mike1DException("Cannot handle delete value");
						ex.Data.Add("ResourceID", "TS_ERR_CannotHandleDeleteValue");
						ex.Data.Add("Values", new object[] { i });
						throw ex;
					}
					i++;
				}
			}
			else if (array is float[])
			{
				//work forwards from index=1
				i = 1;
				while (i < numberOfValues - 1)
				{
					if ((float) array.GetValue(i) == _deleteValueFloat)
					{
						Mike1DException ex = new Mike1DException("Resource based");
						ex.Data.Add("ResourceID", "TS_ERR_CannotHandleDeleteValue");
						ex.Data.Add("Values", new object[] { i });
						throw ex;
					}
					i++;
				}
			}
			else
			{
				// Reached only when the first-index check was skipped, since otherwise an
				// unsupported array type already failed there with NotSupportedException.
				Mike1DException ex = new Mike1DException("Resource based");
				ex.Data.Add("ResourceID", "TS_ERR_CannotConvert");
				ex.Data.Add("Values", new object[] { array.GetType() });
				throw ex;
			}

			//last index check for not forwards, i.e. backwards or block accumulation
			if (item.ValueType != TsItemValueType.ForwardStep)
			{
				// The last index is skipped only for ForwardStep items, so a ForwardStep series of
				// 5 values is checked at indices 0 to 3.
				i = numberOfValues - 1;
				if (array is double[])
				{
					if ((double)array.GetValue(i) == _deleteValueDouble)
					{
						Mike1DException ex = new Mike1DException("Resource based");
						ex.Data.Add("ResourceID", "TS_ERR_CannotHandleDeleteValue");
						ex.Data.Add("Values", new object[] { i });
						throw ex;
					}
				}
				else if (array is float[])
				{
					if ((float)array.GetValue(i) == _deleteValueFloat)
					{
						Mike1DException ex = new Mike1DException("Resource based");
						ex.Data.Add("ResourceID", "TS_ERR_CannotHandleDeleteValue");
						ex.Data.Add("Values", new object[] { i });
						throw ex;
					}
				}
				else
				{
					Mike1DException ex = new Mike1DException("Resource based");
					ex.Data.Add("ResourceID", "TS_ERR_CannotConvert");
					ex.Data.Add("Values", new object[] { array.GetType() });
					throw ex;
				}
			}

			return array;
		}

		public Array Revert(TsItem item, Array array)
		{
			throw new NotImplementedException();
		}


		public TsItem ConvertItem(TsItem item)
		{
			return item;
		}
	}
}
