using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
	///<summary>
	///Vector overlay for displaying vectors
	///</summary>
	public unsafe abstract class VectorOverlay:Overlay
	{
		/// <summary>
		/// Vector overlay types Used with VectorOverlay::SetLineThickness
		/// </summary>
		public enum EVectorType {
			NormalVector, //!< Vectors having length less than limit length
			ExceedVector//!< Vectors having length larger than limit length
		};
		/// <summary>
		/// Type of scale types Used with VectorOverlay::SetScale.
		/// </summary>
		public enum EScaleType {
			/// <summary>
			/// The member order matters beyond its name, because SetScale casts it by value to the
			/// native enum.
			/// </summary>
			AuatomaticScale, //!< Vector scale will be calculated automatically, depends
								  //!< on the view size, and will change depends on the
								  //!< view size.
			UserDefinedScale //!< User defined scale.
		};
		internal abstract CMzIVectorOverlay *CGetVectorOverlay();
		/// <summary>
		/// Set both normal and exceed vectors line thicknesses, in millimeters
		/// </summary>
		public void SetLineThickness( EVectorType nType, float fThickness_mm )
		{
			// The managed enum is cast straight to the native enum, so both must keep the same
			// member order and values.
			NativeMethods.SetLineThickness( CGetVectorOverlay(), (CMzIVectorOverlay.EVectorType)nType, fThickness_mm );
		}
		/// <summary>
		/// Get the set line thickness for both Normal and Exceed vector, in
		/// millimeters
		/// </summary>
		public float GetLineThickness( EVectorType nType )
		{
			 // Reading through CGetVectorOverlay leaves only a raw pointer, so KeepAlive holds
			 // this wrapper until the native call returns; the setters have no such call.
			 var ret = NativeMethods.GetLineThickness( CGetVectorOverlay(), (CMzIVectorOverlay.EVectorType)nType );
			 GC.KeepAlive(this);
			 return ret;
		}
		/// <summary>
		/// Property to set or get line color for vectors being drawn
		/// </summary>
		public System.Drawing.Color LineColor
		{
			get
			{
				// The native colour value is turned into a System.Drawing.Color through Palette,
				// and the setter converts back with Palette.ToColorRef.
				var ret = Palette.ToColor( NativeMethods.GetLineColor( CGetVectorOverlay() ) );
				GC.KeepAlive(this);
				return ret;
			}
			set
			{
				NativeMethods.SetLineColor( CGetVectorOverlay(), Palette.ToColorRef( value ) );
			}
		}
		/// <summary>
		/// Property to set or get enable/disable validate automatic scaling of
    /// vectors based on the view/window dimensions.
		/// </summary>
		public bool EnableAutomaticScaling
		{
      [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				int ret;
				// Any nonzero native value counts as true; only zero reads as false.
				if( 0 != NativeMethods.GetAutomaticScaling( CGetVectorOverlay() ) )
					ret = 1;
				else
					ret = 0;
				GC.KeepAlive(this);
				return (ret != 0);
			}
      [param: MarshalAs(UnmanagedType.U1)]
      set
			{
        // The native side takes an int flag, so true is passed as 1 and false as 0.
        NativeMethods.SetAutomaticScaling(CGetVectorOverlay(), value ? 1 : 0);
			}
		}
		public void SetScale(  EScaleType nType, double dScale )
		{
			NativeMethods.SetScale( CGetVectorOverlay(), (CMzIVectorOverlay.EScaleType)nType, dScale );
		}
		/// <summary>
		/// Takes no scale type and returns whichever scale the native overlay is using at the time.
		/// </summary>
		public double GetScale()
		{
			double ret = NativeMethods.GetScale( CGetVectorOverlay() );
			GC.KeepAlive(this);
			return ret;
		}
		/// <summary>
		/// Returns the stored scale for the given type, whether or not that type is the one
		/// currently active.
		/// </summary>
		public double GetScale( EScaleType nType )
		{
			double ret = NativeMethods.GetScale( CGetVectorOverlay(), (CMzIVectorOverlay.EScaleType)nType  );
			GC.KeepAlive(this);
			return ret;
		}
		/// <summary>
		/// Property enable/disable draw vectors
		/// </summary>
		public bool EnableDraw
		{
      [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				int ret;
				if( 0 != NativeMethods.GetEnableDraw( CGetVectorOverlay() ) )
					ret = 1;
				else
					ret = 0;
				GC.KeepAlive(this);
				return (ret != 0);
			}
      [param: MarshalAs(UnmanagedType.U1)]
      set
			{
        NativeMethods.SetEnableDraw(CGetVectorOverlay(), value ? 1 : 0);
			}
		}
    /// <summary>
    /// The flag is passed as 1 or 0; the limit length is passed on even when the flag is false.
    /// </summary>
    public void SetLimitVectorLengthOptions([MarshalAs(UnmanagedType.U1)] bool bLimitVectorLength, double dLimitVectorLength)
    {
      NativeMethods.SetLimitVectorLengthOptions(CGetVectorOverlay(), bLimitVectorLength?1:0, dLimitVectorLength);
    }
  }
}
