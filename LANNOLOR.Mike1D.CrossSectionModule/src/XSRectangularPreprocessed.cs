using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Contains rectangle pre-processed cross section data.
    /// </summary>
    /// <remarks>
    /// Processed data refers to the progressive sequence of data
    /// given in the table above.
    /// </remarks>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XSRectangularPreprocessed : XSBase
    {
        #region private member variables

        private double _width;
        private double _height;

        /// <summary>
        /// The full rectangle area, which scales the unit-table areas. It must be recomputed
        /// whenever the width or height changes.
        /// </summary>
        private double _totArea;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XSRectangularPreprocessed"/> class.
        /// </summary>
        /// <param name="Height">The height.</param>
        /// <param name="Width">The width.</param>
        public XSRectangularPreprocessed(double Height, double Width)
            : base()
        {
            _width = Width;
            _height = Height;
            CalcDerivedProps();
        }

        #endregion

        #region IDataAccess implementation

        /// <summary>
        /// Prepares the specified cross section's internal state according 
        /// to the task at hand.
        /// </summary>
        /// <param name="diagnostics">An output parameter where input errors, if any, are recorded
        /// for the client to display or otherwise handle as appropriate.</param>
        /// <param name="hdParameter"><see cref="HDParameterData"/> reference to get data for </param>
        /// <param name="location"></param>
        public override void Prepare(Diagnostics diagnostics, HDParameterData hdParameter, ILocation location)
        {
            CalculateProcessedDataIfNeeded();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Calculates the processed data.
        /// </summary>
        public override void CalculateProcessedData()
        {
            _equidistantLevels = true;
            _numberOfProcessedLevels = ClosedXSCoefficients.RectangularM11.NumberOfLevels;
            _distanceBetweenLevels = ClosedXSCoefficients.RectangularM11.DistanceBetweenLevels;
            // Height has no setter in this class (its getter returns _height), so this call
            // reaches the base class setter.
            Height = (_numberOfProcessedLevels - 1) * _distanceBetweenLevels;
            // The arrays are shared with the coefficient tables and not copied.
            _processedAreas = ClosedXSCoefficients.RectangularM11.Areas;
            _processedFlowAreas = ClosedXSCoefficients.RectangularM11.Areas;
            _processedStorageWidths = ClosedXSCoefficients.RectangularM11.StorageWidths;
            _processedRadii = ClosedXSCoefficients.RectangularM11.Radii;
            _processedRadiiDerivatives = ClosedXSCoefficients.RectangularM11.RadiiDerivatives;
            
            CalcDerivedProps();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets height.
        /// </summary>
        public override double Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets the maximum storage width.
        /// </summary>
        public override double MaximumStorageWidth
        {
            get { return _width; }
        }
        #endregion

        #region Public methods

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
            var retVal = new Diagnostics();
            retVal.Append(base.Validate());
            return retVal;
        }

        /// <summary>
        /// Calculates and pre-computes a few useful derived numbers,
        /// to avoid running needless calculation ad infinitum at run-time
        /// </summary>
        private void CalcDerivedProps()
        {
            _totArea = _height * _width;
        }

        /// <summary>
        /// Gets flow area.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>Multiply generic with pre-computed number.</returns>
        public override double GetFlowArea(int index)
        {
            return _totArea * base.GetFlowArea(index);
        }

        /// <summary>
        /// Gets flow area.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Fraction for interpolation.</param>
        /// <returns>
        /// Multiply generic with pre-computed number.
        /// </returns>
        public override double GetFlowArea(int index, double fraction)
        {
            return _totArea * base.GetFlowArea(index, fraction);
        }

        /// <summary>
        /// Gets area.
        /// </summary>
        public override double GetArea(int index, double fraction)
        {
            return _totArea * base.GetArea(index, fraction);
        }

        #endregion

        #region IProcessed Members

        /// <summary>
        /// Gets bottom level.
        /// </summary>
        public override double BottomLevel
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets top level.
        /// </summary>
        public override double TopLevel
        {
            // This multiplies the table's relative span by the real height.
            get { return _height * (_numberOfProcessedLevels - 1) * _distanceBetweenLevels; }
        }

        /// <summary>
        /// Gets hydraulic radius.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>
        /// Hydraulic radius.
        /// </returns>
        public override double GetHydraulicRadius(int index)
        {
            var multFac = CalculateHydraulicRadiusConversionFactor(index);
            return base.GetHydraulicRadius(index) * multFac;
        }

        /// <summary>
        /// Gets hydraulic radius.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Fraction for interpolation.</param>
        /// <returns>
        /// Hydraulic radius.
        /// </returns>
        public override double GetHydraulicRadius(int index, double fraction)
        {
            var multFac = CalculateHydraulicRadiusConversionFactor(index);
            return base.GetHydraulicRadius(index, fraction) * multFac;
        }

        /// <summary>
        /// This converts a unit-table radius at a given level index into a real value. If the
        /// denominator is zero or negative, it returns 0.
        /// </summary>
        private double CalculateHydraulicRadiusConversionFactor(int index)
        {
            double multFac = 0;
            double h = index * _distanceBetweenLevels;
            // The unit-table perimeter: two walls of relative height h plus a base of 1.
            double unitPerimeter = 2.0 * h + 1.0; // 1.0 is base of value of 1.0
            double perimeter = (2.0 * h * _height) + _width; // times 2: both walls of rectangle
            if (perimeter > 0)
            {
                multFac = _totArea * (unitPerimeter / perimeter);
            }
            return multFac;
        }

        public double GetRadiusAboveProcessed(double depth)
        {
            double multFac = 0.0;
            double perimeter = 2.0 * (_height + _width);
            if (perimeter > 0)
            {
                // This scales the top radius by (4·A/P)^(2/3). With width 2 and height 1 the
                // factor is (8/6)^(2/3), about 1.21.
                multFac = Math.Pow((_totArea * (4.0 / perimeter)), 2.0 / 3.0);
            }
            return _processedRadii[_numberOfProcessedLevels - 1] * multFac;
        }

        /// <summary>
        /// Gets storage width.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <returns>
        /// Storage width.
        /// </returns>
        public override double GetStorageWidth(int index)
        {
            return _width * base.GetStorageWidth(index);
        }

        /// <summary>
        /// Gets storage width.
        /// </summary>
        /// <param name="index">Index position.</param>
        /// <param name="fraction">Fraction for interpolation.</param>
        /// <returns>
        /// Storage width.
        /// </returns>
        public override double GetStorageWidth(int index, double fraction)
        {
            return _width * base.GetStorageWidth(index, fraction);
        }

        /// <summary>
        /// Computes Critical depth for the provided discharge.
        /// </summary>
        /// <param name="discharge">Discharge (m3/sec).</param>
        /// <returns>
        /// Critical depth.
        /// </returns>
        public override double GetCriticalDepth(double discharge)
        {
            // For this rectangle, Q = B·c·h^1.5. With B = 2, c = 1 and Q = 2, the depth is 1. The
            // result is capped at the height.
            var depth = Math.Pow(Math.Abs(discharge) / (_width * PHISquonMetric), 2.0 / 3.0);
            if (depth > Height)
                depth = Height;

            return depth;
        }

        /// <summary>
        /// Computes Critical discharge for the provided depth.
        /// </summary>
        /// <param name="depth">Depth.</param>
        /// <returns>The critical discharge based on the depth</returns>
        public override double GetCriticalDischarge(double depth)
        {
            return Math.Pow(depth, 1.5) * _width * PHISquonMetric;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [DataMember(Name = "Width")]
        public double RectangleWidth
        {
            get { return _width; }
            set
            {
                _width = value;
                CalcDerivedProps();
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [DataMember(Name = "Height")]
        public double RectangleHeight
        {
            get { return _height; }
            set
            {
                _height = value;
                CalcDerivedProps();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets the bottom level from center - NOT SUPPORTED.
        /// </summary>
        /// <param name="dx">delta x.</param>
        /// <returns>
        /// Bottom level from center - NOT SUPPORTED.
        /// </returns>
        public override double BottomLevelFromCenter(double dx)
        {
            if (Math.Abs(dx) > _width / 2.0)
            {
                throw new Mike1DException("dx larger than half the cross section width in BottomLevelFromCenter(double dx)");
            }
            return base.BottomLevel;// components of _processedLevels could have negative values
        }

        /// <summary>
        /// Gets the maximum values.
        /// </summary>
        /// <param name="maxArea">The maximum area.</param>
        /// <param name="maxHydraulicRadius">The maximum hydraulic radius.</param>
        /// <param name="maxStorageWidth">The maximum storage width.</param>
        public override void GetMaximumValues(out double maxArea, out double maxHydraulicRadius, out double maxStorageWidth)
        {
            // The full rectangle area. The maximum radius is found by scanning the scaled table
            // values.
            maxArea = _totArea;

            maxHydraulicRadius = 0.0;
            maxStorageWidth = _width;

            for (int i = 0; i < _numberOfProcessedLevels; i++)
            {
                double newR = _processedRadii[i] * CalculateHydraulicRadiusConversionFactor(i);
                if (newR > maxHydraulicRadius)
                {
                    maxHydraulicRadius = newR;
                }
            }
        }
        #endregion

        #region ICloneable implementation

        /// Returns a copy of this instance.
        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone()
        {
            XSRectangularPreprocessed xr = new XSRectangularPreprocessed(_height, _width);
            CloneBaseProperties(xr);
            return xr;
        }

        #endregion
    }
}
