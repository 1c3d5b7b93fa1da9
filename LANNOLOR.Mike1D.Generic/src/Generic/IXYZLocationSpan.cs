namespace LANNOLOR.Mike1D.Generic
{
   /// <summary>
   /// Location span carrying 2D coordinates, whose locations and sub-spans are returned as z-aware
   /// types.
   /// </summary>
   public interface IXYZLocationSpan : ILocationSpan
   {
      /// <summary>
      /// The 2D coordinates of the start- and end-points of the locationspan. 
      /// </summary>
      Spatial.Geometry.CoordinateList Coordinates { get; set; }

      /// <summary>
      /// Get the start-location of the location span
      /// </summary>
      /// <returns>The start location of the location-span</returns>
      IZLocation GetStartLocation();

      /// <summary>
      /// Get the end-location of the location span
      /// </summary>
      /// <returns>The end-location of the location-span</returns>
      IZLocation GetEndLocation();

      /// <summary>
      /// Creates a location between the start and end chainages of this location span.
      /// </summary>
      /// <param name="chainage">The chainage of the location to be created</param>
      /// <returns>Location at chainage on this location span</returns>
      IZLocation CreateLocation(double chainage);


      /// <summary>
      /// Creates a sub location span from this location span between the supplied start and end chainages.
      /// </summary>
      /// <param name="startChainage">The start chainage of the sub location span</param>
      /// <param name="endChainage">The end chainage of the sub location span</param>
      /// <returns>A sub-location span between the start and end chainages</returns>
      new IXYZLocationSpan CreateSubLocationSpan(double startChainage, double endChainage);

       /// <summary>
      /// Finds the intersecting part of this location span with another one overlapping this
      /// </summary>
      /// <param name="other">Location span to intersect with</param>
      /// <returns>The intersection of the two location spans</returns>
      new IXYZLocationSpan Intersection(ILocationSpan other);

      /// <summary>
      /// Finds the intersecting part of this location span with another one overlapping this
      /// </summary>
      /// <param name="other">Location span to intersect with</param>
      /// <param name="minOverlap">The minimum overlap to be considered as overlap</param>
      /// <returns>The intersection of the two location spans</returns>
      new IXYZLocationSpan Intersection(ILocationSpan other, double minOverlap);

      /// <summary>
      /// Finds the intersecting part of this location span with another one overlapping this
      /// </summary>
      /// <param name="startChainage">Start-chainage of the other locationspans</param>
      /// <param name="endChainage">End-chainage of the other locationspans</param>
      /// <param name="minOverlap">The minimum overlap to be considered as overlap</param>
      /// <returns>The intersection of the two location spans</returns>
      new IXYZLocationSpan Intersection(double startChainage, double endChainage, double minOverlap);

      /// <summary>
      /// Returns a midpoint of the locationspan
      /// </summary>
      /// <returns>The location in the middle of the location-span</returns>
      new IZLocation MidPoint();
   }
}
