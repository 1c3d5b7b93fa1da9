using System;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Contains rectangle cross section data.
    /// </summary>
    /// <remarks>
    /// Processed data refers to the progressive sequence of data
    /// given in the table above.
    /// </remarks>
	[DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class XSRectangular : XSBase
    {
        #region Protected fields

        private double _width;
	    private double _height;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XSRectangular"/> class.
        /// </summary>
        public XSRectangular()
        {
            _procLevelsSpecs = new ProcessingLevelsSpecs(this);
            _crossSectionType = CrossSectionType.ClosedRectangular;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XSRectangular"/> class.
        /// </summary>
        /// <param name="Height">The height.</param>
        /// <param name="Width">The width.</param>
		public XSRectangular(double Height, double Width)
			: this()
		{
			// This sets the fields directly. The parameterless constructor has already set the
			// processing specs.
			_width = Width;
		    _height = Height;
			_crossSectionType = CrossSectionType.ClosedRectangular;
		}

        #endregion

        #region IDataAccess implementation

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
            Diagnostics retVal = new Diagnostics();
            retVal.Append(base.Validate());
            
            if (_processedLevels != null && ProcessedDataStatus == ProcessedDataStatus.EditedByUser)
            {
                // If the raw processed levels span less than the rectangle height, an error is
                // recorded, because the table would not cover the full section.
                if (_processedLevels[NumberOfProcessedLevels - 1] - _processedLevels[0] < Height)
                    retVal.Error(new DiagnosticItemID("XS_ERR_ProcessedRawDataMismatch"));
                
            }
            return retVal;
        }

        /// <summary>
        /// Computes Critical depth for the provided discharge.
        /// </summary>
        /// <param name="discharge">Discharge (m3/sec).</param>
        /// <returns>Critical depth.</returns>
        public override double GetCriticalDepth(double discharge)
        {
            // This is the rectangular critical depth, ((|Q|/(B·c))^(2/3)). Like the preprocessed
            // version, it takes the absolute value of the discharge.
            var retVal = Math.Pow(Math.Abs(discharge) / (_width * PHISquonMetric), 2.0 / 3.0);
            if (retVal > Height)
                retVal = Height;

            return retVal;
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
			set { _width = value; }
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
			set { _height = value; }
		}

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

        /// <summary>
        /// Gets bottom level from center - NOT SUPPORTED.
        /// </summary>
        /// <param name="dx">delta x.</param>
        /// <returns>Bottom level from center - NOT SUPPORTED.</returns>
        public override double BottomLevelFromCenter(double dx)
        {
            if (Math.Abs(dx) > _width / 2.0)
            {
                throw new Mike1DException("dx larger than half the cross section width in BottomLevelFromCenter(double dx)");
            }
             // The bottom is flat, so every dx within half the width returns the same level.
             return base.BottomLevel;// components of _processedLevels could have negative values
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
            XSRectangular xr = new XSRectangular(_height, _width);
            CloneBaseProperties(xr);
            // The clone gets a copy of this instance's specs.
            xr._procLevelsSpecs = (ProcessingLevelsSpecs)this.ProcessingLevelsSpecs.Clone();
            return xr;
        }
        
        #endregion ICloneable implementation
	}
}
