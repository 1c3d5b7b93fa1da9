/*
 * Exposes a native instantaneous particle overlay as a ZOverlay. The two internal overrides return
 * the single native pointer cast to the base native types. The other members pass that pointer to
 * Module1 and then call GC.KeepAlive(this).
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class ParticleInstantaneousOverlay : ZOverlay, IDisposable
{
    /// <summary>
    /// SetSizeType casts this to the native size-type enum by number, so E_FIXED_SIZE arrives as 0,
    /// E_SCALABLE as 1 and E_SIZE_BY_VARIABLE as 2; reordering the members changes what is sent.
    /// </summary>
    public enum ParticleSizeType
    {
        E_FIXED_SIZE,
        E_SCALABLE,
        E_SIZE_BY_VARIABLE
    }
    private unsafe CMzParticleInstantaneousOverlay* _mzParticleInstantaneousOverlay;
    internal override unsafe CMzZOverlay* CGetZOverlay()
    {
        return (CMzZOverlay*)_mzParticleInstantaneousOverlay;
    }
    internal override unsafe CMzOverlay* CGetOverlay()
    {
        return (CMzOverlay*)_mzParticleInstantaneousOverlay;
    }

    public unsafe PointPresentation GetParticleStyle()
    {
        // Each call wraps the returned pointer in a new PointPresentation.
        var result = new PointPresentation(Module1.ajy(_mzParticleInstantaneousOverlay));
        GC.KeepAlive(this);
        return result;
    }
    public unsafe void SetSizeType(ParticleInstantaneousOverlay.ParticleSizeType nType)
    {
        Module1.akc(_mzParticleInstantaneousOverlay, (CMzParticleInstantaneousOverlay.EParticleSizeType)nType);
        GC.KeepAlive(this);
    }
    public unsafe double ScaleFactor
    {
        get
        {
            var result = Module1.akb(_mzParticleInstantaneousOverlay);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.aka(_mzParticleInstantaneousOverlay, value);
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
