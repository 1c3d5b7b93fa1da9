/*
 * Wraps a native flow path overlay and gives the ZOverlay base the same pointer cast two ways, as
 * a generic overlay and as a z overlay. Setup stores the pointer and clears _mustDelete, but
 * unlike the grid overlays it calls no base setup.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Overlay displaying flow paths on rotated orthogonal grids
  /// </summary>
  public unsafe partial class Grid2DOrthoRotatedFlowPathOverlay : ZOverlay, IDisposable
  {
    private bool _mustDelete;
    private CMz2DOrthoRotatedFlowPathOverlay* _overlay;
    private Grid2DOrthoRotatedFlowPathData _data;

    protected void SetupGrid2DOrthoRotatedFlowPathOverlay(CMz2DOrthoRotatedFlowPathOverlay* overlay)
    {
      _overlay = overlay;
      _mustDelete = false;
    }
    void ALTER_INHERITANCE()
    {
      DISPOSE_ALTERING_INHERITANCE();
    }
    /// <summary>
    /// Returns the _data field as it stands, and setup does not assign that field.
    /// </summary>
    public Grid2DOrthoRotatedFlowPathData GetFlowData()
    {
      return _data;
    }
    internal override CMzOverlay* CGetOverlay()
    {
      return (CMzOverlay*)_overlay;
    }
    internal override CMzZOverlay* CGetZOverlay()
    {
      return (CMzZOverlay*)_overlay;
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
