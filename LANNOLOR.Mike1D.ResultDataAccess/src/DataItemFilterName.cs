using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class DataItemFilterName : IDataItemFilter
    {
        private readonly IResultData _resultData;

        /// <summary>
        /// Hashset of IDs of nodes to be included
        /// </summary>
        private HashSet<string> _nodes;

        /// <summary>
        /// Hashset of IDs of reaches to be included
        /// </summary>
        private HashSet<string> _reaches;

        /// <summary>
        /// Hashset of IDs of catchments to be included
        /// </summary>
        private HashSet<string> _catchments;

        /// <param name="resultData"></param>
        public DataItemFilterName(IResultData resultData) : this(resultData, null) {}

        /// <param name="resultData"></param>
        /// <param name="ignoreCase"></param>
        public DataItemFilterName(IResultData resultData, bool? ignoreCase)
        {
            _resultData = resultData;
            // An explicit ignoreCase wins; null falls back to the result data's IgnoreCase
            // setting.
            var comparer = ignoreCase ?? resultData.IgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            _nodes = new HashSet<string>(comparer);
            _reaches = new HashSet<string>(comparer);
            _catchments = new HashSet<string>(comparer);
        }

        /// <summary>
        /// Hashset of IDs of nodes to be included
        /// </summary>
        public HashSet<string> Nodes
        {
            get => _nodes;
            set => _nodes = value;
        }

        /// <summary>
        /// Hashset of IDs of reaches to be included
        /// </summary>
        public HashSet<string> Reaches 
        {
            get => _reaches;
            set => _reaches = value;
        }

        /// <summary>
        /// Hashset of IDs of catchments to be included
        /// </summary>
        public HashSet<string> Catchments
        {
            get => _catchments;
            set => _catchments = value;
        }

        /// <summary>
        /// Returns whether a dataitem should be included
        /// </summary>
        /// <param name="dataItem"></param>
        public bool Include(IDataItem dataItem)
        {
            if (dataItem.ItemTypeGroup == ItemTypeGroup.NodeItem)
            {
                IRes1DNode node = _resultData.Nodes[dataItem.NumberWithinGroup];
                // A null set includes all items of the group, while an empty set excludes all of
                // them.
                if (_nodes == null || _nodes.Contains(node.Id))
                    return true;
                return false;
            }
            
            if (dataItem.ItemTypeGroup == ItemTypeGroup.ReachItem || dataItem.ItemTypeGroup == ItemTypeGroup.ReachStructureItem)
            {
                // Reaches are matched by Name, while nodes and catchments are matched by Id.
                IRes1DReach reach = _resultData.Reaches[dataItem.NumberWithinGroup];
                if (_reaches == null || _reaches.Contains(reach.Name))
                    return true;
                return false;
            }

            if (dataItem.ItemTypeGroup == ItemTypeGroup.CatchmentItem || dataItem.ItemTypeGroup == ItemTypeGroup.CatchmentSurfaceItem)
            {
                IRes1DCatchment catchment = _resultData.Catchments[dataItem.NumberWithinGroup];
                if (_catchments == null || _catchments.Contains(catchment.Id))
                    return true;
                return false;
            }

            // Items of any other group are always included.
            return true;
        }
    }
}
