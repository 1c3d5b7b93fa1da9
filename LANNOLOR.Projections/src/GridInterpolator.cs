using System;

namespace LANNOLOR.Projections
{
    /// <summary>
    /// Finds positions of a target grid inside a source grid and interpolates source grid values there.
    /// </summary>
    /// <remarks>
    /// Source positions (j,k) are fractional grid indices. With element center values, cell j covers
    /// j to j+1 and its value lies at j+0.5. With corner values, value j lies at j.
    /// </remarks>
    public class GridInterpolator
    {
        private readonly GridReprojector.GridInfo _sourceInfo;
        private readonly Cartography _sourceCartography;
        /// <summary>
        /// Source local coordinates of position (j,k) = (0,0)
        /// </summary>
        private readonly double _xStart, _yStart;
        private Reprojector _reprojector;
        private Cartography _targetCartography;

        /// <summary>
        /// Gets or sets whether to interpolate bilinearly (true) or take the nearest value (false)
        /// </summary>
        public bool DoInterpolate { get; set; }

        /// <summary>
        /// Creates an interpolator on a source grid
        /// </summary>
        /// <param name="sourceInfo">Source grid geometry</param>
        public GridInterpolator(GridReprojector.GridInfo sourceInfo)
        {
            _sourceInfo = sourceInfo;
            _sourceCartography = new Cartography(sourceInfo.ProjectionString, sourceInfo.LonOrigin, sourceInfo.LatOrigin, sourceInfo.Orientation, false);
            _xStart = sourceInfo.X0;
            _yStart = sourceInfo.Y0;
            if (sourceInfo.ElementCenterValues && sourceInfo.OriginInFirstElementCenter)
            {
                _xStart -= 0.5 * sourceInfo.Dx;
                _yStart -= 0.5 * sourceInfo.Dy;
            }
        }

        /// <summary>
        /// Sets up the conversion of target grid coordinates into source grid positions
        /// </summary>
        /// <param name="reprojector">Reprojector from source to target geographical coordinates</param>
        /// <param name="targetCartography">Local coordinate system of the target grid</param>
        public void SetupReprojection(Reprojector reprojector, Cartography targetCartography)
        {
            _reprojector = reprojector;
            _targetCartography = targetCartography;
        }

        /// <summary>
        /// Find the source grid position of a target grid coordinate
        /// </summary>
        /// <param name="x">Target x-coordinate</param>
        /// <param name="y">Target y-coordinate</param>
        /// <param name="j">Source position in x-direction</param>
        /// <param name="k">Source position in y-direction</param>
        /// <returns>True if the position is inside the source grid</returns>
        public bool Xy2Jk(double x, double y, out double j, out double k)
        {
            double lon, lat, xs, ys;
            _targetCartography.Xy2Geo(x, y, out lon, out lat);
            _reprojector.ConvertInverse(ref lon, ref lat);
            _sourceCartography.Geo2Xy(lon, lat, out xs, out ys);
            j = (xs - _xStart) / _sourceInfo.Dx;
            k = (ys - _yStart) / _sourceInfo.Dy;
            return IsInside(j, k);
        }

        /// <summary>
        /// Check whether a source grid position is inside the source grid
        /// </summary>
        public bool IsInside(double j, double k)
        {
            if (_sourceInfo.ElementCenterValues)
                return j >= 0 && j < _sourceInfo.XCount && k >= 0 && k < _sourceInfo.YCount;
            return j >= 0 && j <= _sourceInfo.XCount - 1 && k >= 0 && k <= _sourceInfo.YCount - 1;
        }

        /// <summary>
        /// Get the source value at a source grid position, the nearest or interpolated
        /// </summary>
        /// <param name="source">Source grid values, x-direction fastest</param>
        /// <param name="j">Source position in x-direction</param>
        /// <param name="k">Source position in y-direction</param>
        /// <param name="undefinedValue">Source values equal to this are left out</param>
        /// <returns>The value, or undefinedValue if no defined source value contributes</returns>
        public float Interpolate(float[] source, double j, double k, float undefinedValue)
        {
            int xCount = _sourceInfo.XCount;
            int yCount = _sourceInfo.YCount;
            // Position in units of value spacing, value (0,0) at (0,0)
            double u = _sourceInfo.ElementCenterValues ? j - 0.5 : j;
            double v = _sourceInfo.ElementCenterValues ? k - 0.5 : k;
            u = Math.Max(0, Math.Min(xCount - 1, u));
            v = Math.Max(0, Math.Min(yCount - 1, v));
            if (!DoInterpolate)
            {
                int jn = (int)Math.Floor(u + 0.5);
                int kn = (int)Math.Floor(v + 0.5);
                return source[jn + kn * xCount];
            }

            int j0 = (int)Math.Floor(u);
            int k0 = (int)Math.Floor(v);
            int j1 = Math.Min(j0 + 1, xCount - 1);
            int k1 = Math.Min(k0 + 1, yCount - 1);
            double a = u - j0;
            double b = v - k0;
            double sum = 0, weights = 0;
            Add(source[j0 + k0 * xCount], (1 - a) * (1 - b), undefinedValue, ref sum, ref weights);
            Add(source[j1 + k0 * xCount], a * (1 - b), undefinedValue, ref sum, ref weights);
            Add(source[j0 + k1 * xCount], (1 - a) * b, undefinedValue, ref sum, ref weights);
            Add(source[j1 + k1 * xCount], a * b, undefinedValue, ref sum, ref weights);
            if (weights <= 0)
                return undefinedValue;
            return (float)(sum / weights);
        }

        private static void Add(float value, double weight, float undefinedValue, ref double sum, ref double weights)
        {
            if (value == undefinedValue || weight <= 0)
                return;
            sum += weight * value;
            weights += weight;
        }
    }
}
