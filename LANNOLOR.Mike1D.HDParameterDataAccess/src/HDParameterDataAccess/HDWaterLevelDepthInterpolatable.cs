/*
 * Interpolates initial water level or depth values between an upstream and a downstream location;
 * it refuses to blend when either end is FlushIn and returns one end unchanged when the two ends
 * disagree on LevelBased.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class HDWaterLevelDepthInterpolatable : IInterpolatable<HDWaterLevelDepth> 
	{
        public bool CanInterpolate(double bRatio, HDWaterLevelDepth usvalue, HDWaterLevelDepth dsvalue)
        {
            if (usvalue.Type == HDWaterLevelDepthTypes.FlushIn ||
                dsvalue.Type == HDWaterLevelDepthTypes.FlushIn)
            {
                return false;
            }
            return true;
        }

        public HDWaterLevelDepth Interpolate(double dsratio, HDWaterLevelDepth usvalue, HDWaterLevelDepth dsvalue)
        {
            // If one end is FlushIn, that end is returned unchanged, and if both are, the upstream
            // value wins, so FlushIn never enters a blended value.
            if (usvalue.Type == HDWaterLevelDepthTypes.FlushIn || dsvalue.Type == HDWaterLevelDepthTypes.FlushIn)
            {
                if (usvalue.Type == HDWaterLevelDepthTypes.FlushIn && dsvalue.Type == HDWaterLevelDepthTypes.FlushIn)
                {
                    return usvalue;
                }
                if (usvalue.Type == HDWaterLevelDepthTypes.FlushIn)
                {
                    return usvalue;
                }
                return dsvalue;
            }
            if (usvalue.LevelBased == dsvalue.LevelBased)
            {
                // With dsratio 0.4, upstream 2.0 and downstream 3.0, the result is 0.6*2.0 +
                // 0.4*3.0 = 2.4, and the new value's Type is Default.
                var levelDepth = (1 - dsratio) * usvalue.LevelDepth + dsratio * dsvalue.LevelDepth;
                return new HDWaterLevelDepth(usvalue.LevelBased, levelDepth);
            }
            // Mixed kinds are not blended; the end that is not level based is returned whole.
            if (!usvalue.LevelBased)
            {
                return usvalue;
            }
            return dsvalue;
        }
    }
}
