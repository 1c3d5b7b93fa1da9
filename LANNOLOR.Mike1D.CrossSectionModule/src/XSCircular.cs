using LANNOLOR.Mike1D.Generic;
using System;
using System.Runtime.Serialization;
namespace LANNOLOR.Mike1D.CrossSectionModule
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XSCircular : XSBase
    {
        public XSCircular()
        {
            _procLevelsSpecs = new ProcessingLevelsSpecs(this);
            _crossSectionType = CrossSectionType.Circular;
        }
        public XSCircular(double diameter)
        {
            _procLevelsSpecs = new ProcessingLevelsSpecs(this);
            _diameter = diameter;
            _crossSectionType = CrossSectionType.Circular;
        }

        /// <summary>
        /// Diameter of the circle
        /// </summary>
        public double Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        public IDiagnostics Validate()
        {
            Diagnostics diagnostics = new Diagnostics();
            diagnostics.Append(base.Validate());
            return diagnostics;
        }

        /// <summary>
        /// Gets the critical depth in cross section at given discharge
        /// </summary>
        public override double GetCriticalDepth(double discharge)
        {
            // The critical depth is sqrt(0.32 * |Q| / sqrt(D)), capped at the diameter. For example,
            // Q = 1 and D = 1 give about 0.566.
            double criticalDepth = Math.Sqrt(0.32 * Math.Abs(discharge) / Math.Sqrt(_diameter));
            if (criticalDepth > this.Height)
            {
                criticalDepth = this.Height;
            }
            return criticalDepth;
        }

        /// <summary>
        /// Gets the critical discharge in cross section at given depth.
        /// </summary>
        public override double GetCriticalDischarge(double depth)
        {
            // This is the inverse of GetCriticalDepth without the cap. A depth of 0.566 with D = 1
            // gives back about 1.
            return depth * depth * Math.Sqrt(_diameter) / 0.32;
        }

        /// <summary>
        /// The height of the cross section
        /// </summary>
        public override double Height
        {
            get { return _diameter; }
        }

        public override double MaximumStorageWidth
        {
            get
            {
                return _diameter;
            }
        }

        /// <summary>
        /// Retrieves the level at a given x-distance from the center of the cross section
        /// </summary>
        /// <param name="dx">An x-distance from the center of the cross section</param>
        /// <returns>The water/bottom level</returns>
        public override double BottomLevelFromCenter(double dx)
        {
            // Inputs are limited to the circle width, so the square root argument cannot go
            // negative.
            if (Math.Abs(dx) > _diameter/2.0)
                throw new Mike1DException("dx larger than half the cross section width in BottomLevelFromCenter(double dx)");

            // Circle equation x^2 + y^2 = R^2
            return BottomLevel + _diameter / 2.0 - Math.Sqrt(_diameter * _diameter / 4.0 - dx * dx);
        }

        /// <summary>
        /// Clones this instance
        /// </summary>
        /// <returns>The newly created instance</returns>
        public override object Clone()
        {
            XSCircular x = new XSCircular(_diameter);
            base.CloneBaseProperties(x);
            // The processing level specs are cloned from this instance onto the new instance,
            // after the base properties have been copied onto it.
            x._procLevelsSpecs = (ProcessingLevelsSpecs)_procLevelsSpecs.Clone();
            return x;
        }

        private double _diameter;
    }
}
