namespace LANNOLOR.EPANetResult.EpanetResultWrapper
{
    /// <summary>
    /// Enum for type of multi-compartment item.
    /// </summary>
    public enum ResxItemType
    {
        /// <summary>
        /// Undefined is -1 so that the first real item, Volume, stays at 0 and the remaining items
        /// keep consecutive numbers.
        /// </summary>
        Undefined = -1, //!< undefined
        Volume = 0,            //!< volume
        VolumePercentage, //!< volume percentage
        PDDDemandRequest,         //!< Water Usage Requested
        PDDDemandDelivered,        //!< Water Usage
    }
}
