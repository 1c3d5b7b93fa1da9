/*
 * Wraps a native particle-variable pointer, such as the one ParticleClass.GetVariable returns.
 * Members pass that pointer to Module1 functions to set and read EUM item and unit codes, read the
 * minimum and maximum, pass values to ScanMinMax, create a unit converter and convert a value held
 * at an address.
 */
namespace LANNOLOR.Chart.Map
{
    using System;
    using System.Runtime.CompilerServices;

public partial class ParticleVariable : IDisposable
{
    public enum ETextType
    {
        E_TEXT_CODE, E_TEXT_NAME, E_TEXT_ITEM
    }
    private unsafe CMzParticleVariable* _mzParticleVariable;

    internal unsafe ParticleVariable(CMzParticleVariable* mzParticleVariable)
    {
        _mzParticleVariable = mzParticleVariable;
    }

    public unsafe void SetEumItem(int nEumItem)
    {
        // Item and unit codes are plain ints handed to native code unchanged; no check is made
        // here.
        Module1.all(_mzParticleVariable, nEumItem);
        GC.KeepAlive(this);
    }
    public unsafe int GetEumItem()
    {
        var result = Module1.alk(_mzParticleVariable);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe void SetEumUnit(int nEumUnit)
    {
        Module1.alj(_mzParticleVariable, nEumUnit);
        GC.KeepAlive(this);
    }
    public unsafe int GetEumUnit()
    {
        var result = Module1.ali(_mzParticleVariable);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe int GetEumUserUnit()
    {
        var result = Module1.alh(_mzParticleVariable);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe double GetMin()
    {
        var result = Module1.alg(_mzParticleVariable);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe double GetMax()
    {
        var result = Module1.alf(_mzParticleVariable);
        GC.KeepAlive(this);
        return result;
    }
    public unsafe void ScanMinMax(double dValue)
    {
        Module1.ale(_mzParticleVariable, dValue);
    }
    public unsafe void CreateUnitConverter()
    {
        Module1.ald(_mzParticleVariable);
        GC.KeepAlive(this);
    }
    /// <summary>
    /// This takes the address of a double, not a value. Callers therefore need an unsafe context
    /// and a pointer that stays valid for the call, such as the address of a local or a fixed
    /// variable.
    /// </summary>
    public unsafe void Convert(double* val)
    {
        Module1.alc(_mzParticleVariable, val);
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
