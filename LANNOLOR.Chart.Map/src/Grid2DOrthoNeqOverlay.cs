/*
 * Wraps a native orthogonal non-equidistant grid overlay. The constructor that takes the empty
 * flag leaves the pointer and the data null with _mustDelete set to true.
 * SetupGrid2DOrthoNeqOverlay then stores the native overlay, hands it to Grid2DOverlay as a
 * generic grid overlay, and clears _mustDelete.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Overlay displaying orthogonal non equidistant grids
  /// </summary>
  public unsafe partial class Grid2DOrthoNeqOverlay : Grid2DOverlay, IDisposable
  {
    private bool _mustDelete;
    private CMz2DOrthoNeqGridOverlay* _overlay;
    private Grid2DOrthoNeqData _data;

    /// <summary>
    /// The flag is never read, and the rotated overlay subclass chains to this constructor.
    /// </summary>
    protected Grid2DOrthoNeqOverlay([MarshalAs(UnmanagedType.U1)] bool emtpy)
    {
      _mustDelete = true;
      _overlay = null;
      _data = null;
    }
    protected void SetupGrid2DOrthoNeqOverlay(CMz2DOrthoNeqGridOverlay* overlay)
    {
      _overlay = overlay;
      SetupGrid2DOverlay((CMz2DGridOverlay*)overlay);
      _mustDelete = false;
    }
    void ALTER_INHERITANCE()
    {
      DISPOSE_ALTERING_INHERITANCE();
    }
    internal CMz2DOrthoNeqGridOverlay* CGetData()
    {
      return _overlay;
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
