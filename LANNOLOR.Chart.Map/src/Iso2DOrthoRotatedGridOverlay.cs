/*
 * Adds a rotated native pointer field to the non-equidistant isoline overlay. Its Dispose override
 * runs DISPOSE_EX and then, in a finally block, the base Dispose with the same flag. This keeps
 * the base cleanup running even if DISPOSE_EX throws.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  ///<summary>
  ///Overlay for computing iso (contour) lines for rotated orthogonal grids,
  /// equidistant or not.
  ///</summary>

  public unsafe partial class Iso2DOrthoRotatedGridOverlay:Iso2DOrthoNeqGridOverlay
  {
    void ALTER_INHERITANCE()
    {
    	DISPOSE_EX();
    }

    private CMzIso2DOrthoRotatedGridOverlay* _overlay;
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
