using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.Generic.Spatial
{
	/// <summary>
	/// Class holding extensions and utility method for spatial segment.
	/// </summary>
	public static class SpatialExtensions
	{
		/// <summary>
		/// Get the coordinate instance for the object that has the <see cref="ICoordinate"/> interface.
		/// </summary>
		/// <param name="coor">The input coordinate</param>
		/// <returns>A <see cref="Coordinate"/> instance corresponding to the input object</returns>
		public static Coordinate AsCoordinate(this ICoordinate coor)
		{
			// A Coordinate instance is returned as is, so callers share it; any other ICoordinate
			// is copied into a new Coordinate.
			if (coor is Coordinate)
				return coor as Coordinate;
			return Coordinate.Create(coor);
		}

		#region EsriExtensions

		/// <summary>
		/// Create a perpendicular vector of a vector.
		/// </summary>
		/// <param name="vector">The vector.</param>
		/// <returns>Perpendicular vector.</returns>
		public static Vector Perpendicular(this Vector vector)
		{
			// Rotates 90 degrees counter-clockwise, so (1,0) becomes (0,1): the left side when
			// looking along the vector.
			return new Vector(-vector.Y, vector.X);
		}

		/// <summary>
		/// Reverse a vector.
		/// </summary>
		/// <param name="vector">The vector to reverse.</param>
		/// <returns>The reversed vector.</returns>
		public static Vector Reverse(this Vector vector)
		{
			// Vector is used by value here, so the caller's variable is unchanged unless it
			// receives the result.
			vector *= -1;
			return vector;
		}

		/// <summary>
		/// Reverse a vector, if needed
		/// </summary>
		/// <param name="vector">The vector to reverse.</param>
		/// <param name="reverse">Reverse or not</param>
		/// <returns>The input vector, reversed, if the reverse flag is true</returns>
		public static Vector Reverse(this Vector vector, bool reverse)
		{
			if (reverse)
				vector *= -1;

			return vector;
		}

		/// <summary>
		/// Check if coordinates are identical or too close
		/// </summary>
		/// <param name="coordinates">The coordinates</param>
		/// <param name="firstIndex">Index of the first coordinate</param>
		/// <param name="distanceTolerance">Tolerance for the distance</param>
		/// <param name="throwException">Throw a <see cref="SpatialException"/> if true</param>
		/// <exception cref="SpatialException">If <paramref name="throwException"/> is true</exception>
		/// <returns><see langword="true"/> if coordinates are too close</returns>
		public static bool CheckForIdenticalDigiPoints(this ICoordinateSequence coordinates, int firstIndex, double distanceTolerance = 1e-8, bool throwException = false)
		{
			// Compares squared distances, which avoids a square root; the tolerance is squared to
			// match, so 1e-8 becomes 1e-16. The caller must make sure firstIndex+1 is a valid
			// index.
			if (DistanceSqXY(coordinates[firstIndex], coordinates[firstIndex+1]) < distanceTolerance * distanceTolerance)
			{
				if (throwException)
					throw new SpatialException(String.Format("Coordinates are identical or too close, at chainage {0:0.000} (index {1}-{2})", coordinates[firstIndex + 1].M, firstIndex, firstIndex + 1));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Get the unit <see cref="Vector"/> of a <see cref="ICoordinateSequence"/> along a given chainage.
		/// </summary>
		/// <param name="coordinates">The list of coordinates</param>
		/// <param name="chainage">The chainage where the vector is defined</param>
		/// <returns>The unit <see cref="Vector"/></returns>
		public static Vector DirectionUnitVector(this ICoordinateSequence coordinates, double chainage)
		{
			// Check for an exact match
			int index = coordinates.BinarySearch(c => c.M, chainage);

			int n = coordinates.Count;
			bool exactMatch = false; // exact match
			int ix = -1; // ... index to previous point
			int iy = -1; // ... index to next point

			// On an exact hit, the previous and next points are recorded when they exist, so an
			// interior point can average both neighbouring segments.
			if (index >= 0) // exact match
			{
				exactMatch = true;
				if (index > 0)
					ix = index - 1;
				if (index < n - 1)
					iy = index + 1;
			}
			else
			{
				// No exact match, find intervals - swap direction of index
				int indexNeg = ~index;
				if ((0 < indexNeg) && (indexNeg < n))
				{
					ix = indexNeg - 1;
					iy = indexNeg;
				}
				else if (indexNeg == n)
				{
					// Past the last point, a chainage within 0.01 of the end still uses the last
					// segment; anything further leaves both indices at -1 and throws below.
					if (chainage - coordinates[coordinates.Count - 1].M < 1e-2)
						ix = coordinates.Count - 2;
				}
				else if ((indexNeg == 0) && coordinates[0].M - chainage < 1e-2)
					iy = 1;
			}

			// With no previous point, the first segment is used; this covers an exact hit on point
			// 0 and a chainage just before the start.
			if (ix < 0)
			{
				if (iy < 0)
					throw new ArgumentOutOfRangeException("chainage", "Chainage is outside m-span of coordinates");

				// Throws a SpatialException when the two points of the segment coincide, because a
				// zero-length segment has no direction.
				CheckForIdenticalDigiPoints(coordinates, 0, 1e-8, true);

				return CreateUnitVector(coordinates[0], coordinates[1]);
			}
			if (iy < 0)
			{
				CheckForIdenticalDigiPoints(coordinates, ix, 1e-8, true);

				return CreateUnitVector(coordinates[ix], coordinates[ix + 1]);
			}
			// At an interior vertex the two unit vectors are summed and normalised, giving the
			// bisecting direction. For example, (1,0) and (0,1) give (0.707,0.707).
			if (exactMatch)
			{
				ICoordinate x1 = coordinates[ix + 1];

				CheckForIdenticalDigiPoints(coordinates, ix, 1e-8, true);
				CheckForIdenticalDigiPoints(coordinates, ix + 1, 1e-8, true);

				Vector v1 = CreateUnitVector(coordinates[ix], x1);
				v1.Add(CreateUnitVector(x1, coordinates[iy]));
				v1.Normalize();

				return v1;
			}
			// Between two vertices, the direction is that of the enclosing segment.
			return CreateUnitVector(coordinates[ix], coordinates[iy]);
		}

		/// <summary>
		/// Get smoothed unit <see cref="Vector"/> of a <see cref="ICoordinateSequence"/> along a given chainage
		/// </summary>
		/// <param name="coordinates">The list of coordinates</param>
		/// <param name="chainage">The chainage where the vector is defined</param>
		/// <returns>The unit <see cref="Vector"/></returns>
		public static Vector DirectionUnitVectorSmooth(this ICoordinateSequence coordinates, double chainage)
		{
			// The default of 10000 is larger than typical segment lengths, so in practice the
			// limit falls back to half a segment.
			return DirectionUnitVectorSmooth(coordinates, chainage, 10000);
		}

		/// <summary>
		/// Get smoothed unit <see cref="Vector"/> of a <see cref="ICoordinateSequence"/> along a given chainage
		/// </summary>
		/// <param name="coordinates">The list of coordinates</param>
		/// <param name="chainage">The chainage where the vector is defined</param>
		/// <param name="maxSmoothingDist">The limit of the smoothing</param>
		/// <returns>The unit <see cref="Vector"/></returns>
		public static Vector DirectionUnitVectorSmooth(this ICoordinateSequence coordinates, double chainage, double maxSmoothingDist)
		{
			if (coordinates.Count < 2)
				throw new ArgumentException("Can not calculate unit vector for list with only one coordinate");

			int index = coordinates.BinarySearch(c => c.M, chainage);

			int maxIndex = coordinates.Count - 1;

			if (index >= 0) // exact match
			{
				if (index == 0)
					return CreateUnitVector(coordinates[0], coordinates[1]);

				if (index == maxIndex)
					return CreateUnitVector(coordinates[maxIndex - 1], coordinates[maxIndex]);

				Vector v1 = CreateUnitVector(coordinates[index - 1], coordinates[index]);
				v1.Add(CreateUnitVector(coordinates[index], coordinates[index + 1]));
				v1.Normalize();

				return v1;
			}
			// ~index is the insertion point, so the chainage lies between points indexMax-1 and
			// indexMax.
			int indexMax = ~index;
			if (0 < indexMax && indexMax < coordinates.Count)
			{
				Vector v2 = CreateUnitVector(coordinates[indexMax - 1], coordinates[indexMax]);

				// Zero or a negative value turns smoothing off and returns the plain segment
				// direction.
				if (maxSmoothingDist <= 0)
					return v2;

				// The position is scaled to a fraction of the segment, and the blend zone at each
				// end is at most half the segment. For example, hsp=100 and maxSmoothingDist=20
				// give limit=0.2, so the first and last 20% are blended.
				double hsp = coordinates[indexMax].M - coordinates[indexMax - 1].M;
				double delta = (chainage - coordinates[indexMax - 1].M) / hsp;
				double limit = Math.Min(maxSmoothingDist / hsp, 0.5);

				// Near the start of the segment, the direction blends from the vertex bisector
				// (delta=0) to the plain segment direction (delta=limit). The first segment has no
				// earlier neighbour, so it is not blended.
				if (delta < limit)
				{
					if (indexMax == 1)
						return v2;
					Vector v1 = CreateUnitVector(coordinates[indexMax - 2], coordinates[indexMax - 1]);
					v1.Add(v2);
					v1.Normalize();
					delta = delta / limit;
					Vector v = v1 * (1 - delta) + v2 * delta;
					v.Normalize();
					return v;
				}
				// The same blend at the end of the segment, measured from the far vertex; the last
				// segment has no next neighbour.
				if (1 - delta < limit)
				{
					if (indexMax == coordinates.Count - 1)
						return v2;
					Vector v1 = CreateUnitVector(coordinates[indexMax], coordinates[indexMax + 1]);
					v1.Add(v2);
					v1.Normalize();
					delta = (1 - delta) / limit;
					Vector v = v1 * (1 - delta) + v2 * delta;
					v.Normalize();
					return v;
				}
				return v2;
			}
			// Chainages within 0.01 outside either end are tolerated and use the end segment;
			// anything further throws.
			if ((indexMax == 0) && Math.Abs(coordinates[0].M - chainage) < 1e-2)
				return CreateUnitVector(coordinates[0], coordinates[1]);

			if ((indexMax == coordinates.Count) && (Math.Abs(coordinates[maxIndex].M - chainage) < 1e-2))
				return CreateUnitVector(coordinates[maxIndex - 1], coordinates[maxIndex]);

			throw new ArgumentOutOfRangeException("chainage", "Chainage is outside m-span of coordinates");
		}

		/// <summary>
		/// Get the "average" unit <see cref="Vector"/> of a <see cref="ICoordinateSequence"/> along a given chainage
		/// </summary>
		/// <param name="coordinates">The list of coordinates</param>
		/// <param name="chainage">The chainage where the vector is defined</param>
		/// <param name="averageDistance">The average limit distance</param>
		/// <returns>The unit <see cref="Vector"/></returns>
		public static Vector DirectionUnitVectorAverage(this ICoordinateSequence coordinates, double chainage, double averageDistance)
		{
			if (coordinates.Count < 2)
				throw new ArgumentException("Can not calculate unit vector for list with only one coordinate");

			int maxIndex = coordinates.Count - 1;
			// Only 0.01 outside the M range is accepted.
			if (chainage < coordinates[0].M - 0.01 || chainage > coordinates[maxIndex].M + 0.01)
				throw new ArgumentOutOfRangeException("chainage", "Chainage is outside m-span of coordinates");

			double avgDistHalf = 0.5 * averageDistance;

			// Nearest extrapolation clamps the window ends to the line ends, so near an end the
			// window is shorter and one-sided.
			ICoordinate cxM0 = coordinates.LocateAlong(chainage - avgDistHalf, ExtrapolationTypes.Nearest);
			ICoordinate cxM1 = coordinates.LocateAlong(chainage + avgDistHalf, ExtrapolationTypes.Nearest);

			// The direction is the chord across the window, not the tangent; the two window points
			// must not coincide.
			return CreateUnitVector(cxM0, cxM1);
		}

		/// <summary>
		/// Get the weighted unit <see cref="Vector"/> of a <see cref="ICoordinateSequence"/> along a given chainage
		/// </summary>
		/// <param name="coordinates">The list of coordinates</param>
		/// <param name="chainage">The chainage where the vector is defined</param>
		/// <param name="weightingDistance">The weighting limit distance</param>
		/// <returns>The unit <see cref="Vector"/></returns>
		public static Vector DirectionUnitVectorWeighted(this ICoordinateSequence coordinates, double chainage, double weightingDistance)
		{
			if (coordinates.Count < 2)
				throw new ArgumentException("Can not calculate unit vector for list with only one coordinate");

			int maxIndex = coordinates.Count - 1;
			if (chainage < coordinates[0].M - 0.01 || chainage > coordinates[maxIndex].M + 0.01)
				throw new ArgumentOutOfRangeException("chainage", "Chainage is outside m-span of coordinates");

			double distHalf = 0.5 * weightingDistance;
			// The weight falls linearly from 1 at the chainage to 0 at half the window. The weight
			// of each piece is taken at its midpoint, times its length. For example, with
			// weightingDistance=20 a piece centred 5 away gets weight 1-5/10=0.5.
			double linWeightFactor = 1 / distHalf;

			Vector v = new Vector(0, 0);

			double p1 = chainage - distHalf;
			double p2 = chainage + distHalf;

			// Compute contribution to v from interval containing p1 exclusive (left):
			int i;
			// A window start before the line start is covered by extending the first segment's
			// direction, and p1 is clamped so the loops begin at the start. i=1 then means the
			// segment from point 0 to point 1.
			if (p1 < coordinates[0].M)  // before start
			{
				Vector d1 = GeometryFactory.CreateVector(coordinates[0], coordinates[1]);
				d1.Normalize();
				double len = coordinates[0].M - p1;
				double weightedLen = (1.0 - (chainage - 0.5 * (p1 + coordinates[0].M)) * linWeightFactor) * len;
				v.Add(d1 * weightedLen);
				i = 1;
				p1 = coordinates[0].M;
			}
			else
				i = MathUtil.GetInterval(p1, new CoordinateList.MValueForSearch(coordinates), out _);

			// Contribution from beyond the end
			if (coordinates[maxIndex].M < p2)
			{
				Vector d2 = GeometryFactory.CreateVector(coordinates[maxIndex - 1], coordinates[maxIndex]);
				d2.Normalize();
				double len = p2 - coordinates[maxIndex].M;
				double weightedLen = (1.0 - (0.5 * (coordinates[maxIndex].M + p2) - chainage) * linWeightFactor) * len;
				v.Add(d2 * weightedLen);
				p2 = coordinates[maxIndex].M;
			}

			// Contribution is taken from segments: p1->ci, ci->c(i+1), .... but max. up to chainage
			// Internal segments:
			while (p1 < chainage && i < coordinates.Count)
			{
				Vector d1 = GeometryFactory.CreateVector(coordinates[i - 1], coordinates[i]);
				d1.Normalize();

				double p2x;
				if (coordinates[i].M < chainage)
				{
					p2x = coordinates[i].M;
					i++;
				}
				else
					p2x = chainage;

				double len = p2x - p1;
				double weightedLen = (1 - (chainage - 0.5 * (p1 + p2x)) * linWeightFactor) * len;
				v.Add(d1 * weightedLen);
				p1 = p2x;
			}

			// Contribution to v from interval containing p2 (right):
			while (p1 < p2 && i < coordinates.Count)
			{
				Vector d1 = GeometryFactory.CreateVector(coordinates[i - 1], coordinates[i]);
				d1.Normalize();

				double p2x;
				if (coordinates[i].M < p2)
				{
					p2x = coordinates[i].M;
					i++;
				}
				else
					p2x = p2;

				double len = p2x - p1;
				double weightedLen = (1 - (0.5 * (p1 + p2x) - chainage) * linWeightFactor) * len;
				v.Add(d1 * weightedLen);
				p1 = p2x;
			}

			// Only the direction of the summed vector is kept, so the total weight does not
			// matter.
			v.Normalize();

			return v;
		}

		/// <summary>
		/// Get a unit <see cref="Vector"/> between two <see cref="ICoordinate"/>
		/// </summary>
		/// <param name="p1">First coordinate</param>
		/// <param name="p2">Second coordinate</param>
		/// <returns>The unit <see cref="Vector"/></returns>
		public static Vector CreateUnitVector(ICoordinate p1, ICoordinate p2)
		{
			// Only X and Y are used; equal points give a zero vector, whose normalised result
			// depends on Vector.
			double dx = p2.X - p1.X;
			double dy = p2.Y - p1.Y;
			Vector v = new Vector(dx, dy);
			v.Normalize();
			return v;
		}

		/// <summary>
		/// Cast the sequence to a <see cref="CoordinateList"/>. The sequence is returned is already a  <see cref="CoordinateList"/>
		/// </summary>
		/// <param name="seq">The coordinate sequence</param>
		/// <returns>A <see cref="CoordinateList"/></returns>
		public static CoordinateList CastToList(this ICoordinateSequence seq)
		{
			// An existing CoordinateList is returned, not copied, so changing it changes the
			// caller's sequence.
			if (seq is CoordinateList cxm)
				return cxm;
			return CoordinateList.Create(seq.CoordinateType, seq);
		}

		/// <summary>
		/// Calculate left and right <see cref="Coordinate"/> from a distance relative to a origin <see cref="Coordinate"/>
		/// </summary>
		/// <param name="point">The origin <see cref="Coordinate"/></param>
		/// <param name="directionVector">The direction <see cref="Vector"/> of the coordinate</param>
		/// <param name="leftDistance">The distance to the left coordinate</param>
		/// <param name="rightDistance">The distance to the right coordinate</param>
		/// <param name="leftCoordinate">The left <see cref="Coordinate"/></param>
		/// <param name="rightCoordinate">The right <see cref="Coordinate"/></param>
		public static void CalculateLeftRightCoordinatesFromDistances(Coordinate point, Vector directionVector, double leftDistance, double rightDistance, out Coordinate leftCoordinate, out Coordinate rightCoordinate)
		{
			// Only X and Y are used; Z is dropped. directionVector is expected to be a unit
			// vector, so that the offsets equal the given distances.
			var xyz = new Vector(point.X, point.Y);
			var left = new Vector(-directionVector.Y, directionVector.X);

			var leftVector = xyz + left * leftDistance;
			// The right point is offset along the negated left normal. M holds the offset
			// distance, not a chainage.
			var rightVector = xyz + left * (-rightDistance);

			leftCoordinate = Coordinate.CreateXYM(leftVector.X, leftVector.Y, leftDistance);
			rightCoordinate = Coordinate.CreateXYM(rightVector.X, rightVector.Y, rightDistance);
		}

		#endregion

		/// <summary>
		/// Get the distance between two <see cref="ICoordinate"/> (only in the XY plane)
		/// </summary>
		/// <param name="p1">First coordinate</param>
		/// <param name="p2">Second coordinate</param>
		/// <returns>The distance</returns>
		public static double DistanceXY(this ICoordinate p1, ICoordinate p2)
		{
			return Math.Sqrt(p1.DistanceSqXY(p2));
		}

		/// <summary>
		/// Get the square of the distance between two <see cref="ICoordinate"/> (only in the XY plane)
		/// </summary>
		/// <param name="p1">First coordinate</param>
		/// <param name="p2">Second coordinate</param>
		/// <returns>The distance squared</returns>
		public static double DistanceSqXY(this ICoordinate p1, ICoordinate p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Get the coordinates of a first coordinate along its chainage (M)
		/// </summary>
		/// <param name="coords">The list of coordinate</param>
		/// <param name="m">The chainage</param>
		/// <returns>The found <see cref="ICoordinate"/></returns>
		public static ICoordinate LocateAlong(this ICoordinateSequence coords, double m)
		{
			if (coords is CoordinateList list)
				list.LocateAlong(m, false);
			// The result of list.LocateAlong above is discarded; the value returned here always
			// comes from the extrapolation overload with NotAllowed.
			return coords.LocateAlong(m, ExtrapolationTypes.NotAllowed);
		}

		/// <summary>
		/// Get the coordinates of a first coordinate along its chainage (M) within a tolerance
		/// </summary>
		/// <param name="coords">The list of coordinate</param>
		/// <param name="m">The chainage</param>
		/// <param name="extrapolate">The type of extrapolation</param>
		public static ICoordinate LocateAlong(this ICoordinateSequence coords, double m, ExtrapolationTypes extrapolate)
		{
			return coords.LocateAlong(m, extrapolate, double.MaxValue);
		}

		/// <summary>
		/// Get the coordinates of a first coordinate along its chainage (M) within a tolerance
		/// </summary>
		/// <param name="coords">The list of coordinate</param>
		/// <param name="m">The chainage</param>
		/// <param name="extrapolate">The type of extrapolation</param>
		public static ICoordinate LocateAlong(this ICoordinateSequence coords, double m, ExtrapolationTypes extrapolate, double extrapolationDistance)
		{
			int cxCount = coords.Count;
			// With a single point there is no segment. The point is returned, as a clone, only
			// when extrapolation is allowed and its M is within extrapolationDistance.
			if (cxCount <= 1)
			{
				if (cxCount == 0)
					return null;
				if (extrapolate == ExtrapolationTypes.NotAllowed)
					return null;
				if (Math.Abs(coords[0].M - m) < extrapolationDistance)
					return coords[0].Clone();
				return null;
			}
			double fraction;
			int index = MathUtil.GetInterval(m, new CoordinateList.MValueForSearch(coords), out fraction);
			// Index 0 means m is before the first point and index Count means it is past the last;
			// any other index is an interior segment with fraction in [0,1].
			if (index == 0)
			{
				if (coords[0].M - m > extrapolationDistance)
					return null;
				if (extrapolate == ExtrapolationTypes.Nearest)
					return coords[0].Clone();
				if (extrapolate == ExtrapolationTypes.Linear)
				{
					ICoordinate c1 = coords[0];
					ICoordinate c2 = coords[1];
					// Linear extrapolation extends the first segment by M, so it returns null when
					// both end points share the same M and differ from m.
					return Coordinate.InterpolateM(m, c1, c2);
				}
				// NotAllowed, and any other value, gives null outside the M range.
				return null;
			}
			if (index == cxCount)
			{
				if (m - coords[cxCount - 1].M > extrapolationDistance)
					return null;
				if (extrapolate == ExtrapolationTypes.Nearest)
					return coords[cxCount - 1].Clone();
				if (extrapolate == ExtrapolationTypes.Linear)
				{
					ICoordinate c1 = coords[cxCount - 1];
					ICoordinate c2 = coords[cxCount - 2];
					return Coordinate.InterpolateM(m, c1, c2);
				}
				return null;
			}
			// Interior points are interpolated on all components, including M.
			return Coordinate.Interpolate(fraction, coords[index - 1], coords[index]);
		}

		/// <summary>
		/// Interpolate the coordinates in 2 list of coordinates
		/// </summary>
		/// <param name="fraction">The fraction between the 2 lists</param>
		/// <param name="coords0">The first list</param>
		/// <param name="coords1">The second list</param>
		/// <returns>The interpolated list of coordinates</returns>
		public static ICoordinateSequence Interpolate(double fraction, ICoordinateSequence coords0, ICoordinateSequence coords1)
		{
			if ((coords0 == null) || (coords0.Count < 2))
				return null;
			if ((coords1 == null) || (coords1.Count < 2))
				return null;

			int coords0Count = coords0.Count;
			int coords1Count = coords1.Count;
			CoordinateList newCoords = CoordinateList.Create(coords0.CoordinateType);

			ICoordinate c0 = coords0[0];
			ICoordinate c1 = coords1[0];
			newCoords.Add(Coordinate.Interpolate(fraction, c0, c1));
			// With two points each, only the end pairs are blended, so the result has exactly two
			// points.
			if ((coords0Count <= 2) && (coords1Count <= 2))
			{
				c0 = coords0[coords0Count - 1];
				c1 = coords1[coords1Count - 1];
				newCoords.Add(Coordinate.Interpolate(fraction, c0, c1));
				return newCoords;
			}
			// Both lines are compared by normalised chainage, each being 0 at its start and 1 at
			// its end. The vertices of both are merged in that order, and the matching position on
			// the other line is found by LocateAlong.
			double mf0 = c0.M;
			double mf1 = c1.M;
			double m0Length = coords0.Last().M - c0.M;
			double m1Length = coords1.Last().M - c1.M;
			int index0 = 1;
			int index1 = 1;
			// Runs while at least one line still has interior vertices. Every step adds one point.
			while (((index0 < coords0Count - 1) || (index1 < coords1Count - 1)) && ((index0 < coords0Count) && (index1 < coords1Count)))
			{
				c0 = coords0[index0];
				c1 = coords1[index1];

				double delta0 = (c0.M - mf0) / m0Length;
				double delta1 = (c1.M - mf1) / m1Length;
				delta0 = MathUtil.Limit(delta0, 0, 1);
				delta1 = MathUtil.Limit(delta1, 0, 1);
				if (delta0 < delta1)
				{
					double m1x = delta0 * m1Length + mf1;
					// A vertex of the other line lying within 0.01 of the matched position is
					// taken as is and consumed, rather than adding a nearly duplicate point.
					if ((c1.M - m1x) < 0.01)
						index1++;
					else
						c1 = coords1.LocateAlong(delta0 * m1Length + mf1);
					// The vertex that came first in normalised chainage is consumed. A tie goes to
					// the else branch and consumes coords1's vertex.
					index0++;
				}
				else
				{
					double m0x = delta1 * m0Length + mf0;
					if ((c0.M - m0x) < 0.01)
						index0++;
					else
						c0 = coords0.LocateAlong(delta1 * m0Length + mf0);
					index1++;
				}
				newCoords.Add(Coordinate.Interpolate(fraction, c0, c1));
			}
			// The last points are always paired, whatever interior vertices remain.
			c0 = coords0.Last();
			c1 = coords1.Last();
			newCoords.Add(Coordinate.Interpolate(fraction, c0, c1));
			return newCoords;
		}

		/// <summary>
		/// Validate if a list of coordinates has a valid M attribute
		/// </summary>
		/// <param name="coordinates">The coordinate list</param>
		/// <returns>Index of coordinate failure, otherwise return <c>-1</c></returns>
		public static int ValidateIncreasingM(IList<ICoordinate> coordinates)
		{
			// Null, empty and single-point lists count as valid.
			if ((coordinates == null) || (coordinates.Count <= 1))
				return -1;
			double mValue = coordinates[0].M;
			for (int i = 1;i < coordinates.Count;i++)
			{
				double m = coordinates[i].M;
				// Equal M values also fail, so M must strictly increase. The index returned is the
				// second point of the first bad pair.
				if (mValue >= m)
					return i;
				mValue = m;
			}
			return -1;
		}
	}
}
