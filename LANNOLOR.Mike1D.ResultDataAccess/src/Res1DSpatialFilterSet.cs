using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// The Res1DSpatialFilterSet is used to specify which nodes, reaches and catchments should be included when getting results using the IResult object.
    /// </summary>
    [Guid("8D66E9DE-32C5-4694-982D-985413D49721")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    public class Res1DSpatialFilterSet : IRes1DSpatialFilter
    {
        /// <summary>
        /// Contains the nodeids of the nodes to be included when the method IsIncluded has been called
        /// </summary>
        private HashSet<string> _nodes;

        /// <summary>
        /// Contains the Ids of the reaches to be included when the method IsIncluded has been called
        /// </summary>
        private HashSet<string> _reaches;

        /// <summary>
        /// Contains the ids of the catchments to be included when the method IsIncluded has been called
        /// </summary>
        private HashSet<string> _catchments;

        /// <summary>
        /// Computed from _ignoreCase on each use, so the set setters depend on _ignoreCase already
        /// being set.
        /// </summary>
        private StringComparer _comparer => _ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

        /// <summary>
        /// Order 0 makes IgnoreCase deserialize before the sets, so they are built with the right
        /// comparer.
        /// </summary>
        [DataMember(Name = "IgnoreCase", Order = 0)]
        private bool _ignoreCase;

        [DataMember(Name = "Nodes", Order = 1)] private string[] _nodesSerialized
        {
            // A null set throws on serialization; the constructors always create all three.
            get => _nodes.ToArray();
            set => _nodes = new HashSet<string>(value, _comparer);
        }

        [DataMember(Name = "Reaches", Order = 1)]
        private string[] _reachesSerialized
        {
            get => _reaches.ToArray();
            set => _reaches = new HashSet<String>(value, _comparer);
        }

        [DataMember(Name = "Catchments", Order = 1)]
        private string[] _catchmentsSerialized
        {
            get => _catchments.ToArray();
            set => _catchments = new HashSet<String>(value, _comparer);
        }

        /// <summary>
        /// Contains the nodeids of the nodes to be included when the method IsIncluded has been called
        /// </summary>
        public HashSet<string> Nodes => _nodes;

        /// <summary>
        /// Contains the Ids of the reaches to be included when the method IsIncluded has been called
        /// </summary>
        public HashSet<string> Reaches => _reaches;

        /// <summary>
        /// Contains the ids of the catchments to be included when the method IsIncluded has been called
        /// </summary>
        public HashSet<string> Catchments => _catchments;

        /// <summary>
        /// Set constructor
        /// </summary>
        public Res1DSpatialFilterSet() : this(true)
        {
        }
        
        /// <summary>
        /// Set constructor. The res1d is case insensitive if <code>ignorecase</code> is <code>true</code>.
        /// </summary>
        public Res1DSpatialFilterSet(bool ignoreCase)
        {
            _ignoreCase = ignoreCase;
            _nodes = new HashSet<string>(_comparer);
            _reaches = new HashSet<string>(_comparer);
            _catchments = new HashSet<string>(_comparer);
        }

        /// <summary>
        /// Returns a boolean indicating if node is to be included in the result set
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkNode node)
        {
            return (_nodes.Contains(node.ID));
        }

        /// <summary>
        /// Returns a boolean indicating if reach is to be included in the result set
        /// </summary>
        /// <param name="reach"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkReach reach)
        {
            return (_reaches.Contains(reach.LocationSpan.ID));
        }

        /// <summary>
        /// Returns a boolean indicating if gridpoint is to be included in the result set
        /// </summary>
        /// <param name="reach"></param>
        /// <param name="gridPoint"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkReach reach, INetworkGridPoint gridPoint)
        {
            // A grid point is included exactly when its reach is; the grid point itself is not
            // checked.
            return (_reaches.Contains(reach.LocationSpan.ID));
        }
        
        /// <summary>
        /// Returns a boolean indicating if catchment is to be included in the result set
        /// </summary>
        /// <param name="catchment"></param>
        /// <returns></returns>
        public bool IsIncluded(INetworkCatchment catchment)
        {
            // A catchment matches by either its ID or its name.
            return (_catchments.Contains(catchment.ID) || _catchments.Contains(catchment.CatchmentName));
        }

        /// <summary>
        /// Defines the global variables should be included
        /// </summary>
        /// <returns></returns>
        public bool IsIncludedGlobal()
        {
            return false;
        }

        /// <summary>
        /// When deserializing data from previous serialized versions (before the ignorecase feature)
        /// Set ignorecase to true to keep previous behaviour
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            // Runs before members are read, so data without an IgnoreCase member keeps ignorecase
            // true; when the member is present it overrides this.
            _ignoreCase = true;
        }
    }
}
