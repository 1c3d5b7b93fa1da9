/*
 * Disposes the overlay by calling FreeHandle and then the base IsoFemGridOverlay disposal with the
 * same flag.
 */
namespace LANNOLOR.Chart.Map
{
    using System;
    using System.Drawing.Text;
   
public partial class IsoFemVolGridOverlay : IsoFemGridOverlay
{
    private unsafe CMzIsoFvolGridOverlay* _overlay;
	#region IDisposable Members

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose( bool disposing )
	{
		if(disposing)
		{
			unsafe
			{
				// The finally block makes base.Dispose run even if FreeHandle throws.
				try
				{
				FreeHandle();
				}
				finally
				{
					base.Dispose(true);
				}
			}
		}
		else
		{
			unsafe
			{
				try
				{
				FreeHandle();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
	#endregion //IDisposable members




}
}
