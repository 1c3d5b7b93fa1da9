using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;
using LANNOLOR.Mike1D.ResultDataAccess;

// ReSharper disable once CheckNamespace
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// A search proxy for the <see cref="IResultData"/> interface
    /// </summary>
    public class ResultDataSearch : IResultDataSearch
    {
        /// <summary>
        /// Wrapped result data; all index lookups below index into its Nodes, Reaches and
        /// Catchments lists, so those lists must not change after this object is built.
        /// </summary>
        private readonly IResultData _resultData;
        private readonly StringComparer _stringComparer;
        /// <summary>
        /// Node IDs may repeat, so each ID maps to every node index carrying it, in list order.
        /// This dictionary uses the default comparer, so node lookups stay case sensitive even when
        /// ignoreCase is true.
        /// </summary>
        private readonly Dictionary<string, List<int>> _nodes;
        /// <summary>
        /// Keyed by the reach object itself, so FindReachIndex only finds the very instances held
        /// by the result data.
        /// </summary>
        private readonly Dictionary<IRes1DReach, int> _reachListIndex;
        private readonly ReachSearcher<IRes1DReach> _reaches;
        private readonly Dictionary<string, DataSetContainer<IRes1DCatchment>> _catchments;
        /// <summary>
        /// One structure ID can occur at several grid points or reaches, so each ID maps to a list
        /// of locations.
        /// </summary>
        private readonly Dictionary<string, List<Res1DStructureLocation>> _structures;

        /// <summary>
        /// Keeps a catchment together with its position in the Catchments list, so both can come
        /// from a single lookup.
        /// </summary>
        private struct DataSetContainer<TT>
        {
            public TT DataSet;
            public int ListIndex;
            public DataSetContainer(TT dataset, int listIndex)
            {
                DataSet = dataset;
                ListIndex = listIndex;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultData"></param>
        public ResultDataSearch(IResultData resultData):this(resultData, null)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultData"></param>
        /// <param name="ignoreCase">If true, ignore case in string searches</param>
        public ResultDataSearch(IResultData resultData, bool? ignoreCase)
        {
            _resultData = resultData;
            // An explicit ignoreCase argument overrides the setting stored on the result data;
            // null falls back to it.
            var caseInsensitive = ignoreCase ?? resultData.IgnoreCase;
            _stringComparer = caseInsensitive ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            _nodes = new Dictionary<string, List<int>>(_stringComparer);
            _reaches = new ReachSearcher<IRes1DReach>(caseInsensitive);
            _reachListIndex = new Dictionary<IRes1DReach, int>();
            _catchments = new Dictionary<string, DataSetContainer<IRes1DCatchment>>(_stringComparer);
            _structures = new Dictionary<string, List<Res1DStructureLocation>>(_stringComparer);

            for (int i = 0; i < _resultData.Nodes.Count; i++)
            {
                // Indices are added in ascending order, so the first entry of each list is the
                // lowest node index with that ID.
                _nodes.AddToList(_resultData.Nodes[i].Id, i);
            }

            for (int i = 0; i < _resultData.Reaches.Count; i++)
            {
                var reach = _resultData.Reaches[i];
                // The span is taken before the grid point loop and used when the reach is added to
                // the searcher.
                var location = reach.LocationSpan();

                // Find structures
                for (int j = 0; j < reach.GridPoints.Count; j++)
                {
                    var gp = reach.GridPoints[j];
                    var sgp = gp as IRes1DStructureGridPoint;
                    // Only grid points that carry structures are scanned further.
                    if (sgp == null) continue;

                    for (int k = 0; k < sgp.Structures.Count; k++)
                    {
                        var structure = sgp.Structures[k];

                        // Structures without an ID cannot be keys and are left out of the lookup.
                        if (structure.Id == null) continue;

                        List<Res1DStructureLocation> list;
                        if (!_structures.TryGetValue(structure.Id, out list))
                        {
                            // Capacity 1 because most structure IDs are expected at a single
                            // location.
                            list = new List<Res1DStructureLocation>(1);
                            _structures.Add(structure.Id, list);
                        }

                        // The location is the reach name and the chainage of the grid point
                        // holding the structure.
                        list.Add(new Res1DStructureLocation { Structure = structure, Location = new Location(reach.Name, gp.Chainage) });
                    }
                }

                _reaches.Add(location, reach);
                // Throws if the same reach instance appears twice in the Reaches list.
                _reachListIndex.Add(reach, i);
            }

            for (int i = 0; i < _resultData.Catchments.Count; i++)
            {
                var catchment = _resultData.Catchments[i];

                // Catchment IDs must be unique under the chosen comparer; with ignoreCase, IDs
                // that differ only in case count as duplicates.
                if (_catchments.ContainsKey(catchment.Id))
                {
                    throw new Exception("Multiple catchments with same ID: " + catchment.Id);
                }

                _catchments.Add(catchment.Id, new DataSetContainer<IRes1DCatchment>(catchment, i));
            }
        }

        /// <summary>
        /// The proxy ResultData
        /// </summary>
        public IResultData ResultData
        {
            get { return _resultData; }
        }

        /// <summary>
        /// Find nodes from ID
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public IList<IRes1DNode> FindNodes(string nodeId)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                // Returns a view that maps the stored indices to nodes on access, not a copy of
                // the nodes.
                return new ListWrapper<int, IRes1DNode>(list, i => _resultData.Nodes[i]);
            }

            return null;
        }

        /// <summary>
        /// Find node indices from ID
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public IList<int> FindNodeIndices(string nodeId)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                // Returns the internal list itself; changing it changes later searches.
                return list;
            }

            return null;
        }

        /// <summary>
        /// Find a node from ID
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public IRes1DNode FindNode(string nodeId)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                // With duplicate IDs this gives the node with the lowest index.
                return _resultData.Nodes[list[0]];
            }

            return null;
        }

        /// <summary>
        /// Find a node index from ID
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public int FindNodeIndex(string nodeId)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                return list[0];
            }

            // -1 means no node has this ID.
            return -1;
        }

        /// <summary>
        /// Find a node from ID and type
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public T FindNode<T>(string nodeId) where T : class, IRes1DNode
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Returns the first node with this ID that is of type T, skipping others that
                    // share the ID.
                    var node = _resultData.Nodes[list[i]] as T;
                    if (node != null)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Find a node index from ID and type
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public int FindNodeIndex<T>(string nodeId)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // T has no class constraint here, so any type or interface test works.
                    if (_resultData.Nodes[list[i]] is T)
                    {
                        return list[i];
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Find a node from ID fulfilling the Match predicate
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public IRes1DNode FindNode(string nodeId, Func<IRes1DNode, bool> match)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var node = _resultData.Nodes[list[i]];
                    // The predicate runs on the nodes in index order and the first match wins.
                    if (match(node))
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find node index from ID fulfilling the Match predicate
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public int FindNodeIndex(string nodeId, Func<IRes1DNode, bool> match)
        {
            List<int> list;
            if (_nodes.TryGetValue(nodeId, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var node = _resultData.Nodes[list[i]];
                    if (match(node))
                    {
                        return list[i];
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Explicit interface version that returns the same list as the public method.
        /// </summary>
        System.Collections.IEnumerable IResultDataSearch.FindReaches(string reachName)
        {
            return FindReaches(reachName);
        }

        /// <summary>
        /// Find all reaches with the given name.
        /// </summary>
        /// <param name="reachName"></param>
        /// <returns></returns>
        public IList<IRes1DReach> FindReaches(string reachName)
        {
            return _reaches.FindReaches(reachName);
        }

        /// <summary>
        /// Find the reach section at the chainage.
        /// </summary>
        /// <param name="reachName"></param>
        /// <param name="chainage"></param>
        /// <returns></returns>
        public IRes1DReach FindReach(string reachName, double chainage)
        {
            // What a chainage outside every span gives is decided by ReachSearcher.
            return _reaches.FindReach(reachName, chainage);
        }

        /// <summary>
        /// Find the reach from the name and chainage
        /// </summary>
        /// <param name="reachName"></param>
        /// <param name="chainage"></param>
        /// <param name="downstream">If true, search downstream of the chainage</param>
        /// <returns></returns>
        public IRes1DReach FindReach(string reachName, double chainage, bool downstream)
        {
            return _reaches.FindReach(reachName, chainage, downstream);
        }

        /// <summary>
        /// Find the index of the reach
        /// </summary>
        /// <param name="reach"></param>
        /// <returns></returns>
        public int FindReachIndex(IRes1DReach reach)
        {
            int index;
            // Returns -1 for a reach not in this result data, including an equal copy that is a
            // different instance.
            if (_reachListIndex.TryGetValue(reach, out index))
            {
                return index;
            }

            return -1;
        }

        /// <summary>
        /// Find catchment from ID
        /// </summary>
        /// <param name="catchmentId"></param>
        /// <returns></returns>
        public IRes1DCatchment FindCatchment(string catchmentId)
        {
            DataSetContainer<IRes1DCatchment> container;
            if (_catchments.TryGetValue(catchmentId, out container))
            {
                return container.DataSet;
            }

            return null;
        }

        /// <summary>
        /// Find the index of a catchment from ID
        /// </summary>
        /// <param name="catchmentId"></param>
        /// <returns></returns>
        public int FindCatchmentIndex(string catchmentId)
        {
            DataSetContainer<IRes1DCatchment> container;
            if (_catchments.TryGetValue(catchmentId, out container))
            {
                return container.ListIndex;
            }

            return -1;
        }

        /// <summary>
        /// Find a structure using the ID
        /// </summary>
        /// <param name="structureId"></param>
        /// <returns>A location if any or null</returns>
        public ILocation FindStructure(string structureId)
        {
            List<Res1DStructureLocation> sl;
            if (!_structures.TryGetValue(structureId, out sl)) return null;
            
            // With several locations for the ID, the first one found while scanning reaches and
            // grid points is returned.
            return sl[0].Location;
        }

        /// <summary>
        /// Find a structure using the ID and type
        /// </summary>
        /// <param name="structureId"></param>
        /// <param name="structureType"></param>
        /// <returns>A location if any or null</returns>
        public ILocation FindStructure(string structureId, string structureType)
        {
            List<Res1DStructureLocation> sl;
            if (!_structures.TryGetValue(structureId, out sl)) return null;

            foreach (var structure in sl)
            {
                // The type is compared with the same case rule as the ID.
                if (_stringComparer.Equals(structure.Structure.Type, structureType))
                {
                    return structure.Location;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Find structures using the ID
        /// </summary>
        /// <param name="structureId"></param>
        /// <returns></returns>
        public IList<Res1DStructureLocation> FindStructures(string structureId)
        {
            List<Res1DStructureLocation> sl;
            if (!_structures.TryGetValue(structureId, out sl)) return null;

            // Returns the internal list itself, not a copy.
            return sl;
        }
    }
}
