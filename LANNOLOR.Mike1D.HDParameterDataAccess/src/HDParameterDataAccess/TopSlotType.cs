namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// Describes the top slot
    /// </summary>
    public enum TopSlotType
    {
        /// <summary>
        /// No top-slot
        /// </summary>
        NoSlot,
        /// <summary>
        /// Vertical top-slots
        /// </summary>
        Vertical,
        /// <summary>
        /// Constant ARW (area relative to the width)
        /// </summary>
        ConstantARW,
        /// <summary>
        /// The top slot will be generated with the angle given below
        /// </summary>
        Angle,
        /// <summary>
        /// The top slot will be generated from the cross-sectional type as defined in the cross-section editor under Free surface slot settings
        /// </summary>
        InferFromCrossSectionType
    }
}
