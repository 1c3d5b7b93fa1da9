using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Class TimeDataValue.
	/// Implements the <see cref="System.Collections.Generic.List{System.Single}" />
	/// Implements the <see cref="ITimeData" />
	/// </summary>
	/// <seealso cref="System.Collections.Generic.List{System.Single}" />
	/// <seealso cref="ITimeData" />
	[ClassInterface(ClassInterfaceType.None)]     
	[Guid("7450533A-1F53-455B-8D22-FC89FF2FC808")]
	[ComVisible(true)]
	[Serializable()]
	public class TimeDataValue : List<float>, ITimeData, INumericArray, IReadOnlyList<double>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeDataValue"/> class.
		/// </summary>
		public TimeDataValue()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeDataValue"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		public TimeDataValue(int capacity) : base(capacity)
		{
		}
		/// <summary>
		/// Gets the number of time steps.
		/// </summary>
		/// <value>The number of time steps.</value>
		public int NumberOfTimeSteps => this.Count;
		/// <summary>
		/// Gets the number of elements.
		/// </summary>
		/// <value>The number of elements.</value>
		public int NumberOfElements => 1;
		/// <summary>
		/// Adds a time data value 0.
		/// </summary>
		public void Add()
		{
			// Appends one zero value, giving this item one more time step.
			base.Add(0);
		}
		/// <summary>
		/// Adds the specified element values.
		/// </summary>
		/// <param name="elementValues">The element values.</param>
		/// <exception cref="ArgumentException">Adding vector values to single value item</exception>
		public void Add(float[] elementValues)
		{
			// A single-value item holds exactly one element per time step, so any other array
			// length is rejected instead of being truncated.
			if (elementValues.Length != 1)
				throw new ArgumentException("Adding vector values to single value item");
			base.Add(elementValues[0]);
		}
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <returns>System.Double.</returns>
		public double GetValue(int timestepIndex)
		{
			// The float is widened to double here, so the result carries no more precision than
			// was stored.
			return this[timestepIndex];
		}
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="elementIndex">Index of the element.</param>
		/// <returns>System.Single.</returns>
		public float GetValue(int timestepIndex, int elementIndex)
		{
			// There is only one element, so elementIndex is ignored and any value of it returns
			// the time step value.
			return this[timestepIndex];
		}
		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <returns>System.Single[].</returns>
		public float[] GetValues(int timestepIndex)
		{
			// A new one-element array is returned on every call, so changing it does not change
			// the stored value.
			return new[] {this[timestepIndex]};
		}
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="value">The value.</param>
		public void SetValue(int timestepIndex, double value)
		{
			// Narrowed to float for storage, so a double read back through GetValue may differ
			// from the value set.
			this[timestepIndex] = (float) value;
		}
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="elementIndex">Index of the element.</param>
		/// <param name="value">The value.</param>
		public void SetValue(int timestepIndex, int elementIndex, float value)
		{
			// elementIndex is ignored, as there is only one element per time step.
			this[timestepIndex] = value;
		}
		/// <summary>
		/// Sets the values.
		/// </summary>
		/// <param name="timestepIndex">Index of the timestep.</param>
		/// <param name="values">The values.</param>
		/// <exception cref="ArgumentException">Size of values does not match size of item</exception>
		public void SetValues(int timestepIndex, float[] values)
		{
			if (values.Length != 1)
				throw new ArgumentException("Size of values does not match size of item");
			this[timestepIndex] = values[0];
		}
		/// <summary>
		/// Returns an enumerator over the values as doubles.
		/// </summary>
		/// <returns>The enumerator.</returns>
		IEnumerator<double> IEnumerable<double>.GetEnumerator()
		{
			// Serves the IReadOnlyList of double view, widening each stored float while keeping
			// index order.
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}
		/// <summary>
		/// Gets the value at the specified index as a double.
		/// </summary>
		/// <param name="index">The index.</param>
		double IReadOnlyList<double>.this[int index] => GetValue(index);
	}
}
