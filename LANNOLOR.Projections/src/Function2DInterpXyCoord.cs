using System;

namespace LANNOLOR.Projections
{
    /// <summary>
    /// Approximates a function from (x,y) to an <see cref="XyCoord"/> by bilinear interpolation in a
    /// table of exact values on an equidistant grid, which can be refined.
    /// </summary>
    public class Function2DInterpXyCoord
    {
        private readonly double _x0, _y0, _x1, _y1;
        private readonly Func<double, double, XyCoord> _func;
        private int _xCount, _yCount;
        private double _dx, _dy;
        private XyCoord[] _values;

        /// <summary>
        /// Creates an interpolated function on an area
        /// </summary>
        /// <param name="x0">Left x-coordinate</param>
        /// <param name="y0">Bottom y-coordinate</param>
        /// <param name="x1">Right x-coordinate</param>
        /// <param name="y1">Top y-coordinate</param>
        /// <param name="xCount">Number of table nodes in x-direction</param>
        /// <param name="yCount">Number of table nodes in y-direction</param>
        /// <param name="func">The exact function</param>
        public Function2DInterpXyCoord(double x0, double y0, double x1, double y1, int xCount, int yCount, Func<double, double, XyCoord> func)
        {
            _x0 = x0;
            _y0 = y0;
            _x1 = x1;
            _y1 = y1;
            _xCount = xCount;
            _yCount = yCount;
            _func = func;
        }

        /// <summary>
        /// Evaluate the exact function at every table node
        /// </summary>
        public void Initialize()
        {
            SetSpacing();
            _values = new XyCoord[_xCount * _yCount];
            for (int iy = 0; iy < _yCount; iy++)
                for (int ix = 0; ix < _xCount; ix++)
                    _values[ix + iy * _xCount] = _func(_x0 + ix * _dx, _y0 + iy * _dy);
        }

        /// <summary>
        /// Halve the table spacing, evaluating the exact function at the new nodes
        /// </summary>
        /// <returns>The largest distance between the former interpolated and the exact value at a new node</returns>
        public double Resample()
        {
            int xCount = 2 * _xCount - 1;
            int yCount = 2 * _yCount - 1;
            var values = new XyCoord[xCount * yCount];
            double maxError = 0;
            for (int iy = 0; iy < yCount; iy++)
            {
                for (int ix = 0; ix < xCount; ix++)
                {
                    if (ix % 2 == 0 && iy % 2 == 0)
                    {
                        values[ix + iy * xCount] = _values[ix / 2 + (iy / 2) * _xCount];
                        continue;
                    }
                    double x = _x0 + ix * 0.5 * _dx;
                    double y = _y0 + iy * 0.5 * _dy;
                    XyCoord exact = _func(x, y);
                    XyCoord approx = Interpolate(x, y);
                    double ex = exact.X - approx.X;
                    double ey = exact.Y - approx.Y;
                    double error = Math.Sqrt(ex * ex + ey * ey);
                    if (!(error <= maxError))
                        maxError = error;
                    values[ix + iy * xCount] = exact;
                }
            }
            _xCount = xCount;
            _yCount = yCount;
            _values = values;
            SetSpacing();
            return maxError;
        }

        /// <summary>
        /// Interpolated function value. Outside the area the edge cells are extended.
        /// </summary>
        public XyCoord Interpolate(double x, double y)
        {
            double u = _dx != 0 ? (x - _x0) / _dx : 0;
            double v = _dy != 0 ? (y - _y0) / _dy : 0;
            int j = Math.Max(0, Math.Min(_xCount - 2, (int)Math.Floor(u)));
            int k = Math.Max(0, Math.Min(_yCount - 2, (int)Math.Floor(v)));
            double a = u - j;
            double b = v - k;
            int index = j + k * _xCount;
            XyCoord v00 = _values[index];
            XyCoord v10 = _values[index + 1];
            XyCoord v01 = _values[index + _xCount];
            XyCoord v11 = _values[index + _xCount + 1];
            return new XyCoord
                       {
                           X = (1 - a) * (1 - b) * v00.X + a * (1 - b) * v10.X + (1 - a) * b * v01.X + a * b * v11.X,
                           Y = (1 - a) * (1 - b) * v00.Y + a * (1 - b) * v10.Y + (1 - a) * b * v01.Y + a * b * v11.Y
                       };
        }

        private void SetSpacing()
        {
            _dx = (_x1 - _x0) / (_xCount - 1);
            _dy = (_y1 - _y0) / (_yCount - 1);
        }
    }
}
