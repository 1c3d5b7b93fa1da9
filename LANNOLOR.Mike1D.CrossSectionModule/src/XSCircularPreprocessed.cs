using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Contains circle pre-processed data.
    /// </summary>
    /// <remarks>
    /// Processed data refers to the progressive sequence of data
    /// given in the table above.
    /// </remarks>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XSCircularPreprocessed : XSBase
    {
        #region Protected fields

        /// <summary>
        /// Tabulated relative conveyance per level, used by GetNaturalDepthOld. It is compared
        /// against a conveyance already divided by the full-section value, so entries are relative
        /// to the full pipe.
        /// </summary>
        private double[] _relativeAR23;
        /// <summary>
        /// Relative level used to extrapolate the depth when the discharge exceeds the full-section
        /// conveyance. For O-shaped sections it is divided by 1.125 when the tables are set.
        /// </summary>
        private double _relativeAR23CutOffLevel;
        private double _diameter;
        private StandardCrossSectionType _coefficientsType;

        // Some local variables for shorthand conveniences
        private double _diameterSquared;

        /// <summary>
        /// Cached as Diameter^(2/3), because the hydraulic radius term R^(2/3) scales with it when
        /// the tables are made real size.
        /// </summary>
        private double _diameterToTheTwoThird;

        #endregion Protected fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XSCircularPreprocessed"/> class.
        /// </summary>
        /// <param name="diameter">The traditional circular Diameter.</param>
        /// <param name="Type">The <see cref="StandardCrossSectionType"/> type.</param>
        public XSCircularPreprocessed(double diameter, StandardCrossSectionType Type) : base()
        {
            // Diameter must be set first, because its setter fills the cached powers that the
            // scaled getters use.
            Diameter = diameter;
            // Setting the type loads the shared coefficient tables for that shape. A type outside
            // the three handled cases loads none, and the length read in the setter then fails.
            CoefficientsType = Type;
            // The tables come from fixed coefficients, so they are marked protected against
            // reprocessing.
            _bProcessedDataProtected = true;
            _crossSectionType = CrossSectionType.ClosedCircular;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the <see cref="LANNOLOR.Mike1D.Generic.IFormulation.RelativeConveyanceCutoff"/> of the cross section.
        /// </summary>
        public override double RelativeConveyanceCutoff
        {
            get
            {
                return _relativeAR23CutOffLevel;
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Clone a circular cross section.
        /// </summary>
        /// <returns>A clone of this cross section.</returns>
        public override object Clone()
        {
            // The constructor already sets the type, so the initializer runs the setter a second
            // time and reloads the same tables.
            XSCircularPreprocessed xcp = new XSCircularPreprocessed(this._diameter, this._coefficientsType) { CoefficientsType = this._coefficientsType };
            CloneBaseProperties(xcp);
            return xcp;
        }

        /// <summary>
        /// Prepares the cross section's internal state according to the task at hand.
        /// </summary>
        /// <param name="diagnostics">
        /// An out parameter where input errors, if any, are recorded for the client to
        /// display or otherwise handle as appropriate.
        /// </param>
        /// <param name="hdParameter"><see cref="HDParameterData"/> to get datparameters.</param>
        /// <param name="location">The points this cross section is installed at.</param>
        public override void Prepare(Diagnostics diagnostics, HDParameterData hdParameter, ILocation location)
        {
        }

        /// <summary>
        /// Validates physical consistency of the definition.
        /// </summary>
        /// <returns><see cref="IDiagnostics"/> holding the validation results.</returns>
        /// <remarks>
        /// Only the more significant problems with the input data are recorded here.
        /// The rest is left <c>to Prepare(Diagnostic, ILocation)</c> to handle.
        /// </remarks>
        public override IDiagnostics Validate()
        {
            var diagnostics = new Diagnostics();

            diagnostics.Append(base.Validate());

            return diagnostics;
        }

        /// <summary>
        /// Depth for a given index.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>Returns depth at given index position, multiply back with Diameter.</returns>
        public override double Level(int index)
        {
            // Tables are stored for a unit diameter. Levels scale linearly with it, so a relative
            // level of 0.5 in a 2 m pipe is 1 m.
            return base.Level(index) * _diameter;
        }

        #region IFormulation implementation

        /// <summary>
        /// The derivatives of the resistance for a given index.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Fraction between 0 and 1.</param>
        /// <returns>In circular cross sections, the resistance factors are constant, return 0.</returns>
        public override double GetResistanceFactorsDerivative(int index, double fraction)
        {
            return 0;
        }

        #endregion IFormulation implementation

        #region IProcessed implementation

        /// <summary>
        /// Gets flow area for a given index.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>Multiply with pre-computed number.</returns>
        public override double GetFlowArea(int index)
        {
            // Areas scale with the square of the diameter. A unit-table value of 0.785 becomes
            // 3.14 m² for a 2 m pipe.
            return base.GetFlowArea(index) * _diameterSquared;
        }

        /// <summary>
        /// Gets flow area for a given index and fraction.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Position within profiles.</param>
        /// <returns>Multiply with pre-computed number.</returns>
        public override double GetFlowArea(int index, double fraction)
        {
            return base.GetFlowArea(index, fraction) * _diameterSquared;
        }

        /// <summary>
        /// Gets area for a given index and fraction.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Position within profiles.</param>
        /// <returns>Multiply with pre-computed number.</returns>
        public override double GetArea(int index, double fraction)
        {
            return base.GetArea(index, fraction) * _diameterSquared;
        }

        /// <summary>
        /// Gets level from area.
        /// </summary>
        /// <param name="area">Area used to calculate level.</param>
        /// <returns>Multiply back with Diameter.</returns>
        public override double GetLevelFromArea(double area)
        {
            // The real area is scaled down to the unit table, looked up, and the resulting level
            // is scaled back up by the diameter.
            return _diameter * base.GetLevelFromArea(area / _diameterSquared);
        }

        /// <summary>
        /// Computes hydraulic radius for a given index.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>Multiply back with Diameter.</returns>
        public override double GetHydraulicRadius(int index)
        {
            return base.GetHydraulicRadius(index) * _diameter;
        }

        /// <summary>
        /// Computes hydraulic radius for a given index and fraction.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Position within profiles.</param>
        /// <returns>Multiply back with Diameter.</returns>
        public override double GetHydraulicRadius(int index, double fraction)
        {
            return base.GetHydraulicRadius(index, fraction) * _diameter;
        }

        /// <summary>
        /// Computes storage width for a given index.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>Multiply back with Diameter.</returns>
        public override double GetStorageWidth(int index)
        {
            return base.GetStorageWidth(index) * _diameter;
        }

        /// <summary>
        /// Computes storage width for a given index and fraction.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Position within profiles.</param>
        /// <returns>Multiply back with Diameter.</returns>
        public override double GetStorageWidth(int index, double fraction)
        {
            return base.GetStorageWidth(index, fraction) * _diameter;
        }

        /// <summary>
        /// Gets Critical dept from discharge.
        /// </summary>
        /// <param name="discharge">The discharge.</param>
        /// <returns>The Critical dept.</returns>
        public override double GetCriticalDepth(double discharge)
        {
            // This is an empirical circular-pipe fit, depth = sqrt(0.32·|Q| / sqrt(D)). For Q = 1
            // and D = 1 it gives about 0.566. The result is capped at the section height.
            double depth = Math.Sqrt((0.32 * Math.Abs(discharge)) / Math.Sqrt(_diameter));
            if (depth > this.Height)
                depth = this.Height;

            return depth;
        }

        /// <summary>
        /// Gets the critical discharge from depth.
        /// </summary>
        /// <param name="depth">The depth.</param>
        /// <returns>The critical discharge.</returns>
        public override double GetCriticalDischarge(double depth)
        {
            // This is the inverse of the critical-depth fit. It takes no absolute value, so it is
            // consistent only for non-negative depth.
            return depth * depth * Math.Sqrt(_diameter) / 0.32;
        }

        /// <summary>
        /// Gets the natural water level matching the given pair of discharge and slope values.
        /// </summary>
        /// <param name="discharge">The discharge.</param>
        /// <param name="slope">The slope.</param>
        /// <returns>The natural water level.</returns>
        public double GetNaturalDepthBase(double discharge, double slope)
        {
            // Flow direction and slope sign are ignored, and only the magnitudes are used.
            discharge = Math.Abs(discharge);
            slope = Math.Abs(slope);
            var sqrtSlope = Math.Sqrt(slope);
            // Circular and egg-shaped tables have 100 level steps up to the height. O-shaped
            // tables reach 1.125 D, so they need 112.5 steps, written here as index 112 plus half
            // a step.
            var numberOfLevels = 100;
            var halfLevel = 0.0;
            if (_coefficientsType == StandardCrossSectionType.OShaped)
            {
                numberOfLevels = 112;
                halfLevel = 0.5;
            }

            // This is the full-section conveyance. It also acts as a ceiling for the per-level
            // values below, so the search sees a non-decreasing sequence.
            var conveyance = (FlowResistance.IsTabulated()
                ? GetResistanceFactor(numberOfLevels, halfLevel)
                : FlowResistance.GetNonTabulatedResistanceValue(Height, Height))
                            * GetFlowArea(numberOfLevels, halfLevel)
                            * Math.Pow(GetHydraulicRadius(numberOfLevels, halfLevel), 2.0 / 3.0)
                            * sqrtSlope;
            if (discharge > conveyance)
            {
                // Above full conveyance the depth is extrapolated linearly from the cutoff level
                // and capped at the height.
                var height = Height * _relativeAR23CutOffLevel * discharge / conveyance;
                return (height < Height) ? height : Height;
            }

            var levelsStep = Height / numberOfLevels;
            var indexPre = 0;
            var indexPost = numberOfLevels;
            var lowerConveyance = 0.0;
            var higherConveyance = conveyance;
            // The binary search brackets the discharge between two table levels. Its result is
            // used only to cross-check the linear scan that follows.
            while (indexPost - indexPre > 1)
            {
                var middleIndex = (indexPost + indexPre) / 2;
                var middleConveyance = (FlowResistance.IsTabulated()
                    ? _modifiedResistanceFactors[middleIndex]
                    : FlowResistance.GetNonTabulatedResistanceValue(middleIndex * levelsStep, Height))
                                       * _processedFlowAreas[middleIndex]
                                       * _diameterSquared
                                       * Math.Pow(_processedRadii[middleIndex], 2.0 / 3.0)
                                       * _diameterToTheTwoThird
                                       * sqrtSlope;
                if (middleConveyance > conveyance)
                    middleConveyance = conveyance;
                // Using >= means an exact match moves the lower bound up.
                if (discharge >= middleConveyance)
                {
                    indexPre = middleIndex;
                    lowerConveyance = middleConveyance;
                }
                else
                {
                    indexPost = middleIndex;
                    higherConveyance = middleConveyance;
                }
            }

            var weightHighLevel = higherConveyance != lowerConveyance
                ? (discharge - lowerConveyance) / (higherConveyance - lowerConveyance)
                : 0.0;

            double valueOld = 0.0;
            double value = 0.0;
            int index;
            // A linear scan finds the first level whose conveyance reaches the discharge. Index 0
            // is skipped because the conveyance there is zero.
            for (index = 1; index < numberOfLevels + 1; index++)
            {
                valueOld = value;
                value = (FlowResistance.IsTabulated()
                             ? _modifiedResistanceFactors[index]
                             : FlowResistance.GetNonTabulatedResistanceValue(index * levelsStep, Height))
                            * _processedFlowAreas[index] * _diameterSquared
                            * Math.Pow(_processedRadii[index], 2.0 / 3.0) * _diameterToTheTwoThird
                            * sqrtSlope;
                if (value > conveyance)
                    value = conveyance;

                if (value >= discharge)
                    break;
            }

            // The scan passed the last level without reaching the discharge, so the full height is
            // returned.
            if (index == numberOfLevels + 1)
                return Height;

            // This is the interpolation weight between the bracketing levels. Equal values give 0,
            // which avoids dividing by zero on flat stretches.
            var weightHighLevelOld = value != valueOld
                ? (discharge - valueOld) / (value - valueOld)
                : 0.0;
            if (indexPost != index || Math.Abs(weightHighLevel - weightHighLevelOld) > 0.0)
                Console.Out.WriteLine("Binary and linear search differs: index = " + indexPost +
                                      " vs " + index + "  ratio = " + weightHighLevel +
                                      " vs " + weightHighLevelOld);

            // This assumes each level step is 1 % of the diameter. For example, index 37 with
            // weight 0.4 in a 2 m pipe gives 0.01·36.4·2 = 0.728 m.
            return 0.01 * (index - 1 + weightHighLevelOld) * _diameter;
        }

        /// <summary>
        /// Gets the natural depth using the old convention for the numeric value, like in M1D.
        /// Use this only for testing M1D lannolor0013.
        /// </summary>
        /// <param name="discharge">The discharge.</param>
        /// <param name="slope">The slope.</param>
        /// <param name="hdParams">The hd parameters.</param>
        /// <returns></returns>
        public override double GetNaturalDepthOld(double discharge, double slope, HDParameterData hdParams = null)
        {
            discharge = Math.Abs(discharge);
            slope = Math.Abs(slope);
            var sqrtSlope = Math.Sqrt(slope);
            // The discharge is made relative to the unit section by dividing out D²·D^(2/3), so it
            // can be compared with the unit-table conveyances.
            var conveyance = discharge / (_diameterSquared * _diameterToTheTwoThird);
            var numberOfLevels = 100;
            var halfLevel = 0.0;
            if (_coefficientsType == StandardCrossSectionType.OShaped)
            {
                numberOfLevels = 112;
                halfLevel = 0.5;
            }

            var resistance = FlowResistance.IsTabulated()
                ? InterpolateValue(_modifiedResistanceFactors, numberOfLevels, halfLevel)
                : FlowResistance.GetNonTabulatedResistanceValue(Height, Height);
            var compareElement = CrossSectionExtensions.CalculateSpecificConveyance(_modifiedFormulation, resistance,
                                     InterpolateValue(_processedRadii, numberOfLevels, halfLevel), hdParams, slope)
                                 * InterpolateValue(_processedFlowAreas, numberOfLevels, halfLevel) * sqrtSlope;
            // After this division, 1.0 means the discharge equals the full-section conveyance.
            conveyance = conveyance / compareElement;

            if (conveyance > 1.0)
            {
                // Extrapolate
                var relativeHeight = Height * conveyance * _relativeAR23CutOffLevel;
                return (relativeHeight < Height) ? relativeHeight : Height;
            }

            var levelsStep = Height / numberOfLevels;
            // Each level's relative conveyance is rescaled by its resistance relative to the
            // full-section resistance.
            var resistanceInverse = 1.0 / resistance;
            double indexLevel = 0;
            var preValue = 0.0;
            int index;
            for (index = 1; index < numberOfLevels + 1; index++)
            {
                preValue = indexLevel;
                var currentResistance = FlowResistance.IsTabulated()
                    ? _modifiedResistanceFactors[index]
                    : FlowResistance.GetNonTabulatedResistanceValue(index * levelsStep, Height);
                indexLevel = _relativeAR23[index] * currentResistance * resistanceInverse;
                if (indexLevel > conveyance)
                    break;
            }

            if (index == numberOfLevels + 1)
                return Height;

            // Even the first level already exceeds the target, so the result is clamped to one
            // level step (1 % of D) and not interpolated toward zero.
            if (index == 1 && indexLevel > conveyance)
                return 0.01 * _diameter;

            var normValue = indexLevel != preValue
                ? (conveyance - preValue) / (indexLevel - preValue)
                : 0;
            return 0.01 * (index - 1 + normValue) * _diameter;
        }

        #endregion IProcessed implementation

        #endregion Public methods

        #region Public properties

        /// <summary>
        /// Gets or sets the circular diameter.
        /// </summary>
        /// <value>
        /// The <see cref="double"/> diameter.
        /// </value>
        [DataMember(Name = "Diameter")]
        public double Diameter
        {
            get
            {
                return _diameter;
            }

            set
            {
                _diameter = value;

                // Pre-compute some local variables
                _diameterSquared = Math.Pow(_diameter, 2.0);
                // This reads the property, not the field, but _diameter has already been assigned,
                // so both give the same value.
                _diameterToTheTwoThird = Math.Pow(Diameter, 2.0 / 3.0);
            }
        }

        /// <summary>
        /// Gets cross section height.
        /// </summary>
        public override double Height
        {
            get
            {
                // O-shaped sections are 1.125 times taller than their nominal diameter.
                if (_coefficientsType == StandardCrossSectionType.OShaped)
                    return 1.125 * _diameter;
                else
                    return _diameter;
            }
        }

        /// <summary>
        /// Gets maximum storage width.
        /// </summary>
        public override double MaximumStorageWidth
        {
            get
            {
                // Egg-shaped sections are two thirds as wide as their nominal diameter.
                if (_coefficientsType == StandardCrossSectionType.EggShaped)
                    return (2.0 * _diameter) / 3.0;
                else
                    return _diameter;
            }
        }

        /// <summary>
        /// Gets bottom level.
        /// </summary>
        public override double BottomLevel
        {
            get { return 0.0; }
        }

        /// <summary>
        /// Gets bottom level from center.
        /// </summary>
        /// <param name="dx">delta x.</param>
        /// <returns>Bottom level from center.</returns>
        public override double BottomLevelFromCenter(double dx)
        {
            if (Math.Abs(dx) > _diameter / 2.0)
            {
                throw new Mike1DException("dx larger than half the cross section width in BottomLevelFromCenter(double dx)");
            }
            // The distance from the top down to a circle of radius D/2, so dx = 0 gives 0. It does
            // not depend on the shape type.
            return _diameter / 2.0 - Math.Sqrt((_diameter * _diameter / 4.0) - (dx * dx));
        }

        /// <summary>
        /// Gets top level.
        /// </summary>
        public override double TopLevel
        {
            get { return _diameter * (_numberOfProcessedLevels - 1) * _distanceBetweenLevels; }
        }

        /// <summary>
        /// Gets or sets the cross section coefficient type.
        /// </summary>
        /// <value>
        ///   <c>Circular cross section type</c>.
        /// </value>
        [DataMember(Name = "CoefficientsType")]
        public StandardCrossSectionType CoefficientsType
        {
            get
            {
                return _coefficientsType;
            }

            set
            {
                _coefficientsType = value;
                switch (_coefficientsType)
                {
                    case StandardCrossSectionType.CircularMU:
                        SetPreProcessedDataArrays(ClosedXSCoefficients.CircularMU);

                        break;
                    case StandardCrossSectionType.EggShaped:
                        SetPreProcessedDataArrays(ClosedXSCoefficients.EggShaped);

                        break;
                    case StandardCrossSectionType.OShaped:
                        SetPreProcessedDataArrays(ClosedXSCoefficients.OShaped);

                        break;
                }

                // The level count is taken from the width table length, which replaces the count
                // copied from the coefficient data.
                _numberOfProcessedLevels = _processedStorageWidths.Length;
            }
        }

        #endregion Public properties

        #region Constructors helpers

        /// <summary>
        /// Sets the <see cref="ClosedXSPreprocessedData"/> data in the family of embedded pre-processed arrays.
        /// </summary>
        /// <param name="preprocessedData">Quadruple of arrays for processed data from file.</param>
        private void SetPreProcessedDataArrays(ClosedXSPreprocessedData preprocessedData)
        {
            _equidistantLevels = true;

            _distanceBetweenLevels = preprocessedData.DistanceBetweenLevels;
            _numberOfProcessedLevels = preprocessedData.NumberOfLevels;

            // Area and flow-area fields refer to the same shared coefficient array, so writing to
            // one also changes the other and every section that uses these coefficients.
            _processedAreas = preprocessedData.Areas;
            _processedFlowAreas = preprocessedData.Areas;
            _processedStorageWidths = preprocessedData.StorageWidths;
            _processedRadii = preprocessedData.Radii;
            _processedResistanceFactors = preprocessedData.ResistanceFactors;
            _processedRadiiDerivatives = preprocessedData.RadiiDerivatives;

            _relativeAR23 = preprocessedData.RelativeAR23;
            _relativeAR23CutOffLevel = preprocessedData.RelativeAR23CutOffLevel;

            if (_coefficientsType == StandardCrossSectionType.OShaped)
            {
                _relativeAR23CutOffLevel = _relativeAR23CutOffLevel / 1.125;
            }
        }

        /// <summary>
        /// Gets the maximum values.
        /// </summary>
        /// <param name="maxArea">The maximum area.</param>
        /// <param name="maxHydraulicRadius">The maximum hydraulic radius.</param>
        /// <param name="maxStorageWidth">The maximum storage width.</param>
        public override void GetMaximumValues(out double maxArea, out double maxHydraulicRadius, out double maxStorageWidth)
        {
            // The base maximum area and radius are still on unit scale.
            base.GetMaximumValues(out double baseMaxArea, out maxHydraulicRadius, out maxStorageWidth);

            // The unit-table maximum area is scaled by D², so it follows the shape type.
            maxArea = baseMaxArea * _diameterSquared;
            maxStorageWidth = MaximumStorageWidth;
            maxHydraulicRadius = maxHydraulicRadius * _diameter;
        }

        #endregion Constructors helpers
    }
}
