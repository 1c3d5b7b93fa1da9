using System;

namespace LANNOLOR.Mike1D.Generic.Spatial
{
	/// <summary>
	/// Represents an error introduced by spatial segment
	/// </summary>
	public class SpatialException : Exception
	{
		/// <summary>
		/// Instance a new instance of the <see cref="SpatialException"/> class giving it a specific error message
		/// </summary>
		/// <param name="message">The specific error message associated with the exception</param>
		public SpatialException(string message) : base(message)
		{
		}
	}
}
