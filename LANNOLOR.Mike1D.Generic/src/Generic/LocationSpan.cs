/*
 * Models a stretch on an id between two chainages. Its containment, overlap and intersection tests
 * accept the ends in either order by working on their minimum and maximum. Default tolerances are
 * 0.01, and the strict variants pass -0.01, which shrinks the span instead of widening it. Spans
 * and the locations they create share the integer id from LocationIdMap, so id checks between
 * spans compare integers. LocationSpanEqualityComparer gives exact, hash-consistent equality,
 * LocationSpanMap looks up a value by id and chainage, and LocationSpans is a COM-visible list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using LANNOLOR.Mike1D.Generic.Collections;

namespace LANNOLOR.Mike1D.Generic
{
    #region LocationSpan

    [DataContract(Namespace = DataContractNamespace.Mike1D)]
    public class LocationSpan : ILocationSpan, IEquatable<ILocationSpan>, IExtensibleDataObject
    {
        /// <summary>
        /// intID is a surrogate identifier for the span   Id of type string
        /// Use it for run-time (not stored) indexing
        /// </summary>
        internal int _intID;

        internal string _ID;
        /// <summary>
        /// Location span identifier
        /// </summary>
        [DataMember(Name = "Id")]
        public string ID // Serialised property
        {
            get { return _ID; }
            set
            {
                _ID = value;
                LocationIdMap.check(ref _ID); // check if location has comma and replace
                _intID = LocationIdMap.GetIntId(_ID);
            }
        }

        /// <summary>
        /// Both chainages get the -1e-30 marker, which ToString prints as "-".
        /// </summary>
        public LocationSpan()
            : this(string.Empty, -1e-30, -1e-30)
        {
        }

        public virtual ILocation MidPoint()
        {
            // Example: a span from 10 to 20 gives a location at 15 with the same integer id.
            return new Location(ID, 0.5*(StartChainage+EndChainage), _intID);
        }

        public LocationSpan(string id, double startChainage, double endChainage)
        {
            ID = id;
            StartChainage = startChainage;
            EndChainage = endChainage;  
        }

        /// <summary>
        /// Sets _ID directly, skipping the comma check and the map lookup, so the intID passed must
        /// belong to id.
        /// </summary>
        internal LocationSpan(string id, double startChainage, double endChainage, int intID)
        {
            _ID = id;
            StartChainage = startChainage;
            EndChainage = endChainage;
            _intID = intID;
        }

        #region ILocationSpan Members

        protected double _startChainage;

        [DataMember(Name = "StartChainage")]
        public double StartChainage // Serialised property
        {
            get { return _startChainage; }
            set { _startChainage = value; }
        }

        protected double _endChainage;

        [DataMember(Name = "EndChainage")]
        public double EndChainage // Serialised property
        {
            get { return _endChainage; }
            set { _endChainage = value; }
        }

        public virtual ILocation GetStartLocation()
        {
            return new Location(ID, _startChainage, _intID);
        }

        public virtual ILocation GetEndLocation()
        {
            return new Location(ID, _endChainage, _intID);
        }

        public virtual ILocation CreateLocation(double chainage)
        {
            // A chainage outside the span by more than 0.01 gives null rather than a location.
            if (ContainsChainage(chainage))
                return new Location(ID, chainage, _intID);
            return null;
        }

        public virtual ILocationSpan CreateSubLocationSpan(double startChainage, double endChainage)
        {
            // Both ends must lie within the span widened by 0.01, or the result is null; the new
            // span keeps the given order of its ends.
            if (ContainsChainage(startChainage) && ContainsChainage(endChainage))
                return new LocationSpan(ID, startChainage, endChainage, _intID);
            return null;
        }

        #endregion

        #region ILocationSpan Members

        public bool ContainsChainage(double chainage)
        {
            return ContainsChainage(chainage, 0.01);
        }

        public bool StrictContainsChainage(double chainage)
        {
            return ContainsChainage(chainage, -0.01);
        }

        /// <summary>
        /// Example: for a span from 10 to 20, 20.005 is inside with tolerance 0.01, and 10.005 is
        /// outside with tolerance -0.01, which needs at least 10.01.
        /// </summary>
        public bool ContainsChainage(double chainage, double tolerance)
        {
            return chainage >= (Math.Min(_endChainage, _startChainage) - tolerance)
                   && chainage <= (Math.Max(_endChainage, _startChainage) + tolerance);
        }

        public bool Contains(ILocation location)
        {
            return Contains(location, 0.01);
        }

        public bool StrictContains(ILocation location)
        {
            return Contains(location, -0.01);
        }

        /// <summary>
        /// The id must match first, by integer id for a Location and by a case-insensitive string
        /// compare otherwise.
        /// </summary>
        public bool Contains(ILocation location, double tolerance)
        {
            var loc = location as Location;
            if (loc != null)
                return _intID == loc._intId && ContainsChainage(loc.Chainage, tolerance);
            return String.Equals(ID, location.ID, StringComparison.OrdinalIgnoreCase) &&
                   ContainsChainage(location.Chainage, tolerance);

        }

        public bool StrictContains(ILocationSpan locationSpan)
        {
            // Both end locations of the other span must lie at least 0.01 inside this span's ends.
            return StrictContains(locationSpan.GetEndLocation()) && StrictContains(locationSpan.GetStartLocation());
        }

        public bool OverLaps(ILocationSpan other)
        {
            return OverLaps(other, 0.01);
        }

        public bool OverLaps(ILocationSpan other, double minOverlap)
        {
            if (other == null)
                return false;

            // Spans on different ids never overlap, and a null span gives false.
            if (!IDEquals(other))
                return false;

            return OverLaps(other.StartChainage, other.EndChainage, minOverlap);
        }

        /// <summary>
        /// The boundary tests use strict less-than, so a shared length of exactly minOverlap
        /// counts. Example: span 0 to 10 with 5 to 20 overlaps by 5 and gives true; with 10 to 20
        /// and minOverlap 0 the spans only touch, and the result is still true.
        /// </summary>
        public bool OverLaps(double startChainage, double endChainage, double minOverlap)
        {
            double aStartChainage = Math.Min(_endChainage, _startChainage);
            double aEndChainage = Math.Max(_endChainage, _startChainage);
            double otherStartChainage = Math.Min(endChainage, startChainage);
            double otherEndChainage = Math.Max(endChainage, startChainage);

            if (aEndChainage < otherStartChainage + minOverlap ||
                aStartChainage > otherEndChainage - minOverlap)
                return false;


            double start = Math.Max(aStartChainage, otherStartChainage);
            double end = Math.Min(aEndChainage, otherEndChainage);

            if ((end - start) < minOverlap)
                return false;

            return true;
        }

        #region Boolean operations

        public ILocationSpan Intersection(ILocationSpan other)
        {
            return Intersection(other, 0.01);
        }

        public ILocationSpan Intersection(ILocationSpan other, double minOverlap)
        {
            if (other == null)
                return null;

            if (!IDEquals(other))
                return null;

            return Intersection(other.StartChainage, other.EndChainage, minOverlap);
        }

        /// <summary>
        /// Intersect means that the starting point is exclusive and the end point inclusive e.g. (1,2].
        /// </summary>
        /// <param name="startChainage"></param>
        /// <param name="endChainage"></param>
        /// <param name="minOverlap"></param>
        /// <returns></returns>
        public ILocationSpan Intersection(double startChainage, double endChainage, double minOverlap)
        {
            // Unlike OverLaps, every test uses less-than-or-equal, so the shared length must
            // exceed minOverlap. Example: span 0 to 10 with 5 to 20 gives a span from 5 to 10;
            // with 10 to 20 and minOverlap 0 the result is null.
            double aStartChainage = Math.Min(_endChainage, _startChainage);
            double aEndChainage = Math.Max(_endChainage, _startChainage);
            double otherStartChainage = Math.Min(endChainage, startChainage);
            double otherEndChainage = Math.Max(endChainage, startChainage);               

            if (aEndChainage <= otherStartChainage + minOverlap ||
                aStartChainage >= otherEndChainage - minOverlap)
                return null;


            double start = Math.Max(aStartChainage, otherStartChainage);
            double end = Math.Min(aEndChainage, otherEndChainage);

            if ((end - start) <= minOverlap)
                return null;

            // start and end both lie inside this span, so CreateSubLocationSpan returns a span
            // here, ordered from lower to higher chainage and carrying this span's integer id.
            return CreateSubLocationSpan(start, end);
        }

        #endregion

        #endregion

        public virtual object Clone()
        {
            // The public constructor runs the id check and the map lookup again.
            return new LocationSpan(ID, StartChainage, EndChainage);
        }

        public double Length()
        {
            // The result is the same whichever end holds the larger chainage.
            return Math.Abs(EndChainage - StartChainage);
        }

        #region IExtensibleDataObject Members

        public virtual ExtensionDataObject ExtensionData {get;set;}
               
        #endregion
        public override string ToString()
        {
            // Example: id R1 from 10 to 20 gives "R1,10,20", and a default span gives ",-,-".
            var sb = new StringBuilder(_ID);
            sb.Append(",");
            if (_startChainage.Equals(-1e-30))
                sb.Append("-");
            else
                sb.Append(_startChainage.ToString("r", CultureInfo.InvariantCulture.NumberFormat));
            sb.Append(",");
            if (_endChainage.Equals(-1e-30))
                sb.Append("-");
            else
                sb.Append(_endChainage.ToString("r", CultureInfo.InvariantCulture.NumberFormat));
            return sb.ToString();
        }
				
		#region IEquatable<LocationSpan> Members

		public bool Equals(ILocationSpan other)
		{
			// Starts are compared with starts and ends with ends, each within 0.01, so a span from
			// 10 to 20 does not equal one from 20 to 10, though the containment tests treat them
			// alike.
			if (IDEquals(other) && Math.Abs(_startChainage - other.StartChainage) < 0.01 &&
				Math.Abs(_endChainage - other.EndChainage) < 0.01)
				return true;
			return false;
		}

		#endregion

		public override bool Equals(Object obj)
		{
			return obj is ILocationSpan && Equals((ILocationSpan)obj);
		}

		public override int GetHashCode()
		{
			// The hash uses only the id, because chainages equal under the 0.01 tolerance
			// cannot be mapped to a common bucket.
			return _intID;
		}

        #region IComparable Members
        /// <summary>
        /// Orders by id ignoring case, then by start chainage, then by end chainage, counting
        /// chainage differences under 0.01 as equal. Example: R1 from 10 to 20 against R1 from
        /// 10.005 to 30 has equal starts, so the ends decide and the result is negative.
        /// </summary>
        public int CompareTo(ILocationSpan other)
        {
            LocationSpan span = other as LocationSpan;
            if (span != null)
            {
                // Equal integer ids mean the same uppercase id; different ones fall to the string
                // compare, so integer order never decides.
                if (_intID - span._intID == 0)
                {
                    if (Math.Abs(_startChainage - span.StartChainage) < 0.01)
                    {
                        return Math.Abs(_endChainage - span.EndChainage) < 0.01 ? 0 : _endChainage.CompareTo(span.EndChainage);
                    }
                    return _startChainage.CompareTo(span.StartChainage);
                }
                return String.Compare(ID, span.ID, StringComparison.OrdinalIgnoreCase);
            }

            int ret = String.Compare(ID, other.ID, StringComparison.OrdinalIgnoreCase);
            if (ret == 0)
            {
                if (Math.Abs(_startChainage - other.StartChainage) < 0.01)
                {
                    return Math.Abs(_endChainage - other.EndChainage) < 0.01 ? 0 : _endChainage.CompareTo(other.EndChainage);
                }
                return _startChainage.CompareTo(other.StartChainage);
            }
            return ret;
        }
        #endregion
        
        public bool IDEquals(ILocationSpan obj)
        {
            var lSpan = obj as LocationSpan;
            if (lSpan != null)
                return _intID == lSpan._intID;
            return String.Equals(ID, obj.ID, StringComparison.OrdinalIgnoreCase);
        }

		/// <summary>
		/// Static form for raw chainages, with the same order-free bounds as the instance method.
		/// </summary>
		public static bool ContainsChainage(double chainage, double startChainage, double endChainage)
		{
			return ContainsChainage(chainage, startChainage, endChainage, 0.01);
		}

		public static bool ContainsChainage(double chainage, double startChainage, double endChainage, double tolerance)
		{
			return chainage >= (Math.Min(endChainage, startChainage) - tolerance)
			       && chainage <= (Math.Max(endChainage, startChainage) + tolerance);
		}

		/// <summary>
		/// Unlike the instance OverLaps, the first test uses less-than-or-equal. With the default
		/// minOverlap of 0, spans 0 to 10 and 10 to 20 only touch and give false.
		/// </summary>
		public static bool OverLaps(double startChainage1, double endChainage1, double startChainage2, double endChainage2,
			double minOverlap = 0.0)
		{
			double aStartChainage = Math.Min(endChainage1, startChainage1);
			double aEndChainage = Math.Max(endChainage1, startChainage1);
			double otherStartChainage = Math.Min(endChainage2, startChainage2);
			double otherEndChainage = Math.Max(endChainage2, startChainage2);

			if (otherEndChainage <= aStartChainage + minOverlap ||
				otherStartChainage >= aEndChainage - minOverlap)
				return false;

			double start = Math.Max(otherStartChainage, aStartChainage);
			double end = Math.Min(otherEndChainage, aEndChainage);

			if ((end - start) < minOverlap)
				return false;

			return true;
		}
	}

	#endregion
	/// <summary>
	/// Equality comparer for ILocationSpans.
	/// </summary>
	public class LocationSpanEqualityComparer : IEqualityComparer<ILocationSpan>
	{
		/// <summary>
		/// When false, spans match on id and start chainage alone, and the hash also skips the end
		/// chainage, which keeps Equals and GetHashCode consistent.
		/// </summary>
		public bool IncludeEndChainage { get; set; } = true;
		/// <summary>
		/// Chainages are compared exactly, without the 0.01 tolerance of LocationSpan.Equals, so
		/// spans that compare equal always produce equal hashes.
		/// </summary>
		public bool Equals(ILocationSpan x, ILocationSpan y)
		{
			if (IDEquals(x,y) && 
				x.StartChainage == y.StartChainage)
			{
				if (!IncludeEndChainage || x.EndChainage == y.EndChainage)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// When x is a LocationSpan, its own IDEquals decides, and it compares integer ids if y is
		/// also a LocationSpan.
		/// </summary>
		private bool IDEquals(ILocationSpan x, ILocationSpan y)
		{
			LocationSpan a = x as LocationSpan;
			if (a != null)
				return  a.IDEquals(y);

			return String.Equals(x.ID, y.ID, StringComparison.OrdinalIgnoreCase);
		}

		public int GetHashCode(ILocationSpan span)
		{
            //Get string hash code
            var hCode = span.ID.ToLower().GetHashCode();
            // The id is lowercased to agree with the case-insensitive id equality; each chainage
            // hash is then folded in with the multiplier 23.
            hCode = hCode*23 + span.StartChainage.GetHashCode();

            if (IncludeEndChainage)
                hCode = hCode*23 + span.EndChainage.GetHashCode();
            return hCode;  
		}
	}

    public class LocationSpanMap<T> where T : class
    {
		/// <summary>
		/// Each id, compared ignoring case, maps to its spans and values in the order they were
		/// added; lookups scan this list, so earlier entries win.
		/// </summary>
		readonly Dictionary<string, List<KeyValuePair<ILocationSpan, T>>> _map = new Dictionary<string, List<KeyValuePair<ILocationSpan, T>>>(StringComparer.OrdinalIgnoreCase);

        public void Add(ILocationSpan span, T data)
        {
            string reachId = span.ID;
            List<KeyValuePair<ILocationSpan, T>> spans;
            if (!_map.TryGetValue(reachId, out spans))
            {
                spans = new List<KeyValuePair<ILocationSpan, T>>();
                _map.Add(reachId, spans);
            }
            spans.Add(new KeyValuePair<ILocationSpan, T>(span, data));
        }

        /// <summary>
        /// Returns false and adds nothing when the id already has exactly one entry. With zero, two
        /// or more entries it appends a whole-range entry and returns true.
        /// </summary>
        public bool Add(string reachId, T data)
        {
            List<KeyValuePair<ILocationSpan, T>> spans;
            if (!_map.TryGetValue(reachId, out spans))
            {
                spans = new List<KeyValuePair<ILocationSpan, T>>();
                _map.Add(reachId, spans);
            }
            if (spans.Count == 1)
                return false;
            // The whole-branch entry is a placeholder span from double.MinValue to double.MaxValue.
            // Find(ILocation) matches it for any chainage that no earlier span contains exactly.
            LocationSpan ls = new LocationSpan(reachId, double.MinValue, double.MaxValue);
            spans.Add(new KeyValuePair<ILocationSpan, T>(ls, data));
            return true;
        }


        /// <summary>
        /// Returns the value of the first entry for the id, or null when the id is unknown or has
        /// no entries.
        /// </summary>
        public T Find(string reachId)
        {
            List<KeyValuePair<ILocationSpan, T>> spans;
            if (_map.TryGetValue(reachId, out spans))
            {
                if (spans.Count > 0)
                    return spans[0].Value;
            }
            return default(T);
        }

        public T Find(ILocation location)
        {
            return Find(location, 0.01);
        }


		/// <summary>
		/// The first pass accepts only spans that contain the chainage exactly, and the second
		/// widens each span by tolerance, so an exact hit on a later span beats a near hit on an
		/// earlier one. Example: with 0 to 10 mapped to A and 10 to 20 to B, chainage 10 gives A,
		/// and 20.005 gives B from the second pass.
		/// </summary>
		public T Find(ILocation location, double tolerance)
        {
            string id = location.ID;
            List<KeyValuePair<ILocationSpan, T>> spans;

            if (_map.TryGetValue(id, out spans))
            {
				for (int i = 0; i < spans.Count; i++)
				{
					var span = spans[i];
					if (span.Key.ContainsChainage(location.Chainage, 0))
						return span.Value;
				}

				for (int i = 0; i < spans.Count; i++)
				{
					var span = spans[i];
					if (span.Key.ContainsChainage(location.Chainage, tolerance))
						return span.Value;
				}
            }
            return default(T);
        }

        public IEnumerable<T> FindAll(string locationID)
        {
            // Returns the values for the id through a wrapper over the stored list that applies
            // ExtractT; an unknown id gives null rather than an empty sequence.
            if (_map.TryGetValue(locationID, out var spans))
            {
                return new EnumerableWrapper<KeyValuePair<ILocationSpan, T>, T>(spans, ExtractT);
            }
            return null;
        }

        private static T ExtractT(KeyValuePair<ILocationSpan, T> pair)
        {
            return pair.Value;
        }
    }

	#region LocationSpans

	/// <summary>
	/// Strongly typed ILocationSpan list with CollectionDataContract(Namespace = DataContractNamespace.Mike1D) extension
	/// It has ComVisible(true) in order to expose this class as a COM class.
	/// </summary>
	[CollectionDataContract(Namespace = DataContractNamespace.Mike1D, ItemName = "LocationSpan")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("2070B9A4-CE65-4098-94BF-C5268DE23A45")]   // GUID for Typelib project
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComDefaultInterface(typeof(ILocationSpans))]
	public class LocationSpans : List<ILocationSpan>, ILocationSpans
	{
		public LocationSpans()
			: base()
		{
		}

		public LocationSpans(int capacity)
			: base(capacity)
		{
		}

		public LocationSpans(IEnumerable<ILocationSpan> collection)
			: base(collection)
		{
		}

		#region ILocationSpans Members

		/// <summary>
		/// Explicit implementation so COM callers of ILocationSpans reach List.Find, which returns
		/// the first match or null.
		/// </summary>
		ILocationSpan ILocationSpans.Find(Predicate<ILocationSpan> match)
		{
			return Find(match);
		}

		#endregion
	}

	#endregion
}
