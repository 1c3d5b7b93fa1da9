/*
 * Wraps a native curvilinear grid overlay. The constructor that takes the empty flag leaves the
 * pointer and the data null and sets _mustDelete to true. SetupGrid2DCurveOverlay later stores the
 * native overlay, registers it with Grid2DOverlay as a generic grid overlay, and sets _mustDelete
 * to false.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Overlay displaying curvilinear grids
  /// </summary>
  public unsafe partial class Grid2DCurveOverlay : Grid2DOverlay, IDisposable
  {
    /// <summary>
    /// How the grid wraps around its edges
    /// </summary>
    public enum EWrapAroundType
    {
      NoWrapAround,
      HorizontalWrapAround,
      VerticalWrapAround
    };

    private bool _mustDelete;
    private CMz2DCurveGridOverlay* _overlay;
    private Grid2DCurveData _data;

    /// <summary>
    /// The flag argument is never read; it only selects this constructor.
    /// </summary>
    protected Grid2DCurveOverlay([MarshalAs(UnmanagedType.U1)] bool emtpy)
    {
      _mustDelete = true;
      _overlay = null;
      _data = null;
    }
    protected void SetupGrid2DCurveOverlay(CMz2DCurveGridOverlay* overlay)
    {
      _overlay = overlay;
      SetupGrid2DOverlay((CMz2DGridOverlay*)overlay);
      _mustDelete = false;
    }
    void ALTER_INHERITANCE()
    {
      DISPOSE_ALTERING_INHERITANCE();
    }
    /// <summary>
    /// Returns the stored pointer, which stays null until setup has run.
    /// </summary>
    internal CMz2DCurveGridOverlay* CGetData()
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
