/*
 * Wraps native orthogonal non-equidistant grid data and registers the same pointer with Grid2DData
 * as generic grid data. The two public CreateGridAndGeometry overloads, one with z values and one
 * without, each forward to a longer overload and pass true as the extra final argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  using LANNOLOR.Generic.MikeZero;
  /// <summary>
  /// Grid data base class for orthogonal non equidistant grids
  /// </summary>
  public unsafe partial class Grid2DOrthoNeqData:Grid2DData,IDisposable
  {
    void ALTER_INHERITANCE()
    {
   		 DISPOSE_ALTERING_INHERITANCE();
    }

    private CMz2DOrthoNeqGridData* _gridData;
    private bool _mustDelete;
    protected void SetupGrid2DOrthoNeqData(CMz2DOrthoNeqGridData* gridData)
    {
      _gridData = gridData;
      base.SetupGrid2DData((CMz2DGridData*)gridData);
      _mustDelete = false;
    }
    /// <summary>
    /// Forwards jNum and kNum, the axis unit, the origin (x0, y0), the steps dx and dy, and z, and
    /// adds true as the trailing bool.
    /// </summary>
    public virtual void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double x0, double y0, double dx, double dy, float[] z)
    {
      CreateGridAndGeometry(jNum, kNum, axisUnit, x0, y0, dx, dy, z, true);
   }
    /// <summary>
    /// Same as the overload above but without z values, and it also passes true at the end.
    /// </summary>
    public virtual void CreateGridAndGeometry(int jNum, int kNum, eumUnit axisUnit, double x0, double y0, double dx, double dy)
    {
      CreateGridAndGeometry(jNum, kNum, axisUnit, x0, y0, dx, dy, true);
   }
    /// <summary>
    /// Returns the pointer stored by SetupGrid2DOrthoNeqData, which keeps its default value until
    /// that setup has run.
    /// </summary>
    internal CMz2DOrthoNeqGridData *CGetData()
    {
      return _gridData;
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
