using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  ///<summary>
  ///Overlay for computing iso (contour) lines for FEM flexible mesh
  ///grids with or without sigma-z layers
  /// Required data is of type FemGridData
   ///</summary>
  public unsafe partial class IsoFemGridOverlay:IsolineOverlay,IDisposable
  {
    void ALTER_INHERITANCE()
    {
		   DISPOSE_ALTERING_INHERITANCE();
    }
		private CMzIsoFemGridOverlay *_overlay;
    private bool _mustDelete;
    protected IsoFemGridOverlay()
    {
    }
		/// <summary>
		/// Stores the same pointer in the base and marks it as borrowed, so this wrapper will not
		/// free it.
		/// </summary>
		protected void SetupIsoFemGridOverlay(CMzIsoFemGridOverlay *overlay)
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
