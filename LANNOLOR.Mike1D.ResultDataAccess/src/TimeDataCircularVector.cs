/*
 * Holds one float array per time step in a FifoQueue base and serves ITimeData reads and writes by
 * time step and element index. Each array is meant to be _numberOfElements long.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	public class TimeDataCircularVector : FifoQueue<float[]>, ITimeData
	{
		private int _numberOfElements;
		public TimeDataCircularVector(int numberOfElements)
		{
			_numberOfElements = numberOfElements;
		}

		public TimeDataCircularVector(int numberOfElements, int capacity) : base(capacity)
		{
			_numberOfElements = numberOfElements;
		}

		public int NumberOfTimeSteps => Count;

		public int NumberOfElements => _numberOfElements;

		public void Add()
		{
			// Appends a zero-filled array of the configured length.
			Add(new float[_numberOfElements]);
		}

		public void Add(float elementValue)
		{
			// Allowed only when each step holds one element; the value is wrapped in a one-item
			// array.
			if (_numberOfElements != 1)
				throw new InvalidOperationException("Adding single value to vector item");
			Add(new[] {elementValue});
		}

		public float GetValue(int timestepIndex, int elementIndex)
		{
			return this[timestepIndex][elementIndex];
		}

		public float[] GetValues(int timestepIndex)
		{
			// Returns the stored array itself, so changes the caller makes to it change the queued
			// data.
			return this[timestepIndex];
		}

		public void SetValue(int timestepIndex, int elementIndex, float value)
		{
			this[timestepIndex][elementIndex] = value;
		}

		public void SetValues(int timestepIndex, float[] values)
		{
			if (values.Length != _numberOfElements)
				throw new ArgumentException("Size of values does not match size of item");
			// A null slot gets a fresh array before the copy, so SetValues also works on steps
			// stored as null.
			if (this[timestepIndex] == null)
				this[timestepIndex] = new float[_numberOfElements];
			values.CopyTo(this[timestepIndex], 0);
		}
	}
}
