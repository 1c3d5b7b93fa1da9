/*
 * Holds one float per time step in a FifoQueue base and exposes it through ITimeData,
 * INumericArray and a read-only list of doubles. Every accessor maps the time step index straight
 * to the base indexer, so element indices are ignored because each step has exactly one element.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	public class TimeDataCircularValue : FifoQueue<float>, ITimeData, INumericArray, IReadOnlyList<double>
	{
		public TimeDataCircularValue()
		{
		}

		public TimeDataCircularValue(int capacity) : base(capacity)
		{
		}

		public int NumberOfTimeSteps => Count;

		public int NumberOfElements => 1;

		public void Add()
		{
			Enqueue(0);
		}

		public void Add(float[] elementValues)
		{
			if (elementValues.Length != 1)
				throw new ArgumentException("Adding vector values to single value item");
			Add(elementValues[0]);
		}

		public double GetValue(int timestepIndex)
		{
			return this[timestepIndex];
		}

		/// <summary>
		/// elementIndex is not checked, so any value reads the single stored float.
		/// </summary>
		public float GetValue(int timestepIndex, int elementIndex)
		{
			return this[timestepIndex];
		}

		public float[] GetValues(int timestepIndex)
		{
			return new[] {this[timestepIndex]};
		}

		public void SetValue(int timestepIndex, double value)
		{
			// This narrowing cast rounds doubles to float precision, and values beyond the float
			// range become infinity.
			this[timestepIndex] = (float) value;
		}

		public void SetValue(int timestepIndex, int elementIndex, float value)
		{
			this[timestepIndex] = value;
		}

		public void SetValues(int timestepIndex, float[] values)
		{
			if (values.Length != 1)
				throw new ArgumentException("Size of values does not match size of item");
			this[timestepIndex] = values[0];
		}

		/// <summary>
		/// Walks indices 0 to Count-1 through the indexer and widens each float to double.
		/// </summary>
		IEnumerator<double> IEnumerable<double>.GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}

		double IReadOnlyList<double>.this[int index] => this[index];
	}
}
