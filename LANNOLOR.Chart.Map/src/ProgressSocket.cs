/*
 * Holds a native progress-socket pointer, exposes it to this assembly through GetMzProgressSocket
 * and calls FreeHandle on either Dispose path.
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class ProgressSocket : IDisposable
{
    private unsafe CMzProgressSocket* _mzProgressSocket;
    /// <summary>
    /// Returns the stored pointer itself; nothing it points to is copied.
    /// </summary>
    internal unsafe CMzProgressSocket* GetMzProgressSocket()
    {
        return _mzProgressSocket;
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
