/*
 * A table of X, Y and Z values built by adding triples, with Sort, Validate and lookups of Y and Z
 * from X.
 */
using System;

using System.Runtime.InteropServices;


namespace LANNOLOR.Mike1D.Generic
{
	[Guid( "B11DE299-C902-44e5-A5B7-F0324E1B97DE")]			
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IXYZTable
	{
      double[] XValues { get; }
      double[] YValues { get; }
      double[] ZValues { get; }

      double YFromX(double x);
      double ZFromX(double x);
      IDiagnostics Validate();

      void Add(IXYZTriple obj);
      
      void Sort();
	}
}
