using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
  public unsafe abstract partial class IsolineOverlay
  {
    public partial class IsoPolyLine
    {
      /// <summary>
      /// The iso level (contour value) of this polyline
      /// </summary>
      public double IsoLevel
      {
        get
        {
          double value = NativeMethods.GetPolylineIsoLevel(_ptr);
          GC.KeepAlive(this);
          return value;
        }
      }
    }
  }

  public unsafe partial class Iso2DCurveGridOverlay
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public Iso2DCurveGridOverlay()
    {
      SetupIso2DCurveGridOverlay(NativeMethods.Create<CMzIso2DCurveGridOverlay>("Iso2DCurveGridOverlay"));
      _mustDelete = true;
    }
    /// <summary>
    /// Used by subclasses, which hand in their native overlay through SetupIso2DCurveGridOverlay.
    /// </summary>
    protected Iso2DCurveGridOverlay([MarshalAs(UnmanagedType.U1)] bool empty)
    {
    }
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }

  public unsafe partial class Iso2DCurveGridOverlayEx
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public Iso2DCurveGridOverlayEx() : base(true)
    {
      _overlay = NativeMethods.Create<CMzIso2DCurveGridOverlayEx>("Iso2DCurveGridOverlayEx");
      SetupIso2DCurveGridOverlay((CMzIso2DCurveGridOverlay*)_overlay);
    }
    private void DISPOSE_EX()
    {
      // The base class only borrows the native overlay; this object deletes it.
      if (_overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }

  public unsafe partial class Iso2DOrthoNeqGridOverlay
  {
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }

  public unsafe partial class Iso2DOrthoRotatedGridOverlay
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public Iso2DOrthoRotatedGridOverlay()
    {
      _overlay = NativeMethods.Create<CMzIso2DOrthoRotatedGridOverlay>("Iso2DOrthoRotatedGridOverlay");
      SetupIso2DOrthoNeqGridOverlay((CMzIso2DOrthoNeqGridOverlay*)_overlay);
    }
    private void DISPOSE_EX()
    {
      // The base class only borrows the native overlay; this object deletes it.
      if (_overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }

  public unsafe partial class IsoFemGridOverlay
  {
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }

  public partial class IsoFemVolGridOverlay
  {
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public unsafe IsoFemVolGridOverlay()
    {
      _overlay = NativeMethods.Create<CMzIsoFvolGridOverlay>("IsoFvolGridOverlay");
      SetupIsoFemGridOverlay((CMzIsoFemGridOverlay*)_overlay);
    }
    private unsafe void FreeHandle()
    {
      // The base class only borrows the native overlay; this object deletes it.
      if (_overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }
}
