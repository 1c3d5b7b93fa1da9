namespace LANNOLOR.Mike1D.Generic
{
	/// <summary>
	/// A location that consists of a x, y and z value
	/// </summary>
	public interface IZLocation : ILocation
	{
      /// <summary>
      /// The z coordinate of the location
      /// </summary>
      double Z { get; set; }
	}
}
