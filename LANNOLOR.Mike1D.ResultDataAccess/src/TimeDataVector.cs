using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Class TimeDataVector.
	/// Implements the <see cref="System.Collections.Generic.List{System.Single}" />
	/// Implements the <see cref="ITimeData" />
	/// </summary>
	/// <seealso cref="System.Collections.Generic.List{System.Single}" />
	/// <seealso cref="ITimeData" />
	[ClassInterface(ClassInterfaceType.None)]     
	[Guid("C035C0F0-F773-4FD9-BAA9-680193F2CE57")]
	[ComVisible(true)]
	[Serializable()]
	public class TimeDataVector : List<float[]>, ITimeData
	{
		/// <summary>
		/// The _number of elements
		/// </summary>
		private int _numberOfElements;
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeDataVector"/> class.
		/// </summary>
		/// <param name="numberOfElements">The number of elements.</param>
		public TimeDataVector(int numberOfElements)
		{
			// The element count is fixed here and later sets and adds are checked against it.
			_numberOfElements = numberOfElements;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeDataVector"/> class.
		/// </summary>
		/// <param name="numberOfElements">The number of elements.</param>
		/// <param name="capacity">The capacity.</param>
		public TimeDataVector(int numberOfElements, int capacity) : base(capacity)
		{
			_numberOfElements = numberOfElements;
		}
		/// <summary>
		/// Gets the number of time steps.
		/// </summary>
		/// <value>The number of time steps.</value>
		public int NumberOfTimeSteps => Count;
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
			// Appends a new zero-filled array of the element count as one more time step.
			Add(new float[_numberOfElements]);
		}
		/// <summary>
		/// Adds the single value.
		/// </summary>
		/// <param name="elementValue">The element value.</param>
		/// <exception cref="InvalidOperationException">Adding single value to vector item</exception>
		public void Add(float elementValue)
		{
			// A bare float is only accepted when each time step holds exactly one element.
			if (_numberOfElements != 1)
				throw new InvalidOperationException("Adding single value to vector item");
			Add(new[] {elementValue});
		}
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the time step.</param>
		/// <param name="elementIndex">Index of the element.</param>
		/// <returns>System.Single.</returns>
		public float GetValue(int timestepIndex, int elementIndex)
		{
			return this[timestepIndex][elementIndex];
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <param name="timestepIndex">Index of the time step.</param>
		/// <returns>System.Single[].</returns>
		public float[] GetValues(int timestepIndex)
		{
			// Returns the stored array itself, not a copy, so writes to it change the stored data.
			return this[timestepIndex];
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the time step.</param>
		/// <param name="elementIndex">Index of the element.</param>
		/// <param name="value">The value.</param>
		public void SetValue(int timestepIndex, int elementIndex, float value)
		{
			// Throws if the time step holds a null array, since no array is created here, unlike
			// SetValues.
			this[timestepIndex][elementIndex] = value;
		}

		/// <summary>
		/// Sets the values.
		/// </summary>
		/// <param name="timestepIndex">Index of the time step.</param>
		/// <param name="values">The values.</param>
		/// <exception cref="ArgumentException">Size of values does not match size of item</exception>
		public void SetValues(int timestepIndex, float[] values)
		{
			if (values.Length != _numberOfElements)
				throw new ArgumentException("Size of values does not match size of item");
			// A time step can hold null, for instance after List.Add(null), so an array is created
			// before the copy.
			if (this[timestepIndex] == null)
				this[timestepIndex] = new float[_numberOfElements];
			// Copies into the existing array so that references already handed out by GetValues
			// see the new values.
			values.CopyTo(this[timestepIndex], 0);
		}
	}
}
