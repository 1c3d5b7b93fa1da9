namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    ///     Defines the types of layouts of the bed layers.
    /// </summary>
    public enum BedLayerLayout
    {
        /// <summary>
        ///     The bed layers are all set as alluvial.
        /// </summary>
        FullyAlluvial,

        /// <summary>
        ///     There is only an active layer
        /// </summary>
        Active,

        /// <summary>
        ///     There is an active layer and multiple passive (alluvial) layers
        /// </summary>
        ActivePassive
    }
}
