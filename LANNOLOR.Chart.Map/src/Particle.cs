/*
 * Wraps a native particle pointer. Each instance member passes that pointer to a Module1 function
 * and then calls GC.KeepAlive(this), which keeps the wrapper reachable until the native call has
 * returned. The pointer arrives through the internal constructor; ParticleClass.FindParticle is
 * one place that builds a Particle this way.
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class Particle : IDisposable
{
    private unsafe CMzParticle* _mzParticle;

    /// <summary>
    /// This method is static and passes no particle pointer, so the value is not tied to any
    /// Particle instance.
    /// </summary>
    public static double GetDeletedValue()
    {
        unsafe { return Module1.aiw(); }
    }
    public static void SetDeletedValue(double dDelete)
    {
        unsafe { Module1.aiv(dDelete); }
    }

    internal unsafe Particle(CMzParticle* mzParticle)
    {
        _mzParticle = null;
        _mzParticle = mzParticle;
    }

    public unsafe int Id
    {
        get
        {
            var result = Module1.aiu(_mzParticle);
            GC.KeepAlive(this);
            return result;
        }
    }
    public unsafe void AllocateData(int nTimeSteps, int nVariables)
    {
        Module1.ait(_mzParticle, nTimeSteps, nVariables);
        GC.KeepAlive(this);
    }
    public unsafe double op_FunctionCall(int nTimeStep, int nVar)
    {
        var result = *Module1.ais(_mzParticle, nTimeStep, nVar);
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
