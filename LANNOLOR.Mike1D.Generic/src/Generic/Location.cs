/*
 * Represents a point on a named item as an id plus a chainage, and a variant that holds an id with
 * a relative-position type instead of a chainage. An id set through the public ID property has its
 * commas replaced by '#', and LocationIdMap maps it to a process-wide integer. Location,
 * LocationRelative and LocationSpan share that integer, so id checks between instances of the same
 * type can compare integers. Equality and ordering compare chainages with a fixed 0.01 tolerance,
 * while hashing uses only the integer id. Locations is a COM-visible list of ILocation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
	#region Location

	[DataContract(Namespace = DataContractNamespace.Mike1D)]
	public class Location : ILocation, IComparable, ICloneable, IEquatable<ILocation>, IExtensibleDataObject
    {
        /// <summary>
		/// _intId is a surrogate identifier for the Location Id of type string
        /// Use it for run-time (not stored) indexing
        /// </summary>
        internal int _intId;
        protected string _id;
        protected double _chainage;

        /// <summary>
        /// The chainage -1e-30 marks a location with no chainage; ToString and ToStringInUserUnits
        /// print only the id when they see it.
        /// </summary>
        public Location()
            : this(string.Empty, -1e-30)
        {
        }

        public Location(string id, double chainage)
        {
            ID = id;
            _chainage = chainage;
        }

        /// <summary>
        /// Sets the fields directly, skipping the comma replacement and the map lookup, so callers
        /// must pass an intId already obtained for this id, as Clone and the span factories do.
        /// </summary>
        internal Location(string id, double chainage, int intId)
        {
            _id = id;
            _chainage = chainage;
            _intId = intId;
        }

        /// <summary>
        /// Location identifier
        /// </summary>
        [DataMember(Name = "Id")]
        public string ID // Serialised property
        {
            get { return _id; }
            set
            {
                _id = value;
                // The replacement runs before GetIntId, so "a,b" and "a#b" both become "a#b" and
                // get the same integer id.
                LocationIdMap.check(ref _id); // check if location has comma and replace
                _intId = LocationIdMap.GetIntId(_id);
            }
        }

        /// <summary>
        /// Chainage along center line
        /// </summary>
        [DataMember(Name = "Chainage")]
        public double Chainage // Serialised property
        {
            get { return _chainage; }
            set { _chainage = value; }
        }

        public override string ToString()
        {
            // Example: id R1 at 12.5 gives 'R1', 12.5 with round-trip number formatting, while a
            // default-constructed location gives just its id.
            if (Double.IsNaN(Chainage) || _chainage.Equals(-1e-30))
            {
                return _id;
            }
            return "'" + _id + "', " + _chainage.ToString("r", CultureInfo.InvariantCulture.NumberFormat);
        }

        public string ToStringInUserUnits()
        {
            if (Double.IsNaN(Chainage) || _chainage.Equals(-1e-30))
            {
                return ID;
            }
            return "'" + ID + "', " +
                   Util.ValueInUserUnitToStringWithUnit(eumItem.eumIChainage, _chainage);
        }

        public void FromString(string locationString)
        {
            ID = string.Empty;
            _chainage = -1e-30;

            char[] comma = new[] {','};
            string[] tokens = locationString.Split(comma);
            if (tokens.Length > 0)
                ID = (tokens[0]);
            if (tokens.Length > 1)
                _chainage = Convert.ToDouble(tokens[1]);
            // With three or more tokens the ID and chainage have already been overwritten when
            // this throws.
            if (tokens.Length > 2)
                throw new Mike1DException(LANNOLOR_Mike1D_Generic.GE_EXP_LocationFromStringFailure);
        }

        public object Clone()
        {
            return new Location(ID, _chainage, _intId);
        }

        #region IComparable Members

        /// <summary>
        /// Orders by id ignoring case, then by chainage, counting chainages less than 0.01 apart as
        /// equal. Example: the same id at 10.004 and at 10.0 gives 0, and at 10.0 and 10.5 gives a
        /// negative value.
        /// </summary>
        public int CompareTo(object obj)
        {
             
            if (obj is Location)
            {
                var loc = (Location)obj;                
                // Equal integer ids mean the same uppercase id, so the chainage decides; otherwise
                // the string comparison orders the ids.
                if (_intId-loc._intId == 0)
                {
                    return Math.Abs(_chainage - loc.Chainage) < 0.01 ? 0 : _chainage.CompareTo(loc.Chainage);
                }
                return string.Compare(ID, loc.ID, StringComparison.OrdinalIgnoreCase);
            }
			if (obj is ILocation)
			{
				var loc = (ILocation) obj;
				var ret = string.Compare(ID, loc.ID, StringComparison.OrdinalIgnoreCase);
				if (ret == 0)
				{
					return Math.Abs(_chainage - loc.Chainage) < 0.01 ? 0 : _chainage.CompareTo(loc.Chainage);
				}
				return ret;
			}

			// Any object that is not an ILocation, including null, gets Int32.MinValue.
			return Int32.MinValue;

		}

		#endregion

		#region IEquatable<Location> Members

		public bool Equals(ILocation other)
		{
			if (IDEquals(other) && Math.Abs(_chainage - other.Chainage) < 0.01)
				return true;
			return false;
		}

		#endregion

		public override bool Equals(Object obj)
        {
            return obj is ILocation && Equals((ILocation)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses only the id, because chainages equal under the 0.01 tolerance
            // cannot be mapped to a common bucket.
            return _intId;
        }

		/// <summary>
		/// Against another Location the integer ids are compared, which ignores case because the
		/// map keys are uppercased; against any other ILocation the string comparison is
		/// case-sensitive.
		/// </summary>
		public bool IDEquals(ILocation obj)
		{
			var loc = obj as Location;
			if (loc != null)
				return _intId == loc._intId;
		    return ID.Equals(obj.ID);
		}

		/// <summary>
		/// Equal integer ids give 0 at once; every other case uses the culture-sensitive string
		/// CompareTo, so integer ids never decide the order.
		/// </summary>
		public int IDCompareTo(ILocation obj)
		{
			var loc = obj as Location;
			if (loc != null)
			{
				if (_intId == loc._intId)
					return 0;
			}
			return ID.CompareTo(obj.ID);
		}

		public bool IDEquals(ILocationSpan obj)
		{
			var span = obj as LocationSpan;
			if (span != null)
				return _intId == span._intID;
			return String.Equals(ID, obj.ID, StringComparison.OrdinalIgnoreCase);
		}

        #region IExtensibleDataObject Members

		public virtual ExtensionDataObject ExtensionData { get; set; }

		#endregion

		/// <summary>
		/// Example: a location at chainage 50 with startDist 5 and endDist 10 gives a span from 45
		/// to 60 on the same id; for a Location the integer id is reused instead of looked up
		/// again.
		/// </summary>
		public static ILocationSpan CreateSpanAroundLocation(ILocation location, double startDist, double endDist)
		{
			var loc = location as Location;
			if (loc!=null)
				return new LocationSpan(loc._id, loc._chainage - startDist, loc._chainage + endDist,loc._intId);
			return new LocationSpan(location.ID, location.Chainage - startDist, location.Chainage + endDist);
		}

		/// <summary>
		/// Returns where inter lies between the two chainages as a fraction, with no clamping.
		/// Example: start 100, end 200 and inter 150 give 0.5, and inter 250 gives 1.5; equal start
		/// and end chainages give 0.5 instead of dividing by zero.
		/// </summary>
		public static double CalculateRatio(ILocation startLocation, ILocation endLocation, ILocation inter)
		{
			double ratio;

			if ((endLocation.Chainage - startLocation.Chainage) == 0)
			{
				ratio = 0.5;
			}
			else
			{
				ratio = (inter.Chainage - startLocation.Chainage) /
						(endLocation.Chainage - startLocation.Chainage);
			}
			return ratio;
		}
	}

	/// <summary>
	/// Assigns each distinct uppercase id the next integer in order of first request, starting at
	/// 0, and never removes entries.
	/// </summary>
	internal class LocationIdMap
	{
		private static readonly Dictionary<string, int> StringToInt =
			new Dictionary<string, int>();

		private static System.Threading.ReaderWriterLockSlim _stringToIntLock = new System.Threading.ReaderWriterLockSlim();

		/// <summary>
		/// Example: with A mapped to 0 and B to 1, a request for "b" returns 1 and a request for
		/// "C" adds it as 2.
		/// </summary>
		internal static int GetIntId(string ID)
		{
			int val;
			var key = ID.ToUpper();
			_stringToIntLock.EnterReadLock();
			try
			{
				if (StringToInt.TryGetValue(key, out val)) return val; // read access
				val = StringToInt.Count;
			}
			finally
			{
				_stringToIntLock.ExitReadLock();
			}

			// Another thread may add ids between releasing the read lock and taking the write
			// lock. A changed Count therefore triggers a second lookup, so the key is not added
			// twice, and a new key takes the current Count as its number.
			_stringToIntLock.EnterWriteLock(); // write access
			try
			{
				if (val != StringToInt.Count)
				{
					if (StringToInt.TryGetValue(key, out val)) return val; // read access
					val = StringToInt.Count;
				}
				StringToInt.Add(key, val);
			}
			finally
			{
				_stringToIntLock.ExitWriteLock();
			}

			return val;
		}

		/// <summary>
		/// Check id for commas.
		/// If a comma is found it is replaced with a "#".
		/// </summary>
		internal static void check(ref string id)
		{
            if (id.Contains(","))
				id = id.Replace(",", "#");
		}
	}

	#endregion

	#region LocationRelative

	[DataContract(Namespace = DataContractNamespace.Mike1D)]
	public class LocationRelative:ILocation, IComparable, ICloneable, IEquatable<ILocation>
	{
		[DataMember(Name = "LocationRelativeType")]
		private LocationRelativeType _locationRelativeType;

		public LocationRelativeType LocationRelativeType
		{
			get { return _locationRelativeType; }
			set { _locationRelativeType = value; }
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// Goes through the public constructor, so the id is checked and mapped again.
			return new LocationRelative(_id, _locationRelativeType);
		}

		#endregion

		#region IEquatable<ILocation> Members

		/// <summary>
		/// Only another LocationRelative with the same id and the same relative type is equal; any
		/// other ILocation gives false.
		/// </summary>
		public bool Equals(ILocation other)
		{
			if (!(other is LocationRelative))
				return false;

			if (IDEquals(other) && _locationRelativeType == ((LocationRelative)other)._locationRelativeType)
				return true;
			return false;
		}

		#endregion

        /// <summary>
        /// intID is a surrogate identifier for the Location Id of type string
        /// Use it for run-time (not stored) indexing
        /// </summary>
        internal int _intId;       

		protected string _id;
		[DataMember(Name = "Id")]
		public string ID // Serialised property
		{
			get { return _id; }
			set { _id = value;
				LocationIdMap.check(ref _id); // check if location has comma and replace
				_intId = LocationIdMap.GetIntId(_id);
			}
		}

		public LocationRelative(string id, LocationRelativeType locationRelativeType)
		{
			ID = id;
			_locationRelativeType = locationRelativeType;
		}

		#region ILocation Members

		public double Chainage
		{
			// Always reads -999.0, and setting it throws.
			get { return -999.0; }
			set
			{
				throw new NotSupportedException();
			}
		}
        public void FromString(string locationString)
        {
            throw new NotSupportedException();
        }

        public string ToStringInUserUnits()
        {
            throw new NotSupportedException();
        }

        public bool IDEquals(ILocation obj)
		{
			var location = obj as LocationRelative;
			if (location != null)
				return _intId == location._intId;

			return ID.Equals(obj.ID);
		}

		public int IDCompareTo(ILocation obj)
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// Strongly typed ILocation list with CollectionDataContract(Namespace = DataContractNamespace.Mike1D) extension
	/// It has ComVisible(true) in order to expose this class as a COM class.
	/// </summary>
	[CollectionDataContract(Namespace = DataContractNamespace.Mike1D, ItemName = "Location")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("2C89DE3C-0B93-4778-ABEF-2DD59C19B637")]   // GUID for Typelib project
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComDefaultInterface(typeof(ILocations))]
	public class Locations : List<ILocation>, ILocations
	{
		public Locations()
			: base()
		{
		}

		public Locations(int capacity)
			: base(capacity)
		{
		}

		public Locations(IEnumerable<ILocation> collection)
			: base(collection)
		{
		}

		#region ILocations Members

		/// <summary>
		/// Explicit implementation so COM callers of ILocations reach List.Find, which returns the
		/// first match or null.
		/// </summary>
		ILocation ILocations.Find(Predicate<ILocation> match)
		{
			return Find(match);
		}

		#endregion
	}
}
