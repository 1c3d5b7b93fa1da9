/*
 * Wraps a native particle-data pointer passed to the public constructor. Each query passes that
 * pointer to a Module1 function and then calls GC.KeepAlive(this) so the wrapper cannot be
 * collected during the native call. GetParticleClass leads into the per-class wrappers: it builds
 * a new ParticleClass around the pointer returned for the given id.
 */
namespace LANNOLOR.Chart.Map
{
    using System;
    using System.Runtime.CompilerServices;

public partial class ParticleData : IDisposable
{
    private unsafe CMzParticleData* _mzParticleData;
    /// <summary>
    /// Lets other code in this assembly pass the same native pointer on to Module1 calls.
    /// </summary>
    internal unsafe CMzParticleData* GetInternalObject()
    {
        return _mzParticleData;
    }
    public unsafe ParticleData(CMzParticleData* mzParticleData)
    {
        _mzParticleData = null;
        _mzParticleData = mzParticleData;
    }

    public unsafe bool IsEmpty()
    {
        // Any nonzero native result counts as empty; zero means not empty.
        var result = Module1.aju(_mzParticleData) != 0;
        GC.KeepAlive(this);
        return result;
    }
    public unsafe void SetUBGConversion(int bConvert)
    {
        // The int goes to native code unchanged; no mapping from bool is done here.
        Module1.ajq(_mzParticleData, bConvert);
        GC.KeepAlive(this);
    }
    public unsafe int GetParticleClassCount()
    {
        var result = Module1.ajp(_mzParticleData);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe ParticleClass GetParticleClass(int nClassID)
    {
        var result = new ParticleClass(Module1.ajo(_mzParticleData, nClassID));
        GC.KeepAlive(this);
        return result;
    }
    public unsafe ulong GetParticleCount()
    {
        var result = Module1.ajn(_mzParticleData);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe int GetTimeStepCount()
    {
        var result = Module1.ajm(_mzParticleData);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe double GetTimeStepSize()
    {
        var result = Module1.ajl(_mzParticleData);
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
