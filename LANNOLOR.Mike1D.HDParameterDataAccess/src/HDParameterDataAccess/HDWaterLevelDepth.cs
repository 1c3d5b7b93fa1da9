/*
 * Initial water level or depth value for one location: LevelBased selects how LevelDepth is read,
 * and Type marks special kinds such as FlushIn, which the interpolator treats separately.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public struct HDWaterLevelDepth
    {
        [DataMember(Name = "LevelBased")] public bool LevelBased;
        [DataMember(Name = "LevelDepth")] public double LevelDepth;
        [DataMember(Name = "Type")] public HDWaterLevelDepthTypes Type;

        /// <summary>
        /// The two-argument form always sets Type to Default, which is also the Type that
        /// interpolated values receive.
        /// </summary>
        public HDWaterLevelDepth(bool levelBased, double levelDepth)
        {
            LevelBased = levelBased;
            LevelDepth = levelDepth;
            Type = HDWaterLevelDepthTypes.Default;
        }

        public HDWaterLevelDepth(bool levelBased, double levelDepth, HDWaterLevelDepthTypes type)
        {
            LevelBased = levelBased;
            LevelDepth = levelDepth;
            Type = type;
        }
    }
}
