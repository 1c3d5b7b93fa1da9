/*
 * Wraps a native particle-class pointer, handed to the internal constructor by, for example,
 * ParticleData.GetParticleClass. Properties and methods pass that pointer to Module1 functions,
 * and each calls GC.KeepAlive(this) so the wrapper stays reachable while native code uses the
 * pointer. GetVariable and FindParticle build new ParticleVariable and Particle wrappers around
 * the pointers that native code returns, so repeated calls give distinct wrapper objects.
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class ParticleClass : IDisposable
{
    private unsafe CMzParticleClass* _mzParticleClass;

    internal unsafe ParticleClass(CMzParticleClass* mzParticleClass)
    {
        _mzParticleClass = mzParticleClass;
    }
    public unsafe int Id
    {
        get
        {
            var result = Module1.ajk(_mzParticleClass);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.ajj(_mzParticleClass, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe int VariableCount
    {
        get
        {
            var result = Module1.ajg(_mzParticleClass);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.ajf(_mzParticleClass, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe ParticleVariable GetVariable(int nVariable)
    {
        var result = Module1.aja(_mzParticleClass, nVariable);
        GC.KeepAlive(this);
        return new ParticleVariable(result);
    }
    public unsafe ulong ParticleCount
    {
        get
        {
            var result = Module1.aje(_mzParticleClass);
            GC.KeepAlive(this);
            return result;
        }
    }
    /// <summary>
    /// This property is write-only: with no getter, the count set here cannot be read back through
    /// it.
    /// </summary>
    public unsafe int TimeStepCount
    {
        set
        {
            Module1.ajd(_mzParticleClass, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe int CurrentTimeStep
    {
        get
        {
            var result = Module1.ajc(_mzParticleClass);
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.ajb(_mzParticleClass, value);
            GC.KeepAlive(this);
        }
    }
    public unsafe Particle FindParticle(int nParticleID)
    {
        var result = new Particle(Module1.aiy(_mzParticleClass, nParticleID));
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

    /// <summary>
    /// Dispose(true) runs FreeHandle, and SuppressFinalize then tells the runtime to skip
    /// finalization of this object after the explicit cleanup.
    /// </summary>
    public void Dispose()
	{
		Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
	}
	#endregion //IDisposable members
}
}
