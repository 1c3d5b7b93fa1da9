/*
 * Holds the native curvilinear grid data pointer and passes it up to Grid2DData, so one native
 * object serves as both the specific and the generic grid data. SetupGrid2DCurveData must run
 * before CGetGrid2DCurveData or the base accessor can return a usable pointer, and it also clears
 * _mustDelete.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Grid data base class for curvilinear grids
  /// </summary>
  public unsafe partial class Grid2DCurveData:Grid2DData,IDisposable
  {
    void ALTER_INHERITANCE()
    {
			DISPOSE_ALTERING_INHERITANCE();
    }

    private CMz2DCurveGridData* _gridData;
    private bool _mustDelete;
    internal virtual CMz2DCurveGridData *CGetGrid2DCurveData()
    {
      return _gridData;
    }

    protected void SetupGrid2DCurveData(CMz2DCurveGridData* gridData)
    {
      _gridData = gridData;
      base.SetupGrid2DData((CMz2DGridData*)gridData);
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
