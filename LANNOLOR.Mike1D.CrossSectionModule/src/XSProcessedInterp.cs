using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// This class is for cross sections where NO processing is done. The processed data (already processed) is supplied externally and calculation of modflow is done by extrapolation if needed.
    /// The class can be chosen when reading from file where there are already processed data (T0, NEW format).
    /// </summary>
    /// <seealso cref="LANNOLOR.Mike1D.CrossSectionModule.XSBase" />
    /// <seealso cref="System.ICloneable" />
    public class XSProcessedInterp : XSBase
    {
        /// Initializes a new instance of the <see cref="XSProcessedInterp"/> class.
        public XSProcessedInterp()
        {
            // Processed tables come from outside, so automatic processing is turned off and the
            // tables are protected.
            _bAutoProcess = false;
            _bProcessedDataProtected = true;
        }

        /// <summary>
        /// Gets or sets the create open/close type cross section.
        /// </summary>
        /// <value>
        /// The create open/close type cross section.
        /// </value>
        public CrossSectionType OpenCloseType
        {
            get { return _crossSectionType; }
            set { _crossSectionType = value; }
        }

        /// <summary>
        /// Validates physical consistency of the definition.
        /// </summary>
        /// <returns>
        /// <see cref="IDiagnostics"/> holding the validation results.
        /// </returns>
        /// <remarks>
        /// The intent here is to test only calculations that are pertinent to the XS itself
        /// not its installing context.
        /// </remarks>
        public override IDiagnostics Validate()
        {
            var diagnostics = new Diagnostics("XSProcessedInterp");
            diagnostics.Append(base.Validate());

            return diagnostics;
        }

        #region Implementation of abstract methods

        /// <summary>
        /// Gets bottom level from center - not supported.
        /// </summary>
        /// <param name="dx">delta x.</param>
        /// <returns>Does not return.</returns>
        public override double BottomLevelFromCenter(double dx)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var cross = new XSProcessedInterp();
            cross.TopoID = TopoID;
            cross.Interpolated = Interpolated;
            cross._crossSectionType = _crossSectionType;
            cross.FlowResistance = (FlowResistance)FlowResistance.Clone();
            cross._equidistantLevels = _equidistantLevels;
            cross.Height = Height;
            cross._modifiedFormulation = _modifiedFormulation;
            cross._resistenceDistri = _resistenceDistri;
            cross.MorphologicalDivision = MorphologicalDivision;
            cross.MorphologicalDivisionType = MorphologicalDivisionType;

            if (_procLevelsSpecs != null)
                cross._procLevelsSpecs = (ProcessingLevelsSpecs)_procLevelsSpecs.Clone();

            // Each array is copied deeply, so changes to the clone's tables do not reach the
            // source. Null arrays stay null.
            cross._numberOfProcessedLevels = _numberOfProcessedLevels;

            if (_processedLevels != null)
                cross._processedLevels = (double[])_processedLevels.Clone();

            if (_processedAreas != null)
                cross._processedAreas = (double[])_processedAreas.Clone();

            if (_processedFlowAreas != null)
                cross._processedFlowAreas = (double[])_processedFlowAreas.Clone();

            if (_processedRadii != null)
                cross._processedRadii = (double[])_processedRadii.Clone();

            if (_processedStorageWidths != null)
                cross._processedStorageWidths = (double[])_processedStorageWidths.Clone();

            if (_processedAdditionalSurfaceAreas != null)
                cross._processedAdditionalSurfaceAreas = (double[])_processedAdditionalSurfaceAreas.Clone();

            if (_processedResistanceFactors != null)
                cross._processedResistanceFactors = (double[])_processedResistanceFactors.Clone();

            if (_modifiedResistanceFactors != null)
                cross._modifiedResistanceFactors = (double[])_modifiedResistanceFactors.Clone();

            if (_modifiedResistanceFactorsDerivatives != null)
                cross._modifiedResistanceFactorsDerivatives = (double[])_modifiedResistanceFactorsDerivatives.Clone();

            if (_modifiedResistanceFactors != null)
                cross._modifiedResistanceFactors = (double[])_modifiedResistanceFactors.Clone();

            cross.ProcessedDataProtected = ProcessedDataProtected;
            cross.ProcessedDataStatus = ProcessedDataStatus;
            cross._processedDerivatives = _processedDerivatives;

            return cross;
        }
        #endregion
    }
}
