/*
 * Wraps a native point-presentation pointer, such as the one
 * ParticleInstantaneousOverlay.GetParticleStyle returns, and exposes its properties. Color and
 * DisplayOn cast the pointer to CMzPresentation* and use the same Module1 functions as
 * SegmentPresentation, while Type, Style and the two size properties use point-specific ones.
 * Every accessor calls GC.KeepAlive(this) after its native call so the wrapper stays alive while
 * the pointer is in use.
 */
namespace LANNOLOR.Chart.Map
{
    using System;
    using System.Runtime.CompilerServices;

public partial class PointPresentation : IDisposable
{
    /// <summary>
    /// Style casts these to the native point-style enum by number, from E_POINT_TRANSPARENT at 0 to
    /// E_POINT_COLOR_FILLED_BLACK_OUTLINE at 3.
    /// </summary>
    public enum PointStyle
    {
        E_POINT_TRANSPARENT,
        E_POINT_WHITE_FILLED,
        E_POINT_COLOR_FILLED,
        E_POINT_COLOR_FILLED_BLACK_OUTLINE
    }
    private unsafe CMzPointPresentation* _mzPointPresentation;
    private bool _mustDelete;
    internal unsafe PointPresentation(CMzPointPresentation* mzPointPresentation)
    {
        _mustDelete = false;
        _mzPointPresentation = mzPointPresentation;
    }
    public unsafe uint Color
    {
        get
        {
            var result = Module1.ako((CMzPresentation*)_mzPointPresentation);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akn((CMzPresentation*)_mzPointPresentation, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe bool DisplayOn
    {
        get
        {
            // A native zero reads as false and any other value as true; the setter writes 1 or 0.
            var result = Module1.akm((CMzPresentation*)_mzPointPresentation) != 0;
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akl((CMzPresentation*)_mzPointPresentation, value ? 1 : 0);
            GC.KeepAlive(this);
        }
    }
    public unsafe ChartDef.PointType Type
    {
        get
        {
            var result = Module1.akk(_mzPointPresentation);
            GC.KeepAlive(this);
            // The native value is cast back without a range check, so a number outside
            // ChartDef.PointType comes back as an undefined enum value.
            return (ChartDef.PointType)result;
        }
        set
        {
            Module1.akj(_mzPointPresentation, (CMzChartDef.EPointType)value);
            GC.KeepAlive(this);
        }
    }
    public unsafe PointPresentation.PointStyle Style
    {
        get
        {
            var result = Module1.aki(_mzPointPresentation);
            GC.KeepAlive(this);
            return (PointPresentation.PointStyle)result;
        }
        set
        {
            Module1.akh(_mzPointPresentation, (CMzPointPresentation.EPointStyle)value);
            GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Size and SizeIn_mm call different native functions; this wrapper does no conversion between
    /// the int Size and the float millimetres.
    /// </summary>
    public unsafe int Size
    {
        get
        {
            var result = Module1.akg(_mzPointPresentation);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akf(_mzPointPresentation, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe float SizeIn_mm
    {
        get
        {
            var result = Module1.ake(_mzPointPresentation);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.akd(_mzPointPresentation, value);
            GC.KeepAlive(this);
        }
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
