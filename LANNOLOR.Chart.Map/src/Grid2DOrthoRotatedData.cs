/*
 * Adds rotation and a pivot point to the non-equidistant grid data. It keeps its own pointer of
 * the rotated native type and passes that pointer to the base setup as non-equidistant data. The
 * Rotation getter converts the native value from radians to degrees, and the setter passes the
 * value it is given together with true. Dispose runs DISPOSE_EX and then the base Dispose with the
 * same flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  using LANNOLOR.Generic.MikeZero;
  /// <summary>
  /// Grid data base class for orthogonal rotated grids
  /// </summary>
	public unsafe partial class Grid2DOrthoRotatedData:Grid2DOrthoNeqData
	{
		private CMz2DOrthoRotatedGridData* _gridData;
		private bool _mustDelete;
    protected Grid2DOrthoRotatedData ([MarshalAs(UnmanagedType.U1)] bool empty) : base(empty)
    {
    }
		protected 
    void SetupGrid2DOrthoRotatedData(CMz2DOrthoRotatedGridData* gridData)
    {
      _gridData = gridData;
      base.SetupGrid2DOrthoNeqData((CMz2DOrthoNeqGridData*)gridData);
      _mustDelete = false;
    }
    void ALTER_INHERITANCE()
    {
      DISPOSE_EX();
    }
    /// <summary>
    /// Forwards the x and y coordinate arrays with false as the trailing argument, whereas the base
    /// wrappers pass true.
    /// </summary>
    public override void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double[] x, double[] y, float[] z)
    {
      CreateGridAndGeometry(jNum, kNum, axisUnit, x, y, z, false);
    }
		public double Rotation
		{
			get
			{
				// Example: a native value of π/2 gives π/2 / π × 180 = 90.
				double val = NativeMethods.GetRotation(_gridData) / Math.PI * 180.0;
				GC.KeepAlive(this);
				return val;
			}
			set
			{
        double degrees = value;
				// The value is passed unconverted together with true, so the radian-to-degree step
				// happens only in the getter on this side.
				NativeMethods.SetRotation(_gridData, degrees, true);
				GC.KeepAlive(this);
			}
		}
		public void SetPivotPoint( double pivotX, double pivotY )
		{
			NativeMethods.SetPivotPoint( _gridData, pivotX, pivotY );
			GC.KeepAlive(this);
		}
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
      // Each branch uses finally so that the base Dispose still runs with the matching flag when
      // DISPOSE_EX throws.
      if (disposing)
      {
        try
        {
          DISPOSE_EX();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        try
        {
          DISPOSE_EX();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
	}
}
