namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// Describes the slot
    /// </summary>
    public enum BottomSlotType
    {
        /// <summary>
        /// No slot. Some solvers will not be able to link model elements with default edges
        /// </summary>
        NoSlot,
        /// <summary>
        /// The classic slot used by the Preissmann 1-D solver
        /// </summary>
        Classic,
        /// <summary>
        /// Area preserving slot
        /// </summary>
        AreaPreserving
    }
}
