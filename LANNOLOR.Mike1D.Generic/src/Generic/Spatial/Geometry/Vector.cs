using System;

namespace LANNOLOR.Mike1D.Generic.Spatial.Geometry
{
  /// <summary>
  /// A 2D vector (value type)
  /// </summary>
  public struct Vector
  {
    public Vector(double x, double y)
    {
      X = x;
      Y = y;
    }

    public double X { get; set; }

    public double Y { get; set; }

    /// <summary>
    /// Length of the vector
    /// </summary>
    public double Length => Math.Sqrt(X * X + Y * Y);

    /// <summary>
    /// Scale the vector to length 1. A zero vector is left unchanged.
    /// </summary>
    public void Normalize()
    {
      double length = Length;
      if (length == 0)
        return;
      X /= length;
      Y /= length;
    }

    /// <summary>
    /// Add <paramref name="other"/> to this vector
    /// </summary>
    public void Add(Vector other)
    {
      X += other.X;
      Y += other.Y;
    }

    public static Vector operator +(Vector v1, Vector v2)
    {
      return new Vector(v1.X + v2.X, v1.Y + v2.Y);
    }

    public static Vector operator *(Vector v, double factor)
    {
      return new Vector(v.X * factor, v.Y * factor);
    }
  }

  /// <summary>
  /// Creation of geometry objects
  /// </summary>
  public static class GeometryFactory
  {
    /// <summary>
    /// The vector from <paramref name="from"/> to <paramref name="to"/> (in XY)
    /// </summary>
    public static Vector CreateVector(ICoordinate from, ICoordinate to)
    {
      return new Vector(to.X - from.X, to.Y - from.Y);
    }
  }
}
