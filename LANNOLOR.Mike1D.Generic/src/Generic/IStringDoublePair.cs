/*
 * A COM-visible pair of one string and one double, used where a generic KeyValuePair cannot cross
 * into COM.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
   [Guid("24D41111-A7FA-4575-AA26-A4F3D1CCA328")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IStringDoublePair
   {
      String String { get; }
      Double Double { get; }
   }
}
