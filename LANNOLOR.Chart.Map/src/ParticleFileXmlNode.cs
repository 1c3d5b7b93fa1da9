/*
 * Holds a native XmlNodeData pointer and calls FreeHandle from either Dispose path; Dispose then
 * suppresses finalization.
 */
namespace LANNOLOR.Chart.Map
{
    using System;

public partial class ParticleFileXmlNode : IDisposable
{
    private unsafe XmlNodeData* _mzXmlNode;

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
