/*
 * Presents the native 2D curve vector overlay pointer stored by SetupVector2DCurveOverlay as the
 * overlay, vector overlay and 2D vector overlay that the base classes request through three
 * internal overrides.
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class Vector2DCurveOverlay : Vector2DOverlay ,IDisposable
{
    private bool _mustDelete;
    private unsafe CMz2DCurveVectorOverlay* _overlay;
    private Vector2DCurveData _data;
    protected unsafe void SetupVector2DCurveOverlay(CMz2DCurveVectorOverlay* _overlay)
    {
        // The parameter has the same name as the field, so this. is needed to store into the
        // field.
        this._overlay = _overlay;
        this._mustDelete = false;
    }
    #region IDisposable Members

    /// <summary>
    /// Before setup, these overrides return null.
    /// </summary>
    internal override unsafe CMzOverlay* CGetOverlay()
    {
        return (CMzOverlay*)this._overlay;
    }

    internal override unsafe CMzIVectorOverlay* CGetVectorOverlay()
    {
        return (CMzIVectorOverlay*)this._overlay;
    }

    internal override unsafe CMz2DVectorOverlay* CGetVector2DOverlay()
    {
        return (CMz2DVectorOverlay*)this._overlay;
    }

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
