/*
 * Wraps native grid data and grid overlays for orthogonal, rotated, curvilinear, flow-path and geo
 * grids. Each class holds a pointer to a native object, and its private cleanup method deletes
 * that object when the wrapper owns it, then sets the pointer to null so a second call does
 * nothing. The CreateGridAndGeometry overloads all end in one call that passes the grid size, axis
 * unit, node coordinates and values to the native grid. The equidistant overloads first build
 * their coordinate arrays with Axis. Overlays also drop their reference to the data object when
 * released.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
  using LANNOLOR.Generic.MikeZero;

  public unsafe partial class Grid2DOrthoNeqData
  {
    /// <summary>
    /// Used by subclasses, which hand in their native grid through their setup.
    /// </summary>
    protected Grid2DOrthoNeqData([MarshalAs(UnmanagedType.U1)] bool empty)
    {
      // No native grid exists yet, so release deletes nothing; the flag marks any grid set later
      // as owned by this wrapper.
      _gridData = null;
      _mustDelete = true;
    }
    /// <summary>
    /// Sets a jNum x kNum grid with nodes at x0 + j*dx, y0 + k*dy and the node values z
    /// (jNum*kNum values, j running fastest; null gives delete values).
    /// </summary>
    public virtual void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double x0, double y0, double dx, double dy, float[] z, [MarshalAs(UnmanagedType.U1)] bool bEquidistant)
    {
      // Turns origin and spacing into coordinate arrays; for example, x0 = 10, dx = 2 and jNum = 3
      // give x = {10, 12, 14}.
      CreateGridAndGeometry(jNum, kNum, axisUnit, Axis(x0, dx, jNum), Axis(y0, dy, kNum), z, bEquidistant);
    }
    public virtual void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double x0, double y0, double dx, double dy, [MarshalAs(UnmanagedType.U1)] bool bEquidistant)
    {
      // Same as the overload above, with no node values.
      CreateGridAndGeometry(jNum, kNum, axisUnit, x0, y0, dx, dy, null, bEquidistant);
    }
    /// <summary>
    /// Sets a jNum x kNum grid with node coordinates x (jNum values) and y (kNum values).
    /// </summary>
    public virtual void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double[] x, double[] y, float[] z)
    {
      // Explicit coordinate arrays are passed as non-equidistant, even when their spacing is even.
      CreateGridAndGeometry(jNum, kNum, axisUnit, x, y, z, false);
    }
    public virtual void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double[] x, double[] y, float[] z, [MarshalAs(UnmanagedType.U1)] bool bEquidistant)
    {
      // The unit enum is passed to the native call as its integer value.
      NativeMethods.SetGridGeometry(_gridData, jNum, kNum, (int)axisUnit, x, y, z, bEquidistant);
      // Keeps this wrapper, and so its native grid, from being finalized while the native call is
      // still running.
      GC.KeepAlive(this);
    }
    internal static double[] Axis(double x0, double dx, int n)
    {
      // Each coordinate is computed as x0 + i*dx instead of by repeated addition, so rounding does
      // not build up along the axis; n = 0 gives an empty array.
      double[] x = new double[n];
      for (int i = 0; i < n; i++)
        x[i] = x0 + i * dx;
      return x;
    }
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      // Deletes the grid only if this wrapper owns it; clearing the pointer makes a repeated
      // release do nothing.
      if (_mustDelete && _gridData != null)
        NativeMethods.Delete(_gridData);
      _gridData = null;
    }
  }

  public unsafe partial class Grid2DOrthoNeqOverlay
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public Grid2DOrthoNeqOverlay() : this(true)
    {
      // The this(true) constructor runs first; the native overlay is then created and handed to
      // the base setup as a 2D grid overlay.
      _overlay = NativeMethods.Create<CMz2DOrthoNeqGridOverlay>("2DOrthoNeqGridOverlay");
      SetupGrid2DOverlay((CMz2DGridOverlay*)_overlay);
    }
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
      // Only the reference to the data object is dropped; the data itself is not deleted here.
      _data = null;
    }
  }

  public unsafe partial class Grid2DOrthoRotatedData
  {
    private void DISPOSE_EX()
    {
      if (_mustDelete && _gridData != null)
        NativeMethods.Delete(_gridData);
      _gridData = null;
    }
  }

  public unsafe partial class Grid2DOrthoRotatedOverlay
  {
    private void DISPOSE_EX()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
      _data = null;
    }
  }

  public unsafe partial class Grid2DCurveData
  {
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _gridData != null)
        NativeMethods.Delete(_gridData);
      _gridData = null;
    }
  }

  public unsafe partial class Grid2DCurveOverlay
  {
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
      _data = null;
    }
  }

  public unsafe partial class Grid2DCurveOverlayEx
  {
    private void DISPOSE_EX()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
      _data = null;
    }
  }

  public unsafe partial class Grid2DOrthoRotatedFlowPathData
  {
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _flowData != null)
        NativeMethods.Delete(_flowData);
      _flowData = null;
    }
  }

  public unsafe partial class Grid2DOrthoRotatedFlowPathOverlay
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public Grid2DOrthoRotatedFlowPathOverlay()
    {
      // The native overlay is passed to setup before ownership is marked, so release will delete
      // it.
      SetupGrid2DOrthoRotatedFlowPathOverlay(NativeMethods.Create<CMz2DOrthoRotatedFlowPathOverlay>("2DOrthoRotatedFlowPathOverlay"));
      _mustDelete = true;
    }
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
      _data = null;
    }
  }

  public unsafe partial class GeoGridOverlay
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public GeoGridOverlay()
    {
      _overlay = NativeMethods.Create<CMzGeoGridOverlay>("GeoGridOverlay");
    }
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      // There is no ownership check here, so the overlay created in the constructor is deleted on
      // release.
      if (_overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }
}
