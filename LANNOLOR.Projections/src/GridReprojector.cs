using System;

namespace LANNOLOR.Projections
{
    /// <summary>
    /// GridReprojector is a class that handles re-projection of a grid of values.
    /// The source grid does not have to be equidistant in the source projection.
    /// </summary>
    public class GridReprojector
    {
        private readonly GridInfo _sourceInfo;
        private GridInfo _targetInfo;
        private GridInterpolator _interpolator;
        private bool _doInterpolate;
        private Reprojector _reproj;
        private double _targetOrientationProj;
        /// <summary>
        /// True when Initialize must derive the target Dx, Dy, X0, Y0 and origin from the envelope
        /// of the source area. False when the caller supplied a complete GridInfo.
        /// </summary>
        private bool _targetInfoCalculateFromEnvelope;
        /// <summary>
        /// Precomputed target-to-source mapping, one entry per target point. It stays null until
        /// Initialize(false) runs, and Convert depends on it.
        /// </summary>
        private PointInfo[] _pointInfos;

        private bool _validateProjectionStrings = true;

        /// <summary>
        /// Gets or sets whether to use nearest or interpolation
        /// </summary>
        public bool DoInterpolate
        {
            get { return _doInterpolate; }
            set 
            { 
                // The value is forwarded only if an interpolator already exists. Initialize reads
                // _doInterpolate when it creates a new one, so the order of setting and
                // initializing does not matter.
                _doInterpolate = value;
                if (_interpolator != null)
                    _interpolator.DoInterpolate = value;
            }
        }

        /// <summary>
        /// Gets the target grid info
        /// </summary>
        public GridInfo TargetGridInfo
        {
            get { return _targetInfo; }
        }

        /// <summary>
        /// Gets and sets the underlying Reprojector
        /// </summary>
        /// <remarks>Use this to set the TypeOfConversion to either EuropeanDatum or GeoGridFile</remarks>
        public Reprojector Reprojector
        {
            get { return _reproj; }
            set { _reproj = value; }
        }

        /// <summary>
        /// Constructor for the GridReprojector class.
        /// </summary>
        /// <param name="sourceInfo">A description of the source grid geometry</param>
        /// <remarks>The GridInfo.Centercentered property determines whether values
        /// are in element center or corner. GridInfo.Dx and GridInfo.Dy determines
        /// the spacing in x- and y-direction respectively.
        /// h0(1) is the first value in the source values</remarks>
        public GridReprojector(GridInfo sourceInfo)
        {
            if (String.IsNullOrEmpty(sourceInfo.ProjectionString))
                throw new ArgumentException("Projection string cannot be null or empty", "sourceInfo");
            _sourceInfo = sourceInfo;
            // Nearest-value lookup is the default.
            DoInterpolate = false;
        }

        /// <summary>
        /// Constructor for the GridReprojector class.
        /// </summary>
        /// <param name="sourceInfo">A description of the source grid geometry</param>
        /// <param name="validateProjectionStrings">A value indicating whether to validate source and target projeciton strings</param>
        /// <remarks>The GridInfo.Centercentered property determines whether values
        /// are in element center or corner. GridInfo.Dx and GridInfo.Dy determines
        /// the spacing in x- and y-direction respectively.
        /// h0(1) is the first value in the source values</remarks>
        public GridReprojector(GridInfo sourceInfo, bool validateProjectionStrings) : this(sourceInfo)
        {
            _validateProjectionStrings = validateProjectionStrings;
        }

        /// <summary>
        /// Define the target grid. Target grid will be the same size as the source grid, i.e.
        /// all values will be returned (sometimes interpolated values).
        /// </summary>
        /// <param name="targetProjectionString">The projection string for the target grid</param>
        /// <param name="targetOrientationProj">The Orientation of the target grid in projection coordinates.
        /// this will typically be the north direction of the target area</param>
        public void SetTarget(String targetProjectionString, double targetOrientationProj)
        {
            if (String.IsNullOrEmpty(targetProjectionString))
                throw new ArgumentException("Projection string cannot be null or empty", "targetProjectionString");
            _targetOrientationProj = targetOrientationProj;
            // The target takes the source counts and the centre and origin conventions. Dx, Dy,
            // X0, Y0, LonOrigin, LatOrigin and Orientation are left for Initialize to compute from
            // the envelope.
            _targetInfo = new GridInfo
                             {
                                 ProjectionString = targetProjectionString,
                                 XCount = _sourceInfo.XCount,
                                 YCount = _sourceInfo.YCount,
                                 ElementCenterValues = _sourceInfo.ElementCenterValues,
                                 OriginInFirstElementCenter = _sourceInfo.OriginInFirstElementCenter
                             };
            _targetInfoCalculateFromEnvelope = true;
            TargetInitialize();
        }

        /// <summary>
        /// Define the target grid
        /// </summary>
        /// <param name="targetProjectionString">The projection string for the target grid</param>
        /// <param name="targetOrientationProj">The Orientation of the target grid in projection coordinates.
        /// this will typically be the north direction of the target area</param>
        /// <param name="targetXCount">Target grid size in x-direction</param>
        /// <param name="targetYCount">Target grid size in y-direction</param>
        public void SetTarget(String targetProjectionString, double targetOrientationProj,
                              int targetXCount, int targetYCount)
        {
            if (String.IsNullOrEmpty(targetProjectionString))
                throw new ArgumentException("Projection string cannot be null or empty", "targetProjectionString");
            _targetOrientationProj = targetOrientationProj;
            _targetInfo = new GridInfo
                              {
                                  ProjectionString = targetProjectionString,
                                  XCount = targetXCount,
                                  YCount = targetYCount,
                                  ElementCenterValues = _sourceInfo.ElementCenterValues,
                                  OriginInFirstElementCenter = _sourceInfo.OriginInFirstElementCenter
                              };
            _targetInfoCalculateFromEnvelope = true;
            TargetInitialize();
        }

        /// <summary>
        /// Define the target grid
        /// </summary>
        /// <param name="gridInfo">The geometry of the target grid</param>
        public void SetTarget(GridInfo gridInfo)
        {
            if (String.IsNullOrEmpty(gridInfo.ProjectionString))
                throw new ArgumentException("Projection string cannot be null or empty", "gridInfo");
            // The caller's GridInfo is stored by reference and used as given. Its Dx, Dy, X0, Y0
            // and origin must already be filled in.
            _targetInfo = gridInfo;
            _targetInfoCalculateFromEnvelope = false;
            TargetInitialize();
        }

        private void TargetInitialize()
        {
            // A reprojector is created only if none exists. One assigned through the Reprojector
            // property before SetTarget is kept, and so is one created for an earlier target when
            // SetTarget is called again.
            if(_reproj == null)
                _reproj = new Reprojector(_sourceInfo.ProjectionString, _targetInfo.ProjectionString, _validateProjectionStrings)
                {
                    TypeOfConversion = Reprojector.ConversionType.Geo2Geo
                }; 
        }

        /// <summary>
        /// Initialize reprojector
        /// </summary>
        public void Initialize()
        {
            Initialize(false);
        }

        /// <summary>
        /// Initialize reprojector
        /// </summary>
        /// <param name="oneTimeConvert">Whether reprojection will only be used to project a single matrix</param>
        /// <remarks>Setting oneTimeConvert to true skips precomputing the target to source point mapping, which
        /// will result in all calls of <see cref="Convert(float[],float[],float,float)"/> failing </remarks>
        public void Initialize(bool oneTimeConvert)
        {
            // The source cartography is built from the source grid's own origin and orientation,
            // so the source X0, Y0, Dx and Dy are read in that local frame.
            var sourceCartography = new Cartography(_sourceInfo.ProjectionString, _sourceInfo.LonOrigin,
                                                    _sourceInfo.LatOrigin, _sourceInfo.Orientation, _validateProjectionStrings);

            // A new interpolator is made on every Initialize, so its state always matches the
            // current source grid and DoInterpolate.
            _interpolator = new GridInterpolator(_sourceInfo) { DoInterpolate = _doInterpolate };

            // Setup target cartography and define target grid geometry
            Cartography targetCartography;
            if (!_targetInfoCalculateFromEnvelope)
            {
                // Read Target proejction string and Cartogaphy from targetInfo
                targetCartography = Cartography.CreateGeoOrigin(_targetInfo.ProjectionString, _targetInfo.LonOrigin,
                                                                _targetInfo.LatOrigin, _targetInfo.Orientation, _validateProjectionStrings);
            }
            else
            {
                // calculate target grid pooint in lon,lat coordinates
                var xOrigin = sourceCartography.LonOrigin;
                var yOrigin = sourceCartography.LatOrigin;
                // The source origin in lon,lat is converted in place to the target datum before it
                // is projected.
                _reproj.Convert(ref xOrigin, ref yOrigin);

                // Calculate target origin from lon,lat coordinates
                var reprojTarget = new MapProjection(_targetInfo.ProjectionString);
                double env1TargetX, env1TargetY;
                reprojTarget.Geo2Proj(xOrigin, yOrigin, out env1TargetX, out env1TargetY);
                // The target local cartography is first anchored at the projected source origin
                // and rotated by the requested target orientation. The envelope then moves this
                // origin.
                targetCartography = Cartography.CreateProjOrigin(_targetInfo.ProjectionString, env1TargetX, env1TargetY, _targetOrientationProj, _validateProjectionStrings);

                var targetEnvelope = CalculateTargetEnvelope(sourceCartography, targetCartography);

                // should dx dy be Element Center values or corner values?
                int ecLength = _targetInfo.ElementCenterValues ? 1 : 0;
                // XCount of 1 with corner values divides by zero here.
                _targetInfo.Dx = (targetEnvelope.XMax - targetEnvelope.XMin) / (_targetInfo.XCount - 1 + ecLength);
                _targetInfo.Dy = (targetEnvelope.YMax - targetEnvelope.YMin) / (_targetInfo.YCount - 1 + ecLength);
                _targetInfo.X0 = targetEnvelope.XMin;
                _targetInfo.Y0 = targetEnvelope.YMin;
                // The cartography origin is moved by half a cell so that (0,0) becomes the first
                // element centre, as OriginInFirstElementCenter requires.
                if (_targetInfo.ElementCenterValues && _targetInfo.OriginInFirstElementCenter)
                    targetEnvelope.MoveGridOrigin(0.5 * _targetInfo.Dx, 0.5 * _targetInfo.Dy);
                 _targetInfo.LonOrigin = targetEnvelope.Cartography.LonOrigin; 
                _targetInfo.LatOrigin = targetEnvelope.Cartography.LatOrigin; 
                _targetInfo.Orientation = targetEnvelope.Cartography.Orientation;
                targetCartography = targetEnvelope.Cartography;
            }

            // This must run after targetCartography has its final origin. Otherwise the
            // interpolator maps target coordinates in the wrong frame.
            _interpolator.SetupReprojection(_reproj, targetCartography);

            // With oneTimeConvert the mapping is never built, and Convert then fails on the null
            // _pointInfos.
            if (!oneTimeConvert)
                InitPointInfos();
        }

        private void InitPointInfos()
        {
            double x0 = _targetInfo.X0;
            double y0 = _targetInfo.Y0;
            // When the origin is the grid corner rather than the first centre, the first value
            // lies half a cell inside it.
            if (_targetInfo.ElementCenterValues && !_targetInfo.OriginInFirstElementCenter)
            {
                x0 += 0.5 * _targetInfo.Dx;
                y0 += 0.5 * _targetInfo.Dy;
            }
            // Each entry records its own target indices, so Convert does not depend on the order
            // in which entries are filled.
            _pointInfos = new PointInfo[_targetInfo.XCount * _targetInfo.YCount];
            int index = 0;
            Function2DInterpXyCoord func2D = null;
            // Here every target point is converted exactly through Xy2Jk, not through the coarse
            // interpolated mapping.
            const bool interpolate = false;
            if (interpolate)
                func2D = SetupReprojInterpolator();
            for (int ix = 0; ix < _targetInfo.XCount; ix++)
            {
                for (int iy = 0; iy < _targetInfo.YCount; iy++)
                {
                    double x = x0 + ix * _targetInfo.Dx;
                    double y = y0 + iy * _targetInfo.Dy;
                    double j, k;
                    bool inside;
                    if (!interpolate)
                    {
                        inside = _interpolator.Xy2Jk(x, y, out j, out k);
                    }
                    else
                    {
                        var jkOther = func2D.Interpolate(x, y);
                        j = jkOther.X;
                        k = jkOther.Y;
                        inside = _interpolator.IsInside(j, k);
                    }
                    if (!inside)
                    {
                        // -1 marks a target point outside the source grid. Convert tests only
                        // JSource < 0 to write outsideValue.
                        _pointInfos[index].JSource = -1;
                        _pointInfos[index].KSource = -1;
                    }
                    else
                    {
                        _pointInfos[index].JSource = j;
                        _pointInfos[index].KSource = k;
                    }
                    _pointInfos[index].JTarget = ix;
                    _pointInfos[index].KTarget = iy;
                    index++;
                }
            }
        }

        /// <summary>
        /// Convert a set of values reprojected from source to target grid
        /// </summary>
        /// <param name="source">Source grid values to be reprojected</param>
        /// <param name="target">Target grid values that results from reprojecting the source grid values</param>
        /// <param name="undefinedValue">All source values equal to this value are considered undefined and untouched</param>
        /// <param name="outsideValue">When the reprojected target value is outside the source grid, outsidevalue is the result</param>
        /// <remarks>does not work optimally for areas around the poles</remarks>
        public void Convert(float[] source, float[] target, float undefinedValue, float outsideValue)
        {
            // Initialize(false) must have run first, otherwise _pointInfos is null.
            int len = _pointInfos.Length;
            for (int index = 0; index < len; index++)
            {
                int jTarget = _pointInfos[index].JTarget;
                int kTarget = _pointInfos[index].KTarget;
                double jSource = _pointInfos[index].JSource;
                double kSource = _pointInfos[index].KSource;
                // Target values are stored row by row with x fastest. For example, j = 3, k = 2
                // and XCount 10 give index 23.
                int targetIndex = jTarget + kTarget * _targetInfo.XCount;
                if (jSource < 0)
                    target[targetIndex] = outsideValue;
                else
                    target[targetIndex] = _interpolator.Interpolate(source, jSource, kSource, undefinedValue);
            }
        }

        /// <summary>
        /// Converts a source bitmap data into a target format
        /// </summary>
        /// <param name="source">Source bitmap data</param>
        /// <param name="target">Target bitmap data</param>
        /// <remarks>Source and target data must have dimensions matching the source and target grid, respectively</remarks>
        public void ConvertBitmapData(byte[] source, byte[] target)
        {
            double x0 = _targetInfo.X0;
            double y0 = _targetInfo.Y0;
            if (_targetInfo.ElementCenterValues && !_targetInfo.OriginInFirstElementCenter)
            {
                x0 += 0.5 * _targetInfo.Dx;
                y0 += 0.5 * _targetInfo.Dy;
            }
            Function2DInterpXyCoord func2D = null;
            // Bitmaps use the coarse interpolated mapping from SetupReprojInterpolator, trading a
            // little accuracy for fewer exact conversions per pixel.
            const bool interpolate = true;
            if (interpolate)
                func2D = SetupReprojInterpolator();
            var xcnt = _sourceInfo.XCount;
            var ycnt = _sourceInfo.YCount;
            var xcntResult = _targetInfo.XCount;
            var ycntResult = _targetInfo.YCount;
            for (int iy = 0; iy < _targetInfo.YCount; iy++)
            {
                for (int ix = 0; ix < _targetInfo.XCount; ix++)
                {
                    double x = x0 + ix * _targetInfo.Dx;
                    double y = y0 + iy * _targetInfo.Dy;
                    // Bitmap rows run top-down while grid rows run bottom-up, so the row is
                    // flipped. For example, with 10 rows, iy = 0 is written to row 9.
                    var indexResult = ix + (ycntResult-1-iy) * xcntResult;
                    double j, k;
                    bool inside;
                    if (!interpolate)
                    {
                        inside = _interpolator.Xy2Jk(x, y, out j, out k);
                    }
                    else
                    {
                        var jkOther = func2D.Interpolate(x, y);
                        j = jkOther.X;
                        k = jkOther.Y;
                        inside = _interpolator.IsInside(j, k);
                    }
                    if (!inside)
                    {
                        // Each pixel is 4 bytes. A point outside the source becomes opaque black
                        // (0, 0, 0, 255).
                        target[indexResult * 4 + 0] = 0;
                        target[indexResult * 4 + 1] = 0;
                        target[indexResult * 4 + 2] = 0;
                        target[indexResult * 4 + 3] = 255;
                    }
                    else
                    {
                        if (!_doInterpolate)
                        {
                            var jint = (int)j;
                            var kint = (int)k;
                            // The same top-down row flip is applied to the source bitmap.
                            var indexSource = jint + (ycnt - 1 - kint) * xcnt;
                            target[indexResult * 4 + 0] = source[indexSource * 4 + 0];
                            target[indexResult * 4 + 1] = source[indexSource * 4 + 1];
                            target[indexResult * 4 + 2] = source[indexSource * 4 + 2];
                            target[indexResult * 4 + 3] = source[indexSource * 4 + 3];
                        }
                        else
                        {
                            var jint = (int)j;
                            var kint = (int)k;
                            var indexSource = jint + (ycnt - 1 - kint) * xcnt;
                            // This is the fractional position inside the source pixel; the pixel
                            // centre is at 0.5.
                            var jfrac = j - jint;
                            var kfrac = k - kint;
                            int jint2 = -1;
                            int kint2 = -1;
                            // The neighbour is taken on the side the point leans towards, and the
                            // own-pixel weight is its distance-based share. For example, jfrac 0.2
                            // picks jint-1 with own weight 0.7 and neighbour weight 0.3; jfrac 0.8
                            // picks jint+1, also with own weight 0.7.
                            if (jfrac < 0.5)
                            {
                                if (jint - 1 >= 0)
                                {
                                    jint2 = jint - 1;
                                    jfrac = jfrac + 0.5;
                                }
                                else jfrac = 1.0;
                            }
                            else
                            {
                                if (jint + 1 < xcnt)
                                {
                                    jint2 = jint + 1;
                                    jfrac = 1.5 - jfrac;
                                }
                                else jfrac = 1.0;
                            }
                            if (kfrac < 0.5)
                            {
                                if (kint - 1 >= 0)
                                {
                                    kint2 = kint - 1;
                                    kfrac = kfrac + 0.5;
                                }
                                else kfrac = 1.0;
                            }
                            else
                            {
                                if (kint + 1 < ycnt)
                                {
                                    kint2 = kint + 1;
                                    kfrac = 1.5 - kfrac;
                                }
                                else kfrac = 1.0;
                            }
                            // The four weights jfrac*kfrac, jfrac*(1-kfrac), (1-jfrac)*kfrac and
                            // (1-jfrac)*(1-kfrac) sum to 1. A missing neighbour has weight factor
                            // 1 on the own side, so no weight is lost.
                            var fraction = jfrac * kfrac;
                            var r = fraction * source[indexSource*4+0];
                            var g = fraction * source[indexSource*4+1];
                            var b = fraction * source[indexSource*4+2];
                            var a = fraction * source[indexSource*4+3];
                            if (kint2 != -1)
                            {
                                indexSource = jint + (ycnt - 1 - kint2) * xcnt;
                                fraction = jfrac * (1.0 - kfrac);
                                r += fraction * source[indexSource * 4 + 0];
                                g += fraction * source[indexSource * 4 + 1];
                                b += fraction * source[indexSource * 4 + 2];
                                a += fraction * source[indexSource * 4 + 3];
                            }
                            if (jint2 != -1)
                            {
                                indexSource = jint2 + (ycnt - 1 - kint) * xcnt;
                                fraction = (1.0 - jfrac) * kfrac;
                                r += fraction * source[indexSource * 4 + 0];
                                g += fraction * source[indexSource * 4 + 1];
                                b += fraction * source[indexSource * 4 + 2];
                                a += fraction * source[indexSource * 4 + 3];
                            }
                            if (kint2 != -1 && jint2 != -1)
                            {
                                indexSource = jint2 + (ycnt - 1 - kint2) * xcnt;
                                fraction = (1.0 - jfrac) * (1.0 - kfrac);
                                r += fraction * source[indexSource * 4 + 0];
                                g += fraction * source[indexSource * 4 + 1];
                                b += fraction * source[indexSource * 4 + 2];
                                a += fraction * source[indexSource * 4 + 3];
                            }
                            // Clamping is needed because Convert.ToByte rounds and throws
                            // OverflowException outside 0 to 255.
                            LimitToByteValue(ref r);
                            LimitToByteValue(ref g);
                            LimitToByteValue(ref b);
                            LimitToByteValue(ref a);
                            target[indexResult * 4 + 0] = System.Convert.ToByte(r);
                            target[indexResult * 4 + 1] = System.Convert.ToByte(g);
                            target[indexResult * 4 + 2] = System.Convert.ToByte(b);
                            target[indexResult * 4 + 3] = System.Convert.ToByte(a);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clamps a channel value to the byte range 0 to 255.
        /// </summary>
        private static void LimitToByteValue(ref double d)
        {
            if (d < 0.0)
                d = 0.0;
            else if (d > 255.0)
                d = 255.0;
        }

        /// <summary>
        /// Builds a coarse mapping from target x,y to source j,k over the target point area. It
        /// starts as 2 by 2 nodes and is resampled at most 4 times, or until Resample reports an
        /// error of 0.2 or less.
        /// </summary>
        private Function2DInterpXyCoord SetupReprojInterpolator()
        {
            double x0 = _targetInfo.X0;
            double y0 = _targetInfo.Y0;
            if (_targetInfo.ElementCenterValues && !_targetInfo.OriginInFirstElementCenter)
            {
                x0 += 0.5 * _targetInfo.Dx;
                y0 += 0.5 * _targetInfo.Dy;
            }
            Func<double, double, XyCoord> func = (x, y) =>
                                                     {
                                                         double j, k;
                                                         _interpolator.Xy2Jk(x, y, out j, out k);
                                                         return new XyCoord {X = j, Y = k};
                                                     };
            // The corners are the first and last target value positions, so every target point
            // lies inside the interpolated area.
            var func2D = new Function2DInterpXyCoord(x0, y0, x0 + (_targetInfo.XCount-1)*_targetInfo.Dx, y0 + (_targetInfo.YCount-1)*_targetInfo.Dy, 2, 2, func);
            func2D.Initialize();
            int outer = 0;
            double error;
            do
            {
                error = func2D.Resample();
                outer++;
            }
            while (outer < 4 && error > 0.2);
            return func2D;
        }

        /// <summary>
        /// Traces the source grid boundary, converts each boundary point into target local
        /// coordinates and collects their bounding envelope. Only boundary points are sampled, so a
        /// bulge of the converted interior beyond the boundary is not covered.
        /// </summary>
        private XyEnvelope CalculateTargetEnvelope(Cartography cartSource, Cartography cartTarget)
        {
            // With centre values the boundary has one more point per side than the value count,
            // because the cell edges are traced.
            int l = _sourceInfo.ElementCenterValues ? 1 : 0;
            double yGridOrigin = _sourceInfo.Y0;
            double xGridOrigin = _sourceInfo.X0;
            // This shifts from the first element centre back to the grid edge by half a cell.
            if (_sourceInfo.ElementCenterValues && _sourceInfo.OriginInFirstElementCenter)
            {
                xGridOrigin -= 0.5 * _sourceInfo.Dx;
                yGridOrigin -= 0.5 * _sourceInfo.Dy;
            }
            double xGridEnd = xGridOrigin + _sourceInfo.Dx * (_sourceInfo.XCount - 1 + l);
            double yGridEnd = yGridOrigin + _sourceInfo.Dy * (_sourceInfo.YCount - 1 + l);

            double xp, yp, tx, ty;
            var envelope = new XyEnvelope(cartTarget);
            // These points trace the two edges along x, including both corners.
            for (int i = 0; i < _sourceInfo.XCount + l; i++)
            {
                // x changes here, y is kept constant
                cartSource.Xy2Geo(xGridOrigin + i * _sourceInfo.Dx, yGridOrigin, out xp, out yp);
                _reproj.Convert(ref xp, ref yp);
                cartTarget.Geo2Xy(xp, yp, out tx, out ty);
                envelope.IncludeXy(tx, ty);

                cartSource.Xy2Geo(xGridOrigin + i * _sourceInfo.Dx, yGridEnd, out xp, out yp);
                _reproj.Convert(ref xp, ref yp);
                cartTarget.Geo2Xy(xp, yp, out tx, out ty);
                envelope.IncludeXy(tx, ty);
            }
            // The loop starts at 1 and stops one short, because the corners were already included
            // by the first loop.
            for (int i = 1; i < _sourceInfo.YCount - 1 + l; i++)
            {
                // x is kept constant, y changes
                cartSource.Xy2Geo(xGridOrigin, yGridOrigin + i * _sourceInfo.Dy, out xp, out yp);
                _reproj.Convert(ref xp, ref yp);
                cartTarget.Geo2Xy(xp, yp, out tx, out ty);
                envelope.IncludeXy(tx, ty);

                cartSource.Xy2Geo(xGridEnd, yGridOrigin + i * _sourceInfo.Dy, out xp, out yp);
                _reproj.Convert(ref xp, ref yp);
                cartTarget.Geo2Xy(xp, yp, out tx, out ty);
                envelope.IncludeXy(tx, ty);
            }
            // The grid origin is moved to the lower-left corner of the envelope, so the target
            // grid starts at the envelope minimum.
            envelope.MoveGridOrigin(envelope.XMin, envelope.YMin);
            return envelope;
        }

        /// <summary>
        /// Class that describes a grid geometry
        /// </summary>
        public class GridInfo
        {
            /// <summary>
            /// Projection string for the grid
            /// </summary>
            public String ProjectionString;
            /// <summary>
            /// Longitude of orgin of local cartography coordinates
            /// </summary>
            public double LonOrigin;
            /// <summary>
            /// Latitude of orgin of local cartography coordinates
            /// </summary>
            public double LatOrigin;
            /// <summary>
            /// Orientation of local cartography coordinates
            /// </summary>
            public double Orientation;

            /// <summary>
            /// Left edge x-coordinate
            /// </summary>
            public double X0;
            /// <summary>
            /// Grid spacing in x-direction
            /// </summary>
            public double Dx;
            /// <summary>
            /// Bottom edge y-coordinate
            /// </summary>
            public double Y0;
            /// <summary>
            /// Grid spacing in y-diredcion
            /// </summary>
            public double Dy;
            /// <summary>
            /// Grid size in x-direction
            /// </summary>
            public int XCount;
            /// <summary>
            /// Grid size in y-direction
            /// </summary>
            public int YCount;
            /// <summary>
            /// Whether values are located at Element centers (true) or corners (false)
            /// </summary>
            public bool ElementCenterValues = true;
            /// <summary>
            /// Whether the origin (X0, Y0) is the element center of the extreme value (true) or the grid origin (false)
            /// </summary>
            public bool OriginInFirstElementCenter = true;
        }

        /// <summary>
        /// Maps one target point (JTarget, KTarget) to a fractional source position. A JSource of
        /// -1 means outside.
        /// </summary>
        private struct PointInfo
        {
            public int JTarget;
            public int KTarget;
            public double JSource;
            public double KSource;
        }
    }
}
