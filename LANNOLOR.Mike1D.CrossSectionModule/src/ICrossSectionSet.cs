/*
 * Holds the cross sections of one reach and decides which cross sections a filter lets through.
 * ReachCrossSections works in one of two modes. In the first it keeps a sorted list keyed by
 * chainage. In the global mode, marked by that list being null, one cross section stands for the
 * whole reach. StandardCrossSectionFilter tests a cross section against optional branch-ID,
 * topo-ID and rectangular-area criteria. Each criterion applies only once it has been given a
 * value, and the area criterion's active flag is rebuilt after data-contract deserialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Collections;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Reach and topo IDs come from the CSID. Count and enumeration read the single global field
    /// when the sorted list is null, and the list otherwise.
    /// </summary>
    public class ReachCrossSections : IEnumerable<ICrossSection>
    {
        private readonly CrossSectionData.CSID _csid;
        /// <summary>
        /// Keyed by chainage, so enumeration yields cross sections in ascending chainage; null
        /// marks the set as global.
        /// </summary>
        private SortedList<double, ICrossSection> _chainageSortedCrossSections;
        private ICrossSection _globalCrossSection;

        /// <summary>
        /// With useGlobalCrossSection true the list is not created, so the set starts global with
        /// no global cross section until GlobalCrossSection is set.
        /// </summary>
        internal ReachCrossSections(CrossSectionData.CSID csid, bool useGlobalCrossSection)
        {
            _csid = csid;

            if (!useGlobalCrossSection)
                _chainageSortedCrossSections = new SortedList<double, ICrossSection>();

        }

        /// <summary>
        /// Starts global: the list stays null and the given cross section serves the whole reach.
        /// </summary>
        internal ReachCrossSections(CrossSectionData.CSID csid, ICrossSection globalCrossSection)
        {
            _csid = csid;
            _globalCrossSection = globalCrossSection;
        }

        #region Properties
        public string ReachId
        {
            get
            {
                return _csid.ReachID;
            }
        }

        public string TopoId
        {
            get { return _csid.TopoID; }
        }

        public bool IsGlobal()
        {
            return _chainageSortedCrossSections == null;
        }

        /// <summary>
        /// Drops every chainage-keyed cross section by nulling the list; the global field is left
        /// as it was, so it may still be null until set.
        /// </summary>
        internal void ToGlobal()
        {
            _chainageSortedCrossSections = null;
        }

        /// <summary>
        /// A global set reports 1 even when no global cross section has been assigned.
        /// </summary>
        public int Count
        {
            get
            {
                if (IsGlobal())
                    return 1;

                return _chainageSortedCrossSections.Count;
            }
        }

        public ICrossSection GlobalCrossSection
        {
            get { return _globalCrossSection; }
            // Only a global set accepts a global cross section; on a chainage-keyed set it throws
            // rather than switching mode.
            set
            {
                if (!IsGlobal())
                {
                    throw new Mike1DException("The set is not a global set. You can not set the GlobalCrossSection on a non-global set");
                }
                _globalCrossSection = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the list field itself, so callers see and change the live list; a global set
        /// returns null.
        /// </summary>
        public SortedList<double, ICrossSection> GetChainageSortedCrossSections()
        {
            return _chainageSortedCrossSections;
        }

        /// <summary>
        /// Checks run in order: global set, missing location, duplicate chainage. A rejected cross
        /// section is either reported as a warning and skipped, or, when diagnostics is null,
        /// causes an exception.
        /// </summary>
        public void Add(ICrossSection cs, IDiagnostics diagnostics)
        {
            if (IsGlobal())
            {
                if (diagnostics != null)
                    diagnostics.Warning(new DiagnosticItemID("XS_WAR_ReachHasGlobalXS"));
                else
                    throw new Mike1DException(Mike1D.Generic.LANNOLOR_Mike1D_Generic.ResourceManager.GetString("XS_WAR_ReachHasGlobalXS"));
                return;
            }
            if (cs.Location == null)
            {
                if (diagnostics != null)
                    diagnostics.Warning(new DiagnosticItemID("XS_WAR_XSWithoutLocation"));
                else
                    throw new Mike1DException(Mike1D.Generic.LANNOLOR_Mike1D_Generic.ResourceManager.GetString("XS_WAR_XSWithoutLocation"));
                return;
            }
            // Duplicates are found by exact equality of the double chainage, so 100.0 and
            // 100.0000001 are kept as separate entries.
            if (_chainageSortedCrossSections.ContainsKey(cs.Location.Chainage))
            {
                if (diagnostics != null)
                    diagnostics.Warning(new DiagnosticItemID("XS_WAR_DuplicateXS"));
                else
                    throw new Mike1DException(
                        string.Format(
                            Mike1D.Generic.LANNOLOR_Mike1D_Generic.ResourceManager.GetString(
                                "XS_WAR_DuplicateXS"), Environment.NewLine, cs.Location));
                return;
            }
            _chainageSortedCrossSections.Add(cs.Location.Chainage, cs);
        }

        /// <summary>
        /// A global set yields its global cross section once; otherwise cross sections come out in
        /// ascending chainage order.
        /// </summary>
        public IEnumerator<ICrossSection> GetEnumerator()
        {
            if (IsGlobal())
                return new SingleEnumerator<ICrossSection>(_globalCrossSection);
            return _chainageSortedCrossSections.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }


    [ComVisible(true)]
    [ClassInterface( ClassInterfaceType.None )]
    [Guid("41D64C48-649C-4C89-BBB8-67F0D14F1DAE")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class StandardCrossSectionFilter : ICrossSectionFilter, IExtensibleDataObject
    {
        /// <summary>
        /// Area bounds and the partial flag are serialized as fields. The active flags below are
        /// not, and are rebuilt after deserialization.
        /// </summary>
        [DataMember(Name = "XMin")]
        double _xmin = Util.UndefinedDouble;
        [DataMember(Name = "XMax")]
        double _xmax = Util.UndefinedDouble;
        [DataMember(Name = "YMin")]
        double _ymin = Util.UndefinedDouble;
        [DataMember(Name = "YMax")]
        double _ymax = Util.UndefinedDouble;
        [DataMember(Name = "IncludePartiallyWithinArea")]
        bool _bIncludePartiallyWithinArea;

        /// <summary>
        /// Branch and topo-ID lists are serialized through their properties, so the property
        /// setters recompute the matching active flags.
        /// </summary>
        string[] _sBranches = new string[0];
        string[] _sTopoIDs = new string[0];

        /// <summary>
        /// Each flag switches its criterion on; a criterion that is off lets every cross section
        /// through.
        /// </summary>
        bool _bBranchesActive;
        bool _bTopoIDsActive;
        bool _bAreaActive;


        public StandardCrossSectionFilter()
        {
        }


        #region ICrossSectionFilter Members

        /// <summary>
        /// Get/Set the Branches of this filter
        /// </summary>
        [DataMember(Name = "Branches")]
        public string[] Branches
        {
            get
            {
                return _sBranches;
            }
            // A null or empty array switches the branch criterion off. An empty array is still
            // stored as given.
            set
            {
                if (value != null)
                {
                    _bBranchesActive = value.Length > 0;
                    _sBranches = value;
                }
                else
                {
                    _bBranchesActive = false;
                    _sBranches = new string[0];
                }
            }
        }

        /// <summary>
        /// Get/Set the TopoIDs of this filter
        /// </summary>
        [DataMember(Name = "TopoIds")]
        public string[] TopoIDs
        {
            get { return _sTopoIDs; }
            set
            {
                if (value != null)
                {
                    _bTopoIDsActive = value.Length > 0;
                    _sTopoIDs = value;
                }
                else
                {
                    _bTopoIDsActive = false;
                    _sTopoIDs = new string[0];
                }
            }
        }

        /// <summary>
        /// Rejects inverted bounds. The area test becomes active only if none of the four bounds
        /// equals Util.UndefinedDouble, so giving that value for any bound switches the test off
        /// while the other bounds are still stored.
        /// </summary>
        public void SetArea(double xmin, double ymin, double xmax, double ymax, bool bIncludePartiallyWithinArea)
        {
            if (xmin > xmax || ymin > ymax)
                throw new ArgumentException("Min X or Y is larger than max X or Y");
            _xmin = xmin;
            _xmax = xmax;
            _ymin = ymin;
            _ymax = ymax;
            _bIncludePartiallyWithinArea = bIncludePartiallyWithinArea;
            _bAreaActive = ((xmin != Util.UndefinedDouble) && (xmax != Util.UndefinedDouble) &&
                            (ymin != Util.UndefinedDouble) && (ymax != Util.UndefinedDouble));
        }

        public void GetArea(out double xmin, out double ymin, out double xmax, out double ymax, out bool bIncludePartiallyWithinArea)
        {
            xmin = _xmin;
            xmax = _xmax;
            ymin = _ymin;
            ymax = _ymax;
            bIncludePartiallyWithinArea = _bIncludePartiallyWithinArea;
        }
        #endregion

        /// <summary>
        /// Case-insensitive linear search over the branch list.
        /// </summary>
        internal bool PassesBranchFilter(string sBranch)
        {
            if (!_bBranchesActive)
                return true;
            foreach (string branch in _sBranches)
            {
                if (String.Compare(branch, sBranch, true) == 0)
                    return true;
            }
            return false;
        }

        internal bool PassesTopoIDFilter(string sTopoID)
        {
            if (!_bTopoIDsActive)
                return true;
            foreach (string topoID in _sTopoIDs)
            {
                if (String.Compare(topoID, sTopoID, true) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Passes when every coordinate lies in the rectangle; an empty sequence also passes,
        /// because allInside starts true. Otherwise it fails unless partial inclusion is on. In
        /// that case it passes if any point is inside or if any segment between consecutive points
        /// crosses the rectangle. For example, a two-point line with both ends outside, on opposite
        /// sides of the rectangle, passes only through the segment test.
        /// </summary>
        internal bool PassesSpatial(ICoordinateSequence coords)
        {
            if (!_bAreaActive)
                return true;
            bool allInside = true;
            bool anyInside = false;
            for (int i = 0; i < coords.Count; i++)
            {
                ICoordinate coord = coords[i];
                if (ComputationalGeometry.PointIsInRectangle(coord.X, coord.Y, _xmin, _ymin, _xmax, _ymax))
                {
                    anyInside = true;
                }
                else
                {
                    allInside = false;
                }
            }
            if (allInside)
                return true;
            if (!_bIncludePartiallyWithinArea)
                return false;
            if (anyInside)
                return true;

            // Starting at 1 pairs each point with the one before it; a single point lying outside
            // has no segments and fails here.
            for (int i = 1; i < coords.Count; i++)
            {
                ICoordinate start = coords[i - 1];
                ICoordinate stop = coords[i];
                if (ComputationalGeometry.LineIntersectsRectangle(start.X, start.Y, stop.X, stop.Y, _xmin, _ymin, _xmax, _ymax))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The branch criterion is matched against the location ID. The checks short-circuit, so
        /// the spatial loop runs only when both ID checks pass.
        /// </summary>
        public bool Passes(ICrossSection cs)
        {
            return PassesBranchFilter(cs.Location.ID) && PassesTopoIDFilter(cs.TopoID) && PassesSpatial(cs.Coordinates);
        }

        /// <summary>
        /// Only the area fields come back as fields, so SetArea is rerun to restore _bAreaActive;
        /// it also throws if the stored bounds are inverted.
        /// </summary>
        [OnDeserialized()]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            SetArea(_xmin, _ymin, _xmax, _ymax, _bIncludePartiallyWithinArea);
        }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps data members this type does not know, so they survive a read-then-write round
        /// trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get {
                return theData;
            }

            set {
               theData = value;
            }
        }

        System.Runtime.Serialization.ExtensionDataObject theData;
        #endregion


    }
}
