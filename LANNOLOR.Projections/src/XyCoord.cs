namespace LANNOLOR.Projections
{
	/// <summary>
	/// 2D cartesian coodinates.
	/// </summary>
	public struct XyCoord
	{
		/// <summary>
		/// Plain mutable value type; the default instance is (0, 0).
		/// </summary>
		public double X ;
		public double Y ;
	}
}
