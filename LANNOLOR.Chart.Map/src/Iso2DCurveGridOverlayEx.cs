/*
 * Adds an extended native pointer field to the curvilinear isoline overlay. Its Dispose override
 * runs DISPOSE_EX and then, in a finally block, the base Dispose with the same flag. This way the
 * base cleanup runs even when DISPOSE_EX throws.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  ///<summary>
  ///Overlay for computing iso (contour) lines for curvilinear grids
  /// Required data is of type Grid2DCurveData
  ///</summary>
  public unsafe partial class Iso2DCurveGridOverlayEx:Iso2DCurveGridOverlay
  {
    void ALTER_INHERITANCE()
    {
    	DISPOSE_EX();
    }

    private CMzIso2DCurveGridOverlayEx* _overlay;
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
