/*
 * A table of X and Y values that is sized with Resize, filled with Set and read by index or as
 * arrays. It looks up Y from X and X from Y, optionally with a chosen extrapolation type, exposes
 * the minimum and maximum X, and Validate returns diagnostics.
 */
using System;

using System.Runtime.InteropServices;



namespace LANNOLOR.Mike1D.Generic
{
	[Guid( "B11DE298-C902-44e5-A5B7-F0324E1B97DE")]			
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface IXYTable
	{
      double YFromX(double x);
      double XFromY(double y);
      double YFromX(double x, ExtrapolationTypes extrapolationType);
      double XFromY(double y, ExtrapolationTypes extrapolationType);
      Diagnostics Validate();

      int Count { get; }
      void Resize(int newSize);
      void Set(int index, double x, double y);

      double MinimumX { get; }
      double MaximumX { get; }

      double[] XValues { get; }
      double[] YValues { get; }

		double this[int i, int j] { get; set; }
	}
}
