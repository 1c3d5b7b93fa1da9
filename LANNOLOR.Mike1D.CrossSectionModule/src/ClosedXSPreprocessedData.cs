namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Level tables of a standard closed shape of unit size, at equidistant relative levels
    /// 0, DistanceBetweenLevels, 2*DistanceBetweenLevels, ... The users scale them with the real
    /// dimensions of the section.
    /// </summary>
    internal class ClosedXSPreprocessedData
    {
        /// <summary>Distance between two levels, relative to the unit size</summary>
        public double DistanceBetweenLevels;
        /// <summary>Number of levels in each table</summary>
        public int NumberOfLevels;
        /// <summary>Flow area at each level</summary>
        public double[] Areas;
        /// <summary>Surface (storage) width at each level</summary>
        public double[] StorageWidths;
        /// <summary>Hydraulic radius (area / wetted perimeter) at each level</summary>
        public double[] Radii;
        /// <summary>Derivative of the hydraulic radius with respect to the level</summary>
        public double[] RadiiDerivatives;
        /// <summary>Resistance factor at each level (1: no modification)</summary>
        public double[] ResistanceFactors;
        /// <summary>A*R^(2/3) at each level relative to its value for the full section</summary>
        public double[] RelativeAR23;
        /// <summary>The lowest relative level at which A*R^(2/3) reaches the full section value</summary>
        public double RelativeAR23CutOffLevel;
    }
}
