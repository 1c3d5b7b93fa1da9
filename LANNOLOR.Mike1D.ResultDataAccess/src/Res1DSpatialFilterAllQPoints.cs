using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Res1DSpatialFilterAllQPoints
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DSpatialFilterAllQPoints : IRes1DSpatialFilter
    {
        /// <summary>
        /// Check if node is included
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkNode node)
        {
            return false;
        }

        /// <summary>
        /// Check if reach is included
        /// </summary>
        /// <param name="reach"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkReach reach)
        {
            return false;
        }

        /// <summary>
        /// Check if gridpoint is included
        /// </summary>
        /// <param name="reach"></param>
        /// <param name="gridPoint"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkReach reach, INetworkGridPoint gridPoint)
        {
            // Only grid points of type IRes1DQGridPoint are included; nodes, reaches, catchments
            // and globals never are.
            return gridPoint is IRes1DQGridPoint;
        }

        /// <summary>
        /// Check if catchment is included
        /// </summary>
        /// <param name="catchment"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkCatchment catchment)
        {
            return false;
        }

        /// <summary>
        /// Defines the global variables should be included
        /// </summary>
        /// <returns></returns>
        public bool IsIncludedGlobal()
        {
            return false;
        }
    }
}
