using System;

using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	/// <summary>
	/// Cross Section definition factory class for ease of instantiation without use by XML.
	/// </summary>
	/// <example><code>
	/// CrossSectionFactory csf = new CrossSectionFactory();
	/// csf.BuildCircular( 1.0d );
	/// csf.CrossSectionNeedsLocation();
	/// csf.SetLocation( new ZLocation( "KM0+20", 20.0d ) );
	/// csf.SetFlowResistance( new FlowResistance() );
	/// csf.SetResistanceDistribution( ResistanceDistribution.SingleValueResistance );
	/// CrossSectionLocated xsec = csf.GetCrossSection();
	/// </code></example>
	public class CrossSectionFactory
	{
        private bool _isSetBaseXS;
        private bool _isSetLocation;
        private bool _isSetFlowResistance;
		private bool _isSetRadiusType;
		private bool _isSetProcessed;
        private bool _isSetRaw;
	    private bool _isSetResistanceDistribution;

        private bool _needsLocation;

		private CrossSectionLocated _xsLocated;

	    /// <summary>
	    /// Every Build method calls this, so flags from an earlier section never count toward the
	    /// new one. This includes _needsLocation, so CrossSectionNeedsLocation must be called after
	    /// Build.
	    /// </summary>
	    private void ClearSetFlags()
	    {
		    _isSetBaseXS = false;
		    _isSetLocation = false;
		    _isSetFlowResistance = false;
		    _isSetRadiusType = false;
		    _isSetProcessed = false;
		    _isSetRaw = false;
		    _isSetResistanceDistribution = false;
		    _needsLocation = false;
	    }

		/// <summary>
		/// Triggers an overall specification of a preprocessed circular cross section according to the given specifications.
        /// Symmetry is set to true by default.
		/// </summary>
		/// <param name="diameter">Inner diameter [m]</param>
		/// <param name="type">Standard cross section type.</param>
		public void BuildCircularPreprocessed(double diameter, StandardCrossSectionType type)
		{
            // A fresh instance per Build means the section returned earlier by GetCrossSection is
            // not changed by later calls.
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();

            // The preprocessed shape counts as processed data, so no raw points or radius type are
            // needed.
            _xsLocated.BaseCrossSection = new XSCircularPreprocessed(diameter, type);
			_isSetBaseXS = true;
			_isSetProcessed = true;
		}

		/// <summary>
		/// Triggers an overall specification of a pipe cross section according to the given specifications.
		/// Symmetry is set to true by default.
		/// </summary>
		/// <param name="diameter">Inner diameter [m]</param>
		public void BuildCircular(double diameter)
		{
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();
            
            // The shape itself counts as raw data. As XSCircular, it still needs a radius type if
            // it is a raw definition.
            _xsLocated.BaseCrossSection = new XSCircular(diameter);
			_isSetBaseXS = true;
            _isSetRaw = true;
		}

        /// <summary>
		/// Triggers an overall specification of a preprocessed rectangular cross section according to the given specifications.
        /// Symmetry is set to true by default.
		/// </summary>
		/// <param name="height">[m]</param>
		/// <param name="width">[m]</param>
		public void BuildRectangularPreprocessed( double height, double width )
		{
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();

            _xsLocated.BaseCrossSection = new XSRectangularPreprocessed( height, width );
			_isSetBaseXS = true;
			_isSetProcessed = true;
		}

		/// <summary>
		/// Triggers an overall specification of a rectangular cross section according to the given specifications.
		/// Symmetry is set to true by default.
		/// </summary>
		/// <param name="height">[m]</param>
		/// <param name="width">[m]</param>
		public void BuildRectangular(double height, double width)
		{
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();

            _xsLocated.BaseCrossSection = new XSRectangular(height, width);
			_isSetBaseXS = true;
			_isSetRaw = true;
		}
		
        /// <summary>
        /// Triggers an overall specification of a rectangular cross section defined as a polygon.
        /// Symmetry is set to true by default.
        /// </summary>
        /// <param name="width">[m]</param>
        /// <param name="height">Total height [m].</param>
        /// <param name="nLevels">Number of processing levels.</param>
        public void BuildRectangularPolygon( double width, double height, int nLevels )
        {
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();

            XSBaseRaw xsBaseRaw = new XSPolygon();
            _xsLocated.BaseCrossSection = xsBaseRaw;
            _isSetBaseXS = true;

            // The distribution is set on the default FlowResistance of the new polygon. A later
            // SetFlowResistance replaces that object and this setting with it.
            xsBaseRaw.FlowResistance.ResistanceDistribution = ResistanceDistribution.Uniform;
            _isSetFlowResistance = true;
            
            // The four corners run left top, left bottom, right bottom, right top. For width 4 and
            // height 2 they are (-2,2), (-2,0), (2,0), (2,2).
            var ps = new[]
                     {
                         new CrossSectionPoint( -width/2, height ),
                         new CrossSectionPoint( -width/2, 0 ),
                         new CrossSectionPoint( width/2, 0 ),
                         new CrossSectionPoint( width/2, height )
                     };

	        xsBaseRaw.Points.AddRange( ps );
	        xsBaseRaw.Points.Prepare();
			_isSetRaw = true;

	        xsBaseRaw.Symmetric = true;
            // Points must be added first, because the levels are derived from their Z range, here
            // 0 to height.
            SetEquidistantProcessingLevelSpecs( xsBaseRaw, nLevels );
            xsBaseRaw.RadiusType = RadiusType.HydraulicRadiusTotalArea;
            _isSetRadiusType = true;
        }

        /// <summary>
        /// Triggers an overall specification of an open cross section with string information according to the given specifications.
        /// </summary>
        /// <param name="info">String information.</param>
        public void BuildOpen(string info)
		{
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();

            _xsLocated.Info = info;
			var xsBaseRaw = new XSOpen();
			_xsLocated.BaseCrossSection = xsBaseRaw;
			_isSetBaseXS = true;
		}

        /// <summary>
        /// Triggers an overall specification of a polygon (trapezoidal) cross section according to the given specifications.
        /// </summary>
		/// <param name="info">String information.</param>
        public void BuildPolygon(string info)
        {
            _xsLocated = new CrossSectionLocated();
            ClearSetFlags();

            _xsLocated.Info = info;
			var xsBaseRaw = new XSPolygon();
			_xsLocated.BaseCrossSection = xsBaseRaw;
			_isSetBaseXS = true;
		}

        /// <summary>
        /// Set top extension type.
        /// </summary>
        /// <param name="topExtensionType">Top extension type.</param>
        public void SetTopExtension(TopExtensionType topExtensionType)
        {
            // This requires a Build call first. Otherwise _xsLocated is null.
            _xsLocated.BaseCrossSection.ProcessingLevelsSpecs.TopExtension = topExtensionType;
        }

        /// <summary>
        /// Set flow resistance.
        /// </summary>
        /// <param name="flowResistance">Flow resistance.</param>
        public void SetFlowResistance(FlowResistance flowResistance)
        {
            // A FlowResistance carries its own distribution, so this also satisfies the
            // distribution check.
            _xsLocated.BaseCrossSection.FlowResistance = flowResistance;
            _isSetFlowResistance = true;
            _isSetResistanceDistribution = true;
            // This runs after the assignment so it acts on the new resistance object.
            _xsLocated.BaseCrossSection.RestoreModifiedResistanceFactors();
		}

        /// <summary>
        /// Set resistance distribution.
        /// </summary>
        /// <param name="distribution">Resistance distribution.</param>
        public void SetResistanceDistribution(ResistanceDistribution distribution)
        {
            // This changes the current FlowResistance in place. Calling SetFlowResistance
            // afterwards discards the value set here.
            var xsec = _xsLocated.BaseCrossSection;
            if (xsec != null)
            {
                xsec.FlowResistance.ResistanceDistribution = distribution;
                _isSetResistanceDistribution = true;
            }
            else
            {
                throw new NotSupportedException("Cross section does not support resistance distributions");
            }
        }

        public ResistanceDepthDependence GetDepthDependence()
        {
            return _xsLocated.BaseCrossSection.FlowResistance.DepthDependence;
        }

        /// <summary>
        /// Set location.
        /// </summary>
        /// <param name="location">Cross section location.</param>
        public void SetLocation(ZLocation location)
        {
            _xsLocated.Location = location;
            _isSetLocation = true;
        }

        /// <summary>
        /// Set coordinates.
        /// </summary>
        /// <param name="coordinates">Coordinates.</param>
        public void SetCoordinates(ICoordinateSequence coordinates)
        {
            // The flag is raised together with the coordinates, so supplying them always turns
            // their use on.
            _xsLocated.ApplyCoordinates = true;
            _xsLocated.Coordinates = coordinates;
        }

        /// <summary>
        /// Needs to be called before a location has been given to the cross section.
        /// </summary>
        public void CrossSectionNeedsLocation()
        {
            _needsLocation = true;
        }

        /// <summary>
        /// Triggers symmetry for the raw cross section definition 
        /// and is used for reduction of data needed for storage.
        /// </summary>
        public void CrossSectionIsSymmetric()
        {
			// Only raw definitions carry symmetry. Preprocessed shapes throw here.
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.Symmetric = true;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support symmetry");
			}
		}

        /// <summary>
        /// Add points and sort in order of lateral positions.
        /// </summary>
        /// <param name="xsPointList">Points list</param>
        public void SetRawPoints(CrossSectionPointList xsPointList)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				// The caller's list is copied so later changes to it do not alter the section.
				var clone = new CrossSectionPointList();
				clone.AddRange( xsPointList );
				xsBaseRaw.Points = clone;
				// Prepare runs on the copy already assigned to the section, sorting it by lateral
				// position as the summary states.
				clone.Prepare();
				_isSetRaw = true;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting raw data");
			}
		}

        /// <summary>
        /// Specification of processing levels.
        /// </summary>
        /// <param name="nLevels">Number of levels.</param>
        /// <param name="minZ">Minimum level.</param>
        /// <param name="maxZ">Maximum level.</param>
        public void SetEquidistantProcessingLevelSpecs(int nLevels, double minZ, double maxZ)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				SetEquidistantProcessingLevelSpecs(xsBaseRaw, nLevels, minZ, maxZ);
			}
			else
			{
				throw new NotSupportedException("Cross section does not support raw data");
			}
		}

        /// <summary>
        /// Specification of processing levels.
        /// </summary>
        /// <param name="nLevels">Number of levels.</param>
        public void SetEquidistantProcessingLevelSpecs(int nLevels)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				SetEquidistantProcessingLevelSpecs(xsBaseRaw, nLevels);
			}
			else
			{
				throw new NotSupportedException("Cross section does not support raw data");
			}
		}

        /// <summary>
        /// Set processed data.
        /// </summary>
        /// <param name="levels">Processed zLevels.</param>
        /// <param name="flowAreas">Flow area.</param>
        /// <param name="radii">Hydraulic radius/Hydraulic depth.</param>
        /// <param name="storageWidths">Storage width.</param>
        /// <param name="additionalStorageAreas">Additional storage area.</param>
        /// <param name="resistFactors">Calibration factor, 1 = no modification,  less than 1 decrease resistance.</param>
        public void SetProcessedData(double[] levels, double[] flowAreas, double[] radii, double[] storageWidths, double[] additionalStorageAreas, double[] resistFactors)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				// The callee takes the arrays in a different order from this method's parameters:
				// levels, storage widths, flow areas, radii, resist factors, additional storage
				// areas.
				xsBaseRaw.SetAllProcessedValues(levels, storageWidths, flowAreas, radii, resistFactors, additionalStorageAreas);
				// The status is reset to its default and the data marked protected, so the
				// supplied values are the ones the section keeps.
				xsBaseRaw.ProcessedDataStatus = default(ProcessedDataStatus);
				xsBaseRaw.ProcessedDataProtected = true;
			    _isSetProcessed = true;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support raw data");
			}
		}

        /// <summary>
        /// Set radius type.
        /// </summary>
        /// <param name="radiusType">Radius type.</param>
        public void SetRadiusType(RadiusType radiusType)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.RadiusType = radiusType;
				_isSetRadiusType = true;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting radius type");
			}
		}

		/// <summary>
        /// Set lowest point for raw cross sections.
		/// </summary>
        /// <param name="p">Cross section point.</param>
        public void SetLowestPoint(ICrossSectionPoint p)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.LowestPoint = p;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting markers");
			}
		}

		public void SetLeftLeveeBank(ICrossSectionPoint p)
        {
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.LeftLeveeBank = p;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting markers");
			}
		}

		public void SetRightLeveeBank(ICrossSectionPoint p)
		{
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.RightLeveeBank = p;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting markers");
			}
		}

		public void SetLeftLowFlowBank(CrossSectionPoint p)
		{
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.LeftLowFlowBank = p;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting markers");
			}
		}

		public void SetRightLowFlowBank(ICrossSectionPoint p)
		{
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				xsBaseRaw.RightLowFlowBank = p;
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting markers");
			}
		}

		public void SetDefaultMarkers()
		{
			if (_xsLocated.BaseCrossSection is XSBaseRaw xsBaseRaw)
			{
				SetDefaultMarkers( xsBaseRaw );
			}
			else
			{
				throw new NotSupportedException("Cross section does not support setting markers");
			}
		}

        /// <summary>
        /// Set default markers - left and right levee banks, lowest point.
        /// </summary>
        /// <param name="xsBaseRaw">Raw cross section.</param>
        public static void SetDefaultMarkers(XSBaseRaw xsBaseRaw)
        {
            // Markers need at least one point, because indices 0 and Count-1 are read below.
            if (xsBaseRaw.Points.Count == 0)
                throw new Exception("Can not set default markers when the list of points is empty");

            // Markers already set are kept. Only missing ones are filled in.
            if (xsBaseRaw.LeftLeveeBank == null)
	            xsBaseRaw.LeftLeveeBank = xsBaseRaw.Points[0];
            if (xsBaseRaw.RightLeveeBank == null)
	            xsBaseRaw.RightLeveeBank = xsBaseRaw.Points[xsBaseRaw.Points.Count - 1];

            if (xsBaseRaw.LowestPoint == null)
            {
                double minZ = xsBaseRaw.Points[0].Z;
                int imin = 0;
                for (int i = 1; i < xsBaseRaw.Points.Count; i++)
                {
                    var point = xsBaseRaw.Points[i];
                    // The comparison is strict, so among equal lowest Z values the leftmost point
                    // wins.
                    if (point.Z < minZ)
                    {
                        minZ = point.Z;
                        imin = i;
                    }
                }
	            xsBaseRaw.LowestPoint = xsBaseRaw.Points[imin];
            }
        }

        /// <summary>
        /// Returns the cross section located
        /// </summary>
        /// <returns>Cross section located.</returns>
        public CrossSectionLocated GetCrossSection()
        {
            // The checks run in this order, and the first unmet one throws. A section built
            // without calling any Build method fails at the first check.
            if (_xsLocated == null) throw new Mike1DException("No _xsLocated created");
            if (_isSetBaseXS == false) throw new Mike1DException("No base cross section created");
            // Location is demanded only when CrossSectionNeedsLocation was called after the latest
            // Build call. Every Build call clears that request again.
            if (_needsLocation && _isSetLocation == false)
                throw new Mike1DException("Location is not set");
            if (_xsLocated.BaseCrossSection is XSBaseRaw && _isSetRadiusType == false)
                throw new Mike1DException("Radius type is not set");
            if (_isSetFlowResistance == false) throw new Mike1DException("Flow resistance is not set");
            // Preprocessed builds count as having processed data. Raw builds and SetRawPoints
            // count as having raw data. BuildOpen and BuildPolygon set neither, so points or
            // processed data must be supplied afterwards.
            if (!_isSetRaw && !_isSetProcessed) throw new Mike1DException("Raw or processed data must be set");

            // For raw sections the distribution flag is needed as well as the resistance flag.
            // BuildRectangularPolygon raises only the resistance flag, so
            // SetResistanceDistribution or SetFlowResistance must still be called before this
            // returns.
            if (_xsLocated.BaseCrossSection is XSBaseRaw && _isSetResistanceDistribution == false)
                throw new Mike1DException("Resistance distribution is not set");
            return _xsLocated;
        }

	    /// <summary>
	    /// Specification of processing levels.
	    /// The lowest and highest point levels are used for min and max levels.
	    /// </summary>
	    /// <param name="xsBaseRaw">Raw cross section.</param>
	    /// <param name="nLevels">Number of levels.</param>
	    public static void SetEquidistantProcessingLevelSpecs(XSBaseRaw xsBaseRaw, int nLevels)
	    {
		    // maxZ ends as the highest Z and minZ as the lowest. With no points they stay at
		    // double.MinValue and double.MaxValue, and the min level ends above the max level.
		    double maxZ = double.MinValue;
		    double minZ = double.MaxValue;

		    foreach (CrossSectionPoint point in xsBaseRaw.Points)
		    {
			    if (point.Z > maxZ)
				    maxZ = point.Z;
			    if (point.Z < minZ)
				    minZ = point.Z;
		    }

		    SetEquidistantProcessingLevelSpecs( xsBaseRaw, nLevels, minZ, maxZ );
	    }

        /// <summary>
        /// Specification of processing levels.
        /// </summary>
        /// <param name="xsBaseRaw">Raw cross section.</param>
        /// <param name="nLevels">Number of levels.</param>
        /// <param name="minZ">Minimum level.</param>
        /// <param name="maxZ">Maximum level.</param>
        public static void SetEquidistantProcessingLevelSpecs(XSBaseRaw xsBaseRaw, int nLevels, double minZ, double maxZ)
        {
            xsBaseRaw.ProcessingLevelsSpecs.NoOfLevels = nLevels;
            xsBaseRaw.ProcessingLevelsSpecs.ProcessedLevelsStartAtZero = true;
            xsBaseRaw.ProcessingLevelsSpecs.MinLevel = minZ;
            xsBaseRaw.ProcessingLevelsSpecs.MaxLevel = maxZ;

            // For example, minZ 0, maxZ 2 and nLevels 5 give a step of 0.5 and levels 0, 0.5, 1,
            // 1.5, 2. With nLevels 1 the step divides by zero, but the loop never runs and the
            // only level is maxZ. With nLevels 0 or less, the array or index below throws.
            double deltaLevel = (xsBaseRaw.ProcessingLevelsSpecs.MaxLevel - xsBaseRaw.ProcessingLevelsSpecs.MinLevel) / (nLevels - 1);

            double[] levels = new double[nLevels];

            for (int i = 0; i < nLevels - 1; i++)
                levels[i] = xsBaseRaw.ProcessingLevelsSpecs.MinLevel + i * deltaLevel;
            // The top level is assigned maxZ directly rather than min + (n-1)*step, so
            // floating-point rounding cannot leave it just below maxZ.
            levels[nLevels - 1] = maxZ;

            xsBaseRaw.ProcessingLevelsSpecs.UserDefLevels = levels;
            // UserDefined makes the explicit level array above the one used for processing.
            xsBaseRaw.ProcessingLevelsSpecs.Option = ProcessingOption.UserDefinedLevels;
        }
    }
}
