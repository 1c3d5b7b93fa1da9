using System;

namespace LANNOLOR.Projections
{
    /// <summary>
    /// This class is used for faster interpolating grids from one projection to another
    /// </summary>
    public class InterpolatingConverter
    {
        /// <summary>
        /// Exact conversion evaluated once per table node in Initialize and during error
        /// estimation. Convert afterwards only interpolates.
        /// </summary>
        private readonly Conversion _conversion;
        private double _x0, _y0, _dx, _dy;
        private int _xCount, _yCount;
        /// <summary>
        /// The inverse spacings are cached so that Convert multiplies instead of dividing.
        /// </summary>
        private double _invdx, _invdy, _xEnd, _yEnd;
        private XyCoordinate[] _values;

        /// <summary>
        /// Creates a new InterpolatingConverter
        /// </summary>
        /// <param name="conversion">A method that converts coordinates from one projection to another</param>
        public InterpolatingConverter(Conversion conversion)
        {
            _conversion = conversion;
        }

        /// <summary>
        /// Setup the grid that defines where interpolated values are taken
        /// </summary>
        /// <param name="x0">Left edge x-coordinate</param>
        /// <param name="y0">Bottom edge y-coordinate</param>
        /// <param name="dx">Grid spacing in x-direction</param>
        /// <param name="dy">Grid spading in y-direction</param>
        /// <param name="xCount">Grid size in x-direction</param>
        /// <param name="yCount">Grid size in y-direction</param>
        public void SetupGrid(double x0, double y0, double dx, double dy, int xCount, int yCount)
        {
            _x0 = x0;
            _y0 = y0;
            _dx = dx;
            _dy = dy;
            _xCount = xCount;
            _yCount = yCount;
            // A zero spacing gives infinite inverses, and Convert then fails.
            _invdx = 1.0/_dx;
            _invdy = 1.0/_dy;
            // The end is the last node position, not one spacing beyond it.
            _xEnd = _x0 + dx*(_xCount - 1);
            _yEnd = _y0 + dy*(_yCount - 1);
        }

        /// <summary>
        /// Setup the grid in input coordinates that defines where interpolated values are taken 
        /// </summary>
        /// <param name="x0">Grid origin x-coordinate</param>
        /// <param name="y0">Grid origin y-coordinate</param>
        /// <param name="x1">End x-coordinate</param>
        /// <param name="y1">End y-coordinate</param>
        public void SetupArea(double x0, double y0, double x1, double y1)
        {
            // Only the area is set here. SetupGridSpacing or SetupGridSize must follow before
            // Initialize.
            _x0 = x0;
            _y0 = y0;
            _xEnd = x1;
            _yEnd = y1;
        }

        /// <summary>
        /// Determine grid spacing in input coordinates
        /// </summary>
        /// <param name="dx">Grid spacing in x-direction</param>
        /// <param name="dy">Grid spacing in y-direction</param>
        public void SetupGridSpacing(double dx, double dy)
        {
            // Spacing is capped at the area extent so there are always at least 2 nodes per
            // direction.
            if (dx > _xEnd - _x0)
                dx = _xEnd - _x0;
            if (dy > _yEnd - _y0)
                dy = _yEnd - _y0;
            _dx = dx;
            _dy = dy;
            // For example, an extent of 1000 with dx 300 gives ceil(4.33) = 5 nodes, the last at
            // 1200, so the table covers the whole area. An extent of 900 gives exactly 4 nodes.
            _xCount = (int)Math.Ceiling((_xEnd - _x0) / dx + 1);
            _yCount = (int)Math.Ceiling((_yEnd - _y0) / dy + 1);
            _invdx = 1.0/_dx;
            _invdy = 1.0/_dy;
        }

        /// <summary>
        /// Determine grid size
        /// </summary>
        /// <param name="xIntervals">Number of intervals in x-direction</param>
        /// <param name="yIntervals">Number of intervals in y-direction</param>
        public void SetupGridSize(int xIntervals, int yIntervals)
        {
            // N intervals give N+1 nodes. Zero intervals divide by zero.
            _xCount = xIntervals + 1;
            _yCount = yIntervals + 1;
            _dx = (_xEnd - _x0) / xIntervals;
            _dy = (_yEnd - _y0) / yIntervals;
            _invdx = 1.0/_dx;
            _invdy = 1.0/_dy;
        }

        /// <summary>
        /// Calculate an error estimate of the interpolation
        /// </summary>
        /// <param name="dx">Grid spacing in x-direction</param>
        /// <param name="dy">Grid spacing in y-direction</param>
        /// <returns>Estimated error of the interpolation</returns>
        public double CalculateErrorEstimate(double dx, double dy)
        {
            // The error is probed in one cell of size dx by dy centred in the area.
            var bx = 0.5 * (_xEnd + _x0);
            var by = 0.5 * (_yEnd + _y0);
            var t1x = bx - 0.5 * dx;
            var t1y = by - 0.5 * dy;
            var t2x = bx + 0.5 * dx;
            var t2y = by - 0.5 * dy;
            var t3x = bx - 0.5 * dx;
            var t3y = by + 0.5 * dy;
            var t4x = bx + 0.5 * dx;
            var t4y = by + 0.5 * dy;
            _conversion(ref t1x, ref t1y);
            _conversion(ref t2x, ref t2y);
            _conversion(ref t3x, ref t3y);
            _conversion(ref t4x, ref t4y);
            double maxDiff = 0.0;
            var p0x = bx;
            var p0y = by;
            _conversion(ref p0x, ref p0y);
            // Each probe compares the exact conversion of a point with the bilinear blend of the
            // converted cell corners. The largest deviation over the centre and the four edge
            // midpoints is returned.
            double interpX = 0.25 * t1x + 0.25 * t2x + 0.25 * t3x + 0.25 * t4x;
            double interpY = 0.25 * t1y + 0.25 * t2y + 0.25 * t3y + 0.25 * t4y;
            double diff = Distance(p0x, p0y, interpX, interpY);
            if (diff > maxDiff)
                maxDiff = diff;

            p0x = bx - 0.5 * dx;
            p0y = by;
            _conversion(ref p0x, ref p0y);
            interpX = 0.5 * t1x + 0 * t2x + 0.5 * t3x + 0 * t4x;
            interpY = 0.5 * t1y + 0 * t2y + 0.5 * t3y + 0 * t4y;
            diff = Distance(p0x, p0y, interpX, interpY);
            if (diff > maxDiff)
                maxDiff = diff;

            p0x = bx + 0.5 * dx;
            p0y = by;
            _conversion(ref p0x, ref p0y);
            interpX = 0 * t1x + 0.5 * t2x + 0 * t3x + 0.5 * t4x;
            interpY = 0 * t1y + 0.5 * t2y + 0 * t3y + 0.5 * t4y;
            diff = Distance(p0x, p0y, interpX, interpY);
            if (diff > maxDiff)
                maxDiff = diff;

            p0x = bx;
            p0y = by - 0.5 * dy;
            _conversion(ref p0x, ref p0y);
            interpX = 0.5 * t1x + 0.5 * t2x + 0 * t3x + 0 * t4x;
            interpY = 0.5 * t1y + 0.5 * t2y + 0 * t3y + 0 * t4y;
            diff = Distance(p0x, p0y, interpX, interpY);
            if (diff > maxDiff)
                maxDiff = diff;

            p0x = bx;
            p0y = by + 0.5 * dy;
            _conversion(ref p0x, ref p0y);
            interpX = 0 * t1x + 0 * t2x + 0.5 * t3x + 0.5 * t4x;
            interpY = 0 * t1y + 0 * t2y + 0.5 * t3y + 0.5 * t4y;
            diff = Distance(p0x, p0y, interpX, interpY);
            if (diff > maxDiff)
                maxDiff = diff;
            
            return maxDiff;
        }

        private double Distance(double x1, double y1, double x2, double y2)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Calculate grid size in input coordinates for given error estimate
        /// </summary>
        /// <param name="maxError">Maximum accepetable error estimate</param>
        /// <param name="minGridsize">Minimum grid size in input coordinates</param>
        /// <param name="maxGridsize">Maximum grid size in input coordinates</param>
        /// <returns>Grid size to use in input coordinates</returns>
        public double CalculateGridSizeFromErrorEstimate(double maxError, double minGridsize, double maxGridsize)
        {
            // Grid size is capped at the smaller extent so that at least one cell fits each way.
            var min = Math.Min(_xEnd - _x0, _yEnd - _y0);
            if (maxGridsize > min)
                maxGridsize = min;
            var gridsize = maxGridsize;
            for (int i = 0; i < 10; i++)
            {
                var est = CalculateErrorEstimate(gridsize, gridsize);
                // Interpolation error is taken to grow with the square of the spacing. For
                // example, an estimate 4 times maxError gives a factor 0.5 and halves the grid
                // size. An estimate of 0 gives infinity, which the cap reduces to maxGridsize.
                var fact = Math.Sqrt(maxError / est);
                var gridsizelocal = gridsize * fact;
                if (gridsizelocal > maxGridsize)
                    gridsizelocal = maxGridsize;
                if (gridsizelocal < minGridsize)
                    gridsizelocal = minGridsize;
                // Iteration stops once the size changes by less than 1%, and after at most 10
                // rounds.
                if (Math.Abs(gridsizelocal / gridsize - 1.0) < 0.01)
                    return gridsizelocal;
                gridsize = gridsizelocal;
            }
            return gridsize;
        }

        /// <summary>
        /// To be called after re-projection is setup
        /// </summary>
        public void Initialize()
        {
            // This must follow SetupGrid, or SetupArea plus SetupGridSpacing or SetupGridSize,
            // because it uses the counts and spacing those set.
            _values = new XyCoordinate[_xCount * _yCount];
            for (int iy = 0; iy < _yCount; iy++)
            {
                for (int ix = 0; ix < _xCount; ix++)
                {
                    var y = _y0 + iy * _dy;
                    var x = _x0 + ix * _dx;
                    _conversion(ref x, ref y);
                    _values[ix + iy * _xCount] = new XyCoordinate(x, y);
                }
            }
        }

        /// <summary>
        /// Convert input x,y-coordinate into its destination coordinate
        /// </summary>
        /// <param name="x">[in, out] Input x-coordinate, becomes destination x-coordinate upon return</param>
        /// <param name="y">[in, out] Input y-coordinate, becomes destination y-coordinate upon return</param>
        public void Convert(ref double x, ref double y)
        {
            var ix = (x - _x0) * _invdx;
            var iy = (y - _y0) * _invdy;
            int jx = (int) ix;
            int jy = (int) iy;
            // A point exactly at the end gives jx = xCount-1, so it is moved into the last cell
            // with a = 1. Points beyond the end or before the start throw an exception.
            if (jx < 0 || jx >= _xCount - 1)
            {
                if (jx >= _xCount - 1 && x <= _xEnd)
                    jx = _xCount - 2; // allow rounding slack in end
                else
                    throw new ArgumentException("(x,y) is outside range of buffer");
            }
            if (jy < 0 || jy >= _yCount - 1)
            {
                if (jy >= _yCount - 1 && y <= _yEnd)
                    jy = _yCount - 2; // allow rounding slack in end
                else
                    throw new ArgumentException("(x,y) is outside range of buffer");
            }
            // These are the fractions within the cell, normally 0 to 1. After the end clamp they
            // may slightly exceed 1.
            var a = ix - jx;
            var b = iy - jy;
            var oma = 1.0 - a;
            var omb = 1.0 - b;
            // The table is stored row by row with x fastest. Index + _xCount is the node directly
            // above.
            int index = jx + jy * _xCount;

            var fac00 = oma * omb;
            var fac10 = a * omb;
            var fac01 = oma * b;
            var fac11 = a * b;
            x = fac00 * _values[index].X;
            y = fac00 * _values[index].Y;

            x += fac10 * _values[index + 1].X;
            y += fac10 * _values[index + 1].Y;

            index += _xCount;
            x += fac01 * _values[index].X;
            y += fac01 * _values[index].Y;

            x += fac11 * _values[index + 1].X;
            y += fac11 * _values[index + 1].Y;
        }

        /// <summary>
        /// Structure that holds an x and a y coordinate 
        /// </summary>
        private struct XyCoordinate
        {
            public double X, Y;
            public XyCoordinate(double x, double y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// A delegate for a method that converts coordinates from one projection to another
        /// </summary>
        /// <param name="x">[in, out] Input x-coordinate, becomes destination x-coordinate upon return</param>
        /// <param name="y">[in, out] Input y-coordinate, becomes destination y-coordinate upon return</param>
        public delegate void Conversion(ref double x, ref double y);
    }
}
