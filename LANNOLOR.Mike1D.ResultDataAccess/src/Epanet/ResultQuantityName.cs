/*
 * String constants naming result quantities, in three groups: EPANET node quantities (demand,
 * head, pressure, water quality), EPANET link quantities, and water-hammer quantities.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class ResultQuantityName
    {
        // EPANET
        public const string EpanetNodeDemand = "Demand";
        public const string EpanetNodeHead = "Head";
        public const string EpanetNodePressure = "Pressure";
        public const string EpanetNodeWaterQuality = "WaterQuality";

        public const string EpanetLinkFlow = "Flow";
        public const string EpanetLinkVelocity = "Velocity";
        public const string EpanetLinkHeadlossPer1000Unit = "HeadlossPer1000Unit";
        public const string EpanetLinkAvgWaterQuality = "AvgWaterQuality";
        public const string EpanetLinkStatusCode = "StatusCode";
        public const string EpanetLinkSetting = "Setting";
        public const string EpanetLinkReactorRate = "ReactorRate";
        public const string EpanetLinkFrictionFactor = "FrictionFactor";

        // Water hammer

        public const string WaterHammerHead = "Water hammer Head";
        /// <summary>
        /// The water-hammer names share a common prefix, which keeps them distinct from EPANET
        /// names such as Head and Flow.
        /// </summary>
        public const string WaterHammerPressure = "Water hammer Pressure";
        public const string WaterHammerFlow = "Water hammer Flow";
        public const string WaterHammerVelocity = "Water hammer Velocity";
        /// <summary>
        /// The water depth, water volume, air volume, discharge and air flow names are the quantity
        /// IDs MuWhrxBridge gives its air chamber and air valve data items, so changing one renames
        /// those items.
        /// </summary>
        public const string WaterHammerWaterDepth = "Water hammer Water depth";
        public const string WaterHammerWaterVolume = "Water hammer Water volume";
        public const string WaterHammerAirVolume = "Water hammer Air volume";
        public const string WaterHammerDischarge = "Water hammer Discharge";
        public const string WaterHammerAirFlow = "Water hammer Air flow";
    }
}
