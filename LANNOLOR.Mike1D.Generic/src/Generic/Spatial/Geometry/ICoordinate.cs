using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic.Utilities;

namespace LANNOLOR.Mike1D.Generic.Spatial.Geometry
{
    /// <summary>
    /// Interface implemented by both 3D and 2D coordinates. Useful for application developers.
    /// </summary>
    [ComVisible(true)]
    [Guid("AD04DB55-0D15-4db2-B639-C9A48E12BAD0")]
    // Although properties are not visible for COM interop, they are declared - so that standard COM interfaces (e.g. IPoint) can be implemented outside the Geometry library. 
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    // ReSharper disable once RedundantExtendsListEntry
    public interface ICoordinate : IComparable<ICoordinate>, IEquatable<ICoordinate>
    {
        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        double X { get; set; }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        double Y { get; set; }

        /// <summary>
        /// Gets or sets the Z (height above/below reference surface).
        /// </summary>
        double Z { get; set; }

        /// <summary>
        /// Gets or sets the M (arbitrary value e.g. resistance, flow, temperature, etc.).
        /// </summary>
        double M { get; set; }

        /// <summary>
        /// The undefined value.
        /// </summary>
        /// <returns>The undefined value.</returns>
        double UndefinedValue();

        /// <summary>
        /// Returns a deep (i.e. not reference) copy of the coordinate.
        /// </summary>
        /// <returns>Copy of the coordinate.</returns>
        ICoordinate Clone();
    }

    /// <summary>
    /// Sequence of coordinates sharing the same coordinate type.
    /// </summary>
    [ComVisible(true)]
    [Guid("9DBED847-D009-4fe2-95A7-B06501D52214")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICoordinateSequence : IList<ICoordinate>
    {
        /// <summary>
        /// Gets the coordinate type of the sequence.
        /// </summary>
        CoordinateType CoordinateType { get; }

        /// <summary>
        /// Gets or sets the coordinate at the given index.
        /// </summary>
        new ICoordinate this[int index] { get; set; }

        /// <summary>
        /// Gets the number of coordinates.
        /// </summary>
        new int Count { get; }

        /// <summary>
        /// Gets the index of the coordinate.
        /// </summary>
        new int IndexOf(ICoordinate item);

        /// <summary>
        /// Finds the first coordinate matching the predicate.
        /// </summary>
        [ComVisible(false)]
        ICoordinate Find(Predicate<ICoordinate> match);

        /// <summary>
        /// Removes the coordinate.
        /// </summary>
        new bool Remove(ICoordinate item);

        /// <summary>
        /// Removes the coordinate at the given index.
        /// </summary>
        new void RemoveAt(int index);

        /// <summary>
        /// Removes all coordinates.
        /// </summary>
        new void Clear();

        /// <summary>
        /// Returns the coordinates as an array.
        /// </summary>
        ICoordinate[] ToArray();
    }

    /// <summary>
    /// Coordinate types - indication what ordinate values are embedded (each M Z YZ ZM XYM XYZ XYZM)
    /// </summary>
    [ComVisible(true)]
    [Guid("727B86D6-993D-4dd5-9D09-EFF818422F10")]
    public enum CoordinateType
    {
        /// <summary>
        /// Unknown ordinate values - number of values is not implicitly given
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// X, Y (horizontal coordinates - XY-plane)
        /// </summary>
        XY = (int)(Ordinates.X | Ordinates.Y),
        /// <summary>
        /// X, Y, Z (3D coordinates - XYZ-space)
        /// </summary>
        XYZ = (int)(Ordinates.X | Ordinates.Y | Ordinates.Z),
        /// <summary>
        /// M
        /// </summary>
        M = (int)Ordinates.M,
        /// <summary>
        /// Z
        /// </summary>
        Z = (int)Ordinates.Z,
        /// <summary>
        /// X, Y, M
        /// </summary>
        XYM = (int)(Ordinates.X | Ordinates.Y | Ordinates.M),
        /// <summary>
        /// X, Y, Z, M
        /// </summary>
        XYZM = (int)(Ordinates.X | Ordinates.Y | Ordinates.Z | Ordinates.M)
    }

    /// <summary>
    /// Ordinates
    /// </summary>
    public enum Ordinates
    {
        /// <summary>
        /// m-axis
        /// </summary>
        M = 1,
        /// <summary>
        /// x-axis
        /// </summary>
        X = 2,
        /// <summary>
        /// y-axis
        /// </summary>
        Y = 4,
        /// <summary>
        /// z-axis
        /// </summary>
        Z = 8,
    }
}
