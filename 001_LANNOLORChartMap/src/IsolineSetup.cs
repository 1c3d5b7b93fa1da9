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
    private void DISPOSE_ALTERING_INHERITANCE()
    {
      if (_mustDelete && _overlay != null)
        NativeMethods.Delete(_overlay);
      _overlay = null;
    }
  }

  public unsafe partial class Iso2DCurveGridOverlayEx
  {
    private void DISPOSE_EX()
    {
      // The native overlay is the one of the base class, which deletes it.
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
    private void DISPOSE_EX()
    {
      // The native overlay is the one of the base class, which deletes it.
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
    private unsafe void FreeHandle()
    {
      // The native overlay is the one of the base class, which deletes it.
      _overlay = null;
    }
  }
}
