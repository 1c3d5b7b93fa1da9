/*
 * Extends the non-equidistant grid overlay with a pointer of the rotated type. Setup stores the
 * pointer and passes it down as a non-equidistant overlay, so both levels point at the same native
 * object. Dispose runs DISPOSE_EX and then, in a finally block, the base Dispose with the same
 * flag, so the base cleanup happens even if DISPOSE_EX throws.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Overlay displaying rotated orthogonal grids
  /// </summary>
  public unsafe partial class Grid2DOrthoRotatedOverlay : Grid2DOrthoNeqOverlay
  {
    private bool _mustDelete;
    private CMz2DOrthoRotatedGridOverlay* _overlay;
    private Grid2DOrthoRotatedData _data;

    protected Grid2DOrthoRotatedOverlay([MarshalAs(UnmanagedType.U1)] bool emtpy) : base(emtpy)
    {
      _mustDelete = true;
      _overlay = null;
      _data = null;
    }
    protected void SetupGrid2DOrthoRotatedOverlay(CMz2DOrthoRotatedGridOverlay* overlay)
    {
      _overlay = overlay;
      SetupGrid2DOrthoNeqOverlay((CMz2DOrthoNeqGridOverlay*)overlay);
      _mustDelete = false;
    }
    void ALTER_INHERITANCE()
    {
      DISPOSE_EX();
    }
    /// <summary>
    /// Hides the base CGetData so that callers holding this type get the rotated pointer.
    /// </summary>
    internal new CMz2DOrthoRotatedGridOverlay* CGetData()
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
