using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LANNOLOR.Chart.Map
{
	///<summary>
	///FemVol Vector overlay for displaying vectors
  ///</summary>
	public unsafe partial class FemVolVectorOverlay:VectorOverlay,IDisposable
	{
	 	void ALTER_INHERITANCE()
    {
			DISPOSE_ALTERING_INHERITANCE();
    }

    /// <summary>
    /// Method to control how vector data is represented in the data class.
    /// For more information check: FemVolVectorData.
    /// </summary>
    public enum EVectorStyle
    {
      /// <summary>
      /// User can only display raw vectors
      /// </summary>
      RawVectors,

      /// <summary>
      /// User can display structured or raw vectors
      /// </summary>
      StructuredVectors
    };

    private CMzFvolVectorOverlay* _fvolVectorOverlay;

    private FemVolVectorData _fvolVectorData;

    internal override CMzOverlay* CGetOverlay()
    {
      // This field answers both the overlay and the vector overlay requests, so it must point to
      // an object that is both.
      return (CMzOverlay*)_fvolVectorOverlay;
    }

    internal override CMzIVectorOverlay* CGetVectorOverlay()
    {
      return (CMzIVectorOverlay*)_fvolVectorOverlay;
    }


    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
            DISPOSE_ALTERING_INHERITANCE();
    }

		/// <summary>
		/// SuppressFinalize comes after the release, so a finalizer still runs if Dispose(true)
		/// throws first.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
      GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
  }
}
