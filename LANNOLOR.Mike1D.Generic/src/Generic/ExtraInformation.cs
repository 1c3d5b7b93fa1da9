namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>The top extension type (only used for grids)</summary>
    public enum TopExtensionType
    {
        /// <summary>None</summary>
        None = 0,
        /// <summary>Closed narrowing</summary>
        ClosedNarrowing = 2,
        /// <summary>Closed processed narrowing</summary>
        ClosedProcessedNarrowing = 4,
        /// <summary>Closed narrowing area constant</summary>
        ClosedNarrowingAreaConstant = 2 + 32,
        /// <summary>Closed processed narrowing area constant</summary>
        ClosedProcessedNarrowingAreaConstant = 4 + 32,
        /// <summary>Only area constant flag</summary>
        AreaConstantFlag = 32
    }

    /// <summary>The resistance depth dependence type</summary>
    public enum ResistanceDepthDependence
    {
        /// <summary>Constant</summary>
        [System.Runtime.Serialization.EnumMember]Constant,
        /// <summary>Potential</summary>
        [System.Runtime.Serialization.EnumMember]Exponent,
        /// <summary>Table</summary>
        [System.Runtime.Serialization.EnumMember]Tabulated
    }
}
