/*
 * Holds a native 2D curve vector-data pointer for a Vector2DData subclass. The protected
 * constructor leaves the pointer null with _mustDelete true. SetupVector2DCurveData later stores
 * the pointer here and in the base class and clears _mustDelete.
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class Vector2DCurveData : Vector2DData, IDisposable
{
    private bool _mustDelete;
    private unsafe CMz2DCurveVectorData* _data;
    private unsafe CMz2DCurveVectorData* _dataEx;
    protected unsafe Vector2DCurveData(bool emtpy)
    {
        _mustDelete = true;
        _data = null;
        _dataEx = null;
        _data = null;
    }
    protected unsafe void SetupVector2DCurveData(CMz2DCurveVectorData* data)
    {
        _data = data;
        // The base class receives the same pointer cast to CMz2DVectorData*.
        base.SetupVector2DData((CMz2DVectorData*)data);
        _mustDelete = false;
    }
    /// <summary>
    /// Returns null until SetupVector2DCurveData has run.
    /// </summary>
    internal unsafe CMz2DCurveVectorData* CGetVector2DCurveData()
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
