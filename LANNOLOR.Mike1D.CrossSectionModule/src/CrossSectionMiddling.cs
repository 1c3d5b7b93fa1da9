/*
 * A virtual cross section at a chainage between two neighbouring sections. Each hydraulic value is
 * a linear blend of the neighbours' values, weighted by distance. The constructor fixes the weight
 * and an interpolated datum. Each query shifts the water level by a per-neighbour correction so
 * that both neighbours are evaluated at the same depth above their own bottom. Prepare and
 * Initialize do nothing, so the neighbours must be prepared on their own, and many members throw
 * NotSupportedException.
 */
using System;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    public class CrossSectionMiddling : ICrossSection
    {
        /// <summary>
        /// A new location carrying the interpolated datum, separate from the argument.
        /// </summary>
        private readonly ZLocation _location;
        private readonly ICrossSection _xsBefore;
        private readonly ICrossSection _xsAfter;
        /// <summary>
        /// Weight of the before neighbour; the after neighbour gets 1 minus this.
        /// </summary>
        private readonly double _beforeRatio;
        /// <summary>
        /// Amount added to a water level at this datum to get the matching level at that
        /// neighbour's bottom.
        /// </summary>
        private double _beforeHCorrection;
        private double _afterHCorrection;

        public CrossSectionMiddling(ILocation location, ICrossSection xsBefore, ICrossSection xsAfter)
        {
            this._location = new ZLocation(location.ID, location.Chainage);
            this._xsBefore = xsBefore;
            this._xsAfter = xsAfter;
            // Example: before at chainage 100, after at 200, this at 125 gives (125 - 200) / (100
            // - 200) = 0.75. The two neighbours must have different chainages.
            this._beforeRatio = (_location.Chainage - _xsAfter.Location.Chainage)
                / (_xsBefore.Location.Chainage - _xsAfter.Location.Chainage);
            // With ZMin 10 and 14 and ratio 0.75, Z = 11 and the corrections are -1 and 3, so
            // level 12 (depth 1) becomes 11 at before and 15 at after, each 1 above its own
            // bottom.
            _location.Z = _beforeRatio * _xsBefore.ZMin + (1.0 - _beforeRatio) * _xsAfter.ZMin;
            this._beforeHCorrection = _xsBefore.ZMin - _location.Z;
            this._afterHCorrection = _xsAfter.ZMin - _location.Z;
        }

        /// <summary>
        /// Changing the datum recomputes the corrections onto both neighbours.
        /// </summary>
        public void UpdateDatum(double newDatum)
        {
            _location.Z = newDatum;
            // Neighbour bottoms are unchanged, e.g. before ZMin 10 with new datum 12 gives a
            // correction of -2.
            this._beforeHCorrection = _xsBefore.ZMin - _location.Z;
            this._afterHCorrection = _xsAfter.ZMin - _location.Z;
        }

        public int CompareTo(object obj)
        {
            throw new NotSupportedException();
        }

        public object Clone()
        {
            throw new NotSupportedException();
        }

        public IDiagnostics Validate()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does not prepare the neighbours.
        /// </summary>
        public void Prepare(HDParameterData hdParameters, IDiagnostics diagnostics)
        {
        }

        public XSBase BaseCrossSection
        {
            get { throw new NotSupportedException(); }
        }

        public double GetArea(double waterLevel)
        {
            // The same weight and corrections are used by every blended getter below.
            return _beforeRatio * _xsBefore.GetArea(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetArea(waterLevel + _afterHCorrection);
        }

        public double GetFlowArea(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetFlowArea(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetFlowArea(waterLevel + _afterHCorrection);
        }

        public double GetHydraulicRadius(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetHydraulicRadius(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetHydraulicRadius(waterLevel + _afterHCorrection);
        }

        public double GetHydraulicRadiusDerivative(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetHydraulicRadiusDerivative(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetHydraulicRadiusDerivative(waterLevel + _afterHCorrection);
        }

        public ResistanceFormulation ResistanceFormulation
        {
            // Taken from the before neighbour alone, never blended.
            get { return _xsBefore.ResistanceFormulation; }
        }

        public double GetResistanceFactor(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetResistanceFactor(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetResistanceFactor(waterLevel + _afterHCorrection);
        }

        public double ResistanceFactorProportionality
        {
            set { throw new NotSupportedException(); }
        }

        public double GetResistanceFactorDerivative(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetResistanceFactorDerivative(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetResistanceFactorDerivative(waterLevel + _afterHCorrection);
        }

        public double GetConveyance(double waterLevel)
        {
            // Blends the neighbours' conveyances rather than computing one from blended area,
            // radius and resistance.
            return _beforeRatio * _xsBefore.GetConveyance(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetConveyance(waterLevel + _afterHCorrection);
        }

        public double GetAdditionalSurfaceArea(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetAdditionalSurfaceArea(waterLevel + _beforeHCorrection)
                 + (1.0 - _beforeRatio) * _xsAfter.GetAdditionalSurfaceArea(waterLevel + _afterHCorrection);
        }

        public double GetStorageWidth(double waterLevel)
        {
            return _beforeRatio * _xsBefore.GetStorageWidth(waterLevel + _beforeHCorrection)
                 + (1.0 - _beforeRatio) * _xsAfter.GetStorageWidth(waterLevel + _afterHCorrection);
        }

        public double GetCriticalDepthOld(double discharge)
        {
            throw new NotSupportedException();
        }

        public double GetCriticalDischarge(double waterLevel)
        {
            throw new NotSupportedException();
        }

        public double GetNaturalDepthOld(double discharge, double slope, HDParameterData hdParams)
        {
            throw new NotSupportedException();
        }

        public int LANNOLOR_ID
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string TopoID
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public string Info
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public double ZMax
        {
            get { return _beforeRatio * _xsBefore.ZMax + (1.0 - _beforeRatio) * _xsAfter.ZMax; }
        }

        public double ZMin
        {
            // Equals the datum right after construction, but not after UpdateDatum changes it.
            get { return _beforeRatio * _xsBefore.ZMin + (1.0 - _beforeRatio) * _xsAfter.ZMin; }
        }

        public double BottomLevel
        {
            get { return _beforeRatio * _xsBefore.BottomLevel + (1.0 - _beforeRatio) * _xsAfter.BottomLevel; }
        }

        public double ZMinFromCenter(double dx)
        {
            throw new NotSupportedException();
        }

        public double Height
        {
            get { return _beforeRatio * _xsBefore.Height + (1.0 - _beforeRatio) * _xsAfter.Height; }
        }

        public double MaximumWidth
        {
            get { return _beforeRatio * _xsBefore.MaximumWidth + (1.0 - _beforeRatio) * _xsAfter.MaximumWidth; }
        }

        /// <summary>
        /// Gets min WaterDepth
        /// </summary>
        public double MinWaterDepth
        {
            get { return _beforeRatio * _xsBefore.MinWaterDepth + (1.0 - _beforeRatio) * _xsAfter.MinWaterDepth; }
        }

        public ZLocation Location
        {
            get { return _location; }
            set { throw new NotSupportedException(); }
        }

        public CrossSectionData Owner
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public bool Interpolated
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public bool ApplyCoordinates
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public ICoordinateSequence Coordinates
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public ICrossSection Extrapolate(ILocation location)
        {
            throw new Mike1DException("A middling can not extrapolate.");
        }

        public bool IsOpen
        {
            get { throw new NotSupportedException(); }
        }

        public ICrossSection GetChild(ZLocation location)
        {
            throw new Mike1DException("A middling can not return a child.");
        }

        public double GetFlowAreaDerivative(double waterLevel)
        {
            // Unlike the other derivatives, this one is not blended.
            throw new NotSupportedException();
        }

        public void Initialize()
        {
            // Nothing to do
        }

        public double GetVolumeFromAdditionalSurfaceArea(double waterLevel)
        {
            // Uses the same level corrections as the other blended queries.
            return _beforeRatio * _xsBefore.GetVolumeFromAdditionalSurfaceArea(waterLevel + _beforeHCorrection)
                + (1.0 - _beforeRatio) * _xsAfter.GetVolumeFromAdditionalSurfaceArea(waterLevel + _afterHCorrection);
        }
    }
}
