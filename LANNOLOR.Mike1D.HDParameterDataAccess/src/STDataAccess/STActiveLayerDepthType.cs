namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    /// Defines the types of active layers available.
    /// </summary>
    public enum STActiveLayerDepthType
    {
        /// <summary>
        /// The active layer is defined as a depth.
        /// </summary>
        Depth = 0,
        /// <summary>
        /// The active layer is defined as a factor on the water depth.
        /// </summary>
        FactorOnDepth = 1
    }
}
