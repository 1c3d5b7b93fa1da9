using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Abstract base class for location span
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public abstract class AbstractLocationSpan
    {
        /// <summary>
        /// The integer id for the LocationSpan
        /// </summary>
        protected int _intID;
        /// <summary>
        /// The ID of the LocationSpan span
        /// </summary>
        protected string _id;
        /// <summary>
        /// The StartChainage of the LocationSpan span
        /// </summary>
        public abstract double StartChainage { get; set; }
        /// <summary>
        /// The EndChainage of the LocationSpan span
        /// </summary>
        public abstract double EndChainage { get; set; }

        /// <summary>
        /// The ID of the LocationSpan span
        /// </summary>
        [DataMember(Name = "Id")]
        public string ID
        {
            get => _id;
            set
            {
                _id = value;
                // check may rewrite the id through ref, and the int id is looked up from that
                // adjusted value, so _id and _intID stay consistent.
                LocationIdMap.check(ref _id);
                _intID = LocationIdMap.GetIntId(_id);
            }
        }

        /// <summary>
        /// Determines whether this instance is within the specified span
        /// </summary>
        /// <param name="chainage">The chainage.</param>
        /// <returns></returns>
        public bool ContainsChainage(double chainage)
        {
            return ContainsChainage(chainage, 0.01);
        }
        /// <summary>
        /// Determines whether the specified chainage is within the span but not on the endpoint +/- 0.01
        /// </summary>
        /// <param name="chainage">The chainage.</param>
        /// <returns></returns>
        public bool StrictContainsChainage(double chainage)
        {
            return ContainsChainage(chainage, -0.01);
        }
        /// <summary>
        /// Determines whether the specified chainage is within the span +/- chainage
        /// </summary>
        /// <param name="chainage">The chainage.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public bool ContainsChainage(double chainage, double tolerance)
        {
            var end = EndChainage;
            var start = StartChainage;
            // Min and Max make the test work for spans whose start chainage is greater than their
            // end. A positive tolerance widens the span on both sides, and a negative one shrinks
            // it, which excludes points near the endpoints.
            return chainage >= Math.Min(end, start) - tolerance && chainage <= Math.Max(end, start) + tolerance;
        }

        /// <summary>
        /// Determines whether this instance is within the specified span
        /// </summary>
        /// <param name="location">The location object.</param>
        /// <returns></returns>
        public bool Contains(ILocation location)
        {
            return Contains(location, 0.01);
        }
        /// <summary>
        /// Determines whether the specified location is within the span but not on the endpoint 
        /// </summary>
        /// <param name="location">The location object.</param>
        /// <returns></returns>
        public bool StrictContains(ILocation location)
        {
            return Contains(location, -0.01);
        }
        /// <summary>
        /// Determines whether this instance contains the specified location +/- tolerance
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public bool Contains(ILocation location, double tolerance)
        {
            if (location is Location)
            {
                var asLocationDetail = (Location)location;
                // Fast path: a Location with a matching int id skips the string comparison. If the
                // int ids differ, the check falls through to the case-insensitive ID comparison.
                if (_intID == asLocationDetail._intId)
                {
                    return ContainsChainage(asLocationDetail.Chainage, tolerance);
                }
            }
            if (string.Equals(ID, location.ID, System.StringComparison.OrdinalIgnoreCase))
            {
                if (location is LocationRelative)
                {
                    var locationRelative = (LocationRelative)location;
                    // Relative locations of these two kinds count as inside the span whenever the
                    // ID matches, whatever their chainage.
                    if (locationRelative.LocationRelativeType == LocationRelativeType.InLocationSpan ||
                        locationRelative.LocationRelativeType == LocationRelativeType.FirstHGridPoint)
                        return true;
                }
                return ContainsChainage(location.Chainage, tolerance);

            }
            return false;
        }

        /// <summary>
        /// Determines whether this instance contains the specified location span but not on the endpoint.
        /// </summary>
        /// <param name="locationSpan">The location span.</param>
        /// <returns></returns>
        public bool StrictContains(ILocationSpan locationSpan)
        {
            // Both ends of the other span must lie strictly inside, 0.01 in from each endpoint.
            // The other span's ID is compared through Contains.
            return StrictContains(locationSpan.GetEndLocation()) && StrictContains(locationSpan.GetStartLocation());
        }
        /// <summary>
        /// Determines whether this instance overlaps the specified LocationSpan span.
        /// </summary>
        /// <param name="other">The LocationSpan span.</param>
        /// <returns></returns>
        public bool OverLaps(ILocationSpan other)
        {
            return OverLaps(other, 0.01);
        }
        /// <summary>
        /// Determines whether this instance overlaps the specified LocationSpan span and minOverlap.
        /// </summary>
        /// <param name="other">The LocationSpan span.</param>
        /// <param name="minOverlap">The minimum overlap.</param>
        /// <returns></returns>
        public bool OverLaps(ILocationSpan other, double minOverlap)
        {
            if (other == null) return false;
            // Spans on different branches never overlap, regardless of their chainages.
            if (!IDEquals(other)) return false;
            return OverLaps(other.StartChainage, other.EndChainage, minOverlap);
        }
        /// <summary>
        /// Determines whether [ overlaps] [the specified start chainage].
        /// </summary>
        /// <param name="startChainage">The start chainage.</param>
        /// <param name="endChainage">The end chainage.</param>
        /// <param name="minOverlap">The min overlap [m].</param>
        /// <returns></returns>
        public bool OverLaps(double startChainage, double endChainage, double minOverlap)
        {
            return LocationSpan.OverLaps(startChainage, endChainage, this.StartChainage, this.EndChainage, minOverlap);
        }
        /// <summary>
        /// Compute the absolute length of the LocationSpan span
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            return Math.Abs(this.EndChainage - this.StartChainage);
        }
        /// <summary>
        /// Check if specified LocationSpan span has same ID
        /// </summary>
        /// <param name="obj">The OBJ.</param>
        /// <returns></returns>
        public bool IDEquals(ILocationSpan obj)
        {
            if (obj is LocationSpan)
            {
                var other = (LocationSpan)obj;
                // LocationSpan instances compare by int id only. Any other implementation compares
                // by ID string, ignoring case.
                return this._intID == other._intID;
            }
            return string.Equals(ID, obj.ID, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compare to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(ILocationSpan other)
        {
            if (other is LocationSpan)
            {
                var otherLoc = (LocationSpan)other;
                // Ordering is by branch, then by start chainage, then by end chainage. Chainages
                // within 0.01 of each other count as equal.
                if ((_intID - otherLoc._intID) == 0)
                {
                    if (Math.Abs(StartChainage - otherLoc.StartChainage) < 0.01)
                    {
                        if (Math.Abs(EndChainage - otherLoc.EndChainage) < 0.01)
                        {
                            return 0;
                        }
                        else
                        {
                            return EndChainage.CompareTo(otherLoc.EndChainage);
                        }
                    }
                    else
                    {
                        return StartChainage.CompareTo(otherLoc.StartChainage);
                    }
                }
                else
                {
                    // Different int ids are ordered by ID string, so the order agrees with the
                    // non-LocationSpan branch below.
                    return string.Compare(ID, otherLoc.ID, System.StringComparison.OrdinalIgnoreCase);
                }
            }
            else
            {
                int stringComp = string.Compare(ID, other.ID, System.StringComparison.OrdinalIgnoreCase);
                if (stringComp == 0)
                {
                    if (Math.Abs(StartChainage - other.StartChainage) < 0.01)
                    {
                        if (Math.Abs(EndChainage - other.EndChainage) < 0.01)
                        {
                            return 0;
                        }
                        else
                        {
                            return EndChainage.CompareTo(other.EndChainage);
                        }
                    }
                    else
                    {
                        return StartChainage.CompareTo(other.StartChainage);
                    }
                }
                else
                {
                    return stringComp;
                }
            }
        }
    }

    /// <summary>
    /// A XYZLocationSpan is a span along the branch containing the Z-values of the xyz co-ordinate system.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XYZLocationSpan : AbstractLocationSpan, IXYZLocationSpan, IEquatable<ILocationSpan>
    {
        [DataMember(Name = "Coordinates")]
        private CoordinateList _coordinates;

        /// <summary>
        /// Initializes a new instance of the <see cref="XYZLocationSpan"/> class.
        /// </summary>
        /// <param name="id">The unique id of the XYZLocationSpan.</param>
        public XYZLocationSpan(string id)
        {
            ID = id;
        }

        private XYZLocationSpan()
        {

        }
        ///<summary>
        /// List of 3D co-ordinates defining the centerline of the branch
        ///</summary>
        public CoordinateList Coordinates
        {
            // Created lazily as an XYZM list sorted by M, so the chainage accessors read M in
            // ascending order.
            get => _coordinates ?? (_coordinates = CoordinateList.SetSortByM(CoordinateList.Create(CoordinateType.XYZM)));
            set => _coordinates = value;
        }


        /// <summary>
        /// XYZLocationSpan objects are considered equal if they are on the same branch and has the same geometry
        /// </summary>
        public bool Equals(ILocationSpan other)
        {
            if (!(other is XYZLocationSpan)) return false;
            var xyz = (XYZLocationSpan)other;
            if (IDEquals(xyz))
            {
                // Reads _coordinates directly, not through the property, so a span whose
                // coordinates were never set throws here.
                if (_coordinates.Count != xyz._coordinates.Count) return false;
                for (var i = 0; i < _coordinates.Count; i++)
                {
                    if (!_coordinates[i].Equals(xyz._coordinates[i])) return false;
                }
                return true;
            }
            return false;
        }

        ///<summary>
        ///Gets the start chainage.
        ///</summary>
        public override double StartChainage
        {
            // Start and end chainage are the M values of the first and last coordinates. This
            // requires at least one coordinate, and setting them is not supported.
            get => _coordinates[0].M;
            set
            {
                throw new System.NotSupportedException();
            }
        }

        ///<summary>
        ///Gets the end chainage.
        ///</summary>
        public override double EndChainage
        {
            get => _coordinates[_coordinates.Count - 1].M;
            set
            {
                throw new System.NotSupportedException();
            }
        }

        ///<summary>
        ///Gets the XYZ location corresponding to the start of the XYZLocationSpan .
        ///</summary>        
        public IZLocation GetStartLocation()
        {
            var coordinate = _coordinates[0];
            return new ZLocation(ID, coordinate.M, _intID) { Z = coordinate.Z };
        }

        ILocation ILocationSpan.GetStartLocation()
        {
            return GetStartLocation();
        }

        ILocationSpan ILocationSpan.CreateSubLocationSpan(double startChainage, double endChainage)
        {
            return CreateSubLocationSpan(startChainage, endChainage);
        }


        ILocationSpan ILocationSpan.Intersection(ILocationSpan other)
        {
            return Intersection(other);
        }

        ILocationSpan ILocationSpan.Intersection(ILocationSpan other, double minOverlap)
        {
            return Intersection(other, minOverlap);
        }

        ILocationSpan ILocationSpan.Intersection(double startChainage, double endChainage, double minOverlap)
        {
            return Intersection(startChainage, endChainage, minOverlap);
        }

        ///<summary>
        /// Gets the XYZ location corresponding to the midpoint of this XYZLocationSpan .
        ///</summary>        
        public IZLocation MidPoint()
        {
            // The midpoint chainage is the mean of the end chainages. For example, a span from 100
            // to 300 gives 200, and its Z is interpolated along the coordinates.
            return CreateLocation(0.5 * (EndChainage + StartChainage));
        }

        ILocation ILocationSpan.MidPoint()
        {
            return MidPoint();
        }

        ///<summary>
        /// Gets the XYZ location corresponding to the end of this XYZLocationSpan .
        ///</summary>        
        public IZLocation GetEndLocation()
        {
            var coordinate = _coordinates[_coordinates.Count - 1];
            return new ZLocation(ID, coordinate.M, _intID) { Z = coordinate.Z };
        }

        ILocation ILocationSpan.GetEndLocation()
        {
            return GetEndLocation();
        }

        ///<summary>
        ///Creates the location corresponding to the given chainage on this XYZLocationSpan .
        ///</summary>
        /// <param name="chainage">The chainage.</param>      
        public IZLocation CreateLocation(double chainage)
        {
            var coordinate = _coordinates.LocateAlong(chainage);
            // LocateAlong returns null for a chainage outside the coordinate M range, and that
            // case is reported as an argument error.
            if (coordinate == null) throw new System.ArgumentException("Chainage argument is outside span", "chainage");
            return new ZLocation(ID, chainage, _intID) { Z = coordinate.Z };
        }

        ILocation ILocationSpan.CreateLocation(double chainage)
        {
            return CreateLocation(chainage);
        }

        ///<summary>
        ///Sub locationSpan corresponding to span between the two given chainages.
        ///</summary>
        ///<param name="startChainage">The chainage for the start of the location span.</param>
        ///<param name="endChainage">The chainage for the end of the location span.</param>
        ///<returns>A locationSpan object equal to span within the specified chainage parameters.</returns>     
        public IXYZLocationSpan CreateSubLocationSpan(double startChainage, double endChainage)
        {
            // Only ascending sub-spans are accepted, so a reversed or zero-length interval throws.
            if (startChainage >= endChainage)
                throw new System.ArgumentException("EndChainage must be larger than startChainage", "endChainage");

            var mValues = new CoordinateList.MValueForSearch(_coordinates);
            double preStartBranchPositionFraction, preEndBranchPositionFraction;
            var preStart = MathUtil.GetInterval(startChainage, mValues, out preStartBranchPositionFraction, -1);
            var preEnd = MathUtil.GetInterval(endChainage, mValues, out preEndBranchPositionFraction, -1);
            // GetInterval returns the index of the upper neighbour. 0 means before the first
            // point, and Count means past the last point.
            if (preStart <= 0 || preStart >= _coordinates.Count)
                throw new System.ArgumentException("Start chainage must be inside span.", "startChainage");
            if (preEnd <= 0 || preEnd >= _coordinates.Count)
                throw new System.ArgumentException("End chainage must be inside span.", "endChainage");
            // A fraction of exactly 1 lands on the upper point, so the start moves to the next
            // interval. This keeps the loop below from re-adding that point.
            if (preStartBranchPositionFraction == 1.0) { preStart++; preStartBranchPositionFraction = 0; }

            var cl = CoordinateList.SetSortByM(CoordinateList.Create(_coordinates.CoordinateType));
            var startC = Coordinate.Interpolate(preStartBranchPositionFraction, _coordinates[preStart - 1], _coordinates[preStart]);
            startC.M = startChainage;
            // Adding included coordinates
            cl.Add(startC);
            // Keeps only the interior vertices. Vertices within 0.01 of either new end are
            // skipped, so they do not duplicate the interpolated endpoints.
            for (var i = preStart; i < preEnd; i++)
            {
                var coor = _coordinates[i];
                if (Math.Abs(coor.M - startChainage) > 0.01 &&
                     Math.Abs(coor.M - endChainage) > 0.01)
                    cl.Add(_coordinates[i]);
            }
            var endC = Coordinate.Interpolate(preEndBranchPositionFraction, _coordinates[preEnd - 1], _coordinates[preEnd]);
            endC.M = endChainage;
            cl.Add(endC);

            // Assigning ID recomputes _intID through the setter, so the copied _intID is
            // overwritten by the lookup.
            return new XYZLocationSpan
            {
                _intID = _intID,
                ID = _id,
                _coordinates = cl
            };
        }

        ///<summary>
        ///Returns the intersection between two locationSpan objects.
        ///</summary>
        ///<param name="other">Location to be compared.</param>
        ///<returns>A locationSpan object containing the intersection part of the two objects, null if they do not intersect.</returns>
        public IXYZLocationSpan Intersection(ILocationSpan other)
        {
            return Intersection(other, 0.01);
        }

        ///<summary>
        ///Returns the intersection corresponding to the  minOverlap between two locationSpan objects.
        ///</summary>
        ///<param name="other">Location to be compared.</param>
        ///<param name="minOverlap">The minimum acceptable overlap [m]</param>
        ///<returns>A locationSpan object containing the intersection part of the two objects, null if they do not intersect with a smaller overlap than the minOverlap.</returns>
        public IXYZLocationSpan Intersection(ILocationSpan other, double minOverlap)
        {
            if (other == null) return null;
            if (!IDEquals(other)) return null;
            return Intersection(other.StartChainage, other.EndChainage, minOverlap);
        }

        ///<summary>
        ///Returns the intersection corresponding to the minOverlap between a chainage interval and a locationSpan object.
        ///</summary>
        ///<param name="startChainage">The start chainage.</param>
        ///<param name="endChainage">The end chainage.</param>                
        ///<param name="minOverlap">The minimum acceptable overlap [m]</param>
        ///<returns>A locationSpan object containing the intersection part of the two objects, null if they do not intersect with a smaller overlap than the minOverlap.</returns>
        public IXYZLocationSpan Intersection(double startChainage, double endChainage, double minOverlap)
        {
            var otherStart = Math.Min(endChainage, startChainage);
            var otherEnd = Math.Max(endChainage, startChainage);
            var start = Math.Min(EndChainage, StartChainage);
            var end = Math.Max(EndChainage, StartChainage);
            // This early exit rejects disjoint spans, and spans whose overlap is within minOverlap
            // of touching. For example, a 0–100 span with a 99.995–200 span and minOverlap 0.01
            // returns null.
            if ((end <= otherStart + minOverlap) || (start >= otherEnd - minOverlap)) return null;
            var overlappingStart = Math.Max(start, otherStart);
            var overlappingEnd = Math.Min(end, otherEnd);
            // The intersection must be longer than minOverlap. Anything shorter counts as no
            // intersection.
            if (overlappingEnd - overlappingStart <= minOverlap) return null;
            return CreateSubLocationSpan(overlappingStart, overlappingEnd);
        }

        /// <summary>
        /// Function to create a copy of an XYZLocationSpan
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            var coordCloned = CoordinateList.SetSortByM(CoordinateList.Create(_coordinates.CoordinateType));
            for (var i = 0; i < _coordinates.Count; i++)
            {
                // Each coordinate is cloned, so the copy does not share coordinate objects with
                // this span.
                coordCloned.Add(_coordinates[i].Clone());
            }
            return new XYZLocationSpan
            {
                _intID = _intID,
                ID = _id,
                _coordinates = coordCloned
            };
        }

        ///<summary>
        ///String representation of the span: id, start chainage and end chainage
        ///</summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder(_id);
            stringBuilder.Append(",");
            // This exact value is printed as "-" instead of as a number.
            if (StartChainage == -1.000000000000000E-030)
            {
                stringBuilder.Append("-");
            }
            else
            {
                // The "r" format with invariant culture gives a round-trippable value using a '.'
                // decimal separator.
                stringBuilder.Append(StartChainage.ToString("r", System.Globalization.NumberFormatInfo.InvariantInfo));
            }
            stringBuilder.Append(",");
            if (EndChainage == -1.000000000000000E-030)
            {
                stringBuilder.Append("-");
            }
            else
            {
                stringBuilder.Append(EndChainage.ToString("r", System.Globalization.NumberFormatInfo.InvariantInfo));
            }
            return stringBuilder.ToString();
        }
    }
}
