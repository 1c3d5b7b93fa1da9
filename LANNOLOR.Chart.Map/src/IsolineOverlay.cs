/*
 * Base for contour overlays: subclasses pass their native isoline overlay to SetupIsolineOverlay,
 * and the overlay methods then call NativeMethods on that pointer and call GC.KeepAlive(this)
 * after each call. Results are reached by index: GetIsoLevelCount gives the levels,
 * GetPolylineCount gives the polylines of each level, and GetPolyline fetches one of them. The
 * vertex count, closed check and orientation check then take the returned IsoPolyLine, which is
 * only a wrapper around a native polyline pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
  ///<summary>
  ///Isoline overlay base class for computing contours (isolines)
  ///Not an actual graphic overlay, mostly supporting other overlays. Contours must be
  ///computed before drawing the result.
  ///</summary>
  public unsafe abstract partial class IsolineOverlay:MapOverlay
  {
    private CMzIsolineOverlay* _overlay;
		protected
    void SetupIsolineOverlay( CMzIsolineOverlay *overlay)
    {
			_overlay = overlay;
		}
    internal override CMzOverlay* CGetOverlay()
    {
      return (CMzOverlay*)_overlay;
    }
    internal override CMzZOverlay* CGetZOverlay()
    {
      return (CMzZOverlay*)_overlay;
    }
    internal override CMzIMapOverlay* CGetMapOverlay()
    {
      return (CMzIMapOverlay*)_overlay;
    }
    public void CreateIsolines()
    {
      NativeMethods.CreateIsolines(_overlay);
      GC.KeepAlive(this);
    }
    public void ConnectIsolines()
    {
      NativeMethods.ConnectIsolines(_overlay);
      GC.KeepAlive(this);
    }
    public int GetIsoLevelCount()
    {
			int value = NativeMethods.GetIsoLevelCount(_overlay);
			GC.KeepAlive(this);
			return value;
		}
    public int GetPolylineCount(int  nIsoLevel)
    {
			int value = NativeMethods.GetPolylineCount(_overlay, nIsoLevel);
			GC.KeepAlive(this);
			return value;
		}
    /// <summary>
    /// Wraps the native pointer for polyline nPoly of level nIsoLevel in a new IsoPolyLine on each
    /// call, and no index check is made on this side.
    /// </summary>
    public IsoPolyLine GetPolyline(int nIsoLevel, int nPoly)
    {
			var value = new IsoPolyLine( NativeMethods.GetPolyline( _overlay, nIsoLevel, nPoly ) );
			GC.KeepAlive(this);
			return value;
		}
    /// <summary>
    /// Reads the level from the polyline wrapper itself and does not consult the overlay.
    /// </summary>
    public double GetPolylineIsoLevel( IsoPolyLine hPoly )
    {
			var value = hPoly.IsoLevel ;
			GC.KeepAlive(this);
			return value;
		}
    [return: MarshalAs(UnmanagedType.U1) ]
    public bool IsPolylineClosed( IsoPolyLine hPoly )
    {
			bool value = NativeMethods.IsPolylineClosed( _overlay, hPoly.CGetData());
			GC.KeepAlive(this);
			return value;
		}
    [return: MarshalAs( UnmanagedType.U1)]
    public bool IsPolylineCounterClockwise( IsoPolyLine hPoly )
    {
			bool value = NativeMethods.IsPolylineCounterClockwise(_overlay, hPoly.CGetData());
			GC.KeepAlive(this);
			return value;
		}
    public int GetPolylineVertexCount(IsoPolyLine hPoly)
    {
			var value = NativeMethods.GetPolylineVertexCount(_overlay, hPoly.CGetData());
			GC.KeepAlive(this);
			return value;
		}
    public void SetNumberOfSearchGridCells(int nx, int ny)
    {
      NativeMethods.SetNumberOfSearchGridCells(_overlay, nx, ny);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// The native call writes both counts through the caller's pointers, so both must point at
    /// writable ints.
    /// </summary>
    public void GetNumberOfSearchGridCells(int* nx, int* ny)
    {
      NativeMethods.GetNumberOfSearchGridCells(_overlay, nx, ny);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Container class for a PolyLine representing an isoline 
    /// </summary>
    public partial class IsoPolyLine
    {
      private CMzIsolineOverlay.CIsoPolyLine* _ptr;
      internal IsoPolyLine(CMzIsolineOverlay.CIsoPolyLine* data)
      {
        _ptr = data;
      }
      internal void SetupIsoPolyLine(CMzIsolineOverlay.CIsoPolyLine *data)
      {
        _ptr = data;
      }
      [return: MarshalAs(UnmanagedType.U1)]
     public bool IsClosed() 
     {
 			// Reads the first byte of the native polyline as the closed flag, and any nonzero byte
 			// gives true.
 			return (*(byte*)_ptr != 0);
      }
      [return: MarshalAs(UnmanagedType.U1)]
      public bool IsCounterClockwise()
      {
			// Casts the iso polyline pointer to a plain polyline for the orientation check.
			bool value = NativeMethods.PolyLineIsCounterClockwise((CMzIsolineOverlay.CPolyLine*)_ptr);
			GC.KeepAlive(this);
			return value;
      }
      internal CMzIsolineOverlay.CIsoPolyLine *CGetData()
      {
        return _ptr;
      }
    }
  }
}
