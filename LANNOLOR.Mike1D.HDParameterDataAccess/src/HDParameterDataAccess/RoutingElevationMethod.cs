namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// Values depend on declaration order. None is invalid for Muskingum routing, and Resistance
    /// works only with it.
    /// </summary>
    public enum RoutingElevationMethod
    {
        /// <summary>
        ///     Not possible for Muskingum methods
        /// </summary>
        None,

        /// <summary>
        ///     Use a Q - h relation
        /// </summary>
        QhRelation,

        /// <summary>
        ///     Only works with Muskingum Routing
        /// </summary>
        Resistance
    }
}
