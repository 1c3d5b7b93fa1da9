/*
 * Exposes a native particle-track overlay as a ZOverlay. It returns its single pointer cast to the
 * base native types and passes the track style and length calls to Module1, each followed by
 * GC.KeepAlive(this).
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class ParticleTrackOverlay : ZOverlay, IDisposable
{
    /// <summary>
    /// SetTrackLength casts this by number: E_TOTAL is 0, E_START_TO_CURRENT_TSTEP is 1 and
    /// E_CURRENT_TSTEP_WITH_TAIL is 2.
    /// </summary>
    public enum TrackLength
    {
        E_TOTAL,
        E_START_TO_CURRENT_TSTEP,
        E_CURRENT_TSTEP_WITH_TAIL
    }
    private unsafe CMzParticleTrackOverlay* _mzParticleTrackOverlay;
    internal override unsafe CMzZOverlay* CGetZOverlay()
    {
        return (CMzZOverlay*)_mzParticleTrackOverlay;
    }
    internal override unsafe CMzOverlay* CGetOverlay()
    {
        return (CMzOverlay*)_mzParticleTrackOverlay;
    }

    public unsafe SegmentPresentation GetTrackStyle()
    {
        var result = new SegmentPresentation(Module1.aku(_mzParticleTrackOverlay));
        GC.KeepAlive(this);
        return result;
    }
    /// <summary>
    /// nTailLength is sent to native code whatever nTrackLength is; nothing here ties it to
    /// E_CURRENT_TSTEP_WITH_TAIL.
    /// </summary>
    public unsafe void SetTrackLength(ParticleTrackOverlay.TrackLength nTrackLength, int nTailLength)
    {
        Module1.akt(_mzParticleTrackOverlay, (CMzParticleTrackOverlay.ETrackLength)nTrackLength, nTailLength);
        GC.KeepAlive(this);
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
