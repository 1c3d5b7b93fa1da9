using System;

namespace LANNOLOR.PFS
{
	/// <summary> Callback receiving a native PFS node handle. </summary>
	public delegate void pfsNodeCallback(IntPtr handle);
}
