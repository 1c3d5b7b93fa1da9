using System;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
	/// <summary>
	/// Location whose geometry is a coordinate sequence tagged with a projection name, exposed to
	/// COM.
	/// </summary>
	[Guid("782C829E-A007-499b-9F62-C92DBF94360D")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ITwoDLocation : ILocation
	{
		/// <summary>
		/// The spatial projection of the points
		/// </summary>
		string CoordinateProjection { get; set; }

		/// <summary>
		/// The points describing the location
		/// </summary>
		ICoordinateSequence Points { get; set; }

		/// <summary>
		/// Information of editorial or other character
		/// </summary>
		string Info { get; set; }
	}
} 
