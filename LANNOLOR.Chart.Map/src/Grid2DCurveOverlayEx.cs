/*
 * Extends the curvilinear grid overlay with its own pointer of the extended native type, and setup
 * passes that pointer down the chain as a plain curvilinear overlay. Dispose runs DISPOSE_EX first
 * and then the base Dispose with the same flag. The finally blocks make the base cleanup run even
 * when DISPOSE_EX throws.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Extended overlay displaying curvilinear grids
  /// </summary>
  public unsafe partial class Grid2DCurveOverlayEx : Grid2DCurveOverlay
  {
    private bool _mustDelete;
    private CMz2DCurveGridOverlayEx* _overlay;
    private Grid2DCurveData _data;

    protected Grid2DCurveOverlayEx([MarshalAs(UnmanagedType.U1)] bool emtpy) : base(emtpy)
    {
      _mustDelete = true;
      _overlay = null;
      _data = null;
    }
    protected void SetupGrid2DCurveOverlayEx(CMz2DCurveGridOverlayEx* overlay)
    {
      _overlay = overlay;
      SetupGrid2DCurveOverlay((CMz2DCurveGridOverlay*)overlay);
      _mustDelete = false;
    }
    void ALTER_INHERITANCE()
    {
      DISPOSE_EX();
    }
    /// <summary>
    /// Hides the base CGetData so that callers holding this type get the extended pointer.
    /// </summary>
    internal new CMz2DCurveGridOverlayEx* CGetData()
    {
      return _overlay;
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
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
