namespace LANNOLOR.Chart.Map
{
    using System;
    using System.Runtime.InteropServices;
    using LANNOLOR.Generic.MikeZero;

public partial class Vector2DOrthoNeqData
{
    /// <summary>
    /// Sets a jNum x kNum grid with nodes at x0 + j*dx, y0 + k*dy, and creates its u and v
    /// components (delete values until set).
    /// </summary>
    public virtual unsafe void CreateUVandGeometry(int jNum, int kNum, eumUnit axisUnit, double x0, double y0, double dx, double dy, bool bEquidistant)
    {
        CreateUVandGeometry(jNum, kNum, axisUnit, Grid2DOrthoNeqData.Axis(x0, dx, jNum), Grid2DOrthoNeqData.Axis(y0, dy, kNum), bEquidistant);
    }

    /// <summary>
    /// Sets a jNum x kNum grid with node coordinates x (jNum values) and y (kNum values).
    /// </summary>
    public virtual void CreateUVandGeometry(int jNum, int kNum, eumUnit axisUnit, Double[] x, Double[] y)
    {
        CreateUVandGeometry(jNum, kNum, axisUnit, x, y, false);
    }

    public virtual unsafe void CreateUVandGeometry(int jNum, int kNum, eumUnit axisUnit, Double[] x, Double[] y, bool bEquidistant)
    {
        NativeMethods.SetVectorGeometry(_data, jNum, kNum, (int)axisUnit, x, y, bEquidistant);
        GC.KeepAlive(this);
    }

    private unsafe void FreeHandle()
    {
        if (_mustDelete && _data != null)
            NativeMethods.Delete(_data);
        _data = null;
        _dataEx = null;
    }
}

public partial class Vector2DOrthoNeqOverlay
{
    /// <summary>Used internally by subclasses.</summary>
    protected unsafe Vector2DOrthoNeqOverlay([MarshalAs(UnmanagedType.U1)] Boolean emtpy)
    {
        _mustDelete = true;
        _overlay = null;
        _data = null;
    }

    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public unsafe Vector2DOrthoNeqOverlay() : this(true)
    {
        _overlay = NativeMethods.Create<CMz2DOrthoNeqVectorOverlay>("2DOrthoNeqVectorOverlay");
    }

    private unsafe void FreeNative()
    {
        if (_mustDelete && _overlay != null)
            NativeMethods.Delete(_overlay);
        _overlay = null;
        _data = null;
    }
}

public partial class Vector2DOrthoRotatedData
{
    private unsafe void FreeNative()
    {
        if (_mustDelete && _data != null)
            NativeMethods.Delete(_data);
        _data = null;
        _dataEx = null;
    }
}

public partial class Vector2DOrthoRotatedOverlay
{
    private unsafe void FreeNative()
    {
        if (_mustDelete && _overlay != null)
            NativeMethods.Delete(_overlay);
        _overlay = null;
        _data = null;
    }
}

public partial class Vector2DCurveData
{
    private unsafe void FreeHandle()
    {
        if (_mustDelete && _data != null)
            NativeMethods.Delete(_data);
        _data = null;
        _dataEx = null;
    }
}

public partial class Vector2DCurveOverlay
{
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public unsafe Vector2DCurveOverlay()
    {
        SetupVector2DCurveOverlay(NativeMethods.Create<CMz2DCurveVectorOverlay>("2DCurveVectorOverlay"));
        _mustDelete = true;
    }

    private unsafe void FreeHandle()
    {
        if (_mustDelete && _overlay != null)
            NativeMethods.Delete(_overlay);
        _overlay = null;
        _data = null;
    }
}

public unsafe partial class FemVolVectorOverlay
{
    /// <summary>
    /// Creates an overlay owned by this object
    /// </summary>
    public FemVolVectorOverlay()
    {
        _fvolVectorOverlay = NativeMethods.Create<CMzFvolVectorOverlay>("FvolVectorOverlay");
    }

    private void DISPOSE_ALTERING_INHERITANCE()
    {
        if (_fvolVectorOverlay != null)
            NativeMethods.Delete(_fvolVectorOverlay);
        _fvolVectorOverlay = null;
        _fvolVectorData = null;
    }
}
}
