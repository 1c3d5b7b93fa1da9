using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Overlay for computing iso (contour) lines for orthogonal grids,
  /// equidistant or not.
  /// </summary>
  public unsafe partial class Iso2DOrthoNeqGridOverlay : IsolineOverlay, IDisposable
  {
    void ALTER_INHERITANCE()
    {
			DISPOSE_ALTERING_INHERITANCE();
    }
    private CMzIso2DOrthoNeqGridOverlay* _overlay;
    private bool _mustDelete;
    /// <summary>
    /// Empty constructor is protected and should not be used.
    /// <seealso cref="Iso2DOrthoRotatedGridOverlay"/>
    /// </summary>
    protected Iso2DOrthoNeqGridOverlay()
    {
    }
    protected void SetupIso2DOrthoNeqGridOverlay(CMzIso2DOrthoNeqGridOverlay *overlay)
    {
      _overlay = overlay;
      base.SetupIsolineOverlay((CMzIsolineOverlay*)overlay);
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
