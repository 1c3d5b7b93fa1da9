/*
 * Holds a native flow path data pointer for rotated orthogonal grids and exposes it internally
 * through CGetData. The public Dispose runs the virtual Dispose(true) and then suppresses
 * finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  public unsafe partial class Grid2DOrthoRotatedFlowPathData:IDisposable
  {
    void ALTER_INHERITANCE()
    {
			DISPOSE_ALTERING_INHERITANCE();
    }

    private CMz2DOrthoRotatedFlowPathData* _flowData;
    private bool _mustDelete;
    internal CMz2DOrthoRotatedFlowPathData *CGetData()
    {
      return _flowData;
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
