using System;


namespace LANNOLOR.Mike1D.Generic
{
	/// <summary>
	/// Span of chainages along one reach, identified by ID, giving locations, containment, overlap
	/// and intersection tests.
	/// </summary>
	public interface ILocationSpan : IEquatable<ILocationSpan>
	{
		/// <summary>
		/// The ID of the location span
		/// </summary>
		string ID { get; set; }

		/// <summary>
		/// The start-chainage of the location span
		/// </summary>
		double StartChainage { get; set; }

		/// <summary>
		/// The end-chainage of the location span
		/// </summary>
		double EndChainage { get; set; }
		 
		/// <summary>
		/// Get the start-location of the location span
		/// </summary>
		/// <returns>The start location of the location-span</returns>
		ILocation GetStartLocation();

		/// <summary>
		/// Get the end-location of the location span
		/// </summary>
		/// <returns>The end-location of the location-span</returns>
		ILocation GetEndLocation();

		/// <summary>
		/// Creates a location between the start and end chainages of this location span.
		/// </summary>
		/// <param name="chainage">The chainage of the location to be created</param>
		/// <returns>Location at chainage on this location span</returns>
		ILocation CreateLocation(double chainage);

		/// <summary>
		/// Creates a sub location span from this location span between the supplied start and end chainages.
		/// </summary>
		/// <param name="startChainage">The start chainage of the sub location span</param>
		/// <param name="endChainage">The end chainage of the sub location span</param>
		/// <returns>A sub-location span between the start and end chainages</returns>
		ILocationSpan CreateSubLocationSpan(double startChainage, double endChainage);

		/// <summary>
		/// Evaluates if the supplied chainage is within this locations chainage span
		/// </summary>
		/// <param name="chainage">A chainage on this location span</param>
		/// <returns>True if the chainage is shared, false if not</returns>
		bool ContainsChainage(double chainage);
		
		/// <summary>
		/// Evaluates if the supplied chainage is within this locations chainage span
		/// </summary>
		/// <param name="chainage">A chainage on this location span</param>
		/// <param name="tolerance">A tolerance of how close the location must be ending of the span</param>
		/// <returns>True if the chainage is shared, false if not</returns>
		bool ContainsChainage(double chainage, double tolerance);

		/// <summary>
		/// Evaluates if the supplied chainage is within this locations chainages span
		/// </summary>
		/// <param name="chainage">A chainage on this location span</param>
		/// <returns>True if the chainage is shared, false if not</returns>
		bool StrictContainsChainage(double chainage);

		/// <summary>
		/// Evaluates if the supplied location is within the end-points of this location span
		/// </summary>
		/// <param name="location">A location on the network interpolation</param>
		/// <returns>True if the location is shared, false if not</returns>
		bool Contains(ILocation location);

		/// <summary>
		/// Evaluates if the supplied location is within the end-points of this location span
		/// </summary>
		/// <param name="location">A location on the network interpolation</param>
		/// <param name="tolerance">The maximum distance the location can be from this span</param>
		/// <returns>True if the location is shared, false if not</returns>
		bool Contains(ILocation location, double tolerance);

		/// <summary>
		/// Evaluates if the supplied location is within the end-points of this location span
		/// </summary>
		/// <param name="location">A location on the network interpolation</param>
		/// <returns>True if the location is shared, false if not</returns>
		bool StrictContains(ILocation location);

		/// <summary>
		/// Evaluates if a location span is within the boundaries (whether they overlap or are contained) of this location span.
		/// </summary>
		/// <param name="other">Location span to evaluate</param>
		/// <returns>True if the location span is within the boundaries, False if not</returns>
		bool StrictContains(ILocationSpan other);

		/// <summary>
		/// Evaluates if two locationspans overlap
		/// </summary>
		/// <param name="other">Location span to evaluate overlap with</param>
		/// <returns>True if the location spans overlap, False if they do not</returns>
		bool OverLaps(ILocationSpan other);

		/// <summary>
		/// Evaluates if two locationspans overlap
		/// </summary>
		/// <param name="other">Location span to evaluate overlap with</param>
		/// <param name="minOverlap">The minimum overlap to be considered as overlapping</param>
		/// <returns>True if the location spans overlap, False if they do not</returns>
		bool OverLaps(ILocationSpan other, double minOverlap);

		/// <summary>
		/// Evaluates if this locationspan overlaps with another locationspans
		/// </summary>
		/// <param name="startChainage">Start-chainage of the other locationspans</param>
		/// <param name="endChainage">End-chainage of the other locationspans</param>
		/// <param name="minOverlap">The minimum overlap to be considered as overlap</param>
		/// <returns>True if this location span overlaps the other, False if not</returns>
		bool OverLaps(double startChainage, double endChainage, double minOverlap);

		/// <summary>
		/// Finds the intersecting part of this location span with another one overlapping this
		/// </summary>
		/// <param name="other">Location span to intersect with</param>
		/// <returns>The intersection of the two location spans</returns>
		ILocationSpan Intersection(ILocationSpan other);

		/// <summary>
		/// Finds the intersecting part of this location span with another one overlapping this
		/// </summary>
		/// <param name="other">Location span to intersect with</param>
		/// <param name="minOverlap">The minimum overlap to be considered as overlap</param>
		/// <returns>The intersection of the two location spans</returns>
		ILocationSpan Intersection(ILocationSpan other, double minOverlap);

		/// <summary>
		/// Finds the intersecting part of this location span with another one overlapping this
		/// </summary>
		/// <param name="startChainage">Start-chainage of the other locationspans</param>
		/// <param name="endChainage">End-chainage of the other locationspans</param>
		/// <param name="minOverlap">The minimum overlap to be considered as overlap</param>
		/// <returns>The intersection of the two location spans</returns>
		ILocationSpan Intersection(double startChainage, double endChainage, double minOverlap);
		
		
      /// <summary>
      /// Declared here without a matching interface in the base list, so implementations return
      /// object and callers cast the result.
      /// </summary>
      object Clone();

	   /// <summary>
	   /// Returns a midpoint of the locationspan
	   /// </summary>
	   /// <returns>The location in the middle of the location-span</returns>
	   ILocation MidPoint();

		/// <summary>
		/// Length of the locationspan
		/// </summary>
		double Length();
	}
}
