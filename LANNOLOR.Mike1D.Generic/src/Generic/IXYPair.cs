/*
 * A mutable pair of X and Y doubles that can be compared and cloned, exposed to COM as a dual
 * interface.
 */
using System;

using System.Runtime.InteropServices;


namespace LANNOLOR.Mike1D.Generic
{
   [Guid("8D1EBA65-EBF9-416b-80B4-334C383EF31B")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IXYPair : IComparable, ICloneable
	{
		double X { get; set; }
		double Y { get; set; }
	}
}
