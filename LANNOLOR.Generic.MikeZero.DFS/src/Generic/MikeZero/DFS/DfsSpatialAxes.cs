/*
 * Describes the spatial axis of a dfs item in one layout shared by all axis types. The abstract
 * base keeps counts, origins and steps for up to four dimensions, plus coordinate arrays that are
 * used only by some types. Each axis class reads the slots its type uses, computes its data size
 * from them, and offers a static Create that fills them. Setting AxisUnit or calling CopyValues
 * raises OnUpdate so an owner can store the change. CloneAxis and ValuesEqual let an owner copy an
 * axis without sharing arrays and compare two axes by value.
 */
using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Delegate of the update event of an axis.
    /// </summary>
    internal delegate void DfsAxisUpdated(IDfsSpatialAxis spatialAxis);

    /// <summary>
    /// Base of all spatial axes. Holds counts, origins, steps and coordinates of every axis type;
    /// each axis type shows the ones it uses.
    /// </summary>
    public abstract class DfsAbstractSpatialAxis : IDfsSpatialAxis
    {
        protected eumUnit _axisUnit;
        /// <summary>
        /// Slot 0 holds x, 1 holds y, 2 holds z and 3 holds the fourth dimension; slots a type does
        /// not use stay 0.
        /// </summary>
        protected int[] _counts = new int[4];
        protected double[] _origins = new double[4];
        protected double[] _steps = new double[4];
        /// <summary>
        /// Coordinate arrays stay null for axis types that do not use them.
        /// </summary>
        protected Coords[] _coords;
        protected double[] _xCoords;
        protected double[] _yCoords;
        protected double[] _zCoords;

        /// <summary>
        /// Raised when the axis has been changed, so that an owner can store the change.
        /// </summary>
        internal event DfsAxisUpdated OnUpdate;

        public abstract SpaceAxisType AxisType { get; }

        public abstract int Dimension { get; }

        public abstract int SizeOfData { get; }

        /// <summary>
        /// Dimension numbers start at 1; any number outside 1..Dimension gives 1, for example
        /// dimension 3 of an EqD2 axis, or any dimension of an EqD0 axis.
        /// </summary>
        public virtual int SizeOfDimension(int dimension)
        {
            if (dimension < 1 || dimension > Dimension)
            {
                return 1;
            }
            return _counts[dimension - 1];
        }

        public eumUnit AxisUnit
        {
            get { return _axisUnit; }
            // Setting the unit raises OnUpdate even when the value has not changed.
            set
            {
                _axisUnit = value;
                Updated();
            }
        }

        protected void Updated()
        {
            OnUpdate?.Invoke(this);
        }

        /// <summary>
        /// MemberwiseClone shares every array with the original, so each array is copied anew, and
        /// null coordinate arrays stay null. The event is cleared so the clone does not notify the
        /// original's subscribers.
        /// </summary>
        internal DfsAbstractSpatialAxis CloneAxis()
        {
            var clone = (DfsAbstractSpatialAxis)MemberwiseClone();
            clone.OnUpdate = null;
            clone._counts = (int[])_counts.Clone();
            clone._origins = (double[])_origins.Clone();
            clone._steps = (double[])_steps.Clone();
            clone._coords = (Coords[])_coords?.Clone();
            clone._xCoords = (double[])_xCoords?.Clone();
            clone._yCoords = (double[])_yCoords?.Clone();
            clone._zCoords = (double[])_zCoords?.Clone();
            return clone;
        }

        /// <summary>
        /// Compares axis type, unit and every array element by element; subscribers and object
        /// identity play no part.
        /// </summary>
        internal bool ValuesEqual(DfsAbstractSpatialAxis other)
        {
            return AxisType == other.AxisType && _axisUnit == other._axisUnit
                   && Same(_counts, other._counts) && Same(_origins, other._origins) && Same(_steps, other._steps)
                   && Same(_coords, other._coords) && Same(_xCoords, other._xCoords)
                   && Same(_yCoords, other._yCoords) && Same(_zCoords, other._zCoords);
        }

        /// <summary>
        /// Two null arrays count as equal, and one null with one non-null as different; otherwise
        /// the lengths and then each element's Equals decide.
        /// </summary>
        private static bool Same<T>(T[] a, T[] b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (!a[i].Equals(b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Takes over the values of an axis of the same type, and throws before anything changes if
        /// the type differs. The values are copied through CloneAxis so the two axes share no
        /// arrays afterwards. This axis keeps its own subscribers and raises OnUpdate once at the
        /// end.
        /// </summary>
        internal void CopyValues(DfsAbstractSpatialAxis other)
        {
            if (other.AxisType != AxisType)
            {
                throw new ArgumentException("Axis type differs: " + other.AxisType + ", expected " + AxisType);
            }
            var copy = other.CloneAxis();
            _axisUnit = copy._axisUnit;
            _counts = copy._counts;
            _origins = copy._origins;
            _steps = copy._steps;
            _coords = copy._coords;
            _xCoords = copy._xCoords;
            _yCoords = copy._yCoords;
            _zCoords = copy._zCoords;
            Updated();
        }
    }

    public class DfsAxisEqD0 : DfsAbstractSpatialAxis, IDfsAxisEqD0
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.EqD0; } }
        public override int Dimension { get { return 0; } }
        /// <summary>
        /// A single value with no extent, so the data size is 1.
        /// </summary>
        public override int SizeOfData { get { return 1; } }

        public static DfsAxisEqD0 Create()
        {
            return new DfsAxisEqD0 { _axisUnit = eumUnit.eumUUnitUndefined };
        }
    }

    public class DfsAxisEqD1 : DfsAbstractSpatialAxis, IDfsAxisEqD1
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.EqD1; } }
        public override int Dimension { get { return 1; } }
        public override int SizeOfData { get { return XCount; } }
        public int XCount { get { return _counts[0]; } }
        public double X0 { get { return _origins[0]; } }
        public double Dx { get { return _steps[0]; } }

        /// <summary>
        /// Fills slot 0 of the arrays the base allocated; slots 1 to 3 stay 0.
        /// </summary>
        public static DfsAxisEqD1 Create(eumUnit axisUnit, int xCount, double x0, double dx)
        {
            var axis = new DfsAxisEqD1 { _axisUnit = axisUnit };
            axis._counts[0] = xCount;
            axis._origins[0] = x0;
            axis._steps[0] = dx;
            return axis;
        }

        /// <summary>
        /// Axis of the given number of values, without a length unit (origin 0, step 1).
        /// </summary>
        public static DfsAxisEqD1 CreateDummyAxis(int numberOfValues)
        {
            return Create(eumUnit.eumUUnitUndefined, numberOfValues, 0, 1);
        }
    }

    public class DfsAxisEqD2 : DfsAbstractSpatialAxis, IDfsAxisEqD2
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.EqD2; } }
        public override int Dimension { get { return 2; } }
        /// <summary>
        /// Product of the two counts, e.g. 10 by 20 gives 200 values.
        /// </summary>
        public override int SizeOfData { get { return XCount * YCount; } }
        public int XCount { get { return _counts[0]; } }
        public double X0 { get { return _origins[0]; } }
        public double Dx { get { return _steps[0]; } }
        public int YCount { get { return _counts[1]; } }
        public double Y0 { get { return _origins[1]; } }
        public double Dy { get { return _steps[1]; } }

        public static DfsAxisEqD2 Create(eumUnit axisUnit, int xCount, double x0, double dx, int yCount, double y0, double dy)
        {
            var axis = new DfsAxisEqD2 { _axisUnit = axisUnit };
            axis._counts[0] = xCount;
            axis._origins[0] = x0;
            axis._steps[0] = dx;
            axis._counts[1] = yCount;
            axis._origins[1] = y0;
            axis._steps[1] = dy;
            return axis;
        }
    }

    public class DfsAxisEqD3 : DfsAbstractSpatialAxis, IDfsAxisEqD3
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.EqD3; } }
        public override int Dimension { get { return 3; } }
        /// <summary>
        /// Product of the three counts, e.g. 4 x 5 x 6 gives 120.
        /// </summary>
        public override int SizeOfData { get { return XCount * YCount * ZCount; } }
        public int XCount { get { return _counts[0]; } }
        public double X0 { get { return _origins[0]; } }
        public double Dx { get { return _steps[0]; } }
        public int YCount { get { return _counts[1]; } }
        public double Y0 { get { return _origins[1]; } }
        public double Dy { get { return _steps[1]; } }
        public int ZCount { get { return _counts[2]; } }
        public double Z0 { get { return _origins[2]; } }
        public double Dz { get { return _steps[2]; } }

        public static DfsAxisEqD3 Create(eumUnit axisUnit, int xCount, double x0, double dx, int yCount, double y0, double dy, int zCount, double z0, double dz)
        {
            var axis = new DfsAxisEqD3 { _axisUnit = axisUnit };
            axis._counts[0] = xCount;
            axis._origins[0] = x0;
            axis._steps[0] = dx;
            axis._counts[1] = yCount;
            axis._origins[1] = y0;
            axis._steps[1] = dy;
            axis._counts[2] = zCount;
            axis._origins[2] = z0;
            axis._steps[2] = dz;
            return axis;
        }
    }

    public class DfsAxisEqD4 : DfsAbstractSpatialAxis, IDfsAxisEqD4
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.EqD4; } }
        public override int Dimension { get { return 4; } }
        public override int SizeOfData { get { return XCount * YCount * ZCount * FCount; } }
        public int XCount { get { return _counts[0]; } }
        public double X0 { get { return _origins[0]; } }
        public double Dx { get { return _steps[0]; } }
        public int YCount { get { return _counts[1]; } }
        public double Y0 { get { return _origins[1]; } }
        public double Dy { get { return _steps[1]; } }
        public int ZCount { get { return _counts[2]; } }
        public double Z0 { get { return _origins[2]; } }
        public double Dz { get { return _steps[2]; } }
        public int FCount { get { return _counts[3]; } }
        public double F0 { get { return _origins[3]; } }
        public double Df { get { return _steps[3]; } }

        public static DfsAxisEqD4 Create(eumUnit axisUnit, int xCount, double x0, double dx, int yCount, double y0, double dy, int zCount, double z0, double dz, int fCount, double f0, double df)
        {
            var axis = new DfsAxisEqD4 { _axisUnit = axisUnit };
            // Replaces the base arrays with new four-element ones instead of filling them slot by
            // slot; the resulting layout is the same.
            axis._counts = new[] { xCount, yCount, zCount, fCount };
            axis._origins = new[] { x0, y0, z0, f0 };
            axis._steps = new[] { dx, dy, dz, df };
            return axis;
        }
    }

    public class DfsAxisNeqD1 : DfsAbstractSpatialAxis, IDfsAxisNeqD1
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.NeqD1; } }
        public override int Dimension { get { return 1; } }
        /// <summary>
        /// One value per coordinate; Create sets counts[0] to the same length.
        /// </summary>
        public override int SizeOfData { get { return _coords.Length; } }
        public Coords[] Coordinates { get { return _coords; } }

        public static DfsAxisNeqD1 Create(eumUnit axisUnit, Coords[] coords)
        {
            // The coordinate array is kept by reference, not copied.
            var axis = new DfsAxisNeqD1 { _axisUnit = axisUnit, _coords = coords };
            axis._counts[0] = coords.Length;
            return axis;
        }
    }

    public class DfsAxisNeqD2 : DfsAbstractSpatialAxis, IDfsAxisNeqD2
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.NeqD2; } }
        public override int Dimension { get { return 2; } }
        public override int SizeOfData { get { return _counts[0] * _counts[1]; } }
        public double[] XCoordinates { get { return _xCoords; } }
        public double[] YCoordinates { get { return _yCoords; } }

        public static DfsAxisNeqD2 Create(eumUnit axisUnit, double[] xCoords, double[] yCoords)
        {
            var axis = new DfsAxisNeqD2 { _axisUnit = axisUnit, _xCoords = xCoords, _yCoords = yCoords };
            // Each count is one less than the length of its coordinate array, e.g. 11
            // x-coordinates and 6 y-coordinates give counts 10 and 5 and a data size of 50.
            axis._counts[0] = xCoords.Length - 1;
            axis._counts[1] = yCoords.Length - 1;
            return axis;
        }
    }

    public class DfsAxisNeqD3 : DfsAbstractSpatialAxis, IDfsAxisNeqD3
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.NeqD3; } }
        public override int Dimension { get { return 3; } }
        public override int SizeOfData { get { return _counts[0] * _counts[1] * _counts[2]; } }
        public double[] XCoordinates { get { return _xCoords; } }
        public double[] YCoordinates { get { return _yCoords; } }
        public double[] ZCoordinates { get { return _zCoords; } }

        public static DfsAxisNeqD3 Create(eumUnit axisUnit, double[] xCoords, double[] yCoords, double[] zCoords)
        {
            var axis = new DfsAxisNeqD3 { _axisUnit = axisUnit, _xCoords = xCoords, _yCoords = yCoords, _zCoords = zCoords };
            // Counts are the coordinate lengths minus one, as in DfsAxisNeqD2.
            axis._counts[0] = xCoords.Length - 1;
            axis._counts[1] = yCoords.Length - 1;
            axis._counts[2] = zCoords.Length - 1;
            return axis;
        }
    }

    public class DfsAxisCurveLinearD2 : DfsAbstractSpatialAxis, IDfsAxisCurveLinearD2
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.CurveLinearD2; } }
        public override int Dimension { get { return 2; } }
        public override int SizeOfData { get { return XCount * YCount; } }
        public int XCount { get { return _counts[0]; } }
        public int YCount { get { return _counts[1]; } }
        public double[] XCoordinates { get { return _xCoords; } }
        public double[] YCoordinates { get { return _yCoords; } }

        public static DfsAxisCurveLinearD2 Create(eumUnit axisUnit, int xCount, int yCount, double[] xCoords, double[] yCoords)
        {
            // The counts are taken as passed and stored apart from the coordinate arrays, which
            // are held by reference; SizeOfData is computed from the counts only.
            var axis = new DfsAxisCurveLinearD2 { _axisUnit = axisUnit, _xCoords = xCoords, _yCoords = yCoords };
            axis._counts[0] = xCount;
            axis._counts[1] = yCount;
            return axis;
        }
    }

    public class DfsAxisCurveLinearD3 : DfsAbstractSpatialAxis, IDfsAxisCurveLinearD3
    {
        public override SpaceAxisType AxisType { get { return SpaceAxisType.CurveLinearD3; } }
        public override int Dimension { get { return 3; } }
        public override int SizeOfData { get { return XCount * YCount * ZCount; } }
        public int XCount { get { return _counts[0]; } }
        public int YCount { get { return _counts[1]; } }
        public int ZCount { get { return _counts[2]; } }
        public double[] XCoordinates { get { return _xCoords; } }
        public double[] YCoordinates { get { return _yCoords; } }
        public double[] ZCoordinates { get { return _zCoords; } }

        public static DfsAxisCurveLinearD3 Create(eumUnit axisUnit, int xCount, int yCount, int zCount, double[] xCoords, double[] yCoords, double[] zCoords)
        {
            // As in the 2D case, the three counts are taken as passed and alone determine
            // SizeOfData.
            var axis = new DfsAxisCurveLinearD3 { _axisUnit = axisUnit, _xCoords = xCoords, _yCoords = yCoords, _zCoords = zCoords };
            axis._counts[0] = xCount;
            axis._counts[1] = yCount;
            axis._counts[2] = zCount;
            return axis;
        }
    }
}
