/*
 * Wraps a native geo grid overlay held as a pointer and exposes its switches and placement
 * settings as .NET members. Each boolean property reads the native int as a bool, where any
 * nonzero value gives true, and writes 1 or 0 when set. The grid methods pass their doubles to
 * NativeMethods unchanged. Every property accessor and method calls GC.KeepAlive(this) after its
 * native call, and CGetOverlay returns the same pointer to the base class as a generic overlay.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
  ///<summary>
  ///Overlay for drawing a grid on top of the map data
  ///</summary>
  public unsafe partial class GeoGridOverlay : Overlay, IDisposable
  {
    void ALTER_INHERITANCE()
    {
      DISPOSE_ALTERING_INHERITANCE();
    }
    /// <summary>
    /// Every member passes this pointer straight to NativeMethods without a null check, so it must
    /// point at a live native overlay before any property or method is used.
    /// </summary>
    private CMzGeoGridOverlay* _overlay;
    public bool EnableLonLatGrid
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        int nb;
        // Normalises the native int: 0 gives false, and any other value, such as 2 or -1, gives
        // true.
        if (NativeMethods.GetLonLatGrid(_overlay) == 0)
          nb = 0;
        else
          nb = 1;
        // Keeps the wrapper reachable until the native call has returned, so finalization cannot
        // run while _overlay is still in use.
        GC.KeepAlive(this);
        return (nb != 0);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        // Converts the bool into the 1 or 0 int that the native setter takes.
        NativeMethods.SetLonLatGrid(_overlay, value ? 1 : 0);
        GC.KeepAlive(this);
      }
    }
    public bool EnableMapProjGrid
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        int nb;
        if (NativeMethods.GetMapProjGrid(_overlay) == 0)
          nb = 0;
        else
          nb = 1;
        GC.KeepAlive(this);
        return (nb != 0);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        NativeMethods.SetMapProjGrid(_overlay, value ? 1 : 0);
        GC.KeepAlive(this);
      }
    }
    public bool EnablePositiveNorthing
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        int nb;
        if (NativeMethods.GetPositiveNorthing(_overlay) == 0)
          nb = 0;
        else
          nb = 1;
        GC.KeepAlive(this);
        return (nb != 0);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        NativeMethods.SetPositiveNorthing(_overlay, value ? 1 : 0);
        GC.KeepAlive(this);
      }
    }
    public bool EnableEastingNorthingInThousands
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        int nb;
        if (NativeMethods.GetEastingNorthingInThousands(_overlay) == 0)
          nb = 0;
        else
          nb = 1;
        GC.KeepAlive(this);
        return (nb != 0);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        NativeMethods.SetEastingNorthingInThousands(_overlay, value ? 1 : 0);
        GC.KeepAlive(this);
      }
    }
    public bool EnableRasterInvert
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        int nb;
        if (NativeMethods.GetRasterInvert(_overlay) == 0)
          nb = 0;
        else
          nb = 1;
        GC.KeepAlive(this);
        return (nb != 0);
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        NativeMethods.SetRasterInvert(_overlay, value ? 1 : 0);
        GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// The point counts and spacings are passed as doubles in x, y, x, y order, and no range checks
    /// are made on this side.
    /// </summary>
    public void SetGridExtents(double xPoints, double yPoints, double xSpacing, double ySpacing)
    {
      NativeMethods.SetGridExtents(_overlay, xPoints, yPoints, xSpacing, ySpacing);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// The angle is forwarded unchanged, so no degree or radian conversion happens here.
    /// </summary>
    public void SetNYCRotation(double NYCRotation)
    {
      NativeMethods.SetNYCRotation(_overlay, NYCRotation);
      GC.KeepAlive(this);
    }
    public void SetGeoOrigin(double longitude, double latitude)
    {
      NativeMethods.SetGeoOrigin(_overlay, longitude, latitude);
      GC.KeepAlive(this);
    }
    public void SetOrigin(double xOrigin, double yOrigin)
    {
      NativeMethods.SetOrigin(_overlay, xOrigin, yOrigin);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Upcasts the same pointer so that base-class code sees this overlay as a generic CMzOverlay.
    /// </summary>
    internal override CMzOverlay* CGetOverlay()
    {
      return (CMzOverlay*)_overlay;
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
      DISPOSE_ALTERING_INHERITANCE();
    }

    /// <summary>
    /// Runs the virtual Dispose(true) and then tells the GC that this object no longer needs a
    /// finalizer call.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
