/*
 * Wraps a native curvilinear isoline overlay. Setup stores the pointer, registers it with
 * IsolineOverlay as a generic isoline overlay so that the contour methods there act on it, and
 * clears _mustDelete. The public Dispose runs the virtual Dispose(true) and then suppresses
 * finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  ///<summary>
  ///Overlay for computing iso (contour) lines for curvilinear grids
  /// Required data is of type Grid2DCurveData
  ///</summary>
  public unsafe partial class Iso2DCurveGridOverlay:IsolineOverlay,IDisposable
  {
    void ALTER_INHERITANCE()
    {
      DISPOSE_ALTERING_INHERITANCE();
    }
    private CMzIso2DCurveGridOverlay* _overlay;
    private bool _mustDelete;
    protected
    void SetupIso2DCurveGridOverlay(CMzIso2DCurveGridOverlay* overlay)
    {
      _overlay = overlay;
      base.SetupIsolineOverlay((CMzIsolineOverlay *)overlay);
      _mustDelete = false;
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
      DISPOSE_ALTERING_INHERITANCE();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
