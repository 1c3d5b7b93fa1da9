/*
 * Places a relative cross-section geometry (XSBase) at a location and answers hydraulic queries
 * for absolute water levels. It subtracts the location datum Z to get a depth and delegates to the
 * base section. Most level-based queries share a one-entry cache: the last water level plus the
 * table index and fraction that the base's GetIndexFraction returned for it, so repeated calls at
 * the same level skip the lookup. Prepare resets the resistance multiplier to 1 and sets the
 * minimum water depth, so anything set before it is lost. Validate reports coordinate and height
 * problems. Clone shares the base section while DeepClone copies it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// This is the basic cross section object type
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    // Enhancements should also go to CrossSectionMiddling
    public class CrossSectionLocated : ICrossSection
    {
        #region Members and properties

        #region Private

        /// <summary>
        /// Location and datum; its Z is added to every relative level of the base section and
        /// subtracted from water levels before lookups.
        /// </summary>
        private ZLocation _ZLocation;
        /// <summary>
        /// Water level the cached index and fraction belong to; double.MinValue makes the first
        /// query miss the cache.
        /// </summary>
        private double _bufferWaterLevel = double.MinValue;
        /// <summary>
        /// Table index for the cached level; it is also passed back to GetIndexFraction as the
        /// starting point of the next search, and a negative value signals a lookup error.
        /// </summary>
        private int _bufferIndex;
        private double _bufferFraction;
        private bool _applyCoords;
        private ICoordinateSequence _coords;
        private string _info;
        /// <summary>
        /// Set by Prepare from the solver settings; stays 0 until then.
        /// </summary>
        private double _minWaterDepth;
        private int _iLANNOLOR_ID = -1;
        private XSBase _baseCrossSection;
        /// <summary>
        /// Multiplier applied to every resistance factor this class returns; Prepare puts it back
        /// to 1.
        /// </summary>
        private double _resistanceFactorProportionality = 1;

        #endregion


        #region Public

        #region IDiagnostics Validate()

        /// <summary>
        /// The diagnostics header names the chainage when it is not -1, otherwise only the location
        /// ID.
        /// </summary>
        public IDiagnostics Validate()
        {
            Diagnostics diagnosticResult;
            if (_ZLocation != null)
            {
                if (_ZLocation.Chainage != -1)
                    diagnosticResult = new Diagnostics(
                        new DiagnosticItemID("XS_TXT_CrossSectionLocation", _ZLocation.ID, _ZLocation.ChainageAsDiagnosticsValue()));
                else
                    diagnosticResult = new Diagnostics(
                        new DiagnosticItemID("XS_TXT_CrossSectionReach", _ZLocation.ID));
            }
            else
                diagnosticResult = new Diagnostics();

            if (_coords != null)
            {
                // Too few coordinates only matters when coordinates are applied.
                if (_coords.Count < 2 && _applyCoords)
                    diagnosticResult.Warning("XS_WAR_CoordinatesNotWellDefined");

                // Both end points within 0.1 of the origin in X and Y produce a warning.
                if (_coords.Count >= 2 &&
                    (Math.Abs(_coords.First().X) < 0.1 &&
                     Math.Abs(_coords.Last().X) < 0.1 &&
                     Math.Abs(_coords.First().Y) < 0.1 &&
                     Math.Abs(_coords.Last().Y) < 0.1))
                {
                    diagnosticResult.Warning(new DiagnosticItemID("XS_WAR_EndPointsCloseToZero"));
                }

                // Walks consecutive coordinate pairs and stops at the first problem found, so each
                // of the two warnings below is raised at most once.
                var lastCoord = _coords.Count > 0 ? _coords[0] : null;
                for (var i = 1; i < _coords.Count; i++)
                {
                    var nextCoord = _coords[i];

                    if (Math.Abs(nextCoord.X - lastCoord.X) < 1.0E-6 && Math.Abs(nextCoord.Y - lastCoord.Y) < 1.0E-6 && Math.Abs(nextCoord.M - lastCoord.M) < 1.0E-6)
                    {
                        diagnosticResult.Warning("XS_ERR_CoordDuplicates", Location, TopoID, Info);
                        break;
                    }

                    // Only open sections require M to rise strictly from point to point.
                    if (IsOpen && nextCoord.M <= lastCoord.M)
                    {
                        diagnosticResult.Warning("XS_ERR_CoordMNotIncreasing", Location, TopoID, Info);
                        break;
                    }

                    lastCoord = nextCoord;
                }
            }


            if (_baseCrossSection != null && _ZLocation != null)
            {

                // Height stays 0 if the raw processed-data check passes but there are no points,
                // which then leads to the zero-height error.
                double height = 0;
                var raw = _baseCrossSection as XSBaseRaw;
                if (raw != null)
                {
                    // When the processed data check passes, height is the Z range of the raw
                    // points, e.g. Z values 2.0, 3.5 and 5.0 give 5.0 - 2.0 = 3.0.
                    if (raw.CalculatedProcessedDataCheck())
                    {
                        if (raw.Points != null && raw.Points.Count > 0)
                        {
                            double minlevel = double.MaxValue;
                            double maxlevel = double.MinValue;
                            foreach (ICrossSectionPoint p in raw.Points)
                            {
                                minlevel = p.Z < minlevel ? p.Z : minlevel;
                                maxlevel = p.Z > maxlevel ? p.Z : maxlevel;
                            }
                            height = maxlevel - minlevel;
                        }
                    }
                    else
                    {
                        height = _baseCrossSection.Height;
                    }
                }
                else
                {
                    height = _baseCrossSection.Height;
                }

                // Heights below 0.01 count as errors, not warnings.
                if (height < 0.01)
                {
                    diagnosticResult.Error("XS_ERR_ZeroHeight", _ZLocation.ID, _ZLocation.ChainageAsDiagnosticsValue());
                }
            }

            // Runs outside the null check above, so Validate needs a base cross section assigned.
            diagnosticResult.Append(_baseCrossSection.Validate());


            return diagnosticResult;
        }

        #endregion

        #region void Prepare(HDParameterData hdParameters, IDiagnostics parentDiagnostics)

        /// <summary>
        /// Needs both the location and the base section set, since both are dereferenced.
        /// </summary>
        public void Prepare(HDParameterData hdParameters, IDiagnostics parentDiagnostics)
        {
            // Resetting first means a proportionality set before Prepare does not survive it.
            _resistanceFactorProportionality = 1;
            var diagnostics = new Diagnostics(new DiagnosticItemID("XS_TXT_LocatedCrossSection", _ZLocation.ID,
                        _ZLocation.ChainageAsDiagnosticsValue()))
            { Name = "XS Located" };

            if (parentDiagnostics != null)
            {
                parentDiagnostics.AddChild(diagnostics);
            }


            _baseCrossSection.Prepare(diagnostics, hdParameters, Location);

            // Closed sections cap the minimum depth by a fraction of their height, e.g. absolute
            // 0.1, relative 0.05 and height 1.0 give Math.Min(0.1, 0.05) = 0.05.
            _minWaterDepth = hdParameters.SolverSettings.MinWaterDepth;

            if (!_baseCrossSection.IsOpen)
            {
                _minWaterDepth = Math.Min(_minWaterDepth, hdParameters.SolverSettings.MinWaterDepthRelative * _baseCrossSection.Height);
            }
        }

        #endregion

        public void UpdateDatum(double newDatum)
        {
            _ZLocation.Z = newDatum;
            // The cached index was derived from a depth relative to the old datum, so it must be
            // recomputed.
            _bufferWaterLevel = double.MinValue; // Reset buffer
        }

        /// <summary>
        /// Example: level 12.5 with Z 10 gives depth 2.5 for the lookup; a negative index is
        /// reported, but the level is still cached.
        /// </summary>
        private void UpdateBufferValues(double waterLevel)
        {
            _bufferWaterLevel = waterLevel;
            var depth = waterLevel - _ZLocation.Z;

            _bufferIndex = _baseCrossSection.GetIndexFraction(depth, _bufferIndex, out _bufferFraction);

            if (_bufferIndex < 0)
                XSBase.IssueErrors(_bufferIndex, _ZLocation);
        }

        /// <summary>
        /// Measures from ZMin (datum plus base bottom level), not from the datum as
        /// UpdateBufferValues does.
        /// </summary>
        private double Depth(double waterLevel)
        {

            return waterLevel - ZMin;
        }

        #region double GetArea(double waterLevel)

        public double GetArea(double waterLevel)
        {
            // Exact double equality: any different level triggers a new lookup, and the same
            // pattern guards every cached getter below.
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetArea(_bufferIndex, _bufferFraction);
        }

        #endregion

        #region double GetFlowArea(double waterLevel)

        public double GetFlowArea(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetFlowArea(_bufferIndex, _bufferFraction);
        }

        #endregion

        #region double GetHydraulicRadius(double waterLevel)

        public double GetHydraulicRadius(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetHydraulicRadius(_bufferIndex, _bufferFraction);
        }

        #endregion

        #region double GetHydraulicRadiusDerivative(double waterLevel)

        public double GetHydraulicRadiusDerivative(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetHydraulicRadiusDerivative(_bufferIndex, _bufferFraction);
        }

        #endregion

        #region double GetResistanceFactor(double waterLevel)

        /// <summary>
        /// Tabulated resistance uses the cached table position; otherwise the value is computed
        /// from the depth above ZMin and the base height.
        /// </summary>
        public double GetResistanceFactor(double waterLevel)
        {
            var flowResistance = _baseCrossSection.FlowResistance;

            if (flowResistance.IsTabulated())
            {
                if (waterLevel != _bufferWaterLevel)
                    UpdateBufferValues(waterLevel);

                return _resistanceFactorProportionality * _baseCrossSection.GetResistanceFactor(_bufferIndex, _bufferFraction);
            }

            var depth = waterLevel - ZMin;

            return _resistanceFactorProportionality * flowResistance.GetNonTabulatedResistanceValue(depth, _baseCrossSection.Height);
        }

        #endregion

        public double ResistanceFactorProportionality
        {
            set { _resistanceFactorProportionality = value; }
        }

        #region double GetResistanceFactorDerivative(double waterLevel)

        public double GetResistanceFactorDerivative(double waterLevel)
        {
            var flowResistance = _baseCrossSection.FlowResistance;
            if (flowResistance.IsTabulated())
            {
                if (waterLevel != _bufferWaterLevel)
                    UpdateBufferValues(waterLevel);

                return _resistanceFactorProportionality * _baseCrossSection.GetResistanceFactorsDerivative(_bufferIndex, _bufferFraction);
            }

            var depth = waterLevel - ZMin;

            return _resistanceFactorProportionality * flowResistance.GetNonTabulatedResistanceDerivative(depth, Height);
        }

        #endregion

        #region double GetConveyance(double waterLevel)

        /// <summary>
        /// Example: factor 30, flow area 10, radius 4 gives 30·10·4^0.5 = 600 for Chezy; with
        /// Manning M and radius 8 it gives 30·10·8^(2/3) = 1200. Only the first of the three
        /// getters does a table lookup, because they share the cache.
        /// </summary>
        public double GetConveyance(double waterLevel)
        {
            if (ResistanceFormulation == ResistanceFormulation.Chezy)
            {
                var resistanceFactor = GetResistanceFactor(waterLevel);
                var hydraulicRadius = GetHydraulicRadius(waterLevel);
                var area = GetFlowArea(waterLevel);
                return resistanceFactor * area * Math.Pow(hydraulicRadius, 0.5);
            }
            if (ResistanceFormulation == ResistanceFormulation.Manning_M)
            {
                var resistanceFactor = GetResistanceFactor(waterLevel);
                var hydraulicRadius = GetHydraulicRadius(waterLevel);
                var area = GetFlowArea(waterLevel);
                return resistanceFactor * area * Math.Pow(hydraulicRadius, 2.0 / 3);
            }
            else
                throw new Mike1DException("Can not calculate conveyance for resistance formulation " + ResistanceFormulation.ToString());
        }

        #endregion

        #region double GetStorageWidth(double waterLevel)

        public double GetStorageWidth(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetStorageWidth(_bufferIndex, _bufferFraction);
        }

        #endregion

        #region double GetAdditionalSurfaceArea(double waterLevel)

        public double GetAdditionalSurfaceArea(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetAdditionalSurfaceArea(_bufferIndex, _bufferFraction);
        }

        #endregion

        public double GetCriticalDepthOld(double discharge)
        {
            // The discharge goes straight to the base section with no datum conversion.
            return _baseCrossSection.GetCriticalDepth(discharge);
        }

        public double GetCriticalDischarge(double waterLevel)
        {
            // Converts the level to a depth above ZMin before delegating.
            return _baseCrossSection.GetCriticalDischarge(Depth(waterLevel));
        }

        /// <summary>
        /// Is used in initial discharge
        /// </summary>
        /// <param name="discharge"></param>
        /// <param name="slope"></param>
        /// <param name="hdParams"></param>
        /// <returns></returns>
        [Obsolete("Deprecated: Does not take sediments into account")]
        public double GetNaturalDepthOld(double discharge, double slope, HDParameterData hdParams = null)
        {
            return _baseCrossSection.GetNaturalDepthOld(discharge, slope, hdParams);
        }

        #endregion


        #region Properties

        [DataMember(Name = "ApplyCoordinates")]
        public bool ApplyCoordinates
        {
            get { return _applyCoords; }
            set { _applyCoords = value; }
        }

        [DataMember(Name = "Coordinates")]
        public ICoordinateSequence Coordinates
        {
            get { return _coords; }
            set { _coords = value; }
        }

        public ResistanceFormulation ResistanceFormulation
        {
            get
            {
                // The formulation comes from the base section's modified formulation, which
                // GetConveyance branches on.
                return _baseCrossSection.ModifiedFormulation;
            }
        }

        public string TopoID
        {
            get { return _baseCrossSection.TopoID; }
            set { _baseCrossSection.TopoID = value; }
        }

        [DataMember(Name = "Info")]
        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public double ZMax
        {
            // Absolute top level, datum plus the base section's relative top.
            get { return this.Location.Z + _baseCrossSection.TopLevel; }
        }

        public double ZMin
        {
            // Same sum as BottomLevel below.
            get { return this.Location.Z + _baseCrossSection.BottomLevel; }
        }

        public double BottomLevel
        {
            get { return this.Location.Z + _baseCrossSection.BottomLevel; }
        }

        public double ZMinFromCenter(double dx)
        {
            // The base bottom level at offset dx, made absolute by adding the datum.
            return this.Location.Z + _baseCrossSection.BottomLevelFromCenter(dx);
        }

        public double Height
        {
            get { return _baseCrossSection.Height; }
        }

        public double MaximumWidth
        {
            get { return _baseCrossSection.MaximumStorageWidth; }
        }

        public double MinWaterDepth
        {
            get { return _minWaterDepth; }
            set { _minWaterDepth = value; }
        }


        public ZLocation Location
        {
            get { return _ZLocation; }
            set { _ZLocation = value; }
        }

        public XSBase BaseCrossSection
        {
            get { return _baseCrossSection; }
            set { _baseCrossSection = value; }
        }

        public bool Interpolated
        {
            get { return _baseCrossSection.Interpolated; }
            set { _baseCrossSection.Interpolated = value; }
        }

        /// <summary>
        /// The clone keeps the datum Z and shares the base section; only its cloned location gets
        /// the new chainage, so the original stays unchanged.
        /// </summary>
        public ICrossSection Extrapolate(ILocation location)
        {
            var clone = (CrossSectionLocated)Clone();
            clone.Location.Chainage = location.Chainage;
            return clone;
        }


        public bool IsOpen
        {
            get { return _baseCrossSection.IsOpen; }
        }


        public ICrossSection GetChild(ZLocation myLocation)
        {
            // Located sections have no children.
            throw new NotSupportedException();
        }

        public double GetFlowAreaDerivative(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            return _baseCrossSection.GetFlowAreaDerivative(_bufferIndex, _bufferFraction);
        }

        public void Initialize()
        {
            _baseCrossSection.Initialize();
        }


        // used in middling to calculate additional surface area on xs
        public double GetVolumeFromAdditionalSurfaceArea(double waterLevel)
        {
            return _baseCrossSection.GetVolumeFromAdditionalSurfaceArea(waterLevel - _ZLocation.Z);
        }
        #endregion

        #endregion

        #region ICrossSection iteration proof

        [DataMember(Name = "LannolorId")]
        public int LANNOLOR_ID { get { return _iLANNOLOR_ID; } set { _iLANNOLOR_ID = value; } }

        #endregion

        /// <summary>
        /// Orders by location ID, then TopoID (both case-insensitive and culture-invariant), then
        /// chainage.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (obj is ICrossSection)
            {
                var xsb = (ICrossSection)obj;

                int comparison = string.Compare(Location.ID, xsb.Location.ID, true, CultureInfo.InvariantCulture);
                if (comparison == 0)
                {
                    comparison = string.Compare(TopoID, xsb.TopoID, true, CultureInfo.InvariantCulture);
                    if (comparison == 0)
                        return Location.Chainage.CompareTo(xsb.Location.Chainage);
                }

                return comparison;
            }

            throw new System.ArgumentException("Cannot compare ICrossSection with other object types.");
        }

        /// <summary>
        /// The base section is shared by reference, and the cache is copied so the clone answers
        /// the same level without a lookup. Min water depth and proportionality are not copied, so
        /// the clone holds 0 and 1 until Prepare runs.
        /// </summary>
        public object Clone()
        {
            var clone = new CrossSectionLocated();
            clone.BaseCrossSection = BaseCrossSection;
            clone._bufferIndex = _bufferIndex;
            clone._bufferFraction = _bufferFraction;
            clone._bufferWaterLevel = _bufferWaterLevel;

            clone._applyCoords = _applyCoords;
            if (_coords != null)
                clone.Coordinates = CoordinateList.Create(CoordinateType.XYM, _coords);

            if (_ZLocation != null)
                clone._ZLocation = (ZLocation)_ZLocation.Clone();
            clone._info = _info;
            clone._iLANNOLOR_ID = _iLANNOLOR_ID;

            return clone;
        }

        public CrossSectionLocated DeepClone()
        {
            CrossSectionLocated clone = (CrossSectionLocated)Clone();
            // Replaces the shared base with its own copy, so geometry changes no longer affect the
            // source.
            clone.BaseCrossSection = (XSBase)BaseCrossSection.Clone();
            return clone;
        }

        /// <summary>
        /// Same result as GetResistanceFactor, but the cache is refreshed even when resistance is
        /// not tabulated.
        /// </summary>
        public double GetFrictionValues(double waterLevel)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            var flowResistance = _baseCrossSection.FlowResistance;

            if (flowResistance.IsTabulated())
            {
                return _resistanceFactorProportionality * _baseCrossSection.GetResistanceFactor(_bufferIndex, _bufferFraction);
            }
            else
            {
                var depth = waterLevel - ZMin;
                return _resistanceFactorProportionality * flowResistance.GetNonTabulatedResistanceValue(depth, _baseCrossSection.Height);
            }
        }

        /// <summary>
        /// Fills all four values from one cache update. The non-tabulated path evaluates resistance
        /// at the depth above ZMin.
        /// </summary>
        public void GetFrictionValues(double waterLevel, out double resistanceFactor, out double resistanceFactorDerivative, out double flowAreaDerivative, out double hydraulicRadiusDerivative)
        {
            if (waterLevel != _bufferWaterLevel)
                UpdateBufferValues(waterLevel);

            flowAreaDerivative = _baseCrossSection.GetFlowAreaDerivative(_bufferIndex, _bufferFraction);
            hydraulicRadiusDerivative = _baseCrossSection.GetHydraulicRadiusDerivative(_bufferIndex, _bufferFraction);

            var flowResistance = _baseCrossSection.FlowResistance;

            if (flowResistance.IsTabulated())
            {
                resistanceFactor = _resistanceFactorProportionality * _baseCrossSection.GetResistanceFactor(_bufferIndex, _bufferFraction);
                resistanceFactorDerivative = _resistanceFactorProportionality * _baseCrossSection.GetResistanceFactorsDerivative(_bufferIndex, _bufferFraction);
            }
            else
            {
                var depth = waterLevel - ZMin;
                resistanceFactor = _resistanceFactorProportionality * flowResistance.GetNonTabulatedResistanceValue(depth, _baseCrossSection.Height);
                resistanceFactorDerivative = _resistanceFactorProportionality * flowResistance.GetNonTabulatedResistanceDerivative(depth, Height);
            }
        }

        #region GetGeoReferencedCoords

        /// <summary>
        /// Returns the geographical coordinates of each point on the raw cross section,
        /// located along the cross section coordinates by the X value of the point.
        /// </summary>
        /// <param name="geoX"></param>
        /// <param name="geoY"></param>
        /// <returns>False if the cross section is not raw or has too few coordinates</returns>
        [ComVisible(false)]
        public bool GetGeoReferencedCoords(out double[] geoX, out double[] geoY)
        {
            // Both arrays stay null whenever the method returns false.
            geoX = geoY = null;

            var raw = BaseCrossSection as XSBaseRaw;
            if (raw == null)
                return false;

            if (Coordinates == null || Coordinates.Count < 2)
                return false;

            var n = raw.Points.Count;
            geoX = new double[n];
            geoY = new double[n];

            for (var i = 0; i < n; i++)
            {
                var p = raw.Points[i];
                // Each raw point's X is used as a distance along the coordinate line, with linear
                // extrapolation past either end.
                var c = Coordinates.LocateAlong(p.X, ExtrapolationTypes.Linear);

                geoX[i] = c.X;
                geoY[i] = c.Y;
            }

            return true;
        }

        #endregion


        #region IRecord Predicates needed by CrossSectionDataSource GetDataSource has X, Topo_ID

        /// <summary>
        /// Should be used to give a predicate to Records in DataSource objects.
        /// </summary>
        /// <param name="Location"></param>
        /// <param name="Topo_ID"> Topology_dmd or Topology_lannolor</param>
        /// <returns></returns>
        public static Predicate<ICrossSection> CompareBy(ILocation Location, string Topo_ID)
        {
            {
                // Matches when the location compares equal and the TopoID matches
                // case-insensitively.
                return xs => xs.Location != null
                    && xs.Location.CompareTo(Location) == 0
                    && string.Compare(xs.TopoID, Topo_ID, true, CultureInfo.InvariantCulture) == 0;
            };
        }

        public static Predicate<ICrossSection> CompareBy(string ID, string Topo_ID)
        {
            {
                // Matches on location ID and TopoID only, both case-insensitive, ignoring
                // chainage.
                return xs => string.Compare(xs.Location.ID, ID, true, CultureInfo.InvariantCulture) == 0
                    && string.Compare(xs.TopoID, Topo_ID, true, CultureInfo.InvariantCulture) == 0;
            };
        }

        public static Predicate<ICrossSection> CompareBy(ILocationSpan LocationSpan, string Topo_ID)
        {
            {
                // Matches on TopoID and on the location lying strictly inside the span.
                return xs => xs.Location != null
                    && string.Compare(xs.TopoID, Topo_ID, true, CultureInfo.InvariantCulture) == 0
                    && LocationSpan.StrictContains(xs.Location);
            };
        }

        #endregion
    }
}
