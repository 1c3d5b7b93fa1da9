using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public abstract class XSBase : IExtensibleDataObject
    {
        #region Private and protected variables

        /// <summary>
        /// Square root of the gravity acceleration 9.81 m/s², the factor of the critical flow
        /// relation Q = B * sqrt(g) * y^(3/2) of a rectangular section.
        /// </summary>
        protected const double PHISquonMetric = 3.1320919526731650;

        /// <summary>
        /// Determines whether an automatic processing should be performed when u setting any of the fields.
        /// If false an automatic reprocessing will be performed when e.g getting the Area attribute
        /// </summary>
        protected bool _bAutoProcess = true;
        
        /// <summary>
        /// Indicates the status of the processed data
        /// </summary>
        protected ProcessedDataStatus _processedDataStatus = ProcessedDataStatus.NotUpdated;

        protected bool _isInitialized;
        protected bool _isPrepared;

        /// <summary>
        /// Is this XS a result of a IXSInterpolator interpolation
        /// </summary>
        private bool _interpolated;

        protected ProcessedData _originalProcessedData;

        /// <summary>
        /// The modified formulation. If the formulation is relative, all factors have been modified that is: multiplied with s
        /// </summary>
        protected ResistanceFormulation _modifiedFormulation;

        /// <summary>
        /// The modified resistance factors. The effect of the slope is taken into account
        /// </summary>
        protected double[] _modifiedResistanceFactors;

        /// <summary>
        /// The disrivatives of the modified etc.
        /// </summary>
        protected double[] _modifiedResistanceFactorsDerivatives;

        /// <summary>
        /// Is the procesed levels equidistant
        /// </summary>
        protected bool _equidistantLevels;

        /// <summary>
        /// Distance between levels. Is only used when equidisant levels exits
        /// </summary>
        protected double _distanceBetweenLevels;

        /// <summary>
        /// The height
        /// </summary>
        protected double _height;

        /// <summary>
        /// Is the processed data protected
        /// </summary>
        protected bool _bProcessedDataProtected;

        /// <summary>
        /// The cross section type
        /// </summary>
        protected CrossSectionType _crossSectionType;

        /// <summary>
        /// The type of resistence distribution, DISAGGREGATED / AGGREGATED.
        /// </summary>
        protected ResistanceDistribution _resistenceDistri;

        /// <summary>
        /// The number of processed levels
        /// </summary>
        protected int _numberOfProcessedLevels;

        /// <summary>
        /// Specification for processing levels
        /// </summary>
        internal ProcessingLevelsSpecs _procLevelsSpecs;

        /// <summary>
        /// The processed levels
        /// </summary>
        protected double[] _processedLevels;

        /// <summary>
        /// The processed areas. Note that the areas array is used for both the processed areas and the flow areas.
        /// </summary>
        protected double[] _processedAreas;

        /// <summary>
        /// The processed flow areas.
        /// </summary>
        protected double[] _processedFlowAreas;

        /// <summary>
        /// The processed hydraulic radii
        /// </summary>
        protected double[] _processedRadii;

        /// <summary>
        /// The processed hydraulic radii derivatives
        /// </summary>
        protected double[] _processedRadiiDerivatives;

        /// <summary>
        /// The processed storage widths
        /// </summary>
        protected double[] _processedStorageWidths;

        /// <summary>
        /// The processed additional surface areas
        /// </summary>
        protected double[] _processedAdditionalSurfaceAreas;

        /// <summary>
        /// Indicates of the processed additional surface areas all are zero.
        /// </summary>
        private bool _processedAdditionalSurfaceAreasAreAllZero;

        /// <summary>
        /// The processed flow resistance factors
        /// </summary>
        protected double[] _processedResistanceFactors;

        /// <summary>
        /// The resistance configuration option 
        /// </summary>
        protected FlowResistance _flowResistance = new FlowResistance();

        /// <summary>
        /// If true derivatives of the processed profile will be used in the interpolation. 
        /// </summary>
        protected bool _processedDerivatives = true;

        /// <summary>
        /// The processed critical discharges
        /// </summary>
        protected double[] _processedCriticalDischarges;
        private string _topoID = "";
        private double _morphologicalDivision = Util.UndefinedDouble;

        #endregion Private and protected variables

        public abstract double BottomLevelFromCenter(double dx);

        public abstract object Clone();

        #region Properties

        /// <summary>
        /// Determines whether an automatic processing should be performed when u setting any of the fields.
        /// If false an automatic reprocessing will be performed when e.g getting the Area attribute
        /// </summary>
        public bool AutoProcess
        {
            get { return _bAutoProcess; }
            set { _bAutoProcess = value; }
        }

        /// <summary>
        /// Gets a value indicating whether processed derivatives are used in the interpolation.
        /// </summary>
        /// <value>
        /// The processed derivatives.
        /// </value>
        public bool ProcessedDerivatives
        {
            get { return _processedDerivatives; }
        }

        /// <summary>
        /// The number of processed levels
        /// </summary>
        public int NumberOfProcessedLevels
        {
            get { return _numberOfProcessedLevels; }
        }

        /// <summary>
        /// Gets or sets the topo id
        /// </summary>
        [DataMember(Name = "TopoId")]
        public string TopoID
        {
            get { return _topoID; }
            set { _topoID = value; }
        }

        /// <summary>
        /// Is this XS a result of an IXSInterpolator interpolation
        /// </summary>
        [DataMember(Name = "Interpolated")]
        public virtual bool Interpolated
        {
            get { return _interpolated; }
            set { _interpolated = value; }
        }

        /// <summary>
        /// The cross section type
        /// </summary>
        public CrossSectionType CrossSectionType
        {
            get { return _crossSectionType; }
        }

        /// <summary>
        /// Is the processed levels equidistant or not
        /// </summary>
        public bool EquidistantLevels
        {
            get { return _equidistantLevels; }
        }

        /// <summary>
        /// The height
        /// </summary>
        public virtual double Height { get => _height; internal set => _height = value; }

        /// <summary>
        /// The bottom level
        /// </summary>
        public virtual double BottomLevel
        {
            get
            {
                if (!_equidistantLevels && _processedLevels != null)
                    return _processedLevels[0];
                return 0;
            }
        }

        /// <summary>
        /// The top level
        /// </summary>
        public virtual double TopLevel
        {
            get { return ProcessedLevel(_numberOfProcessedLevels - 1); }
        }

        /// <summary>
        /// RelativeConveyanceCutoff. Values between 0.25 and 1.0
        /// </summary>
        public virtual double RelativeConveyanceCutoff => 1;

        /// <summary>
        /// Is the processed data up to date or the processed need to be updated
        /// </summary>
        public ProcessedDataStatus ProcessedDataStatus
        {
            get { return _processedDataStatus; }
            set { _processedDataStatus = value; }
        }

        /// <summary>
        /// Is the processed data protected. use SetAllProcessedValues or SetProcessedValues methods to set the data
        /// </summary>
        [DataMember(Name = "ProcessedDataProtected")]
        public bool ProcessedDataProtected
        {
            get { return _bProcessedDataProtected; }
            set { _bProcessedDataProtected = value; }
        }

        /// <summary>
        /// Is this an open branch?
        /// </summary>
        public bool IsOpen
        {
            get { return _crossSectionType == CrossSectionType.Open; }
        }

        /// <summary>
        /// Gets or sets the formulation after the (potential) depth dependent resistance computation and the computation of the 
        /// processed resistance values are used. If valus are Relative they are already multiplied with slopes.
        /// </summary>
        public ResistanceFormulation ModifiedFormulation
        {
            get { return _modifiedFormulation; }
            set { _modifiedFormulation = value; }
        }

        /// <summary>
        /// Gets or sets the flow resistance configuration object.
        /// </summary>
        [DataMember(Name = "FlowResistance")]
        public FlowResistance FlowResistance
        {
            get { return _flowResistance; }
            set { _flowResistance = value; }
        }

        /// <summary>
        /// The processed levels
        /// </summary>
        public double[] ProcessedLevels
        {
            get { return _processedLevels; }
        }

        /// <summary>
        /// The processed areas
        /// </summary>
        public double[] ProcessedAreas
        {
            get { return _processedAreas; }
        }

        /// <summary>
        /// The processed flow areas
        /// </summary>
        public double[] ProcessedFlowAreas
        {
            get { return _processedFlowAreas; }
        }

        /// <summary>
        /// The processed hydraulic radii
        /// </summary>
        public double[] ProcessedRadii
        {
            get { return _processedRadii; }
        }

        /// <summary>
        /// Provides direct access to the internal array of processed radii derivatives. The array should
        /// be treated as const.
        /// </summary>
        public double[] ProcessedRadiiDerivatives
        {
            get { return _processedRadiiDerivatives; }
        }

        /// <summary>
        /// The processed hydraulic radii
        /// </summary>
        public double[] ProcessedStorageWidths
        {
            get { return _processedStorageWidths; }
        }

        /// <summary>
        /// The processed flow resistance factors.
        /// </summary>
        public double[] ProcessedResistanceFactors
        {
            get { return _processedResistanceFactors; }
        }

        /// <summary>
        /// Gets modified resistance factors. If a depth dependent resistance or other modification of resistance values has taken effect,
        /// this array will hold those values. If one wants to obtain the values as they where set (prior to any modifications) one should
        /// use the ProcessedResistanceFactors property
        /// instead.
        /// </summary>
        public double[] ModifiedResistanceFactors
        {
            get { return _modifiedResistanceFactors; }
        }

        /// <summary>
        /// The processed additional surface areas
        /// </summary>
        public double[] ProcessedAdditionalSurfaceAreas
        {
            get { return _processedAdditionalSurfaceAreas; }
            set
            {
                if (value == null)
                {
                    _processedAdditionalSurfaceAreas = null;
                    return;
                }
                if (NumberOfProcessedLevels != value.Length)
                    throw new ArgumentException("Lenght of array with processed additional storage area does not match number of processed levels");
                _processedAdditionalSurfaceAreas = value;
            }
        }

        /// <summary>
        /// Specifications for processing levels
        /// </summary>
        [DataMember(Name = "ProcessingLevelSpecifications")]
        public ProcessingLevelsSpecs ProcessingLevelsSpecs
        {
            get { return _procLevelsSpecs; }
            set { _procLevelsSpecs = value; }
        }

        /// <summary>
        /// Type of the morphological division value
        /// </summary>
        [DataMember(Name = "MorphologicalDivisionType")]
        public MorphologicalDivisionType MorphologicalDivisionType { get; set; }

        /// <summary>
        /// Gets or sets the morphological division.
        /// When <c>MorphologicalDivisionType</c> is  <c>EqualToSingleSection</c>: Not use (always <c>MissingValue</c>)
        /// When <c>MorphologicalDivisionType</c> is <c>IndependentOfLevel</c>: Morphogical level (<c>MissingValue</c>: as Equal to single section)
        /// </summary>
        [DataMember(Name = "MorphologicalDivision")]
        public double MorphologicalDivision
        {
            get { return _morphologicalDivision; }
            set { _morphologicalDivision = value; }
        }

        /// <summary>
        /// Gets actual morphogical division. 
        /// When based on profile when <c>IndependentOfLevel</c>
        /// If MorphologicalDivision has been set then it will be returned.
        /// </summary>
        public double GetActualMorphologicalDivision()
        {
            if (this is XSBaseRaw xsRaw)
            {
                if (xsRaw.MorphologicalDivisionType == MorphologicalDivisionType.None)
                    return Level(NumberOfProcessedLevels - 1);
                if (xsRaw.MorphologicalDivisionType == MorphologicalDivisionType.Level)
                    return this.MorphologicalDivision;
                if (xsRaw.MorphologicalDivisionType == MorphologicalDivisionType.LowFlowMarkers)
                {
                    var level = Level(NumberOfProcessedLevels - 1);
                    if (xsRaw.LeftLowFlowBank != null && xsRaw.LeftLowFlowBank.Z < level)
                        level = xsRaw.LeftLowFlowBank.Z;
                    if (xsRaw.RightLowFlowBank != null && xsRaw.RightLowFlowBank.Z < level)
                        level = xsRaw.RightLowFlowBank.Z;
                    return level;
                }
            }

            if (MorphologicalDivisionType == MorphologicalDivisionType.None)
                return this.Level(this.NumberOfProcessedLevels - 1);
            return this.MorphologicalDivision;
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Get processed level at specified index.
        /// </summary>
        /// <param name="index">Index, must be two subsequent values </param>
        /// <returns></returns>
        public double ProcessedLevel(int index)
        {
            if (_equidistantLevels)
                return index * _distanceBetweenLevels;
            return _processedLevels[index];
        }

        /// <summary>
        /// Gets level at specified index.
        /// </summary>
        /// <param name="index">Index, must be two subsequent values </param>
        /// <returns></returns>
        public virtual double Level(int index)
        {
            if (_equidistantLevels)
                return index * _distanceBetweenLevels;
            return _processedLevels[index];
        }

        /// <summary>
        /// Set all cross section values and set the protected flag to true
        /// </summary>
        /// <param name="levels">The levels</param>
        /// <param name="storageWidths">The storage widths</param>
        /// <param name="flowAreas">The flow areas</param>
        /// <param name="radii">The hydraulic radii</param>
        /// <param name="resistFactors">The flow resistance factors</param>
        /// <param name="additionalSurfaceAreas">The additional storage areas</param>
        public void SetAllProcessedValues(double[] levels, double[] storageWidths, double[] flowAreas,
            double[] radii, double[] resistFactors, double[] additionalSurfaceAreas)
        {
            if (levels == null || flowAreas == null || radii == null
                || storageWidths == null || additionalSurfaceAreas == null)
                throw new ArgumentNullException();

            // Areas are computed before the length check below. A widths array shorter than levels
            // leaves the upper areas at zero, and a longer one throws IndexOutOfRange before the
            // ArgumentException can be raised.
            var actualAreas = CalculateProcessedAreasFromWidths(levels, storageWidths);

            _numberOfProcessedLevels = levels.Length;

            var n = _numberOfProcessedLevels;
            if (flowAreas.Length != n || radii.Length != n || storageWidths.Length != n || additionalSurfaceAreas.Length != n)
                throw new ArgumentException("Arrays do not have same length.");

            if (resistFactors == null && this.FlowResistance.IsTabulated())
                throw new ArgumentNullException();

            if (resistFactors != null && resistFactors.Length != n)
                throw new ArgumentException("Arrays do not have same length.");

            // The return value is discarded here, so this line rejects non-increasing levels only
            // if StrictlyMonoton itself throws.
            MathUtil.StrictlyMonoton(levels);

            _processedLevels = levels;
            _processedAreas = actualAreas;
            _processedFlowAreas = flowAreas;
            _processedRadii = radii;
            _processedStorageWidths = storageWidths;
            _processedAdditionalSurfaceAreas = additionalSurfaceAreas;
            _processedResistanceFactors = resistFactors;
            // The modified factors start out as the same array instance as the processed factors,
            // not a copy. Later conversions replace the reference rather than writing into the
            // shared array.
            _modifiedResistanceFactors = _processedResistanceFactors;

            // Height is the span from the lowest to the highest level. For example, levels 10.0 to
            // 13.5 give a height of 3.5.
            _height = _processedLevels[_processedLevels.Length - 1] - _processedLevels[0];
        }

        /// <summary>
        /// Save original processed data that optionally can be restore later.
        /// </summary>
        /// <returns>True if successful. False it there already are saved processed data.</returns>
        public bool SaveOriginalProcessedData()
        {
            if (_originalProcessedData == null)
            {
                _originalProcessedData = new ProcessedData
                {
                    Levels = _processedLevels,
                    StorageWidths = _processedStorageWidths,
                    Areas = _processedAreas,
                    FlowAreas = _processedFlowAreas,
                    Radii = _processedRadii,
                    ResistFactors = _processedResistanceFactors,
                    AdditionalSurfaceAreas = _processedAdditionalSurfaceAreas,
                };
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clear original processed data that has been saved. Useful when there already are saved processed data
        /// and one does not want to use those but instead save the current data.
        /// </summary>
        public void ClearOriginalProcessedData()
        {
            _originalProcessedData = null;
        }

        /// <summary>
        /// Restore original processed data that has been saved. One have to call SaveOriginalProcessedData first.
        /// </summary>
        public void RestoreOriginalProcessedData()
        {
            if (_originalProcessedData != null)
            {
                _processedLevels = _originalProcessedData.Levels;
                _processedStorageWidths = _originalProcessedData.StorageWidths;
                _processedAreas = _originalProcessedData.Areas;
                _processedFlowAreas = _originalProcessedData.FlowAreas;
                _processedRadii = _originalProcessedData.Radii;
                _processedResistanceFactors = _originalProcessedData.ResistFactors;
                _processedAdditionalSurfaceAreas = _originalProcessedData.AdditionalSurfaceAreas;
                _originalProcessedData = null;
            }
        }

        /// <summary>
        /// Calculates processed areas from widths.
        /// </summary>
        /// <param name="levels">The levels</param>
        /// <param name="widths">The widths</param>
        /// <returns>Areas</returns>
        private double[] CalculateProcessedAreasFromWidths(double[] levels, double[] widths)
        {
            // The output has one entry per level. It is read up to widths.Length, so widths must
            // be at least as long as levels, which the caller checks only after this call.
            double[] areas = new double[levels.Length];

            for (int i = 1; i < widths.Length; ++i)
            {
                double avgWidth = 0.5 * (widths[i] + widths[i - 1]);
                double dH = levels[i] - levels[i - 1];
                areas[i] = areas[i - 1] + avgWidth * dH;
            }

            return areas;
        }

        /// <summary>
        /// Create all processed arrays. The values in the array are undetermined and should be overwritten
        /// </summary>
        /// <param name="numberOfLevels">The number of processed levels</param>
        public void CreateAllProcessedArrays(int numberOfLevels)
        {
            _numberOfProcessedLevels = numberOfLevels;
            _processedLevels = new double[numberOfLevels];
            _processedFlowAreas = new double[numberOfLevels];
            // Areas and flow areas share one array here, so writing to either one also changes the
            // other until one of them is reassigned.
            _processedAreas = _processedFlowAreas;
            _processedRadii = new double[numberOfLevels];
            _processedStorageWidths = new double[numberOfLevels];
            _processedAdditionalSurfaceAreas = new double[numberOfLevels];
            if (_flowResistance.IsTabulated())
                _processedResistanceFactors = new double[numberOfLevels];
            else
                _processedResistanceFactors = null;

            // Null when the resistance is not tabulated. Callers must then take resistance values
            // from FlowResistance instead of from the factor arrays.
            _modifiedResistanceFactors = _processedResistanceFactors;
        }

        /// <summary>
        /// Calculate processed data. Adjust the processed arrays. When overriden this method should throw
        /// exceptions if the processed arrays are invalid.
        /// </summary>
        public virtual void CalculateProcessedData()
        {
            var diag = new Diagnostics();
            var processing = new Processing();
            // The status is set to Updated right after processing and before the checks below, so
            // a thrown exception still leaves the data marked as updated.
            processing.CalculateProcessedData(this, diag);
            _processedDataStatus = ProcessedDataStatus.Updated;

            if (_processedLevels.Length == 0)
                throw new Mike1DException("No processed levels");

            // This shifts every level down by the first level, so the first processed level
            // becomes zero and the rest become depths above the bottom.
            if (_procLevelsSpecs.ProcessedLevelsStartAtZero)
                this.AdjustProcessedLevels(_processedLevels[0]);

            if (_procLevelsSpecs.TopExtension != TopExtensionType.None)
            {
                if (this is XSBaseRaw xsRaw && xsRaw.CrossSectionType == CrossSectionType.XSPolygonSlotted
                    && this._procLevelsSpecs.TopExtension == TopExtensionType.ClosedNarrowing)
                {
                    var poly = new XSPolygonProcessedTopSlotter(xsRaw);
                    poly.Process();
                }
            }
            else
            {
                var xsRaw = this as XSBaseRaw;
                if (xsRaw != null && xsRaw.CrossSectionType == CrossSectionType.XSPolygonSlotted)
                {
                    GetMaximumValues(out double maxArea, out double maxHydraulicRadius, out double maxStorageWidth);
                    // This starts at 1 because the step uses the level below. The bottom width is
                    // never raised.
                    for (int i = 1; i < _numberOfProcessedLevels; i++)
                    {
                        if (_processedStorageWidths[i] < 0.01 * maxStorageWidth)
                        {
                            // Any width under 1% of the maximum is raised to 1% of the maximum.
                            // The flow area gained over the interval below (added width times
                            // interval height) is then added at this level. Example: with a
                            // maximum width of 50 and a width of 0.2, the width becomes 0.5 and
                            // 0.3·dz is added. The area does not carry upward to higher levels.
                            double reducedWidth = 0.01 * maxStorageWidth - _processedStorageWidths[i];
                            _processedStorageWidths[i] = 0.01 * maxStorageWidth;
                            _processedFlowAreas[i] += reducedWidth * (_processedLevels[i] - _processedLevels[i - 1]);
                            // If the areas and flow areas are the same array instance, as
                            // CreateAllProcessedArrays leaves them, this line adds the increment a
                            // second time.
                            _processedAreas[i] += reducedWidth * (_processedLevels[i] - _processedLevels[i - 1]);
                            _processedRadii[i] = maxHydraulicRadius;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate processed data if the processed status is not updated
        /// </summary>
        public void CalculateProcessedDataIfNeeded()
        {
            if (CalculatedProcessedDataCheck())
                CalculateProcessedData();
        }

        internal bool CalculatedProcessedDataCheck()
        {
            // Status Updated with no levels is treated as unprocessed, so an emptied cross section
            // is processed again.
            if (!HasProcessedData && _processedDataStatus == ProcessedDataStatus.Updated)
                _processedDataStatus = ProcessedDataStatus.NotUpdated;

            // Processing runs only when the data is not protected, is not already up to date, and
            // auto-processing is on.
            return !_bProcessedDataProtected &&
                   _processedDataStatus != ProcessedDataStatus.Updated &&
                   _bAutoProcess;
        }

        /// <summary>
        /// Used for interpolation and returns interval index and fraction
        /// Fraction describes where in the interval index depth is
        /// -2 if depth is below bottom level (se no IssueErrors don't know which profile)
        /// -1 if depth is above top level of XS
        ///  
        /// Despite its name, this function is used in a variety of contexts where it just happens to be convenient. The 
        /// specific name might therefore not be correct in all contexts.
        /// </summary>
        /// <param name="depth">The water depth</param>
        /// <param name="prevIndex">The previous index</param>
        /// <param name="fraction">Describes where in the interval index depth is</param>
        /// <returns></returns>
        internal int GetIndexFraction(double depth, int prevIndex, out double fraction)
        {
            int index;
            if (_equidistantLevels)
            {
                // This assumes levels run from 0 to TopLevel in equal steps. The depth is mapped
                // to a fractional index. Example: with 5 levels, a TopLevel of 4 and a depth of
                // 2.5, vf is 2.5, so the index is 2 and the fraction is 0.5.
                var vf = depth / TopLevel * (_numberOfProcessedLevels - 1);
                var v = (int)vf;
                fraction = vf - v;
                if (v >= _numberOfProcessedLevels - 1)
                {
                    // A depth within 1E-08 of the top in index units is returned as the last
                    // interval with a fraction of 1. This keeps index+1 inside the arrays.
                    if (v == _numberOfProcessedLevels - 1 && fraction < 1E-08)
                    {
                        fraction = 1;
                        return _numberOfProcessedLevels - 2; // As if it was -2, just at the upper end of the profile.
                    }

                    return -1; //Depth above top level 
                }
                return v;
            }
            // The search starts from the index after prevIndex. The result is shifted down by one
            // so that it names the lower end of the interval.
            index = MathUtil.GetInterval(depth, _processedLevels, out fraction, prevIndex + 1) - 1;

            if (index >= _numberOfProcessedLevels - 1)
            {    // If at the top level (within a small toleance), then the depth is still OK
                // A depth up to 1E-07 above the top level still counts as inside the table. It is
                // clamped to the top of the last interval.
                if (depth < _processedLevels[_numberOfProcessedLevels - 1] + 1E-07)
                {
                    fraction = 1.0;
                    return _numberOfProcessedLevels - 2;
                }
                //Depth above top level 
                return -1;
            }

            if (index < 0)
            {    // If at the bottom level (within a small toleance), then the depth is still OK
                // A depth up to 1E-07 below the bottom level counts as the bottom, returned as
                // interval 0 with a fraction of 0.
                if (depth > _processedLevels[0] - 1E-07)
                {
                    fraction = 0.0;
                    return 0;
                }
                return -2; //Depth below bottom level
            }

            return index;
        }

        /// <summary>
        /// Throws only for the codes -2 and -1 that GetIndexFraction returns. Any other code
        /// returns without doing anything.
        /// </summary>
        internal static void IssueErrors(int errorCode, ILocation location = null)
        {
            switch (errorCode)
            {
                case -2:
                    throw new Mike1DException($"Level/depth is below bottom level of cross section. Water level too low at location {location}.");
                case -1:
                    throw new Mike1DException($"Level/depth is above top level of cross section. Water level too high at location {location}.");
            }
        }

        /// <summary>
        /// Restore modified resistance factors to unmodified processed resistance factors. Can be
        /// called when modifications has been applied prior to, e.g. depth dependent resistance modifications.
        /// </summary>
        public void RestoreModifiedResistanceFactors()
        {
            _modifiedResistanceFactors = _processedResistanceFactors;
            _modifiedFormulation = _flowResistance.Formulation.ToProcessedFormulation();
        }

        /// <summary>
        /// Convert relative resistance factors to absolute resistance factors.
        /// </summary>
        /// <param name="bedResistance">The bed resistance</param>
        /// <param name="absoluteFormulation">The absolute resistance formulation</param>
        internal void ConvertRelativeResistance(BedResistanceValueSet bedResistance, ResistanceFormulation absoluteFormulation)
        {
            if (bedResistance.MultiZone)
                ConvertRelativeResistanceMultiZones(bedResistance.MultiZoneResistanceSeperators, bedResistance.MultiZoneResistanceValues, absoluteFormulation);
            else
                ConvertRelativeResistance(bedResistance.UniformResistantValue, absoluteFormulation);
        }

        /// <summary>
        /// Convert relative resistance factors to absolute resistance factors.
        /// </summary>
        /// <param name="absoluteValue">The absolute resistance value</param>
        /// <param name="absoluteFormulation">The absolute resistance formulation</param>
        internal void ConvertRelativeResistance(double absoluteValue, ResistanceFormulation absoluteFormulation)
        {
            // Absolute formulations are left alone, so calling this a second time after a
            // conversion does nothing.
            if (_flowResistance.Formulation != ResistanceFormulation.Relative &&
                _flowResistance.Formulation != ResistanceFormulation.Manning_MRelative)
                return;

            switch (absoluteFormulation)
            {
                case ResistanceFormulation.Relative:
                    throw new Mike1DException("Can not convert to relative, must be an absolute resistance formulation");
                // A relative Manning value scales the factors, giving absolute n = value × factor.
                // The formulation is switched as well, so a second conversion is skipped.
                case ResistanceFormulation.Manning_n:
                    if (_flowResistance.IsTabulated())
                        MultiplyByResistanceFactors(absoluteValue);
                    else
                    {
                        _flowResistance.ResistanceValue = absoluteValue * _flowResistance.ResistanceValue;
                        _flowResistance.Formulation = absoluteFormulation;
                    }
                    _modifiedFormulation = absoluteFormulation;
                    break;
                // Strickler Ks is the reciprocal of Manning n. The value is therefore divided by
                // the relative factor, tabulated or not.
                case ResistanceFormulation.Manning_M:
                case ResistanceFormulation.Manning_MRelative:
                    if (_flowResistance.IsTabulated())
                        DivideByResistanceFactors(absoluteValue);
                    else
                    {
                        _flowResistance.ResistanceValue = absoluteValue / _flowResistance.ResistanceValue;
                        _flowResistance.Formulation = absoluteFormulation;
                    }
                    _modifiedFormulation = absoluteFormulation;
                    break;
                // Chezy-type values vary inversely with the relative factor. Example: a value of
                // 40 with a factor of 2 gives 20.
                case ResistanceFormulation.Chezy:
                    if (_flowResistance.IsTabulated())
                        DivideByResistanceFactors(absoluteValue);
                    else
                    {
                        _flowResistance.ResistanceValue = absoluteValue / _flowResistance.ResistanceValue;
                        _flowResistance.Formulation = absoluteFormulation;
                    }
                    _modifiedFormulation = absoluteFormulation;
                    break;
                // Darcy-Weisbach is turned into a Chezy value per level using that level's
                // hydraulic radius, so the resulting formulation is Chezy.
                case ResistanceFormulation.DarcyWeisbach:
                    if (_flowResistance.IsTabulated())
                        ConvertDarcyWeisbachResistanceFactors(absoluteValue);
                    else
                        throw new Mike1DException("Error: Conversion of resistance formulation from relative to DarcyWeisbach is not possible, when resistance values are not tabulated");
                    _modifiedFormulation = ResistanceFormulation.Chezy;
                    break;
                case ResistanceFormulation.ColebrookWhite:
                    throw new NotImplementedException("Conversion of resistance formulation from relative to " + absoluteFormulation.ToString());
                default:
                    throw new ArgumentOutOfRangeException(nameof(absoluteFormulation));
            }
        }

        public void ConvertRelativeResistanceMultiZones(double[] depths, double[] resistanceValues,
                                                        ResistanceFormulation absoluteFormulation)
        {
            if (_flowResistance.Formulation != ResistanceFormulation.Relative)
                return;

            if (!_flowResistance.IsTabulated())
                throw new NotSupportedException("Resistance data is not tabulated, multi-zone is not applicable");

            bool multiply;

            switch (absoluteFormulation)
            {
                case ResistanceFormulation.Relative:
                    throw new Mike1DException("Can not convert to relative, must be an absolute resistance formulation");
                case ResistanceFormulation.Manning_n:
                    multiply = true;
                    break;
                case ResistanceFormulation.Manning_M:
                case ResistanceFormulation.Chezy:
                    multiply = false;
                    break;
                case ResistanceFormulation.DarcyWeisbach:
                    multiply = false;
                    break;
                case ResistanceFormulation.ColebrookWhite:
                    throw new NotSupportedException("ColebrookWhite resistance in a multi-zone approach is not supported");
                default:
                    throw new ArgumentOutOfRangeException(nameof(absoluteFormulation));
            }

            MulDivByResistanceFactorsMultiZones(depths, resistanceValues, multiply, absoluteFormulation);
            // Darcy-Weisbach values were turned into Chezy values per level above.
            this.ModifiedFormulation = absoluteFormulation == ResistanceFormulation.DarcyWeisbach ? ResistanceFormulation.Chezy : absoluteFormulation;
        }

        private void MultiplyByResistanceFactors(double resValue)
        {
            if (!_flowResistance.IsTabulated())
                throw new Mike1DException("Can not multiply resistance factors when the resistance is not tabulated.");

            // A factor of exactly 1 reuses the processed array and allocates nothing.
            if (resValue == 1)
                _modifiedResistanceFactors = _processedResistanceFactors;
            else
            {
                _modifiedResistanceFactors = new double[_numberOfProcessedLevels];
                for (int i = 0; i < _numberOfProcessedLevels; i++)
                    _modifiedResistanceFactors[i] = resValue * _processedResistanceFactors[i];
            }
        }

        private void DivideByResistanceFactors(double resValue)
        {
            if (!_flowResistance.IsTabulated())
                throw new Mike1DException("Can not divide resistance factors when the resistance is not tabulated.");

            _modifiedResistanceFactors = new double[_numberOfProcessedLevels];
            for (int i = 0; i < _numberOfProcessedLevels; i++)
                _modifiedResistanceFactors[i] = resValue / _processedResistanceFactors[i];
        }

        private void ConvertDarcyWeisbachResistanceFactors(double dwValue)
        {
            if (!_flowResistance.IsTabulated())
                throw new Mike1DException("Can not convert relative resistance to Darcy Weisbach when the resistance is not tabulated.");

            _modifiedResistanceFactors = new double[_numberOfProcessedLevels];
            for (int i = 0; i < _numberOfProcessedLevels; i++)
                _modifiedResistanceFactors[i] = Processing.ConvertDarcyWeisbachToChezy(dwValue, _processedRadii[i]) / _processedResistanceFactors[i];
        }

        /// <summary>
        /// Zone i covers depths above separator i-1 up to separator i. The zone list has one more
        /// value than the separator list, and the last value applies above the last separator.
        /// </summary>
        private void MulDivByResistanceFactorsMultiZones(double[] depthSeperators, double[] resistanceValues, bool multiply, ResistanceFormulation resFormulation)
        {
            if (!_flowResistance.IsTabulated())
                throw new Mike1DException("Can not multiply resistance factors when the resistance is not tabulated.");

            if (depthSeperators.Length == 0)
                throw new ArgumentException("depthSeperators can not have zero size");

            if (depthSeperators.Length + 1 != resistanceValues.Length)
                throw new ArgumentException("Size mismatch: there must be one factor more than depthSeperators");

            if (!MathUtil.MonotonicallyIncreasingOrConstant(depthSeperators))
                throw new ArgumentException("Level seperators must be monotonically increasing");

            int numberOfZones = depthSeperators.Length;
            _modifiedResistanceFactors = new double[_numberOfProcessedLevels];

            int iLevel = 0;
            double fac;
            // Separators are depths measured from BottomLevel, not absolute levels. For
            // equidistant levels BottomLevel is 0.
            double bottomLevel = BottomLevel;
            for (int iRegime = 0; iRegime < numberOfZones; iRegime++)
            {
                double level;
                while ((iLevel < _numberOfProcessedLevels) &&
                       ((level = ProcessedLevel(iLevel)) - bottomLevel <= depthSeperators[iRegime]))
                {
                    fac = multiply ? _processedResistanceFactors[iLevel] : 1 / _processedResistanceFactors[iLevel];
                    double resValue;
                    // A level exactly on a separator takes the mean of the two zone values.
                    // Example: values 0.03 and 0.05 give 0.04.
                    if (level - bottomLevel == depthSeperators[iRegime])
                        resValue = 0.5 * (resistanceValues[iRegime] + resistanceValues[iRegime + 1]);
                    else
                        resValue = resistanceValues[iRegime];

                    if (resFormulation == ResistanceFormulation.DarcyWeisbach)
                        resValue = Processing.ConvertDarcyWeisbachToChezy(resValue, _processedRadii[iLevel]);
                    _modifiedResistanceFactors[iLevel] = resValue * fac;
                    iLevel++;
                }
            }

            // Levels above the last separator take the last zone value.
            for (; iLevel < _numberOfProcessedLevels; iLevel++)
            {
                fac = multiply ? _processedResistanceFactors[iLevel] : 1 / _processedResistanceFactors[iLevel];
                var rv = resistanceValues[numberOfZones];
                if (resFormulation == ResistanceFormulation.DarcyWeisbach)
                    rv = Processing.ConvertDarcyWeisbachToChezy(rv, _processedRadii[iLevel]);
                _modifiedResistanceFactors[iLevel] = rv * fac;
            }
        }

        /// <summary>
        /// Adjust all processed levels
        /// </summary>
        /// <param name="delta">The delta adjustment value</param>
        public void AdjustProcessedLevelSpecs(double delta)
        {
            // The specs are stored as absolute levels, so they are shifted by the same delta as
            // the processed levels to stay consistent.
            if (_procLevelsSpecs != null)
            {
                if (Util.IsDefined(_procLevelsSpecs.MinLevel))
                    _procLevelsSpecs.MinLevel = _procLevelsSpecs.MinLevel - delta;
                if (Util.IsDefined(_procLevelsSpecs.MaxLevel))
                    _procLevelsSpecs.MaxLevel = _procLevelsSpecs.MaxLevel - delta;
                if (_procLevelsSpecs.UserDefLevels != null)
                    AdjustProcessedLevels(_procLevelsSpecs.UserDefLevels, delta);
            }
        }

        /// <summary>
        /// Adjust all processed levels 
        /// </summary>
        /// <param name="delta">The delta value for the levels</param>
        public void AdjustProcessedLevels(double delta)
        {
            for (int i = 0; i < _processedLevels.Length; i++)
                _processedLevels[i] -= delta;
        }

        public static void AdjustProcessedLevels(double[] processedLevels, double delta)
        {
            for (int i = 0; i < processedLevels.Length; i++)
                processedLevels[i] -= delta;
        }

        /// <summary>
        /// Inherit processed data from other cross section
        /// </summary>
        /// <param name="xsOther">The other cross secion</param>
        public void InheritProcessedDataFrom(XSBase xsOther)
        {
            _numberOfProcessedLevels = xsOther._numberOfProcessedLevels;
            // The arrays are shared by reference with xsOther, so changing one cross section's
            // tables in place also changes the other.
            _processedLevels = xsOther._processedLevels;
            _processedAreas = xsOther._processedAreas;
            _processedFlowAreas = xsOther._processedFlowAreas;
            _processedRadii = xsOther._processedRadii;
            _processedRadiiDerivatives = xsOther._processedRadiiDerivatives;
            _processedStorageWidths = xsOther._processedStorageWidths;
            _processedAdditionalSurfaceAreas = xsOther._processedAdditionalSurfaceAreas;
            _processedResistanceFactors = xsOther._processedResistanceFactors;
            _modifiedResistanceFactors = xsOther._modifiedResistanceFactors;
            _modifiedResistanceFactorsDerivatives = xsOther._modifiedResistanceFactorsDerivatives;
        }

        /// <summary>
        /// Interpolates a vector of values within an interval and at a position specified by a fraction relative to the bottom of the interval.
        /// </summary>
        internal static double InterpolateValue(double[] vals, int index, double fraction)
        {
            // Linear interpolation between vals[index] and vals[index+1]. Example: 2 and 6 with a
            // fraction of 0.25 give 3. index+1 must be a valid index.
            return vals[index] + fraction * (vals[index + 1] - vals[index]);
        }

        /// <summary>
        /// Get cross section area given an array index and an interval fraction. (0 <= fraction <= 1).
        /// Interpolation is carried out according to the interpolation model.
        /// </summary>
        /// <param name="index">Array index. Indicating either two successive value side by side in processedStorageWidths, 
        /// processedResistanceFactors, processedComputationPointsSeparators where this(index + 1) is defined,
        /// or in processedLevels and processedDischarges, where this(index + 2) is defined.</param>
        /// <param name="fraction">Fraction indicating at which relative position between index and index +1 (valid range: [0;1])
        /// or between index and index + 2 (valid range: [0;2]), the interpolated value is given.
        /// Fraction == 0 gives the value at index, fraction == 1 gives value at index + 1 (if index + 1 is supported by the array, else it
        /// is the value at index +2).</param>
        /// <returns>Interpolated value.</returns>
        public virtual double GetArea(int index, double fraction)
        {
            double zl, zh, wh, Al, Ah, dz, zmin, a, fr, aa, inv;
            if (_equidistantLevels)
            {
                dz = (TopLevel - BottomLevel) / (_numberOfProcessedLevels - 1);
                zl = index * dz + BottomLevel;
                zh = (index + 1) * dz + BottomLevel;
            }
            else
            {
                zl = _processedLevels[index];
                zh = _processedLevels[index + 1];
            }
            Al = _processedAreas[index];
            wh = _processedStorageWidths[index + 1];
            Ah = _processedAreas[index + 1];
            dz = zh - zl;
            var z = zl + fraction * dz;
            // A quadratic is fitted through the interval, matching the areas at both ends and the
            // width at the top. aa is its second derivative, so aa > 0 means the width grows with
            // level.
            a = wh * dz + (Al - Ah);
            aa = 2 * a / (dz * dz);
            if (aa > 0)
            {
                // zmin is the offset from the top at which the fitted width would be zero. If that
                // point lies inside the interval, a parabola with its vertex at the lower end is
                // used instead.
                zmin = -wh / aa;
                if (zmin >= -dz)
                {
                    inv = (Ah - Al) / (dz * dz);
                    fr = z - zl;
                    aa = inv * fr * fr + Al;
                    if (aa > 0)
                        return aa;
                    else
                        return 0;
                }
            }
            fr = z - zh;
            // The area is expanded about the top of the interval using the top width and the
            // curvature. A negative result is clamped to zero.
            aa = Ah + wh * fr + 0.5 * aa * fr * fr;
            if (aa > 0)
                return aa;
            else
                return 0;
        }

        /// <summary>
        /// Gets the area by integrating widths.
        /// </summary>
        /// <param name="level">The level</param>
        /// <returns>Area</returns>
        public double GetAreaByIntegratingWidths(double level)
        {
            if (level < ProcessedLevel(0))
                return 0;

            double area = 0.0;
            int i = 1;
            // Whole intervals below the level are added by the trapezoid rule. The loop stops at
            // the top so that index i never goes past the table.
            while (level >= ProcessedLevel(i))
            {
                double dz = ProcessedLevel(i) - ProcessedLevel(i - 1);
                double avgWidth = 0.5 * (GetStorageWidth(i - 1) + GetStorageWidth(i));
                area += dz * avgWidth;

                i++;
                if (i >= NumberOfProcessedLevels)
                    break;
            }

            if (i >= NumberOfProcessedLevels)
            {
                // Above the top level the area grows with the top width held constant.
                double dz = level - ProcessedLevel(NumberOfProcessedLevels - 1);
                double width = GetStorageWidth(NumberOfProcessedLevels - 1);
                area += dz * width;
            }
            else
            {
                double dz = level - ProcessedLevel(i - 1);
                double deltaW = GetStorageWidth(i) - GetStorageWidth(i - 1);
                double dzij = ProcessedLevel(i) - ProcessedLevel(i - 1);
                double avgDeltaW = deltaW / dzij;
                // Within a partial interval the width varies linearly, so the added area is w0·dz
                // + ½·dz²·(dw/dzij).
                area = area + GetStorageWidth(i - 1) * dz + 0.5 * dz * dz * avgDeltaW;
            }

            return area;
        }

        /// <summary>
        /// Gets the level from area.
        /// </summary>
        /// <param name="area">The area</param>
        /// <returns>Level</returns>
        public virtual double GetLevelFromArea(double area)
        {
            double fraction;
            // GetInterval's index here names the upper end of the interval, so the level is
            // interpolated between index-1 and index.
            int index = MathUtil.GetInterval(area, _processedAreas, out fraction);
            if (index >= NumberOfProcessedLevels)
                throw new Mike1DException("...");
            double lowerLevel = ProcessedLevel(index - 1);
            double upperLevel = ProcessedLevel(index);
            return (1 - fraction) * lowerLevel + fraction * upperLevel;
        }

        /// <summary>
        /// Get flow area at index
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The flow area</returns>
        public virtual double GetFlowArea(int index)
        {
            return _processedFlowAreas[index];
        }

        /// <summary>
        /// Gets the flow area.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Flow area</returns>
        public virtual double GetFlowArea(int index, double fraction)
        {
            return InterpolateValue(_processedFlowAreas, index, fraction);
        }

        /// <summary>
        /// Gets the flow area derivative.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Flow area derivative</returns>
        public double GetFlowAreaDerivative(int index, double fraction)
        {
            if (_processedDerivatives)
                return GetStorageWidth(index, fraction);
            // Without processed derivatives this uses the finite-difference slope of the interval.
            // It is constant across the interval and ignores the fraction.
            return (_processedFlowAreas[index + 1] - _processedFlowAreas[index]) / (_processedLevels[index + 1] - _processedLevels[index]);
        }

        /// <summary>
        /// Gets the hydraulic radius at index
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>Hydraulic radius</returns>
        public virtual double GetHydraulicRadius(int index)
        {
            return _processedRadii[index];
        }

        /// <summary>
        /// Gets hydraulics radii
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Hydraulic radii</returns>
        public virtual double GetHydraulicRadius(int index, double fraction)
        {
            return InterpolateValue(_processedRadii, index, fraction);
        }

        /// <summary>
        /// Gets the hydraulic radii derivative
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Hydraulic radii derivative</returns>
        public virtual double GetHydraulicRadiusDerivative(int index, double fraction)
        {
            if (_processedDerivatives)
                return InterpolateValue(_processedRadiiDerivatives, index, fraction);
            return (_processedRadii[index + 1] - _processedRadii[index]) / (_processedLevels[index + 1] - _processedLevels[index]);
        }

        /// <summary>
        /// Gets the additional surface area.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>The additional surface area</returns>
        public double GetAdditionalSurfaceArea(int index, double fraction)
        {
            if (_processedAdditionalSurfaceAreas != null)
                return InterpolateValue(_processedAdditionalSurfaceAreas, index, fraction);
            return 0;
        }

        /// <summary>
        /// Gets the storage width
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>Storage width</returns>
        public virtual double GetStorageWidth(int index)
        {
            return _processedStorageWidths[index];
        }

        /// <summary>
        /// Gets the storage width
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Srotage width</returns>
        public virtual double GetStorageWidth(int index, double fraction)
        {
            return InterpolateValue(_processedStorageWidths, index, fraction);
        }

        /// <summary>
        /// The maximum storage width 
        /// </summary>
        public virtual double MaximumStorageWidth
        {
            get
            {
                double max = 0;
                foreach (var w in _processedStorageWidths)
                    if (w > max)
                        max = w;
                return max;
            }
        }

        /// <summary>
        /// Gets resistance factors.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Resistance factors</returns>
        public virtual double GetResistanceFactor(int index, double fraction)
        {
            return InterpolateValue(_modifiedResistanceFactors, index, fraction);
        }

        /// <summary>
        /// Gets the derivative of the resistance factors
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="fraction">The fraction</param>
        /// <returns>Resistance factor derivatives</returns>
        public virtual double GetResistanceFactorsDerivative(int index, double fraction)
        {
            if (_processedDerivatives)
                return InterpolateValue(_modifiedResistanceFactorsDerivatives, index, fraction);
            // Without processed derivatives this uses the finite-difference slope of the modified
            // factors over the interval, as the interpolated resistance does.
            return (_modifiedResistanceFactors[index + 1] - _modifiedResistanceFactors[index]) / (_processedLevels[index + 1] - _processedLevels[index]);
        }

        /// <summary>
        /// Get level depth value corresponding to a given critical discharge.
        /// </summary>
        /// <param name="discharge">A critical discharge in m3/s.</param>
        /// <returns>As if the cross section is on a horisontal slope, this value is the level depth at which the
        /// cross section would produce that discharge as a result of having a critical flow condition. </returns>
        public virtual double GetCriticalDepth(double discharge)
        {
            if (_processedCriticalDischarges == null)
                GenerateCriticalDischarges(true);

            // This inverts the critical discharge table. The discharge's sign is dropped, and
            // values beyond the table clamp to the end levels.
            return MathUtil.Interp(Math.Abs(discharge),
                                   _processedCriticalDischarges,
                                   _processedLevels,
                                   Generic.ExtrapolationTypes.Constant) - BottomLevel;
        }

        private void GenerateCriticalDischarges(bool mustBeIncreasing)
        {
            double criticalDischargeLast = 0.0;
            _processedCriticalDischarges = new double[_numberOfProcessedLevels];
            for (int i = 0; i < _numberOfProcessedLevels; i++)
            {
                double area = GetFlowArea(i);
                double width = GetStorageWidth(i);

                if (width > 0)
                {
                    // Critical flow sets Q = A·√(g·A/B) with g = 9.81. Example: A = 10 and B = 5
                    // give about 44.3.
                    double criticalDischarge = Math.Sqrt(9.81 * area / width) * area;
                    // Non-increasing values repeat the previous one, so the table stays monotonic
                    // for the inverse lookup. Zero widths also repeat it.
                    if ((criticalDischarge > criticalDischargeLast) || !mustBeIncreasing)
                    {
                        _processedCriticalDischarges[i] = criticalDischarge;
                        criticalDischargeLast = criticalDischarge;
                    }
                    else
                    {
                        _processedCriticalDischarges[i] = criticalDischargeLast;
                    }
                }
                else
                {
                    _processedCriticalDischarges[i] = criticalDischargeLast;
                }
            }
        }

        /// <summary>
        /// Calculate the local critical discharge
        /// </summary>
        /// <param name="depth">Water depth</param>
        /// <returns>The local critical discharge</returns>
        public virtual double GetCriticalDischarge(double depth)
        {
            var level = depth + BottomLevel;
            double fraction;
            var index = GetIndexFraction(level, 0, out fraction);
            if (index < 0)
                IssueErrors(index);

            var flowArea = GetFlowArea(index, fraction);
            var width = GetStorageWidth(index, fraction);

            // The same Froude-1 relation gives Q = √(g·A³/B). A zero width gives infinity.
            return Math.Sqrt(9.81 * flowArea * flowArea * flowArea / width);
        }

        [Obsolete("Deprecated: Does not take sediments into account")]
        public virtual double GetNaturalDepthOld(double discharge, double slope, HDParameterData hdParams = null)
        {
            discharge = Math.Abs(discharge);
            slope = Math.Abs(slope);
            // Discharges below 1e-10 are treated as no flow, giving a depth of 0.
            if (discharge < 0.0000000001)
                return 0;

            // √slope multiplies the conveyance to give discharge.
            var sqrtSlope = Math.Sqrt(slope);

            int i;
            double c = 0, cLast = 0;
            for (i = 1; i < _numberOfProcessedLevels; i++)
            {
                cLast = c;

                double resistValue;
                if (_flowResistance.IsTabulated())
                    resistValue = _modifiedResistanceFactors[i];
                else
                {
                    var depth = ProcessedLevel(i) - BottomLevel;
                    resistValue = _flowResistance.GetNonTabulatedResistanceValue(depth, Height);
                }

                c = _modifiedFormulation.CalculateSpecificConveyance(resistValue, GetHydraulicRadius(i), hdParams, slope) *
                     GetFlowArea(i) * sqrtSlope;
                if (c >= discharge)
                    break;
            }

            var bottomLevel = BottomLevel;
            double ret;
            // No level carries the discharge, so the result is capped at the full height.
            if (i == _numberOfProcessedLevels)
                ret = _height + bottomLevel;
            else if (i == 1)
            {
                // In the first interval the conveyance at the bottom level is taken as 0.
                double fraction = discharge / c;
                ret = (1.0 - fraction) * ProcessedLevel(0) + fraction * ProcessedLevel(1);
            }
            else
            {
                double fraction = (discharge - cLast) / (c - cLast);
                ret = (1.0 - fraction) * ProcessedLevel(i - 1) + fraction * ProcessedLevel(i);
            }

            if (ret > bottomLevel + _height)
                ret = bottomLevel + _height;

            return ret - bottomLevel;
        }

        protected void ConvertModifiedResistanceFactorsIfNecessary()
        {
            // The array is passed both as input and as a ref output, so the method may replace it
            // with converted values.
            if (FlowResistance.ConvertToStandardResistances(_modifiedFormulation, out var newFormulation, _modifiedResistanceFactors, ref _modifiedResistanceFactors, _processedRadii))
                _modifiedFormulation = newFormulation;
        }

        internal void CloneBaseProperties(XSBase xs)
        {
            xs.FlowResistance = (FlowResistance)_flowResistance.Clone();
            xs.TopoID = TopoID;
            xs._modifiedFormulation = _modifiedFormulation;
            xs._height = _height;
        }

        /// <summary>
        /// Gets the maximum values.
        /// </summary>
        /// <param name="maxArea">The max area</param>
        /// <param name="maxHydraulicRadius">The max hydraulic radius</param>
        /// <param name="maxStorageWidth">The max strage width</param>
        public virtual void GetMaximumValues(out double maxArea, out double maxHydraulicRadius, out double maxStorageWidth)
        {
            maxArea = _processedFlowAreas[_numberOfProcessedLevels - 1];
            maxHydraulicRadius = 0;
            maxStorageWidth = 0;

            for (int i = 0; i < _numberOfProcessedLevels; i++)
            {
                if (_processedRadii[i] > maxHydraulicRadius)
                    maxHydraulicRadius = _processedRadii[i];
                if (_processedStorageWidths[i] > maxStorageWidth)
                    maxStorageWidth = _processedStorageWidths[i];
            }
        }

        #endregion Methods

        #region Validation

        /// <summary>
        /// Validate
        /// </summary>
        public virtual IDiagnostics Validate()
        {
            var diag = new Diagnostics();
            // Data counts as finished when it is up to date, when auto-processing is off, or when
            // it is protected. In those cases it must already have at least two levels.
            if ((_processedDataStatus == ProcessedDataStatus.Updated || !_bAutoProcess) || _bProcessedDataProtected)
            {
                if (_processedStorageWidths == null)
                    diag.Error(new DiagnosticItemID("XS_ERR_MissingProcessedData"));
                else if (NumberOfProcessedLevels <= 1)
                    diag.Error("XS_ERR_TooFewProcessedDataLevels");
            }

            if (!(this is XSCircularPreprocessed) && _flowResistance.Formulation == ResistanceFormulation.ColebrookWhite
                && !_bProcessedDataProtected && _processedDataStatus != ProcessedDataStatus.Updated && _bAutoProcess)
            {
                diag.Error("XS_ERR_ColebrookWhiteNonCircular");
            }

            var xsRaw = this as XSBaseRaw;

            //Default values for levels specification
            if (CalculatedProcessedDataCheck())
            {
                if (_procLevelsSpecs.Option == ProcessingOption.UserDefinedLevels ||
                    _procLevelsSpecs.Option == ProcessingOption.EquidistantLevels)
                {
                    if (_procLevelsSpecs.NoOfLevels < 2)
                        diag.Error("XS_ERR_ProcLevelTooSmall", _procLevelsSpecs.NoOfLevels);
                }

                if (_procLevelsSpecs.Option == ProcessingOption.UserDefinedLevels)
                {
                    if (_procLevelsSpecs.UserDefLevels == null)
                        diag.Error("XS_ERR_UserDefinedLevelsNotDefined");
                    else
                    {
                        int levelCount = _procLevelsSpecs.UserDefLevels.Length;
                        for (int i = 1; i < levelCount; i++)
                        {
                            if (_procLevelsSpecs.UserDefLevels[i] <= _procLevelsSpecs.UserDefLevels[i - 1])
                            {
                                diag.Error("XS_ERR_UserDefinedLevelsNotIncreasing");
                                break;
                            }
                        }
                    }
                }

                if (xsRaw != null)
                {
                    // Throws InvalidOperationException when Points is empty, because Min needs at
                    // least one element.
                    var bottomLevel = xsRaw.Points.Min(csp => csp.Z);
                    if (Util.IsDefined(_procLevelsSpecs.MinLevel))
                    {
                        if (_procLevelsSpecs.MinLevel < bottomLevel)
                            diag.Warning("XS_WAR_ProcLevelMinBottomLevel");
                        if (_procLevelsSpecs.MinLevel > bottomLevel)
                            diag.Warning("XS_WAR_ProcLevelMinAboveBottomLevel");
                    }
                    if (Util.IsDefined(_procLevelsSpecs.MinLevel)
                        && Util.IsDefined(_procLevelsSpecs.MaxLevel)
                        && _procLevelsSpecs.MaxLevel <= _procLevelsSpecs.MinLevel)
                        diag.Error("XS_ERR_ProcLevelMaxBelowMin");
                }
            }

            if (xsRaw != null)
            {

                if (xsRaw.Points != null && xsRaw.Points.Count > 0)
                {
                    // A missing levee bank falls back to the first or last point.
                    var leftLevee = xsRaw.LeftLeveeBank ?? xsRaw.Points[0];
                    var rightLevee = xsRaw.RightLeveeBank ?? xsRaw.Points.Last();

                    // This applies only to banks whose index lies strictly between the levees.
                    // Their X must also lie strictly between the levee X values.
                    if (xsRaw.LeftLowFlowBank != null && 
                        xsRaw.LeftLowFlowBank.Index > leftLevee.Index && xsRaw.LeftLowFlowBank.Index < rightLevee.Index )
                    {
                        if (xsRaw.LeftLowFlowBank.X <= leftLevee.X || xsRaw.LeftLowFlowBank.X >= rightLevee.X)
                        {
                            var dist = xsRaw.LeftLowFlowBank.X <= leftLevee.X
                                ? leftLevee.X - xsRaw.LeftLowFlowBank.X
                                : xsRaw.LeftLowFlowBank.X - rightLevee.X;
                            diag.Error("XS_ERR_LeftLowFlowSCoordOutsideLevee", xsRaw.LeftLowFlowBank.X, leftLevee.X, rightLevee.X, dist);
                        }
                            
                    }

                    if (xsRaw.RightLowFlowBank != null &&
                         xsRaw.RightLowFlowBank.Index < rightLevee.Index && xsRaw.RightLowFlowBank.Index > leftLevee.Index)
                    {
                        if (xsRaw.RightLowFlowBank.X <= leftLevee.X || xsRaw.RightLowFlowBank.X >= rightLevee.X)
                        {
                            var dist = xsRaw.RightLowFlowBank.X >= rightLevee.X
                                ? xsRaw.RightLowFlowBank.X - rightLevee.X
                                : leftLevee.X - xsRaw.RightLowFlowBank.X;
                            diag.Error("XS_ERR_RigthLowFlowSCoordOutsideLevee", xsRaw.RightLowFlowBank.X, leftLevee.X,
                            rightLevee.X, dist);
                        }
                    }
                }
            }

            if (!_flowResistance.IsTabulated())
            {
                if (_flowResistance.Formulation == ResistanceFormulation.Relative)
                    diag.Error("XS_ERR_RelativeResistanceNonTabulated");
            }

            return diag;
        }

        /// <summary>
        /// Check the processed data
        /// </summary>
        /// <param name="diagnostics">Diagnostics</param>
        public void CheckProcessedData(IDiagnostics diagnostics)
        {
            if (!_equidistantLevels)
            {
                if (_processedLevels == null || _processedLevels.Length == 0)
                    diagnostics.Error(new DiagnosticItemID("XS_ERR_NoProcessedLevels"));
            }

            if (_flowResistance.IsTabulated())
            {
                if (_processedResistanceFactors == null || _numberOfProcessedLevels !=
                    _processedResistanceFactors.Length)
                    diagnostics.Error(new DiagnosticItemID("XS_ERR_NoProcessedResistenceFactors"));
            }

            if (_processedFlowAreas == null || _numberOfProcessedLevels != _processedFlowAreas.Length)
                diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedFlowAreasDoNotExistForAllLevels"));

            if (_processedStorageWidths == null || _numberOfProcessedLevels != _processedStorageWidths.Length)
                diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedStorageWidthsDoNotExistForAllLevels"));

            if (_processedRadii == null || _numberOfProcessedLevels != _processedRadii.Length)
                diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedRadiiDoNotExistForAllLevels"));

            if (_flowResistance.IsTabulated())
            {
                if (_processedResistanceFactors == null || _numberOfProcessedLevels != _processedResistanceFactors.Length)
                    diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedResistanceFactorsDoNotExistForAllLevels"));
            }

            if (!_equidistantLevels && !MathUtil.StrictlyMonoton(_processedLevels))
                diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedLevelNotMonotonicallyIncreasing"));

            if (_processedFlowAreas != null && !MathUtil.AllPositive(_processedFlowAreas, 1))
                diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedFlowAreasNotPositive"));

            if (_processedFlowAreas != null && _processedFlowAreas[0] > 0)
                diagnostics.Error("XS_ERR_ProcessedFlowArea0IsNotZero", _processedFlowAreas[0]);

            if (_processedStorageWidths != null && !MathUtil.AllPositive(_processedStorageWidths, 1))
                diagnostics.Warning(new DiagnosticItemID("XS_WAR_ProcessedStorageWidthsNotPositive"));

            if (_processedRadii != null && !MathUtil.AllPositive(_processedRadii, 1))
                diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedHydraulicRadiiNotPositive"));

            if (_flowResistance.IsTabulated())
            {
                // AllPositive reads the arrays without null checks. This relies on tabulated
                // resistance having had its arrays created.
                if (!MathUtil.AllPositive(_processedResistanceFactors, 0) || !MathUtil.AllPositive(_modifiedResistanceFactors, 0))
                    diagnostics.Error(new DiagnosticItemID("XS_ERR_ProcessedResistanceFactorsNotPositive"));
            }

            if (_processedAdditionalSurfaceAreas != null)
            {
                bool allZero = true;
                foreach (var v in _processedAdditionalSurfaceAreas)
                {
                    if (v > 0)
                        allZero = false;
                }
                // This flag is set only here, so volume calls made before this check read it as
                // false.
                _processedAdditionalSurfaceAreasAreAllZero = allZero;
            }
        }

        #endregion Validation

        /// <summary>
        /// Indicates if the cross section has any processed data.
        /// </summary>
        public bool HasProcessedData
        {
            get { return _numberOfProcessedLevels > 0; }
        }

        /// <summary>
        /// To be called when an XS is changed but the HD parameters are not known (yet).
        /// </summary>
        public virtual void Initialize()
        {
            _isInitialized = true;
            _isPrepared = false;
            CalculateProcessedDataIfNeeded();
        }

        /// <summary>
        /// To be called when the XS is ready for use, but before any simulation is started [with an available HD param].
        /// </summary>
        public virtual void Prepare(Diagnostics diagnostics, HDParameterData hdParameters, ILocation location)
        {
            // Preparation runs only once. Later calls do nothing until Initialize resets the flag.
            if (_isPrepared)
                return;

            if (!_isInitialized)
                Initialize();

            _isPrepared = true;

            if (this.FlowResistance.Formulation == ResistanceFormulation.Manning_MRelative)
            {
                double k = FlowResistance.ResistanceValue;
                ConvertRelativeResistance(k, ResistanceFormulation.Manning_M);
            }
            else if (this.FlowResistance.Formulation == ResistanceFormulation.Relative)
            {
                // The bottom level is shifted by the location's Z, where the location provides
                // one, to look up bed resistance at an absolute level.
                double absoluteBottomLevel = BottomLevel;
                if (location is IZLocation loc)
                    absoluteBottomLevel += loc.Z;
                var baseFormulation = hdParameters.BedResistance.ResistanceFormulation; 
                var bedResistance = hdParameters.BedResistance.GetBedResistanceValues(location, absoluteBottomLevel, diagnostics);

                ConvertRelativeResistance(bedResistance, baseFormulation);
            }

            // Runs after the relative conversion, so standard conversion sees absolute
            // formulations.
            ConvertModifiedResistanceFactorsIfNecessary();

            _processedDerivatives = hdParameters.Options.XSProcessedDerivatives;
            if (_processedDerivatives)
            {
                if (_modifiedResistanceFactors != null)
                    _modifiedResistanceFactorsDerivatives = MathUtil.Derivatives(_processedLevels, _modifiedResistanceFactors);
                _processedRadiiDerivatives = MathUtil.Derivatives(_processedLevels, _processedRadii);
            }
            CheckProcessedData(diagnostics);
        }

        /// <summary>
        /// Compute the volume based on the processed additional surface areas
        /// on the interval [-Inf, waterLevel].
        /// </summary>
        public double GetVolumeFromAdditionalSurfaceArea(double waterLevel)
        {
            if (_processedAdditionalSurfaceAreas == null || _processedAdditionalSurfaceAreasAreAllZero ||
                waterLevel < ProcessedLevel(0))
                return 0;

            double volume = 0.0;
            int i = 1;
            // Integrates the additional surface area by the trapezoid rule, the same scheme
            // GetAreaByIntegratingWidths uses for widths. Above the top, the top area is held
            // constant.
            while (waterLevel >= ProcessedLevel(i))
            {
                double dz = ProcessedLevel(i) - ProcessedLevel(i - 1);
                double avgArea = 0.5 * (_processedAdditionalSurfaceAreas[i - 1] +
                                         _processedAdditionalSurfaceAreas[i]);
                volume += dz * avgArea;

                i++;
                if (i >= NumberOfProcessedLevels)
                    break;
            }

            if (i >= NumberOfProcessedLevels)
            {
                double dz = waterLevel - ProcessedLevel(NumberOfProcessedLevels - 1);
                double area = _processedAdditionalSurfaceAreas[NumberOfProcessedLevels - 1];
                volume += (dz * area);
            }
            else
            {
                double dz = waterLevel - ProcessedLevel(i - 1);
                double dArea = _processedAdditionalSurfaceAreas[i] - _processedAdditionalSurfaceAreas[i - 1];
                double dzij = ProcessedLevel(i) - ProcessedLevel(i - 1);
                double avgDArea = dArea / dzij;
                volume += (_processedAdditionalSurfaceAreas[i - 1] * dz) + 0.5 * dz * dz * avgDArea;
            }
            return volume;
        }

        ExtensionDataObject IExtensibleDataObject.ExtensionData { get; set; }

        /// <summary>
        /// Container for saved processed data
        /// </summary>
        protected class ProcessedData
        {
            public double[] Levels;
            public double[] StorageWidths;
            public double[] Areas;
            public double[] FlowAreas;
            public double[] Radii;
            public double[] ResistFactors;
            public double[] AdditionalSurfaceAreas;
        }
    }
}
