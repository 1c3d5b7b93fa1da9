using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// The Res1DSpatialFilterAll specifies that all nodes and reaches should be included when getting results using the IResult object.
    /// </summary>
    [Guid("C363282E-88CD-4c2e-A4F1-FD2FC50D81A3")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    public class Res1DSpatialFilterAll : IRes1DSpatialFilter
    {
        [DataMember(Name = "Nodes")] private readonly bool _includeAllNodes;

        [DataMember(Name = "Reaches")] private readonly bool _includeAllReaches;

        [DataMember(Name = "Catchments")] private readonly bool _includeAllCatchments;

        [DataMember(Name = "Gridpoints")] private readonly bool _includeAllGridpoints;

        [DataMember(Name = "Global")] private readonly bool _includeGlobal;

        public Res1DSpatialFilterAll()
        {
            _includeAllNodes = true;
            _includeAllReaches = true;
            _includeAllCatchments = true;
            _includeAllGridpoints = true;
            _includeGlobal = true;
        }

        /// <param name="includeAllNodes"></param>
        /// <param name="includeAllReaches"></param>
        /// <param name="includeAllGridpoints"></param>
        /// <param name="includeGlobal"></param>
        public Res1DSpatialFilterAll(bool includeAllNodes, bool includeAllReaches, bool includeAllGridpoints, bool includeGlobal)
        {
            _includeAllNodes = includeAllNodes;
            _includeAllReaches = includeAllReaches;
            _includeAllGridpoints = includeAllGridpoints;
            _includeGlobal = includeGlobal;
        }

        /// <summary>
        /// Check if node is included
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkNode node)
        {
            return _includeAllNodes;
        }

        /// <summary>
        /// Check if reach is included
        /// </summary>
        /// <param name="reach"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkReach reach)
        {
            return _includeAllReaches;
        }

        /// <summary>
        /// Check if gridpoint is included
        /// </summary>
        /// <param name="reach"></param>
        /// <param name="gridPoint">The grid point to check if included</param>
        /// <returns></returns>
        public bool IsIncluded(INetworkReach reach, INetworkGridPoint gridPoint)
        {
            return _includeAllGridpoints;
        }

        /// <summary>
        /// Check if catchment is included
        /// </summary>
        /// <param name="catchment"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkCatchment catchment)
        {
            return _includeAllCatchments;
        }

        /// <summary>
        /// Defines the global variables should be included
        /// </summary>
        /// <returns></returns>
        public bool IsIncludedGlobal()
        {
            return _includeGlobal;
        }
    }
}
