/*
 * Holds a cross section described by a list of (X, Z) points, plus references to particular points
 * that act as markers: levee banks, low-flow banks, lowest point and coordinate markers. User
 * markers are stored on the points themselves. From the points it derives storage width, bed level
 * at a distance from the centre, wetted perimeter, local velocity and a velocity factor integrated
 * across the width. The wetted-perimeter and velocity-factor lookups build per-processed-level
 * tables on first use from _processedLevels and then interpolate in them through
 * MathUtil.GetInterval. Copying clones the point list and rebinds every marker by point Index into
 * the copy, and CalculateProcessedData assigns per-point resistances before the base processing
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Describes a cross section by raw cross section data and marker reference indexes
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("048FA2D8-930A-44F3-AA0A-39222384DE2D")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XSBaseRaw : XSBase
    {
        /// <summary>
        /// Marker numbers above this value are treated as user markers stored on a point's
        /// UserMarker. The loops that gather fixed markers run from 1 up to, but not including,
        /// this value, so they cover markers 1 to 6.
        /// </summary>
        internal const int MAX_MARKER = 7;
        /// <summary>
        /// Only read when _applyAngle is true. The tiny default makes its cosine practically 1.
        /// </summary>
        private double _angle = 1e-30;
        private bool _applyAngle = false;
        private bool _bInterpolated = false;
        private bool _bSelected = true;
        private double _flowDir = 0;
        private ICrossSectionPoint _leftCoordinateMarker = null;
        private ICrossSectionPoint _leftLeveeBank = null;
        private ICrossSectionPoint _leftLowFlowBank = null;
        private ICrossSectionPoint _lowestPoint = null;
        /// <summary>
        /// Lazily built by GetLocalVelocityFactor. It has one entry per processed level plus one
        /// extra entry holding the factor at 1.1 times Height.
        /// </summary>
        private double[] _processedLocalVelocityFactors = null;
        /// <summary>
        /// Lazily built by GetWettedPerimeterGeometric, with one entry per processed level.
        /// </summary>
        private double[] _processedWettedPerimeter = null;
        private RadiusType _radiusType;
        private ICrossSectionPoint _rightCoordinateMarker = null;
        private ICrossSectionPoint _rightLeveeBank = null;
        private ICrossSectionPoint _rightLowFlowBank = null;
        private bool _symmetric = false;
        private CrossSectionPointList _points;

        #region Constructors

        /// <summary>
        /// Chains to the bool constructor, so a default instance is an open section.
        /// </summary>
        public XSBaseRaw() : this(true)
        {
        }

        /// <summary>
        /// Creates a new cross section.
        /// </summary>
        /// <param name="isOpen">True if open, false if closed.</param>
        public XSBaseRaw(bool isOpen)
        {
            IsOpen = isOpen;
            _points = new CrossSectionPointList();
            // The processing-level specification is created with a reference back to this section.
            _procLevelsSpecs = new ProcessingLevelsSpecs(this);
            if (!isOpen)
            {
                // Closed sections switch to the total-area hydraulic radius. Open sections keep
                // the default enum value of _radiusType.
                RadiusType = RadiusType.HydraulicRadiusTotalArea;
            }
        }

        /// <summary>
        /// Does not chain to the other constructors. The points, processing specs and all processed
        /// tables come from CopyValuesToOther, so they are copies of the original's state rather
        /// than freshly created objects.
        /// </summary>
        public XSBaseRaw(XSBaseRaw original)
        {
            original.CopyValuesToOther(this);
        }

        
        #endregion

        /// <summary>
        /// Property indicating whether or not this is an open cross section (or a closed cross section)
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Only CrossSectionType.Open reads as true. Any other type, including Circular or
                // Rectangle, reads as not open, while setting false always stores Closed.
                return (_crossSectionType == CrossSectionType.Open) ? true : false;
            }
            set
            {
                _crossSectionType = value ? CrossSectionType.Open : CrossSectionType.Closed;
            }
        }

        /// <summary>
        /// Property containing the coordinate points of the cross section
        /// </summary>
        [DataMember(Name = "Points")]
        public CrossSectionPointList Points
        {
            get { return _points; }
            set { _points = value; }
        }
        

        /// <summary>
        /// Gets the maximum storage width of this cross section
        /// </summary>
        public override double MaximumStorageWidth
        {
            get
            {
                if (IsOpen)
                {
                    // The null-conditional makes a null point list compare as false, so both a
                    // null and an empty list fall through to the base width.
                    if(_points?.Count > 0)
                    {
                        // The width runs between the levee bank markers, falling back to the first
                        // and last points when a marker is unset. Example: points from X=0 to X=10
                        // with levees at X=2 and X=8 give 8 - 2 = 6.
                        ICrossSectionPoint start = LeftLeveeBank ?? _points[0];
                        ICrossSectionPoint end = RightLeveeBank ?? _points[_points.Count - 1];
                        return end.X - start.X;
                    }
                }
                // Reached for non-open sections, and for open ones without points.
                return base.MaximumStorageWidth;
            }
        }

        public override void Initialize()
        {
            // Repeated calls do nothing once initialized.
            if (_isInitialized)
                return;

            base.Initialize();

            // Default markers are only set when the section actually has points.
            if (Points.Count > 0)
            {
                // user defined markers are used, so set defaults for other markers
                CrossSectionFactory.SetDefaultMarkers(this);
            }

            // This branch only applies to closed sections using the processed-narrowing top
            // extension that have no raw points, i.e. sections defined purely by processed data.
            if (!IsOpen && (ProcessingLevelsSpecs.TopExtension == TopExtensionType.ClosedProcessedNarrowing))
            {
                // user defined parameters not allowed for closed cross sections, since slot is not saved in topofile
                if (Points.Count == 0)
                {
                    // The order is restore, then save, then run the slotter on this section.
                    RestoreOriginalProcessedData();
                    SaveOriginalProcessedData();
                    var xsPolygonProcessedTopSlotter = new XSPolygonProcessedTopSlotter(this);
                    xsPolygonProcessedTopSlotter.Process();
                }
            }

        }

        /// <summary>
        /// Finds the horizontal centre as the midpoint of the minimum and maximum X. It then walks
        /// consecutive points until the pair that brackets centre + dx, and interpolates Z linearly
        /// on that segment. Example: points (0,1),(1,0),(2,1) with dx=0.5 give centre 1 and target
        /// X 1.5. The pair (0,1)-(1,0) lies wholly left and is skipped, and (1,0)-(2,1) gives 0 +
        /// 0.5*1 = 0.5.
        /// </summary>
        public override double BottomLevelFromCenter(double dx)
        {
            double minimumX = _points[0].X;
            double maximumX = _points[0].X;
            foreach (ICrossSectionPoint point in _points)
            {
                minimumX = Math.Min(minimumX, point.X);
                maximumX = Math.Max(maximumX, point.X);
            }
            double centerX = (minimumX + maximumX) / 2.0;
            double relativeX = centerX + dx;
            ICrossSectionPoint pStart = null;
            foreach (ICrossSectionPoint point in _points)
            {
                if (pStart == null)
                    pStart = point;
                else if ((point.X < relativeX && pStart.X < relativeX) || (point.X > relativeX && pStart.X > relativeX))
                {
                    pStart = point;
                    continue;
                }
                else
                {
                    // This is the interval delta is within, interpolate linear
                    double slope = (point.Z - pStart.Z) / (point.X - pStart.X);
                    return pStart.Z + (relativeX - pStart.X) * slope;
                }
            }
            // Reached when no consecutive pair brackets the target X, i.e. centre + dx falls
            // outside the points' span.
            throw new Mike1DException("dx larger than half the cross section width in BottomLevelFromCenter(double dx)");
        }
        
        /// <summary>
        /// On first call it builds a table of integrated factors at each processed level's depth
        /// above the first level, plus one entry at 1.1*Height. It then locates the absolute level
        /// waterdepth + BottomLevel among the processed levels and blends the two neighbouring
        /// table entries with the returned weight.
        /// </summary>
        public double GetLocalVelocityFactor(double waterdepth)
        {
            if (_processedLocalVelocityFactors == null)
            {
                int count = _processedLevels.Length;
                _processedLocalVelocityFactors = new double[count + 1];
                for (int i = 0; i < count; i++)
                {
                    // Depths are measured from the first processed level, not from BottomLevel.
                    var depth = _processedLevels[i] - _processedLevels[0];
                    _processedLocalVelocityFactors[i] = GetLocalVelocityFactorFromIntegral(depth);
                }
                _processedLocalVelocityFactors[count] = GetLocalVelocityFactorFromIntegral(1.1 * Height);
            }

            double weight;
            int index = MathUtil.GetInterval(waterdepth + BottomLevel, _processedLevels, out weight);
            // An index equal to the level count means the level lies above the table. Up to
            // 1.1*Height the extra entry is used. Example: Height 2 and waterdepth 2.1 give weight
            // (2.1-2)/0.2 = 0.5, halfway between the last-level factor and the 1.1*Height factor.
            if (index == _processedLevels.Length)
            {
                if (waterdepth > 1.1 * Height)
                {
                    // Beyond the extra table entry the integral is evaluated directly at this
                    // depth.
                    return GetLocalVelocityFactorFromIntegral(waterdepth);
                }
                weight = (waterdepth - Height) / (0.1 * Height);
            }
            return weight * _processedLocalVelocityFactors[index] + (1 - weight) * _processedLocalVelocityFactors[index - 1];
        }

        /// <summary>
        /// Gets the factor of actual local velocity u per total discharge q: u = (q/A) * f
        /// Computes the actual value by Boole's rule on each segment between cross section points
        ///             Weights     7   32   12   32   7
        /// </summary>
        /// <param name="waterdepth">waterdepth</param>
        public double GetLocalVelocityFactorFromIntegral(double waterdepth)
        {
            // Integrates local depth raised to the formulation exponent across the width,
            // multiplying each segment by a point resistance when depth dependence is tabulated
            // and by 1 otherwise. Each wetted segment uses Boole's rule on the depths sampled at
            // its quarter points. Dry segments contribute nothing, and partly wet segments are
            // clipped at the waterline first.
            bool useDistributedResistance = _flowResistance.DepthDependence == ResistanceDepthDependence.Tabulated;
            double defaultResistance = 1;
            double cosAngle = 1;
            if (_applyAngle)
            {
                cosAngle = Math.Cos(_angle);
            }
            double res = 0;
            double formulationExponent;
            // Manning uses exponent 5/3 and Chezy uses 3/2. Any other formulation throws, so
            // callers must use one of these two.
            if (ModifiedFormulation == ResistanceFormulation.Manning_M)
            {
                formulationExponent = 5.0 / 3.0;
            }
            else if (ModifiedFormulation == ResistanceFormulation.Chezy)
            {
                formulationExponent = 3.0 / 2.0;
            } 
            else
            {
                throw new NotImplementedException("Calculating conveyance for flood maps using resistanse formulation: " + ModifiedFormulation.ToString());
            }

            for (int i = 0; i < _points.Count - 1; i++)
            {
                ICrossSectionPoint p0 = _points[i];
                ICrossSectionPoint p1 = _points[i + 1];
                double x0 = p0.X;
                double x1 = p1.X;                
  

                // A segment whose X decreases ends the whole computation with 0, not just that
                // segment.
                if ((x1 < x0))
                {
                    // Cant compute integral, cs is not valid, should cause error?
                    return 0;
                }

                // The local depth at a point is the water depth above BottomLevel minus the
                // point's height above BottomLevel. A negative value means the point is dry.
                double y0 = waterdepth - (p0.Z - BottomLevel);
                double y1 = waterdepth - (p1.Z - BottomLevel);

                // When both ends are zero the segment passes through this branch but adds nothing,
                // because every sample is zero.
                if (y0 >= 0 && y1 >= 0)
                {
                    // Calculate directly

                }
                else if (y0 <= 0 && y1 <= 0)
                {
                    // Skip
                    continue;
                }
                else if (y0 > 0)
                {
                    // Limit p1
                    double weight = y0 / (y0 - y1);
                    // interpolated coordinate between 0 and 1
                    x1 = (1 - weight) * x0 + weight * x1;
                    y1 = 0;
                }
                else
                {
                    // Limit p0
                    double weight = y1 / (y1 - y0);
                    // interpolated coordinate between 0 and 1
                    x0 = (1 - weight) * x1 + weight * x0;
                    y0 = 0;
                }

                // Width of the wet part of the segment, after any clipping above.
                double h = x1 - x0;

                // Boole's rule: the depths at fractions 0, 1/4, 1/2, 3/4 and 1 of the segment,
                // weighted 7, 32, 12, 32, 7 and divided by 90, give the mean of depth^exponent.
                // Example: a constant depth of 1 gives (7+32+12+32+7)/90 = 1, so the segment adds
                // h.
                double tempRes = 7 * Math.Pow(y0, formulationExponent) + 32 * Math.Pow(0.75 * y0 + 0.25 * y1, formulationExponent) + 12 * Math.Pow(0.5 * (y0 + y1), formulationExponent) + 32 * Math.Pow(0.25 * y0 + 0.75 * y1, formulationExponent) + 7 * Math.Pow(y1, formulationExponent);
                tempRes /= 90;
                // The segment takes the resistance of its right-hand point p1, the same choice
                // GetLocalVelocity makes through prevIndex.
                tempRes *= useDistributedResistance ? p1.DistributedResistance : defaultResistance; // this accounts for resistance (except from LevelBasedConveyance which also could be depth dependent)
                tempRes *= h;
                res += tempRes;
            }
            return res;
        }

        /// <summary>
        /// Gets the local velocity in the cross section
        /// Computes the value by interpolating between points values determined by the point resistance
        /// </summary>
        /// <param name="q">The total discharge</param>
        /// <param name="x">x</param>
        /// <param name="waterdepth">waterdepth</param>
        public double GetLocalVelocity(double q, double x, double waterdepth)
        {
            // Passing a null location only omits the location details from the out-of-range error
            // message.
            return GetLocalVelocity(q, x, waterdepth, null);
        }

        /// <summary>
        /// Gets the local velocity in the cross section
        /// Computes the value by interpolating between points values determined by the point resistance
        /// </summary>
        /// <param name="q">The total discharge</param>
        /// <param name="x">x</param>
        /// <param name="waterdepth">waterdepth</param>
        /// <param name="location">Reference location</param>
        public double GetLocalVelocity(double q, double x, double waterdepth, Location location)
        {
            // Checks x against the levee banks, or the first and last points when a bank is unset.
            // It finds the bed level at x by binary search and interpolation, then returns q times
            // the point resistance times local depth^(2/3) for Manning or depth^(1/2) for Chezy.
            // The result is zero where the bed is at or above the water.
            bool useDistributedResistance = _flowResistance.DepthDependence == ResistanceDepthDependence.Tabulated;
            double leftOuterX = (_leftLeveeBank != null) ? _leftLeveeBank.X : _points[0].X;
            double rightOuterX = (_rightLeveeBank != null) ? _rightLeveeBank.X : _points[_points.Count - 1].X;

            if ((x < leftOuterX) || (x > rightOuterX))
            {
                var locationInfo = location != null ? $" TopoID: {TopoID}, ID: {location.ID}, Chainage: {location.Chainage}" : "";
                throw new ArgumentOutOfRangeException("x", "Cross sectional coordinate x is outside range of points in cross section." + locationInfo);
            }


            // The code below treats a non-negative result as an exact match on a point. It treats
            // a negative one as the bitwise complement of the index of the first point to the
            // right of x.
            int index = _points.LstPoints.BinarySearch(csPoint => csPoint.X, x);

            // An exact hit on a point that shares its X with a neighbour, a vertical step, is
            // turned into a between-points result on that step. Example: points 3 and 4 both at
            // X=2 and a hit on 4 give ~4, so prevIndex 4 and the Z of points 3 and 4 are averaged.
            if (index >= 0)
            {
                if ((index > 0) && (_points[index - 1].X >= _points[index].X))
                    index = ~index;
                else if ((index < _points.Count - 1) && (_points[index].X >= _points[index + 1].X))
                    index = ~(index + 1);
            }


            int prevIndex = ~index;
            double z;
            if (index >= 0)
            {
                // exact index of array
                z = _points[index].Z;

                prevIndex = (index == 0) ? index + 1 : index;  // prevents index 0 with discharge from being counted as increase in depth
                // Keeps prevIndex inside the list when a single point is hit at index 0.
                if (prevIndex == _points.Count)
                    prevIndex--;
            }
            else
            {
                prevIndex = ~index;
                // exact between two
                if (_points[prevIndex - 1].X >= _points[prevIndex].X)
                {
                    // Equal X on both sides marks a vertical step. The bed is taken as the mean of
                    // the two Z values there.
                    z = (_points[prevIndex - 1].Z + _points[prevIndex].Z) * 0.5;
                }
                else
                {
                    // Example: a segment from (0,1) to (2,0) with x=0.5 gives w=0.25 and z =
                    // 0.75*1 + 0.25*0 = 0.75.
                    double w = ((x - _points[prevIndex - 1].X) / (_points[prevIndex].X - _points[prevIndex - 1].X));
                    // interpolated coordinate between 0 and 1
                    z = (1 - w) * _points[prevIndex - 1].Z + w * _points[prevIndex].Z;
                }
            }

            // waterdepth + BottomLevel is the water level, so this is the depth of water above the
            // bed at x.
            double localDepth = waterdepth + BottomLevel - z;
            if (localDepth <= 0)
            {
                return 0;
            }

            // prevIndex is the point at the right end of the segment holding x, or the adjusted
            // index for an exact hit.
            double resistance = useDistributedResistance ? _points[prevIndex].DistributedResistance : 1.0;

            if (ModifiedFormulation == ResistanceFormulation.Manning_M)
            {
                // Example: q=2, resistance 1 and local depth 8 give 2 * 1 * 4 = 8.
                return q * resistance * Math.Pow(localDepth, 2.0 / 3.0);
            }
            else if (ModifiedFormulation == ResistanceFormulation.Chezy)
            {
                return q * resistance * Math.Sqrt(localDepth);
            } 
            else
            {
                throw new NotImplementedException("Calculating local velocity for flood maps using resistanse formulation: " + ModifiedFormulation.ToString());
            }
        }


        /// <summary>
        /// The first call tabulates the geometric wetted perimeter at every processed level. Later
        /// calls locate the water level among the processed levels and blend the two neighbouring
        /// entries. Levels above the table are computed directly, and an index at or below zero,
        /// i.e. at or below the first interval, yields 0.
        /// </summary>
        internal double GetWettedPerimeterGeometric(double waterLevel)
        {
            if (_processedWettedPerimeter == null)
            {
                int count = _processedLevels.Length;
                _processedWettedPerimeter = new double[count];
                for (int i = 0; i < count; i++)
                {
                    _processedWettedPerimeter[i] = CalculateWettedPerimeterGeometric(_processedLevels[i]);
                }
            }
            double weight;
            int index = MathUtil.GetInterval(waterLevel, _processedLevels, out weight);

            if (index >= _processedWettedPerimeter.Length)
            {
                return CalculateWettedPerimeterGeometric(waterLevel);
            }

            if (index <= 0)
            {
                return 0;
            }
            return weight * _processedWettedPerimeter[index] + (1 - weight) * _processedWettedPerimeter[index - 1];

        }

        /// <summary>
        /// Sums the submerged length of each segment between consecutive points. A segment counts
        /// when the water is above either end, and LimitCoordinatesToLevel clips it to the part
        /// below the water level. Example: a fully submerged segment from (0,0) to (3,4) adds 5.
        /// </summary>
        private double CalculateWettedPerimeterGeometric(double waterLevel)
        {
            double sum = 0;
            
            ICrossSectionPoint p0 = Points[0];
            for (int i = 1; i < Points.Count; i++)
            {
                ICrossSectionPoint p1 = Points[i];
                if (waterLevel > p0.Z || waterLevel > p1.Z)
                {
                    var limitedCoordinates = CrossSectionExtensions.LimitCoordinatesToLevel(p0.X, p0.Z, p1.X, p1.Z, waterLevel);
                    double length = Math.Sqrt(Math.Pow(limitedCoordinates.x1New - limitedCoordinates.x2New, 2) + Math.Pow(limitedCoordinates.z1New - limitedCoordinates.z2New, 2));
                    sum += length;
                }
                p0 = p1;
            }
            return sum;
        }

        /// <summary>
        /// Copies this section's settings and processed tables into cs. Arrays are cloned so the
        /// two sections do not share them, and the point list is cloned and replaces cs's list.
        /// Every marker is then looked up again by its point Index in cs's new list, so a point's
        /// Index must match its position for this to work.
        /// </summary>
        public void CopyValuesToOther(XSBaseRaw cs)
        {
            cs.TopoID = TopoID;
            cs._bSelected = _bSelected;
            cs._crossSectionType = _crossSectionType;

            cs.FlowResistance = (FlowResistance)this.FlowResistance.Clone();
            cs._radiusType = _radiusType;
            cs._modifiedFormulation = _modifiedFormulation;
            cs._applyAngle = _applyAngle;
            cs._angle = _angle;
            cs._bInterpolated = _bInterpolated;
            cs._procLevelsSpecs = (ProcessingLevelsSpecs)_procLevelsSpecs.Clone();
            cs._numberOfProcessedLevels = _numberOfProcessedLevels;

            if (_processedLevels != null)
                cs._processedLevels = (double[])_processedLevels.Clone();

            if (_processedAreas != null)
                cs._processedAreas = (double[])_processedAreas.Clone();

            if (_processedFlowAreas != null)
                cs._processedFlowAreas = (double[])_processedFlowAreas.Clone();

            if (_processedRadii != null)
                cs._processedRadii = (double[])_processedRadii.Clone();

            if (_processedStorageWidths != null)
                cs._processedStorageWidths = (double[])_processedStorageWidths.Clone();

            if (_processedAdditionalSurfaceAreas != null)
                cs._processedAdditionalSurfaceAreas = (double[])_processedAdditionalSurfaceAreas.Clone();

            if (_processedResistanceFactors != null)
                cs._processedResistanceFactors = (double[])_processedResistanceFactors.Clone();

            if (_modifiedResistanceFactors != null)
                cs._modifiedResistanceFactors = (double[])_modifiedResistanceFactors.Clone();

            if (_modifiedResistanceFactorsDerivatives != null)
                cs._modifiedResistanceFactorsDerivatives = (double[])_modifiedResistanceFactorsDerivatives.Clone();

            // The list is cloned before the markers below, because they are resolved through it.
            cs._points = _points.Clone();


            // Rebinding by Index makes cs's markers refer to entries of cs's own list rather than
            // to this section's marker objects.
            if (_leftLeveeBank != null)
                cs.LeftLeveeBank = cs._points[_leftLeveeBank.Index];

            if (_rightLeveeBank != null)
                cs.RightLeveeBank = cs._points[_rightLeveeBank.Index];

            if (_lowestPoint != null)
                cs.LowestPoint = cs._points[_lowestPoint.Index];

            if (_leftLowFlowBank != null)
                cs.LeftLowFlowBank = cs._points[_leftLowFlowBank.Index];

            if (_rightLowFlowBank != null)
                cs.RightLowFlowBank = cs._points[_rightLowFlowBank.Index];

            if (_leftCoordinateMarker != null)
                cs.LeftCoordinateMarker = cs._points[_leftCoordinateMarker.Index];

            if (_rightCoordinateMarker != null)
                cs.RightCoordinateMarker = cs._points[_rightCoordinateMarker.Index];

            if (_modifiedResistanceFactors != null)
                cs._modifiedResistanceFactors = (double[])_modifiedResistanceFactors.Clone();

            // Protection, auto-process and processing-status flags are copied as they are.
            cs._bProcessedDataProtected = _bProcessedDataProtected;
            cs._bAutoProcess = _bAutoProcess;
            cs._processedDataStatus = _processedDataStatus;
        }

        #region Properties

        /// <summary>
        /// Property indicating whether or not this cross section is interpolated
        /// </summary>
        [DataMember(Name = "Interpolated")]
        public override bool Interpolated
        {
            get { return _bInterpolated; }
            set { _bInterpolated = value; }
        }

        /// <summary>
        /// Property for setting the way radius is computed
        /// </summary>
        [DataMember(Name = "RadiusType")]
        public RadiusType RadiusType
        {
            get { return _radiusType; }
            set { _radiusType = value; }
        }
        [DataMember(Name = "Selected")]
        public bool Selected
        {
            get { return _bSelected; }
            set { _bSelected = value; }
        }
        [DataMember(Name = "ApplyAngle")]
        public bool ApplyAngle
        {
            get { return _applyAngle; }
            set { _applyAngle = value; }
        }

        /// <summary>
        /// Angle [deg] between flow and normal on cross section.
        /// Flow is throughout projected area Area_{tot} (Area enclosed between boundary and a horizontal flat surface at the top of the cross section , not erea under varying waterlevel.
        /// This angle is only included when ApplyAngle is true in Velocity calculations (Y=Q/(Area_{tot}*cos(\alpha))). Otherwise neglected (Y=Q/(Area_{tot})).
        /// Should only be used for open cross sections.
        /// </summary>
        [DataMember(Name = "Angle")]
        public double Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        /// <summary>
        /// Flow direction (azimuth) for later use in XY profile.
        /// </summary>
        [DataMember(Name = "FlowDirection")]
        public double FlowDir
        {
            get { return _flowDir; }
            set { _flowDir = value; }
        }

        #endregion Properties

        /// <summary>
        /// Clones this cross section
        /// </summary>
        /// <returns>The cloned cross section</returns>
        public override object Clone()
        {
            // The default constructor makes an open section, but CopyValuesToOther then overwrites
            // the cross-section type and the remaining state with this instance's values.
            XSBaseRaw cs = new XSBaseRaw();
            CopyValuesToOther(cs);
            return cs;
        }

        #region Markers

        /// <summary>
        /// Clears zones and vegetation heights of all cross section points
        /// </summary>
        public void ClearZones()
        {
            // Every point is reset to the MainFlood zone with zero vegetation height.
            foreach (ICrossSectionPoint point in _points)
            {
                point.Zone = CrossSectionZone.MainFlood;
                point.VegetationHeight = 0;
            }
        }

        /// <summary>
        /// Property for the left leveeb bank marker
        /// </summary>
        [DataMember(Name = "LeftLeveeBank")]
        public ICrossSectionPoint LeftLeveeBank
        {
            get { return _leftLeveeBank; }
            set { _leftLeveeBank = value; }
        }

        /// <summary>
        /// Property for the lowest point marker
        /// </summary>
        [DataMember(Name = "LowestPoint")]
        public ICrossSectionPoint LowestPoint
        {
            get { return _lowestPoint; }
            set { _lowestPoint = value; }
        }

        /// <summary>
        /// Property for the right leveeb bank marker
        /// </summary>
        [DataMember(Name = "RightLeveeBank")]
        public ICrossSectionPoint RightLeveeBank
        {
            get { return _rightLeveeBank; }
            set { _rightLeveeBank = value; }
        }

        /// <summary>
        /// Property for the left low flow bank marker
        /// </summary>
        [DataMember(Name = "LeftLowFlowBank")]
        public ICrossSectionPoint LeftLowFlowBank
        {
            get { return _leftLowFlowBank; }
            set { _leftLowFlowBank = value; }
        }

        /// <summary>
        /// Property for the right-low flow bank marker
        /// </summary>
        [DataMember(Name = "RightLowFlowBank")]
        public ICrossSectionPoint RightLowFlowBank
        {
            get { return _rightLowFlowBank; }
            set { _rightLowFlowBank = value; }
        }

        /// <summary>
        /// Property for the left coordinate reference marker
        /// </summary>
        [DataMember(Name = "LeftCoordinateMarker")]
        public ICrossSectionPoint LeftCoordinateMarker
        {
            get { return _leftCoordinateMarker; }
            set { _leftCoordinateMarker = value; }
        }

        /// <summary>
        /// Property for the right coordinate reference marker
        /// </summary>
        [DataMember(Name = "RightCoordinateMarker")]
        public ICrossSectionPoint RightCoordinateMarker
        {
            get { return _rightCoordinateMarker; }
            set { _rightCoordinateMarker = value; }
        }

        /// <summary>
        /// sets the marker "marker" to the point with the internal index "index"
        /// </summary>
        /// <param name="marker">One of the fixed makers but not None</param>
        /// <param name="index">The index of the point</param>
        public void SetMarkerAt(int marker, int index)
        {
            // The index may be -1, which clears a user marker. Any other index must address an
            // existing point, and an empty list always throws.
            if ((Points.Count == 0) || (index > Points.Count - 1) || (index < -1))
                throw new ArgumentOutOfRangeException("index");

            if (marker == (int)PreDefinedMarker.LeftLeveeBank)
                _leftLeveeBank = this.Points[index];

            if (marker == (int)PreDefinedMarker.LowestPoint)
                _lowestPoint = this.Points[index];

            if (marker == (int)PreDefinedMarker.RightLeveeBank)
                _rightLeveeBank = this.Points[index];

            if (marker == (int)PreDefinedMarker.LeftLowFlowBank)
                _leftLowFlowBank = this.Points[index];

            if (marker == (int)PreDefinedMarker.RightLowFlowBank)
                _rightLowFlowBank = this.Points[index];

            if (marker == (int)PreDefinedMarker.LeftCoordinateMarker)
                _leftCoordinateMarker = this.Points[index];

            if (marker == (int)PreDefinedMarker.RightCoordinateMarker)
                _rightCoordinateMarker = this.Points[index];

            // For user markers, a valid index stores the marker number on that point, and -1
            // removes it from the first point carrying it. Only one point is cleared even if
            // several share the number.
            if (marker > MAX_MARKER)
            {
                if (index >= 0)
                    this.Points[index].UserMarker = marker;
                else
                {
                    ICrossSectionPoint point = Points.FirstOrDefault(icsp => icsp.UserMarker == marker);
                    if (point != null)
                        point.UserMarker = 0;
                }
            }
        }

        /// <summary>
        /// gets the index of a certain marker
        /// </summary>
        /// <param name="marker">The requested marker, either fixed or user defined</param>
        /// <returns>Returns -1 if not found</returns>
        public int GetMarkerIndex(int marker)
        {
            // Named fixed markers return their point's Index, or -1 when unset. Every other
            // number, including user markers, falls to the default branch, which returns the Index
            // of the first point whose UserMarker matches.
            switch ((PreDefinedMarker)marker)
            {
                case PreDefinedMarker.NoMarker:
                    return -1;
                case PreDefinedMarker.LeftLeveeBank:
                    return (_leftLeveeBank != null) ? _leftLeveeBank.Index : -1;
                case PreDefinedMarker.LowestPoint:
                    return (_lowestPoint != null) ? _lowestPoint.Index : -1;
                case PreDefinedMarker.RightLeveeBank:
                    return (_rightLeveeBank != null) ? _rightLeveeBank.Index : -1;
                case PreDefinedMarker.LeftLowFlowBank:
                    return (_leftLowFlowBank != null) ? _leftLowFlowBank.Index : -1;
                case PreDefinedMarker.RightLowFlowBank:
                    return (_rightLowFlowBank != null) ? _rightLowFlowBank.Index : -1;
                case PreDefinedMarker.LeftCoordinateMarker:
                    return (_leftCoordinateMarker != null) ? _leftCoordinateMarker.Index : -1;
                case PreDefinedMarker.RightCoordinateMarker:
                    return (_rightCoordinateMarker != null) ? _rightCoordinateMarker.Index : -1;
                default:
                    foreach (ICrossSectionPoint point in _points)
                    {
                        if (point.UserMarker == marker)
                        {
                            return point.Index;
                        }
                    }
                    return -1;
            }
        }
        /// <summary>
        /// Property indicating if the open cross section cast is symmetric or not
        /// </summary>
        [DataMember(Name = "Symmetric")]
        public bool Symmetric
        {
            get { return _symmetric; }
            set
            {
                _symmetric = value;
            }
        }

        #endregion Markers

        /// <summary>
        /// Calculate Conveyance, FlowArea, Area, Radius for processing levels
        /// </summary>
        public override void CalculateProcessedData()
        {
            // Per-point resistances are set first, so the base calculation runs with them already
            // in place.
            UpdatePointResistance();
            base.CalculateProcessedData();
        }

        /// <summary>
        /// Assign point resistances corresponding to resistance distribution type
        /// (Main, Left Flood Plain, Right Flood Plain) or (Left Low Flow Bank, Right Low Flow Bank)
        /// </summary>
        public void UpdatePointResistance()
        {
            // With a distributed resistance the per-point values are left exactly as they are.
            if (_flowResistance.ResistanceDistribution == ResistanceDistribution.Distributed)
            {
                return;
            }
            // Closed sections always get one uniform value on every point, whatever distribution
            // is chosen.
            if ((!IsOpen) || (_flowResistance.ResistanceDistribution == ResistanceDistribution.Uniform))
            {
                foreach (ICrossSectionPoint point in _points)
                {
                    point.DistributedResistance = _flowResistance.ResistanceValue;
                }
                return;
            }
            if (_flowResistance.ResistanceDistribution == ResistanceDistribution.Zones)
            {
                // One index runs through all the loops, so the zones are contiguous and cannot
                // overlap. Example: 10 points with the left low-flow bank at 2 and the right at 6
                // give points 0-2 left high flow, 3-6 low flow and 7-9 right high flow.
                int index = 0;

                if (_leftLowFlowBank != null)
                    for (; index <= _leftLowFlowBank.Index; index++)
                        _points[index].DistributedResistance = _flowResistance.ResistanceLeftHighFlow;

                if (_rightLowFlowBank != null)
                {
                    for (; index <= _rightLowFlowBank.Index; index++)
                        _points[index].DistributedResistance = _flowResistance.ResistanceLowFlow;
                    for (; index < _points.Count; index++)
                        _points[index].DistributedResistance = _flowResistance.ResistanceRightHighFlow;
                }
                else
                {
                    // Without a right low-flow bank, everything after the left bank, or every
                    // point when no left bank is set, gets the low-flow value.
                    for (; index < _points.Count; index++)
                        _points[index].DistributedResistance = _flowResistance.ResistanceLowFlow;
                }
            }
        }

        /// <summary>
        /// Move LeftLeveeBank, LowestPoint and RightLeveeBank markers to default positions
        /// </summary>
        /// <param name="bLeftLeveeBank">True if left levee bank marker at index 0</param>
        /// <param name="bLowestPoint">True if lowest point marker at lowest point</param>
        /// <param name="bRightLeveeBank">True if right levee bank marker at last point</param>
        /// <remarks>Not fully tested</remarks>
        public void UpdateMarkersToDefaults(bool bLeftLeveeBank, bool bLowestPoint, bool bRightLeveeBank)
        {
            // Circular and rectangular sections keep their markers unchanged.
            if (CrossSectionType == CrossSectionType.Circular || CrossSectionType == CrossSectionType.Rectangle)
                return;
            if (bLeftLeveeBank)
                LeftLeveeBank = _points[0];
            if (bRightLeveeBank)
                RightLeveeBank = _points[_points.Count - 1];
            if (bLowestPoint && (_points.Count > 0))
            {
                double lowLevel = Double.MaxValue;
                foreach (ICrossSectionPoint point in _points)
                {
                    // The strict comparison keeps the first point found when several share the
                    // lowest Z.
                    if (point.Z < lowLevel)
                    {
                        lowLevel = point.Z;
                        LowestPoint = point;
                    }
                }
            }
        }

        /// <summary>
        /// Returns two parallel arrays, ordered by marker number, holding each set fixed marker
        /// from 1 to 6 and the point index it sits on. Unset markers are omitted.
        /// </summary>
        public void GetMarkerSequence(out int[] markers, out int[] markersIndeces)
        {
            var listMarkers = new List<int>();
            var listMarkerIndeces = new List<int>();

            for (int i = 1; i < MAX_MARKER; i++)
            {
                int markerIndex = GetMarkerIndex(i);
                if (markerIndex >= 0)
                {
                    listMarkers.Add(i);
                    listMarkerIndeces.Add(markerIndex);
                }
            }
            markers = listMarkers.ToArray();
            markersIndeces = listMarkerIndeces.ToArray();
        }


        /// <summary>
        /// Updates the string used to show markers at cross section points
        /// </summary>
        public void UpdatePointMarkerString()
        {
            // Strings are cleared first so stale markers from an earlier call do not remain.
            foreach (ICrossSectionPoint icsp in Points)
                icsp.MarkerString = String.Empty;

            for (int marker = 1; marker < MAX_MARKER; marker++)
            {
                int index = GetMarkerIndex(marker);
                if (index >= 0)
                {
                    ICrossSectionPoint icsp = Points[index];
                    icsp.MarkerString += marker.ToString() + ",";
                }
            }

            foreach (ICrossSectionPoint icsp in Points)
            {
                if (icsp.UserMarker > 0)
                    icsp.MarkerString += (icsp.UserMarker).ToString();
                // Each fixed marker was appended with a trailing comma. Example: markers 1 and 3
                // plus user marker 9 give "1,3,9", and marker 2 alone gives "2,", trimmed to "2".
                if (icsp.MarkerString.EndsWith(","))
                    icsp.MarkerString = icsp.MarkerString.Substring(0, icsp.MarkerString.Length - 1);
            }
        }

        /// <summary>
        /// Collects the fixed markers 1 to 6 that sit on the given point, followed by that point's
        /// user marker if it has one.
        /// </summary>
        public int[] GetMarkersOfPoint(int index)
        {
            List<int> eligibleMarkers = new List<int>();
            for (int marker = 1; marker < MAX_MARKER; marker++)
            {
                if (GetMarkerIndex(marker) == index)
                    eligibleMarkers.Add(marker);
            }

            if (Points[index].UserMarker > 0)
                eligibleMarkers.Add(Points[index].UserMarker);

            return eligibleMarkers.ToArray();
        }

        private double ComputeConveyance(double resistanceFactor, double area, double radius)
        {
            // Conveyance is computed with this section's modified resistance formulation.
            return Hydraulics.ComputeConveyance(ModifiedFormulation, resistanceFactor, area, radius);
        }

        public override IDiagnostics Validate()
        {
            Diagnostics diagnostics = new Diagnostics();
            // No checks beyond those of the base class are added.
            diagnostics.Append(base.Validate());
            return diagnostics;
        }

        /// <summary>
        /// Creates an open cross section with three points and default settings
        /// </summary>
        /// <returns>The newly created instance</returns>
        public static XSBaseRaw CreateXSOpenCreateDefaultValues()
        {
            // Builds a V-shaped open section with points (0,1), (1,0) and (2,1), resistance 1 and
            // the main flood zone. The levee banks are on the end points and the lowest point is
            // at the bottom.
            ICrossSectionPoint icsp1 = new CrossSectionPoint(0, 1);
            ICrossSectionPoint icsp2 = new CrossSectionPoint(1, 0);
            ICrossSectionPoint icsp3 = new CrossSectionPoint(2, 1);
            icsp1.DistributedResistance = 1.0;
            icsp1.Zone = CrossSectionZone.MainFlood;
            icsp2.DistributedResistance = 1.0;
            icsp2.Zone = CrossSectionZone.MainFlood;
            icsp3.DistributedResistance = 1.0;
            icsp3.Zone = CrossSectionZone.MainFlood;
            // The instance is an XSOpen returned as XSBaseRaw. Its markers are assigned before the
            // points are added to its list.
            XSOpen xs = new XSOpen()
            {
                TopoID = "Undefined",
                LeftLeveeBank = icsp1,
                LowestPoint = icsp2,
                RightLeveeBank = icsp3,
            };
            xs.Points.Add(icsp1);
            xs.Points.Add(icsp2);
            xs.Points.Add(icsp3);
            // Prepare is called once all three points are in the list.
            xs.Points.Prepare();

            return xs;
        }
    }
}
