using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic.Spatial.Geometry
{
	/// <summary>
	/// Class representing a <see cref="ICoordinate"/>
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("9BDA5FA3-4D23-4ff9-8F08-9FA39F9B55C3")]
	[DataContract(Namespace = "LANNOLOR.Mike1D")]
	[ComVisible(true)]
	public class Coordinate : ICoordinate, IComparable<ICoordinate>, IEquatable<ICoordinate>
	{
		/// <summary>
		/// X value
		/// </summary>
		public double X
		{
			// Reads and writes the field directly, with no undefined check.
			get { return _x; }
			set { _x = value; }
		}

		/// <summary>
		/// Y value
		/// </summary>
		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}

		/// <summary>
		/// Z value
		/// </summary>
		public double Z
		{
			get { return _z; }
			set { _z = value; }
		}

		/// <summary>
		/// M value
		/// </summary>
		public double M
		{
			get { return _m; }
			set { _m = value; }
		}

		#region General

		/// <summary>
		/// Every component starts as the undefined marker, so components that are never set can be
		/// told apart from zero.
		/// </summary>
		[DataMember(Name = "X")]
		private double _x = SUndefinedValue();

		[DataMember(Name = "Y")]
		private double _y = SUndefinedValue();

		[DataMember(Name = "Z")]
		private double _z = SUndefinedValue();

		[DataMember(Name = "M")]
		private double _m = SUndefinedValue();

		/// <summary>
		/// Create a new <see cref="ICoordinate"/>
		/// </summary>
		public Coordinate() { }
		#endregion

		#region Undefined value

		/// <summary>
		/// Get the value that represents an undefined value for a <see cref="ICoordinate"/>
		/// </summary>
		/// <returns><see langword="double"/></returns>
		public static double SUndefinedValue()
		{
			// Negative infinity is the undefined marker; any real coordinate value compares
			// unequal to it.
			return double.NegativeInfinity;
		}

		/// <summary>
		/// Get the value that represents an undefined value for a <see cref="ICoordinate"/>
		/// </summary>
		/// <returns><see langword="double"/></returns>
		public double UndefinedValue()
		{
			return SUndefinedValue();
		}
		#endregion

		/// <summary>
		/// Clone the current instance into a new instance
		/// </summary>
		/// <returns>the cloned <see cref="ICoordinate"/></returns>
		public ICoordinate Clone()
		{
			// Cannot make shallow copy, since Coordinate is a class, not a struct:
			return new Coordinate { _m = _m, _x = _x, _y = _y, _z = _z };
		}

		/// <summary>
		/// Get the distance between two <see cref="ICoordinate"/> (only in the XY plane)
		/// </summary>
		/// <param name="other">Second coordinate</param>
		/// <returns>The distance</returns>
		public double DistanceXY(ICoordinate other)
		{
			double dx = _x - other.X;
			double dy = _y - other.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Get the distance between two <see cref="ICoordinate"/> (in the XYZ plane)
		/// </summary>
		/// <param name="other">The first <see cref="ICoordinate"/></param>
		/// <returns><see langword="double"/> distance between the instance and the other coordinate</returns>
		public double DistanceXYZ(ICoordinate other)
		{
			double dx = _x - other.X;
			double dy = _y - other.Y;
			double dz = _z - other.Z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		/// <summary>
		/// Get the square distance between two <see cref="ICoordinate"/> (only in the XY plane)
		/// </summary>
		/// <param name="other">Second coordinate</param>
		/// <returns>The distance squared</returns>
		public double DistanceSqXY(ICoordinate other)
		{
			double dx = _x - other.X;
			double dy = _y - other.Y;
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Get the square distance between two <see cref="ICoordinate"/> (in the XYZ plane)
		/// </summary>
		/// <param name="other">The first <see cref="ICoordinate"/></param>
		/// <returns><see langword="double"/> distance squared between the instance and the other coordinate</returns>
		public double DistanceSqXYZ(ICoordinate other)
		{
			double dx = _x - other.X;
			double dy = _y - other.Y;
			double dz = _z - other.Z;
			return dx * dx + dy * dy + dz * dz;
		}

		#region Logical operations

		/// <summary>
		/// Compare the current <see cref="Coordinate"/> instance to an other <see cref="ICoordinate"/>
		/// </summary>
		/// <param name="other"><see cref="ICoordinate"/> to compare to</param>
		/// <returns>The comparison result, ordering by M, X, Y and then Z.</returns>
		public int CompareTo(ICoordinate other)
		{
			// Compares M first, so a sort orders points along the chainage. Double.CompareTo
			// orders the negative-infinity marker before every real value.
			int r = _m.CompareTo(other.M);
			if (r != 0) return r;

			r = _x.CompareTo(other.X);
			if (r != 0) return r;

			r = _y.CompareTo(other.Y);
			if (r != 0) return r;

			r = _z.CompareTo(other.Z);
			return r;
		}

		#endregion

		#region Operators

		/// <summary>
		/// Add two <see cref="ICoordinate"/>
		/// </summary>
		/// <param name="c0">Origin <see cref="Coordinate"/></param>
		/// <param name="c1">Added <see cref="Coordinate"/></param>
		/// <returns>The new <see cref="ICoordinate"/></returns>
		public static Coordinate operator +(Coordinate c0, ICoordinate c1)
		{
			Coordinate c2 = new Coordinate();
			// Each component is added only when it is defined in both operands; otherwise it
			// stays undefined in the result.
			if ((c0.X != c0.UndefinedValue()) && (c1.X != c1.UndefinedValue()))
				c2.X = c0.X + c1.X;
			if ((c0.Y != c0.UndefinedValue()) && (c1.Y != c1.UndefinedValue()))
				c2.Y = c0.Y + c1.Y;
			if ((c0.Z != c0.UndefinedValue()) && (c1.Z != c1.UndefinedValue()))
				c2.Z = c0.Z + c1.Z;
			if ((c0.M != c0.UndefinedValue()) && (c1.M != c1.UndefinedValue()))
				c2.M = c0.M + c1.M;
			return c2;
		}

		/// <summary>
		/// Add a <see cref="Vector"/> to a <see cref="Coordinate"/>
		/// </summary>
		/// <param name="coor">Origin <see cref="Coordinate"/></param>
		/// <param name="vec">Added <see cref="Vector"/></param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate operator +(Coordinate coor, Vector vec)
		{
			// M is not carried over, so the result's M stays undefined.
			return CreateXYZ(coor.X + vec.X, coor.Y + vec.Y, coor.Z);
		}

		/// <summary>
		/// Compare the current <see cref="Coordinate"/> instance to an other object
		/// </summary>
		/// <param name="obj">Object to compare to</param>
		/// <returns><c>-1</c> if the object is undefined, <see cref="CompareTo(LANNOLOR.Mike1D.Generic.Spatial.Geometry.ICoordinate)"/> otherwise</returns>
		public int CompareTo(object obj)
		{
			if (obj is ICoordinate)
				return CompareTo((ICoordinate) obj);
			return -1;
		}

		/// <summary>
		/// Check whether a <see cref="ICoordinate"/> or undefined <see langword="object"/> is equal to the current instance
		/// </summary>
		/// <param name="other"><see cref="ICoordinate"/> to compare to</param>
		/// <returns><see langword="true"/> if the <see cref="ICoordinate"/> or undefined <see langword="object"/> is equal to the current instance, <see langword="false"/> otherwise</returns>
		public bool Equals(ICoordinate other)
		{
			// Double.Equals treats NaN as equal to NaN and the undefined marker as equal to
			// itself, so two coordinates with the same missing components compare equal.
			return _m.Equals(other.M) && _x.Equals(other.X) && _y.Equals(other.Y) && _z.Equals(other.Z);
		}

		/// <summary>
		/// Check whether an <see langword="object"/> is equal to the current instance
		/// </summary>
		/// <param name="o"><see langword="object"/> to compare to</param>
		/// <returns><see langword="true"/> if the <see cref="ICoordinate"/> or undefined <see langword="object"/> is equal to the current instance, <see langword="false"/> otherwise</returns>
		public override bool Equals(object o)
		{
			return o is ICoordinate && Equals((ICoordinate) o);
		}

		/// <summary>
		/// Get the current instance hash code (combination of the hash code of the single coordinate components)
		/// </summary>
		/// <returns><see langword="int"/> hash code</returns>
		public override int GetHashCode()
		{
			// Uses the same four fields as Equals, so equal coordinates give equal hashes.
			return _m.GetHashCode()*17 + _x.GetHashCode()*67 + _y.GetHashCode()*313 + _z.GetHashCode()*1571;
		}

		#endregion

		/// <summary>
		/// Check whether the coordinate type has a Z value (3 dimensional coordinates)
		/// </summary>
		/// <param name="coordType">the <see cref="CoordinateType"/></param>
		/// <returns><see langword="true"/> if the coordinates has a Z value, <see langword="false"/> otherwise</returns>
		public static bool HasZ(CoordinateType coordType)
		{
			// CoordinateType is tested as bit flags, so XYZ and XYZM both have Z.
			return (coordType & CoordinateType.Z) != 0;
		}

		/// <summary>
		/// Check whether the coordinate type has a M value
		/// </summary>
		/// <param name="coordType">the <see cref="CoordinateType"/></param>
		/// <returns><see langword="true"/> if the coordinates has a M value, <see langword="false"/> otherwise</returns>
		public static bool HasM(CoordinateType coordType)
		{
			return (coordType & CoordinateType.M) != 0;
		}

		/// <summary>
		/// Interpolate 2 <see cref="ICoordinate"/> along a fraction. For example, if fraction is set to <c>0.5</c>, the interpolated <see cref="Coordinate"/> will be in the middle of the 2 coordinates
		/// </summary>
		/// <param name="fraction">The fraction</param>
		/// <param name="c0">First coordinate</param>
		/// <param name="c1">Second coordinate</param>
		/// <returns>The interpolated <see cref="Coordinate"/></returns>
		public static Coordinate Interpolate(double fraction, ICoordinate c0, ICoordinate c1)
		{
			Coordinate result = new Coordinate();
			// Each test checks the matching component of both coordinates; a component undefined
			// in either stays undefined in the result.
			if ((c0.X != c0.UndefinedValue()) && (c1.X != c1.UndefinedValue()))
				result.X = (1 - fraction) * c0.X + fraction * c1.X;
			if ((c0.Y != c0.UndefinedValue()) && (c1.Y != c1.UndefinedValue()))
				result.Y = (1 - fraction) * c0.Y + fraction * c1.Y;
			if ((c0.Z != c0.UndefinedValue()) && (c1.Z != c1.UndefinedValue()))
				result.Z = (1 - fraction) * c0.Z + fraction * c1.Z;
			if ((c0.M != c0.UndefinedValue()) && (c1.M != c1.UndefinedValue()))
				result.M = (1 - fraction) * c0.M + fraction * c1.M;
			return result;
		}

		/// <summary>
		/// Interpolate 2 <see cref="ICoordinate"/> along a M value. For example, if m is set to <c>0.5</c> and the M of the 2 coordinates is <c>0</c> and <c>1</c>, the interpolated <see cref="Coordinate"/> will be in the middle of the 2 coordinates
		/// </summary>
		/// <param name="m">The distance to interpolate</param>
		/// <param name="c1">First coordinate</param>
		/// <param name="c2">Second coordinate</param>
		/// <returns>The interpolated <see cref="Coordinate"/></returns>
		public static ICoordinate InterpolateM(double m, ICoordinate c1, ICoordinate c2)
		{
			// Points with the same M are treated as one point: only an exact m returns a clone,
			// anything else returns null, which also avoids dividing by zero.
			if (c1.M == c2.M)
			{
				if (c1.M != m)
					return null;
				return c1.Clone();
			}
			// s is the weight of c1. For example, c1.M=0, c2.M=10 and m=2 give s=0.8, so the point
			// is 20% of the way from c1 to c2. m outside the range extrapolates.
			double s = (c2.M - m) / (c2.M - c1.M);
			Coordinate cx = new Coordinate();
			if ((c1.X != c1.UndefinedValue()) && (c2.X != c2.UndefinedValue()))
				cx.X = s * c1.X + (1.0 - s) * c2.X;
			else
				cx.X = cx.UndefinedValue();
			if ((c1.Y != c1.UndefinedValue()) && (c2.Y != c2.UndefinedValue()))
				cx.Y = s * c1.Y + (1.0 - s) * c2.Y;
			else
				cx.Y = cx.UndefinedValue();
			if ((c1.Z != c1.UndefinedValue()) && (c2.Z != c2.UndefinedValue()))
				cx.Z = s * c1.Z + (1.0 - s) * c2.Z;
			else
				cx.Z = cx.UndefinedValue();
			// M is set to the requested value, not interpolated.
			cx.M = m;
			return cx;
		}

		#region Create

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from a X value
		/// </summary>
		/// <param name="x">The x value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateX(double x)
		{
			return new Coordinate { X = x };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from X and Y values
		/// </summary>
		/// <param name="x">The x value</param>
		/// <param name="y">The y value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateXY(double x, double y)
		{
			return new Coordinate { X = x, Y = y };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from X, Y and Z values
		/// </summary>
		/// <param name="x">The x value</param>
		/// <param name="y">The y value</param>
		/// <param name="z">The z value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateXYZ(double x, double y, double z)
		{
			return new Coordinate { X = x, Y = y, Z = z };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from a M value
		/// </summary>
		/// <param name="m">The M value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateM(double m)
		{
			return new Coordinate { M = m };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from a X and M values
		/// </summary>
		/// <param name="x">The x value</param>
		/// <param name="m">The M value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateXM(double x, double m)
		{
			return new Coordinate { X = x, M = m };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from a X, Y and M values
		/// </summary>
		/// <param name="x">The x value</param>
		/// <param name="y">The y value</param>
		/// <param name="m">The M value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateXYM(double x, double y, double m)
		{
			return new Coordinate { X = x, Y = y, M = m };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from X, Y, Z and M values
		/// </summary>
		/// <param name="x">The x value</param>
		/// <param name="y">The y value</param>
		/// <param name="z">The z value</param>
		/// <param name="m">The M value</param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate CreateXYZM(double x, double y, double z, double m)
		{
			return new Coordinate { X = x, Y = y, Z = z, M = m };
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from a <see cref="CoordinateType"/>
		/// </summary>
		/// <param name="coordtype">The <see cref="CoordinateType"/></param>
		/// <param name="coords">Coordinates values, number of coordinates depends on the <see cref="CoordinateType"/></param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate Create(CoordinateType coordtype, params double[] coords)
		{
			// Values are read in X, Y, Z, M order, leaving out absent components, so XYM expects
			// three values with M last. Too few values throw IndexOutOfRangeException.
			switch (coordtype)
			{
				case CoordinateType.XY:
					return CreateXY(coords[0], coords[1]);
				case CoordinateType.XYZ:
					return CreateXYZ(coords[0], coords[1], coords[2]);
				case CoordinateType.M:
					return CreateM(coords[0]);
				case CoordinateType.XYM:
					return CreateXYM(coords[0], coords[1], coords[2]);
				case CoordinateType.XYZM:
					return CreateXYZM(coords[0], coords[1], coords[2], coords[3]);
				// Any other flag combination is rejected.
				default:
					throw new ArgumentOutOfRangeException("coordtype");
			}
		}

		/// <summary>
		/// Create a new <see cref="Coordinate"/> from an other <see cref="ICoordinate"/>
		/// </summary>
		/// <param name="coor">The original <see cref="ICoordinate"/></param>
		/// <returns>The new <see cref="Coordinate"/></returns>
		public static Coordinate Create(ICoordinate coor)
		{
			Coordinate c = new Coordinate();
			// Undefined components are skipped, and the new instance's default keeps them
			// undefined.
			if (coor.X != coor.UndefinedValue())
				c.X = coor.X;
			if (coor.Y != coor.UndefinedValue())
				c.Y = coor.Y;
			if (coor.Z != coor.UndefinedValue())
				c.Z = coor.Z;
			if (coor.M != coor.UndefinedValue())
				c.M = coor.M;
			return c;
		}

		#endregion

		/// <summary>
		/// The string representation of a <see cref="Coordinate"/>
		/// </summary>
		/// <returns><see langword="string"/> representation of a <see cref="Coordinate"/></returns>
		public override string ToString()
		{
			// Undefined components print as "-", and values use the invariant culture so the
			// decimal separator does not depend on the locale.
			return string.Format("Coordinate: ({0},{1},{2},{3})", _x != this.UndefinedValue() ? _x.ToString(CultureInfo.InvariantCulture) : "-", _y != this.UndefinedValue() ? _y.ToString(CultureInfo.InvariantCulture) : "-", _z != this.UndefinedValue() ? _z.ToString(CultureInfo.InvariantCulture) : "-", _m != this.UndefinedValue() ? _m.ToString(CultureInfo.InvariantCulture) : "-");
		}
	}
}
