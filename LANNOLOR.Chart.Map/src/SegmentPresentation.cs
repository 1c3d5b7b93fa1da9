/*
 * Wraps a native segment-presentation pointer, such as the one ParticleTrackOverlay.GetTrackStyle
 * returns, and exposes its line and fill settings. Color and DisplayOn cast the pointer to
 * CMzPresentation* and share Module1.ako, akn, akm and akl with PointPresentation. Style, the two
 * thickness properties and IsFilledBelowCurve use segment-specific calls. Each member calls
 * GC.KeepAlive(this) after the native call so the wrapper is not collected while native code uses
 * the pointer.
 */
namespace LANNOLOR.Chart.Map
{
    using System;
    using System.Runtime.CompilerServices;

public partial class SegmentPresentation : IDisposable
{
    /// <summary>
    /// Style casts these to the native line/poly style by number, so order matters:
    /// E_LINE_POLY_TRANSPARENT is 0, the six _T hatches are 3 to 8 and the six _O hatches are 9 to
    /// 14.
    /// </summary>
    public enum LinePolyStyle
    {
        E_LINE_POLY_TRANSPARENT,
        E_LINE_POLY_WHITE_FILLED,
        E_LINE_POLY_COLOR_FILLED,
        E_LINE_POLY_BACKSLASH_HATCHED_T,
        E_LINE_POLY_FORWARDSLASH_HATCHED_T,
        E_LINE_POLY_CROSS_HATCHED_T,
        E_LINE_POLY_PLUS_HATCHED_T,
        E_LINE_POLY_HORIZONTAL_HATCHED_T,
        E_LINE_POLY_VERTICAL_HATCHED_T,
        E_LINE_POLY_BACKSLASH_HATCHED_O,
        E_LINE_POLY_FORWARDSLASH_HATCHED_O,
        E_LINE_POLY_CROSS_HATCHED_O,
        E_LINE_POLY_PLUS_HATCHED_O,
        E_LINE_POLY_HORIZONTAL_HATCHED_O,
        E_LINE_POLY_VERTICAL_HATCHED_O
    }
    private unsafe CMzSegmentPresentation* _mzSegmentPresentation;
    private bool _mustDelete;
    internal unsafe SegmentPresentation(CMzSegmentPresentation* mzSegmentPresentation)
    {
        _mustDelete = false;
        _mzSegmentPresentation = mzSegmentPresentation;
    }
    public unsafe uint Color
    {
        get
        {
            var result = Module1.ako((CMzPresentation*)_mzSegmentPresentation);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akn((CMzPresentation*)_mzSegmentPresentation, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe bool DisplayOn
    {
        get
        {
            // A native zero means false and anything else means true; the setter sends 1 or 0.
            var result = Module1.akm((CMzPresentation*)_mzSegmentPresentation) != 0;
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akl((CMzPresentation*)_mzSegmentPresentation, value ? 1 : 0);
            GC.KeepAlive(this);
        }
    }
    public unsafe SegmentPresentation.LinePolyStyle Style
    {
        get
        {
            var result = Module1.alb(_mzSegmentPresentation);
            GC.KeepAlive(this);
            return (SegmentPresentation.LinePolyStyle)result;
        }
        set
        {
            Module1.ala(_mzSegmentPresentation, (CMzSegmentPresentation.ELinePolyStyle)value);
            GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Thickness and Thickness_mm are read and written through separate native calls, with no
    /// conversion done here.
    /// </summary>
    public unsafe int Thickness
    {
        get
        {
            var result = Module1.akz(_mzSegmentPresentation);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.aky(_mzSegmentPresentation, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe float Thickness_mm
    {
        get
        {
            var result = Module1.akx(_mzSegmentPresentation);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akw(_mzSegmentPresentation, value);
            GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Returns the raw native int rather than a bool, so callers compare it with zero themselves.
    /// </summary>
    public unsafe int IsFilledBelowCurve()
    {
        var result = Module1.akr(_mzSegmentPresentation);
        GC.KeepAlive(this);
        return result;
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
