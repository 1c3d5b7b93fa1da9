/*
 * A mutable triple of X, Y and Z doubles that can be compared and cloned, exposed to COM as a dual
 * interface.
 */
using System;

using System.Runtime.InteropServices;


namespace LANNOLOR.Mike1D.Generic
{
   [Guid("8D1EBA66-EBF9-416b-80B4-334C383EF31B")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IXYZTriple: IComparable, ICloneable
	{
		double X { get; set; }
		double Y { get; set; }
		double Z { get; set; }
	}
}
