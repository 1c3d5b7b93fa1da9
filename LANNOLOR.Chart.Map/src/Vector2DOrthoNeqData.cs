/*
 * Holds a CMz2DOrthoNeqVectorData pointer, set by SetupVector2DOrthoNeqData and also passed to the
 * base Vector2DData. It also holds a separate extended pointer, _dataEx, which SetMinMaxUV needs.
 * The protected constructor leaves both pointers null.
 */
namespace LANNOLOR.Chart.Map
{
    using System;
    using LANNOLOR.Generic.MikeZero;

public partial class Vector2DOrthoNeqData : Vector2DData, IDisposable
{
    private bool _mustDelete;
    private unsafe CMz2DOrthoNeqVectorData* _data;
    private unsafe CMz2DOrthoNeqVectorDataEx* _dataEx;
    protected unsafe Vector2DOrthoNeqData(bool emtpy)
    {
        _mustDelete = true;
        _data = null;
        _dataEx = null;
        this._data = null;
    }
    protected unsafe void SetupVector2DOrthoNeqData(CMz2DOrthoNeqVectorData* data)
    {
        _data = data;
        base.SetupVector2DData((CMz2DVectorData*)data);
        _mustDelete = false;
    }

    public virtual void CreateUVandGeometry(int jNum, int kNum, eumUnit axisUnit, double x0, double y0, double dx, double dy)
    {
        // Passes the call to the eight-argument overload with true as the last argument; because
        // this method is virtual, a subclass can replace that default.
        this.CreateUVandGeometry( jNum, kNum, axisUnit, x0, y0, dx, dy, true );
    }

    public virtual unsafe void SetMinMaxUV(double uMin, double uMax, double vMin, double vMax)
    {
        CMz2DOrthoNeqVectorDataEx* p = this._dataEx;
        // _dataEx is still null after the protected constructor and SetupVector2DOrthoNeqData. A
        // subclass built through them therefore reaches this throw unless it overrides
        // SetMinMaxUV.
        if (p == null)
            throw new Exception("Vector2DOrthoNeqData.SetMinMaxUV called from a subclass, which is not allowed. The subclass must override the SetMinMaxUV method");
        Module1.alz(p, uMin, uMax, vMin, vMax);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns null until setup has run.
    /// </summary>
    internal unsafe CMz2DOrthoNeqVectorData* CGetVector2DOrthoNeqData()
    {
        return _data;
    }
    #region IDisposable Members

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
	{
		if(disposing)
		{
			FreeHandle();
		}
		else
		{
			FreeHandle();
		}
	}

    public void Dispose()
	{
		Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
	}
	#endregion //IDisposable members
}
}
