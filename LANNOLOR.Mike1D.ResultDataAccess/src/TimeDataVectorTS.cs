using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Class TimeDataVectorTS.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]     
	[Guid("49364327-13F3-4B84-8D8C-5CAAE2324FAA")]
	[ComVisible(true)]
	[Serializable()]
	public class TimeDataVectorTS : ITimeData
	{
		/// <summary>
		/// The _number of elements
		/// </summary>
		private int _numberOfElements;
		/// <summary>
		/// The _data
		/// </summary>
		private List<float>[] _data;
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeDataVectorTS"/> class.
		/// </summary>
		/// <param name="numberOfElements">The number of elements.</param>
		public TimeDataVectorTS(int numberOfElements)
		{
			// Data is stored per element, with one list of time steps each, so element i at step t
			// is _data[i][t].
			_numberOfElements = numberOfElements;
			_data = new List<float>[_numberOfElements];
			// Every element list must exist, since all later operations loop over every element.
			for (int i = 0; i < _numberOfElements; i++)
			{
				_data[i] = new List<float>();
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeDataVectorTS"/> class.
		/// </summary>
		/// <param name="numberOfElements">The number of elements.</param>
		/// <param name="capacity">The capacity.</param>
		public TimeDataVectorTS(int numberOfElements, int capacity)
		{
			_numberOfElements = numberOfElements;
			_data = new List<float>[_numberOfElements];
			for (int i = 0; i < _numberOfElements; i++)
			{
				// The capacity is given to each element list, so the total reserved size is
				// numberOfElements times capacity.
				_data[i] = new List<float>(capacity);
			}
		}
		/// <summary>
		/// Gets the number of time steps.
		/// </summary>
		/// <value>The number of time steps.</value>
		public int NumberOfTimeSteps => _data[0].Count;
		/// <summary>
		/// Gets the number of elements.
		/// </summary>
		/// <value>The number of elements.</value>
		public int NumberOfElements => _numberOfElements;
		/// <summary>
		/// Adds the default values based on the number of elements.
		/// </summary>
		public void Add()
		{
			// One value is added to every element list so that all lists keep the same length.
			for (int i = 0; i < _numberOfElements; i++)
			{
				_data[i].Add(0);
			}
		}
		/// <summary>
		/// Adds the specified element value.
		/// </summary>
		/// <param name="elementValue">The element value.</param>
		/// <exception cref="InvalidOperationException">Adding single value to vector item</exception>
		public void Add(float elementValue)
		{
			if (_numberOfElements != 1)
				throw new InvalidOperationException("Adding single value to vector item");
			_data[0].Add(elementValue);
		}
		/// <summary>
		/// Adds the specified element values.
		/// </summary>
		/// <param name="elementValues">The element values.</param>
		public void Add(float[] elementValues)
		{
			// Only the first _numberOfElements values are read. A shorter array throws partway
			// through, and the lists already extended are left one step longer than the others.
			for (int i = 0; i < _numberOfElements; i++)
			{
				_data[i].Add(elementValues[i]);
			}
		}
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="elementIndex">Index of the element.</param>
		/// <returns>System.Single.</returns>
		public float GetValue(int timestepIndex, int elementIndex)
		{
			// The element index comes first here because the storage is element-major.
			return _data[elementIndex][timestepIndex];
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <returns>System.Single[].</returns>
		public float[] GetValues(int timestepIndex)
		{
			// A new array is assembled for every call, so writes to it do not reach the stored
			// data.
			var values = new float[_numberOfElements];
			for (int i = 0; i < _numberOfElements; i++)
			{
				values[i] = _data[i][timestepIndex];
			}
			return values;
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="elementIndex">Index of the element.</param>
		/// <param name="value">The value.</param>
		public void SetValue(int timestepIndex, int elementIndex, float value)
		{
			_data[elementIndex][timestepIndex] = value;
		}

		/// <summary>
		/// Sets the values.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="values">The values.</param>
		/// <exception cref="ArgumentException">Size of values does not match size of item</exception>
		public void SetValues(int timestepIndex, float[] values)
		{
			if (values.Length != _numberOfElements)
				throw new ArgumentException("Size of values does not match size of item");
			for (int i = 0; i < _numberOfElements; i++)
			{
				_data[i][timestepIndex] = values[i];
			}
		}
		/// <summary>
		/// Removes at.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveAt(int index)
		{
			// Removes the time step from every element list so that they stay the same length.
			for (int i = 0; i < _numberOfElements; i++)
			{
				_data[i].RemoveAt(index);
			}
		}
		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < _numberOfElements; i++)
				_data[i].Clear();
		}
	}
}
