/*
 * Stores cross sections grouped by a key of reach ID plus topo ID, and answers location queries
 * against them: exact, tolerant, closest, neighbour and span lookups, plus extrapolation and
 * interpolation. The value for each key is either one global cross section that serves the whole
 * reach or a chainage-sorted list of local ones. A global entry rejects any later addition under
 * its key. Add and AddGlobal fill the map and keep a running count. ElevateReachGlobal can later
 * turn a lone local section at chainage -1 into a global entry. GetCrossSection then returns a
 * stored, extrapolated or interpolated section, depending on where the requested chainage falls
 * among the stored ones.
 */
namespace LANNOLOR.Mike1D.CrossSectionModule
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using LANNOLOR.Mike1D.Generic;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("97e5259a-952e-49a0-a381-62972f301c45")]
    public class CrossSectionData : AbstractDataAccess, IEnumerable<ICrossSection>
    {
        #region Private Variables, Constructors and Properties

        /// <summary>
        /// Keys sort by reach ID first and topo ID second, both case-insensitively, so ("Reach1",
        /// "a") and ("REACH1", "A") address the same entry.
        /// </summary>
        private readonly SortedDictionary<CSID, ReachCrossSections> _crossSectionMap =
            new SortedDictionary<CSID, ReachCrossSections>();

        /// <summary>
        /// When set, some add and lookup errors are recorded here instead of being thrown; when
        /// null, mixing global and local sections in AddGlobal throws.
        /// </summary>
        private Diagnostics _runtimeDiagnostics;
        /// <summary>
        /// Number of accepted cross sections, where a global entry counts as one. It is raised by
        /// AddGlobal, lowered by the remove methods and reset by Clear. ElevateReachGlobal does not
        /// change it, because it only changes how an existing section is stored.
        /// </summary>
        private int _count;
        private XSInterpolationTypes _xsInterpolationType;

        public Diagnostics RuntimeDiagnostics
        {
            get { return _runtimeDiagnostics; }
            set { _runtimeDiagnostics = value; }
        }

        public void CreateRuntimeDiagnostics()
        {
            _runtimeDiagnostics = new Diagnostics();
        }

        public int Count
        {
            get { return _count; }
        }

        public void Clear()
        {
            _crossSectionMap.Clear();
            _count = 0;
        }

        /// <summary>
        /// Selects the path GetCrossSection takes between two stored sections; only
        /// ProcessedTopDown and Raw are handled, and any other value makes GetCrossSection throw
        /// NotImplementedException.
        /// </summary>
        public XSInterpolationTypes XSInterpolationType
        {
            get { return _xsInterpolationType; }
            set { _xsInterpolationType = value; }
        }

        /// <summary>
        /// To support duplicated locations and make true object copying more easy
        /// To distinguish from local cross sections such that 'real' chainages can be
        /// used for both.
        /// </summary>
        internal class CSID : IComparable
        {
            public string ReachID, TopoID;

            internal CSID(string reachID, string topoID)
            {
                this.ReachID = reachID;
                this.TopoID = topoID;
            }

            public override string ToString()
            {
                return "Reach ID: " + ReachID + ", todo ID: " + TopoID;
            }

            /// <summary>
            /// For adding and searching in SortedDictionary
            /// </summary>
            /// <param name="obj">The object</param>
            /// <returns> Comparison result </returns>
            public int CompareTo(object obj)
            {
                // The reach ID decides the order and the topo ID only breaks ties; any argument
                // that is not a CSID returns -1, so this key sorts before it.
                if(obj is CSID csid)
                {
                    int c = StringComparer.OrdinalIgnoreCase.Compare(ReachID, csid.ReachID);
                    if(c == 0)
                        return StringComparer.OrdinalIgnoreCase.Compare(TopoID, csid.TopoID);
                    else
                        return c;
                }
                else
                    return -1;
            }
        }

        #endregion

        #region Add

        /// <summary>
        /// Adds a local cross section; its Location must already be set, because AddGlobal casts it
        /// to Location to read the reach ID.
        /// </summary>
        public void Add(ICrossSection cs)
        {
            this.AddGlobal(cs, null);
        }

        /// <summary>
        /// A null reachID means a local add keyed by the section's own location; a non-null reachID
        /// stores the section as the global section of that reach and topo ID.
        /// </summary>
        public void AddGlobal(ICrossSection cs, String reachID)
        {
            CSID xsid;
            if(reachID == null)
            {
                if(cs.Location == null)
                {
                    throw new ArgumentException("Adding a crossSection to the collection, it must have a Location (or be added as global)");
                }

                xsid = new CSID(((Location)cs.Location).ID, cs.TopoID);
            }
            else
            {
                // Add implicit global location and create new CSID like the Location has not been specified 
                if(cs.Location == null)
                {
                    // A global section without a location gets a placeholder ZLocation on the
                    // reach built with -1, the same value ElevateReachGlobal tests chainages
                    // against.
                    cs.Location = new ZLocation(reachID, -1);
                }

                xsid = new CSID(reachID, cs.TopoID);
            }

            ReachCrossSections rcs;
            // For an existing key, a global entry rejects the new section, while a local entry
            // falls through and receives it in the final block when reachID is null.
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                if(rcs.IsGlobal())
                {
                    // With diagnostics attached, the error is only recorded and execution
                    // continues, so callers gathering errors must inspect the diagnostics
                    // afterwards.
                    if(_runtimeDiagnostics != null)
                    {
                        _runtimeDiagnostics.RuntimeError(new DiagnosticItemID("XS_ERR_MixingGlobalAndLocalXSNotAllowed"));
                    }
                    else
                    {
                        throw new Mike1DException("Reach " + ((Location)cs.Location).ID + " already has a globally defined cross section. There cannot be multiple global cross sections on the same reach, and global and local cross sections cannot be mixed.");
                    }
                }
            }
            else
            {
                // New Reach 
                if(reachID == null)
                {
                    // Use chainage for sorting
                    rcs = new ReachCrossSections(xsid, false);
                }
                else
                {
                    // Store a global cross section at first element in list
                    rcs = new ReachCrossSections(xsid, cs);
                    // The constructor already stored the global section, so it is counted here;
                    // local sections are counted in the final block, giving one increment per
                    // accepted section.
                    _count++;
                }

                // The entry is registered before the local section is added, so the final block
                // treats new and existing local entries the same way.
                _crossSectionMap.Add(xsid, rcs);
            }

            // Reach does exists, different handling of existing global crossSections when adding new ones with an existing reach ID
            if(reachID == null)
            {
                // Only local additions reach this step; global ones were stored or rejected above.
                rcs.Add(cs, _runtimeDiagnostics);
                _count++;
            }
        }

        /// <summary>
        /// Converts each local entry that holds exactly one section at chainage -1 into a global
        /// entry that uses that section; entries with more sections or other chainages stay local.
        /// </summary>
        public void ElevateReachGlobal()
        {
            foreach(ReachCrossSections rcs in _crossSectionMap.Values)
            {
                if(!rcs.IsGlobal() && rcs.Count == 1)
                {
                    ICrossSection s = rcs.GetChainageSortedCrossSections().Values[0];
                    // Chainage plus one near zero means chainage is about -1; -0.9995 passes the
                    // 0.001 tolerance, but -0.99 does not.
                    if(Math.Abs(((Location)s.Location).Chainage + 1.0) < 0.001)
                    {
                        rcs.ToGlobal();
                        rcs.GlobalCrossSection = s;
                    }
                }
            }
        }

        #endregion

        #region Find

        /// <summary>
        /// Note this method will not extrapolate or interpolate if the cs is not found. use GetCrossSection. 
        /// </summary>
        /// <param name="location"></param>
        /// <param name="topoID"></param>
        /// <returns></returns>
        public ICrossSection FindCrossSection(ILocation location, string topoID)
        {
            // For a global entry the single section is returned whatever chainage is asked for.
            CSID xsid = new CSID(location.ID, topoID);

            ReachCrossSections rcs;
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                if(rcs.IsGlobal())
                {
                    return rcs.GlobalCrossSection;
                }

                // An exact chainage key is tried first, which is the cheap lookup in the sorted
                // list.
                if(rcs.GetChainageSortedCrossSections().TryGetValue(location.Chainage, out ICrossSection result))
                {
                    return result;
                }

                // Ad-hoc mode to find a cross section close to the chainage 
                foreach(KeyValuePair<double, ICrossSection> entry in rcs.GetChainageSortedCrossSections())
                {
                    // If there is no exact key, the first section in chainage order within 0.01 is
                    // returned; a request at 100.005 finds a section stored at 100.0. Nothing is
                    // interpolated, and null comes back when no section matches.
                    if(Math.Abs(entry.Key - location.Chainage) < 0.01)
                    {
                        return entry.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves global and exact matches the same way as FindCrossSection, then returns the
        /// nearest stored section at any distance. It returns null only for an unknown key or an
        /// empty reach list.
        /// </summary>
        public ICrossSection FindClosestCrossSection(ILocation location, string topoID)
        {
            CSID xsid = new CSID(location.ID, topoID);

            ReachCrossSections rcs;
            ICrossSection closest = null;
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                if(rcs.IsGlobal())
                {
                    return rcs.GlobalCrossSection;
                }

                if(rcs.GetChainageSortedCrossSections().TryGetValue(location.Chainage, out ICrossSection result))
                {
                    return result;
                }

                // Ad-hoc mode to find a cross section close to the chainage 
                double closestDistance = double.MaxValue;
                foreach(KeyValuePair<double, ICrossSection> entry in rcs.GetChainageSortedCrossSections())
                {
                    double distance = Math.Abs(entry.Key - location.Chainage);
                    // The strict less-than keeps the lower chainage on ties; with sections at 10
                    // and 20, a query at 15 returns the one at 10.
                    if(distance < closestDistance)
                    {
                        closestDistance = distance;
                        closest = entry.Value;    
                    }
                }
            }

            return closest;
        }

        public Boolean RemoveCrossSection(ILocation location, string topoID)
        {
            CSID xsid = new CSID(location.ID, topoID);

            ReachCrossSections rcs;
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                // A global entry is removed whole, whatever chainage is passed.
                if(rcs.IsGlobal())
                {
                    if(this._crossSectionMap.Remove(xsid))
                    {
                        _count--;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // A local entry loses the section at the exact chainage, or else the first one
                // within 0.01; each successful removal lowers the count by one.
                if(rcs.GetChainageSortedCrossSections().Remove(location.Chainage))
                {
                    _count--;
                    return true;
                }

                // Ad-hoc mode to find a cross section close to the chainage 
                foreach(KeyValuePair<double, ICrossSection> entry in rcs.GetChainageSortedCrossSections())
                {
                    if(Math.Abs(entry.Key - location.Chainage) < 0.01)
                    {
                        // Returning straight after Remove means the enumeration over the list that
                        // was just changed is never resumed.
                        if(rcs.GetChainageSortedCrossSections().Remove(entry.Key))
                        {
                            _count--;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public ICrossSection FindGlobalCrossSection(string reachID, string topoID)
        {
            CSID xsid = new CSID(reachID, topoID);

            ReachCrossSections rcs;
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                // A local entry under the same key gives null here, even when it holds sections.
                if(rcs.IsGlobal())
                {
                    return rcs.GlobalCrossSection;
                }
            }

            return null;
        }

        public Boolean RemoveGlobalCrossSection(string reachID, string topoID)
        {
            CSID xsid = new CSID(reachID, topoID);

            ReachCrossSections rcs;
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                // Local entries are left untouched and the method reports false.
                if(rcs.IsGlobal())
                {
                    if(this._crossSectionMap.Remove(xsid))
                    {
                        _count--;
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// bSelectedOnly is not read; every enumerated section takes part.
        /// </summary>
        public void GetZExtremes(bool bSelectedOnly, out double dZmax,
            out double dZmin, out double dMaxHeight)
        {
            dZmax = Double.MinValue;
            dZmin = Double.MaxValue;
            dMaxHeight = Double.MinValue;

            double zMax, zMin;

            // Undefined ZMax or ZMin values are skipped, and the height uses only sections where
            // both are defined. For sections (ZMax 10, ZMin 2) and (8, -1), the results are dZmax
            // 10, dZmin -1 and dMaxHeight 9.
            foreach(ICrossSection cs in this)
            {
                zMax = cs.ZMax;
                zMin = cs.ZMin;

                if(zMax != Util.UndefinedDouble && zMax > dZmax)
                    dZmax = zMax;

                if(zMin != Util.UndefinedDouble && zMin < dZmin)
                    dZmin = zMin;

                if(zMax != Util.UndefinedDouble && zMin != Util.UndefinedDouble && (zMax - zMin) > dMaxHeight)
                    dMaxHeight = zMax - zMin;
            }

            // Any output still holding its start value, as for an empty collection or
            // all-undefined levels, becomes UndefinedDouble.
            if(dZmax == Double.MinValue) dZmax = Util.UndefinedDouble;
            if(dZmin == Double.MaxValue) dZmin = Util.UndefinedDouble;
            if(dMaxHeight == Double.MinValue) dMaxHeight = Util.UndefinedDouble;
        }

        /// <summary>
        /// For finding existing crossSections 
        /// </summary>
        /// <param name="location"></param>
        /// <param name="topoID"></param>
        /// <param name="nonInterpolatedOnly"></param>
        /// <param name="xsBefore"></param>
        /// <param name="xsAfter"></param>
        public void FindNeighborCrossSections(
            ILocation location, string topoID, bool nonInterpolatedOnly,
            out ICrossSection xsBefore, out ICrossSection xsAfter)
        {
            // Both outputs stay null for an unknown key or a global entry, and each stays null
            // when no section lies on its side.
            xsBefore = null;
            xsAfter = null;

            if(_crossSectionMap.Count == 0) return;

            double distBefore = Double.MaxValue;
            double distAfter = Double.MaxValue;

            CSID xsid = new CSID(location.ID, topoID);

            ReachCrossSections rcs;
            // TryGetValue leaves rcs null on a miss, which the next check relies on.
            _crossSectionMap.TryGetValue(xsid, out rcs);
            if(rcs == null) return;

            if(rcs.IsGlobal()) return;

            foreach(ICrossSection cs in rcs.GetChainageSortedCrossSections().Values)
            {
                if(nonInterpolatedOnly && cs.Interpolated)
                    continue;

                if(cs.Location == null)
                {
                    // Report fatal error - crossSections should have a Location
                    if(_runtimeDiagnostics != null)
                    {
                        _runtimeDiagnostics.Error(new DiagnosticItemID("CS_ERR_CrossSectionWithoutLocation"));
                    }

                    // The missing-location error is thrown even after it has been recorded in
                    // diagnostics.
                    throw new Mike1DException("All crossSections in collection must have a location");
                }

                double dist = ((Location)cs.Location).Chainage - location.Chainage;

                if(dist == Util.UndefinedDouble)
                    continue;

                // Sections within 0.01 of the location count as neither before nor after. At
                // chainage 50, with sections at 0, 40, 50.005, 60 and 90, the results are 40
                // before and 60 after.
                if(-dist > 0.01)
                {
                    if(-dist < distBefore)
                    {
                        distBefore = -dist;
                        xsBefore = cs;
                    }
                }
                else if(dist > 0.01)
                {
                    if(dist < distAfter)
                    {
                        distAfter = dist;
                        xsAfter = cs;
                    }
                }
            }
        }

        public void MergeWith(CrossSectionData other)
        {
            throw new NotImplementedException("Needs to be updated - does not handle global crossSections");
        }

        #region other things

        /// <summary>
        /// Searches in a spatially ordered list for all cross-sections which are within the distance of the
        /// reach span.
        /// </summary>
        /// <param name="locationSpan"> The reach of the search region </param>
        /// <param name="topoID"></param>
        /// <param name="excludeEnds"></param>
        /// <returns> A list(maybe empty) of cross-sections. </returns>
        public IList<ICrossSection> FindCrossSectionsForLocationSpan(ILocationSpan locationSpan, string topoID, bool excludeEnds)
        {
            // Results keep chainage order; an unknown key or a global entry yields an empty list.
            List<ICrossSection> foundCrossSections = new List<ICrossSection>();

            CSID xsid = new CSID(locationSpan.ID, topoID);

            ReachCrossSections rcs;
            if(_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                if(rcs.IsGlobal())
                {
                    return foundCrossSections;
                }

                foreach(KeyValuePair<double, ICrossSection> tempPair in rcs.GetChainageSortedCrossSections())
                {
                    if(excludeEnds)
                    {
                        if(locationSpan.StrictContains(tempPair.Value.Location))
                        {
                            foundCrossSections.Add(tempPair.Value);
                        }
                    }
                    else
                    {
                        if(locationSpan.Contains(tempPair.Value.Location))
                        {
                            foundCrossSections.Add(tempPair.Value);
                        }
                    }
                } // end foreach
            }

            return foundCrossSections;
        }
                
        #endregion

        public ICrossSection GetCrossSection(ILocation location, string topoId)
        {
            // Uses extrapolation by default.
            return GetCrossSection(location, topoId, true);
        }

        public ICrossSection GetCrossSection(ILocation location, string topoId, bool extrapolate)
        {
            CSID xsid = new CSID(location.ID, topoId);

            ReachCrossSections rcs;
            if(!_crossSectionMap.TryGetValue(xsid, out rcs))
            {
                return null;
            }

            if(rcs.IsGlobal())
            {
                // A global entry returns a Clone of its section with the requested location
                // assigned, and it requires a ZLocation; any other location type throws.
                if(location is ZLocation)
                {
                    ICrossSection csGlobal = (ICrossSection)rcs.GlobalCrossSection.Clone();
                    csGlobal.Location = (ZLocation)location;
                    return csGlobal;
                }
                else
                    throw new Mike1DException("To get a crossSection based on a global list, a Z-location is required");
            }

            SortedList<double, ICrossSection> crossSections = rcs.GetChainageSortedCrossSections();

            if(crossSections.Count == 0)
                return null;
           
            // An exact key returns the stored section itself, without extrapolation.
            int keyIndex = crossSections.Keys.BinarySearch(location.Chainage);

            if(keyIndex >= 0)
                return crossSections.Values[keyIndex];

            // A negative search result is treated as the complement of the index of the first
            // larger chainage. With sections at 100 and 200, a query at 150 gives 1, at 50 gives
            // 0, and at 250 gives 2, the count.
            int nextIndex = ~keyIndex;

            if(nextIndex == 0)
            {
                ICrossSection csInterpolated;
                ICrossSection csFirst = crossSections.Values[0];

                // Before the first section, Extrapolate is used when extrapolation is allowed or
                // the gap is within 0.01. Coordinates are dropped once the gap exceeds 0.01. With
                // extrapolate false and a query at 50 before a first section at 100, that section
                // is returned unchanged at its own chainage.
                if(extrapolate || Math.Abs(csFirst.Location.Chainage - location.Chainage) < .01)
                {
                    csInterpolated = csFirst.Extrapolate(location);

                    if(Math.Abs(csFirst.Location.Chainage - location.Chainage) > .01)
                    {
                        csInterpolated.ApplyCoordinates = false;
                        csInterpolated.Coordinates = null;
                    }

                    return csInterpolated;
                }

                return csFirst;
            }

            if(nextIndex == crossSections.Count)
            {
                ICrossSection csInterPolated;
                ICrossSection csLast = crossSections.Values.Last();

                // This mirrors the case above for a chainage past the last section.
                if(extrapolate || Math.Abs(csLast.Location.Chainage - location.Chainage) < .01)
                {
                    csInterPolated = csLast.Extrapolate(location);

                    if(Math.Abs(csLast.Location.Chainage - location.Chainage) > .01)
                    {
                        csInterPolated.ApplyCoordinates = false;
                        csInterPolated.Coordinates = null;
                    }

                    return csInterPolated;
                }

                return csLast;
            }

            ICrossSection csBelow = crossSections.Values[nextIndex - 1];
            ICrossSection csAbove = crossSections.Values[nextIndex];

            double belowDif = Math.Abs(csBelow.Location.Chainage - location.Chainage);
            double aboveDif = Math.Abs(csAbove.Location.Chainage - location.Chainage);

            // A neighbour that is strictly nearer and within 0.01 is extrapolated and keeps its
            // coordinates; equal distances fall through to interpolation.
            if(belowDif < aboveDif && belowDif < .01)
            {
                return csBelow.Extrapolate(location);
            }

            if(aboveDif < belowDif && aboveDif < .01)
            {
                return csAbove.Extrapolate(location);
	        }
            
            ICrossSection interpolatedCS;

            // ProcessedTopDown interpolates between the two located sections; Raw needs both bases
            // raw, or both of the same rectangular or circular kind, and any other pairing throws.
            if(_xsInterpolationType == XSInterpolationTypes.ProcessedTopDown)
            {
                interpolatedCS = InterpolateXSProcessed.Interpolate(location, csBelow as CrossSectionLocated,
                    csAbove as CrossSectionLocated, _runtimeDiagnostics);
            }
            else if (_xsInterpolationType == XSInterpolationTypes.Raw)
            {
                if(csBelow.BaseCrossSection is XSBaseRaw && csAbove.BaseCrossSection is XSBaseRaw)
                {
                    // Raw interpolation is refused when the lower section is a closed polygon.
                    if(csBelow.BaseCrossSection.CrossSectionType == CrossSectionType.ClosedPolygon)
                        throw new Mike1DException("Cannot interpolate between XSPolygons yet");

                    interpolatedCS = InterpolateXSRaw.GetIntermediateCrossSection(location, topoId,
                        csBelow as CrossSectionLocated, csAbove as CrossSectionLocated, _runtimeDiagnostics);
                }
                else if((csBelow.BaseCrossSection is XSRectangularPreprocessed && csAbove.BaseCrossSection is XSRectangularPreprocessed)
                    || (csBelow.BaseCrossSection is XSCircularPreprocessed && csAbove.BaseCrossSection is XSCircularPreprocessed)
                    || (csBelow.BaseCrossSection is XSCircular && csAbove.BaseCrossSection is XSCircular)
                    || (csBelow.BaseCrossSection is XSRectangular && csAbove.BaseCrossSection is XSRectangular))
                {
                    interpolatedCS = InterpolateXS.GetIntermediateCrossSection(location, csBelow as CrossSectionLocated,
                        csAbove as CrossSectionLocated, _runtimeDiagnostics);
                }
                else
                {
                    throw new Mike1DException("Cannot interpolate between specified cross sections");
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            return interpolatedCS;
        }

        /// <summary>
        /// Builds a standalone section from a fixed processed table with three levels from -1000 to
        /// 1000. Flow area rises from 0 to 2e6, storage width is 1000 and additional surface area
        /// is zero. The table uses Manning resistance and is marked ProcessedDataProtected. Its
        /// ZLocation "dummy" sits at 0 with Z 0, and the section is not added to any collection.
        /// </summary>
        public static ICrossSection GetVeryLargeCrossSection()
        {
            var levels = new[] { -1000.0, 0, 1000 };
            var flowAreas = new[] { 0.0, 1e6, 2e6 };
            var additionalSurfaceAreas = new double[3];
            var radii = new[] { 1.0, 1.0, 1.0 };
            var resistFactors = new[] { 1e6, 1e6, 1e6 };
            var storageWidths = new[] { 1e3, 1e3, 1e3 };


            XSOpen xsOpen = new XSOpen();
            xsOpen.SetAllProcessedValues(levels, storageWidths, flowAreas, radii, resistFactors, additionalSurfaceAreas);
            xsOpen.FlowResistance.Formulation = ResistanceFormulation.Manning_n;
            xsOpen.ProcessedDataProtected = true;

            return new CrossSectionLocated
                {
                    Location = new ZLocation("dummy", 0) {Z = 0},
                    BaseCrossSection = xsOpen
                };
        }

        public IEnumerable<ReachCrossSections> GetReachTopoIdEnumerable()
        {
            // This is the dictionary's live value collection in key order, so adding or removing
            // entries while iterating it will fail.
            return _crossSectionMap.Values;
        }

        public IEnumerator<ICrossSection> GetEnumerator()
        {
            return new CrossSectionEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new CrossSectionEnumerator(this);
        }

        #region CrossSectionEnumerator Class

        [ComVisible(false)]
        public class CrossSectionEnumerator : IEnumerator<ICrossSection>
        {
            /// <summary>
            /// Enumerator over the current reach's sections; null marks an empty collection, so
            /// MoveNext returns false immediately.
            /// </summary>
            private IEnumerator<ICrossSection> ChainageEnumerator;
            private IEnumerator<KeyValuePair<CSID, ReachCrossSections>> BranchEnumerator;

            public CrossSectionEnumerator(CrossSectionData CrossSections)
            {
                // On an empty map the first MoveNext fails, and the code relies on Current then
                // holding a pair with a null Value, which leaves ChainageEnumerator null.
                BranchEnumerator = CrossSections._crossSectionMap.GetEnumerator();
                BranchEnumerator.MoveNext();
                if (BranchEnumerator.Current.Value != null)
                    ChainageEnumerator = BranchEnumerator.Current.Value.GetEnumerator();
            }

            public ICrossSection Current
            {
                get { return ChainageEnumerator?.Current; }
            }

            public void Dispose()
            {
            }

            object IEnumerator.Current => Current;

            /// <summary>
            /// Sections come in key order, and within each reach in that reach's own order. The
            /// loop skips reaches that yield nothing and moves on until a section is found or the
            /// keys run out.
            /// </summary>
            public bool MoveNext()
            {
                if (ChainageEnumerator == null)
                    return false;

                while (!ChainageEnumerator.MoveNext())
                {
                    if (!BranchEnumerator.MoveNext())
                        return false;

                    ChainageEnumerator = BranchEnumerator.Current.Value.GetEnumerator();
                }

                return true;
            }

            /// <summary>
            /// Rebuilds the same starting state as the constructor, so the next MoveNext begins
            /// again at the first reach.
            /// </summary>
            public void Reset()
            {
                ChainageEnumerator = null;
                BranchEnumerator.Reset();
                if (BranchEnumerator.MoveNext())
                {
                    if (BranchEnumerator.Current.Value != null)
                        ChainageEnumerator = BranchEnumerator.Current.Value.GetEnumerator();
                }
            }
        }

        #endregion
    }
}
