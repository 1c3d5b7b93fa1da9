/*
 * Wraps a cross-section and adds optional bottom and top slots and a sediment layer on top of its
 * hydraulic geometry. Most level-based queries follow one pattern: a water level in the bottom
 * slot goes to the bottom slot, one above the top-slot start goes to the top slot, and anything
 * else goes to the wrapped section. Sediment results are then applied by subtracting sediment area
 * or adjusting wetted perimeter and resistance. UpdateSedimentArea, UpdateDatum and Prepare
 * recompute the shared bottom level and clear the single-entry result caches that GetArea,
 * GetFlowArea and GetHydraulicRadius keep. CreateSlotDecorator builds a configured instance from
 * solver settings.
 */
using System;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	public class CrossSectionSlotDecorator : ICrossSection
    {
        /// <summary>
        /// Resistance of the sediment bed, used with the flow resistance in
        /// ModifyResistanceWithSediments to form a composite factor.
        /// </summary>
        private double _sedimentResistanceFactor = 32;
		private ICrossSection _crossSection;
		/// <summary>
		/// Absolute level where water starts to count: ZMin plus the sediment depth. GetArea,
		/// GetConveyance and the depth routines measure from here.
		/// </summary>
		private double _crossSectionBottomLevel;
		private double _sedimentArea;
		private double _sedimentDepth;
		/// <summary>
		/// Perimeter-like length of the sediment-filled part, set as sediment area divided by its
		/// hydraulic radius and never below _sedimentWidth. It is replaced by _sedimentWidth when
		/// the hydraulic radius and resistance are corrected.
		/// </summary>
		private double _sedimentP;
		private double _sedimentWidth;
		private IBottomSlot _bottomSlot;
		private ITopSlot _topSlot;
		private double _bottomSlotStartDepth;
		private double _topSlotStartDepth;
		/// <summary>
		/// Top-slot start depth as last set by SetTopSlot; UpdateSedimentArea copies it back into
		/// _topSlotStartDepth.
		/// </summary>
		private double _topSlotStartDepthOriginal;
		/// <summary>
		/// Single-entry caches: each holds the last water level queried and its result.
		/// double.MinValue means empty, so the next call recomputes; every place that changes
		/// geometry resets the level to it.
		/// </summary>
		private double _bufferGetAreaWaterLevel = double.MinValue;
		private double _bufferGetAreaResult;
		private double _bufferGetFlowAreaWaterLevel = double.MinValue;
		private double _bufferGetFlowAreaResult;
		private double _bufferGetHydraulicRadiusWaterLevel = double.MinValue;
		private double _bufferGetHydraulicRadiusResult;
		/// <summary>
		/// Set only in Prepare; it stays 0 until Prepare runs.
		/// </summary>
		private double _minWaterDepth;

		public ICrossSection CrossSection => _crossSection;
		public double BottomSlotStartDepth => _bottomSlotStartDepth;

        #region Constructor

        /// <summary>
        /// Builds a decorator without slots. _crossSection must be assigned first, because the slot
        /// setters and their range checks read its height and levels.
        /// </summary>
        public CrossSectionSlotDecorator(ICrossSection crossSection)
		{
			_crossSection = crossSection;
			_crossSectionBottomLevel = _crossSection.ZMin;
			SetBottomSlot((IBottomSlot)null, 0);
			SetTopSlot((ITopSlot)null, 0);
		}

		/// <summary>
		/// Builds a decorator with slots of the given types. The requested start depths go through
		/// the setters, so the bottom depth may be clamped and both depths are range-checked.
		/// </summary>
		public CrossSectionSlotDecorator(BottomSlotType bottomSlotType, double bottomSlotStartDepth, TopSlotType topSlotType, double topSlotStartDepth, ICrossSection crossSection)
		{
			_crossSection = crossSection;
			_crossSectionBottomLevel = _crossSection.ZMin;
			SetBottomSlot(bottomSlotType, bottomSlotStartDepth);
			SetTopSlot(topSlotType, topSlotStartDepth);
		}

        #endregion Constructor

        #region Bottom Slots

        /// <summary>
        /// Creates a bottom slot of the given type. For Classic and AreaPreserving the start depth
        /// is capped at half the section height: for example, Height 2 and a request of 1.5 give
        /// 1.0. Any other type removes the slot and sets the start depth to 0.
        /// </summary>
        public void SetBottomSlot(BottomSlotType bottomSlotType, double bottomSlotStartDepth)
		{
            switch (bottomSlotType)
			{
				case BottomSlotType.Classic:
                    _bottomSlotStartDepth = bottomSlotStartDepth;
                    if (_bottomSlotStartDepth > 0.5 * _crossSection.Height)
                    {
                        _bottomSlotStartDepth = 0.5 * _crossSection.Height;
                    }
                    _bottomSlot = new BottomSlotClassic(_crossSection, _bottomSlotStartDepth);
				    break;
                case BottomSlotType.AreaPreserving:
                    _bottomSlotStartDepth = bottomSlotStartDepth;
                    if (_bottomSlotStartDepth > 0.5 * _crossSection.Height)
                    {
                        _bottomSlotStartDepth = 0.5 * _crossSection.Height;
                    }
                    _bottomSlot = new BottomSlotAreaPreserving(_crossSection, _bottomSlotStartDepth);
					break;
				default:
                    _bottomSlotStartDepth = 0;
                    _bottomSlot = null;
					break;
			}
            CheckBottomSlotStartDepth(_bottomSlotStartDepth);
		}

		/// <summary>
		/// Installs a caller-built bottom slot as given, with no half-height cap. A null slot
		/// forces the start depth to 0, so a null slot always passes the range check.
		/// </summary>
		public void SetBottomSlot(IBottomSlot bottomSlot, double bottomSlotStartDepth)
		{
			if (bottomSlot == null)
			{
				_bottomSlot = null;
				_bottomSlotStartDepth = 0;
			}
			else
			{
				_bottomSlot = bottomSlot;
				_bottomSlotStartDepth = bottomSlotStartDepth;
			}
            CheckBottomSlotStartDepth(_bottomSlotStartDepth);
		}

		/// <summary>
		/// Accepts start depths from 0 up to the full section depth ZMax - ZMin and throws
		/// ArgumentException outside that range, naming the location.
		/// </summary>
		private void CheckBottomSlotStartDepth(double bottomSlotStartDepth)
		{
			if (bottomSlotStartDepth < 0)
				throw new ArgumentException("bottomSlotStartDepth can not be negagive. Location: " + Location);

			if (bottomSlotStartDepth > _crossSection.ZMax - _crossSection.ZMin)
                throw new ArgumentException(String.Format("bottomSlotStartDepth ({1:0.####}) can not be larger than cross section ZMax-ZMin ({2:0.####}) (above cross section max level). Location: {0}",Location, bottomSlotStartDepth, _crossSection.ZMax - _crossSection.ZMin));
		}

        #endregion Bottom Slots

        #region Top Slots

        public ITopSlot TopSlot => _topSlot;

	    /// <summary>
	    /// Creates a top slot of the given type with no clamping. An unrecognised type removes the
	    /// top slot and resets the start depth to 0.
	    /// </summary>
	    public void SetTopSlot(TopSlotType topSlotType, double topSlotStartDepth)
		{
            switch (topSlotType)
			{
                case TopSlotType.Vertical:
                    _topSlotStartDepth = topSlotStartDepth;
				    _topSlot = new TopSlotVertical(_crossSection, _topSlotStartDepth);
				    break;
                case TopSlotType.ConstantARW:
                    _topSlotStartDepth = topSlotStartDepth;
					_topSlot = new TopSlotConstantARW(_crossSection, _topSlotStartDepth);
					break;
                case TopSlotType.Angle:
                    _topSlotStartDepth = topSlotStartDepth;
					_topSlot = new TopSlotAngle(_crossSection, _topSlotStartDepth);
					break;
				default:
                    _topSlotStartDepth = 0;
                    _topSlot = null;
					break;
			}
            // The unsedimented start depth is kept so sediment updates can restore it.
            _topSlotStartDepthOriginal = _topSlotStartDepth;
            CheckTopSlotStartDepth(_topSlotStartDepth);
		}

		/// <summary>
		/// Installs a caller-built top slot; null clears it and zeroes the start depth. In both
		/// cases the stored original depth is refreshed, then the range is checked.
		/// </summary>
		public void SetTopSlot(ITopSlot topSlot, double topSlotStartDepth)
		{
			if (topSlot == null)
			{
				_topSlotStartDepth = 0;
				_topSlot = null;
			}
			else
			{
				_topSlot = topSlot;
				_topSlotStartDepth = topSlotStartDepth;
			}
			_topSlotStartDepthOriginal = _topSlotStartDepth;
            CheckTopSlotStartDepth(_topSlotStartDepth);
		}

        /// <summary>
        /// Only a constant-width top slot accepts a width. Any other kind, including no slot,
        /// throws Mike1DException.
        /// </summary>
        public void SetTopSlotWidth(double width)
        {
            var topSlot = _topSlot as TopSlotConstantARW;
            if (topSlot == null)
                throw new Mike1DException("Tried to set with of top slot which is not of type TopSlotConstantARW");
            topSlot.ConstantWidth = width;
        }

		/// <summary>
		/// Accepts top-slot start depths from 0 up to ZMax - ZMin.
		/// </summary>
		private void CheckTopSlotStartDepth(double topSlotStartDepth)
		{
			if (topSlotStartDepth < 0)
				throw new ArgumentException("topSlotStartDepth must be positive");

			if ( topSlotStartDepth > _crossSection.ZMax - _crossSection.ZMin)
				throw new ArgumentException("topSlotStartDepth can not be larger than cross section ZMax-ZMin (above cross section max level)");
		}

        #endregion Top Slots

        /// <summary>
        /// True only when a bottom slot exists and the depth above the sediment bottom level is
        /// strictly below the slot start depth. Example: bottom level 10, start depth 0.2 and level
        /// 10.1 give depth 0.1, so the level is in the slot.
        /// </summary>
        public bool InBottomSlot(double waterLevel)
        {
            if ((waterLevel - _crossSectionBottomLevel >= _bottomSlotStartDepth) || _bottomSlot == null)
                return false;

            return true;
        }
		/// <summary>
		/// Takes the datum difference before the wrapped section is updated, because its Location.Z
		/// changes during the update. The bottom level is then rebuilt from the new ZMin, and the
		/// caches are cleared because their levels are no longer valid.
		/// </summary>
		public void UpdateDatum(double newDatum)
		{
		    var currentDatum = _crossSection.Location.Z;
			var diffDatum = newDatum - currentDatum;

			_crossSection.UpdateDatum(newDatum);
			// The top slot is only moved when one is set.
			TopSlot?.MoveSlot(diffDatum);

			_crossSectionBottomLevel = _crossSection.ZMin + _sedimentDepth;

			_bufferGetAreaWaterLevel = double.MinValue;
			_bufferGetFlowAreaWaterLevel = double.MinValue;
			_bufferGetHydraulicRadiusWaterLevel = double.MinValue;
		}

        /// <summary>
        /// True only when a top slot exists and the depth above ZMin is strictly greater than the
        /// start depth, so a level exactly at the start depth still uses the wrapped section.
        /// </summary>
        private bool InTopSlot(double waterLevel)
        {
            // InTopSlot compares against ZMin, not the sediment bottom level, so sediment does not
            // shift the slot start.
            if ((waterLevel - _crossSection.ZMin <= _topSlotStartDepth) || _topSlot == null)
                return false;

            return true;
        }

        #region Sediment Updates

        /// <summary>
        /// Turns a sediment area into a depth through the base section, raises the bottom level by
        /// that depth, clears the caches and moves any bottom slot to the new bottom. It then
        /// derives sediment width and perimeter at the sediment surface. The perimeter is area over
        /// hydraulic radius, taken as 0 for areas up to 0.001 and never below the width.
        /// </summary>
        public void UpdateSedimentArea(double sedimentArea)
		{
			_sedimentArea = sedimentArea;
			_sedimentDepth = _crossSection.BaseCrossSection.GetLevelFromArea(sedimentArea);
            var sedimentLevel = _sedimentDepth + _crossSection.Location.Z; // Change into absolute level

			_crossSectionBottomLevel = _crossSection.ZMin + _sedimentDepth;

			_bufferGetAreaWaterLevel = double.MinValue;
			_bufferGetFlowAreaWaterLevel = double.MinValue;
			_bufferGetHydraulicRadiusWaterLevel = double.MinValue;
			
			if (_bottomSlot != null)
			{
				_bottomSlot.MoveSlot(BottomLevel);
			}

			// The top slot start is measured from ZMin, which sediment does not change, so the
			// original value is kept and the slot stays at a fixed absolute level.
			_topSlotStartDepth = _topSlotStartDepthOriginal;
			_sedimentWidth = GetStorageWidth(sedimentLevel);

			double r = _crossSection.GetHydraulicRadius(sedimentLevel);
			_sedimentP = _sedimentArea > 0.001 ? _sedimentArea / r : 0;
			if (_sedimentP < _sedimentWidth) _sedimentP = _sedimentWidth;
		}

		#endregion

		#region Base CrossSection methods

		/// <summary>
		/// Storage area above the sediment. Levels at or below the bottom level give 0 before the
		/// cache is read. Results in the top slot or the main section have the sediment area
		/// subtracted; the bottom slot is not consulted here.
		/// </summary>
		public double GetArea(double waterLevel)
		{
			if (waterLevel <= _crossSectionBottomLevel)
				return 0.0;

            if (waterLevel == _bufferGetAreaWaterLevel)
				return _bufferGetAreaResult;

            _bufferGetAreaWaterLevel = waterLevel;
			if (InTopSlot(waterLevel))
			{
				_bufferGetAreaResult = _topSlot.GetArea(waterLevel) - _sedimentArea;
				return _bufferGetAreaResult;
			}

			_bufferGetAreaResult = _crossSection.GetArea(waterLevel) - _sedimentArea;
			return _bufferGetAreaResult;
		}

		/// <summary>
		/// Flow area for the level, cached like GetArea but with no bottom-level cut-off. A
		/// bottom-slot result is returned without subtracting sediment, because the slot sits on
		/// the raised bottom.
		/// </summary>
		public double GetFlowArea(double waterLevel)
		{
            if (waterLevel == _bufferGetFlowAreaWaterLevel)
				return _bufferGetFlowAreaResult;

            _bufferGetFlowAreaWaterLevel = waterLevel;
			if (InBottomSlot(waterLevel))
			{
				_bufferGetFlowAreaResult = _bottomSlot.GetFlowArea(waterLevel);
				return _bufferGetFlowAreaResult;
			}

			if (InTopSlot(waterLevel))
			{
				_bufferGetFlowAreaResult = _topSlot.GetFlowArea(waterLevel) - _sedimentArea;
				return _bufferGetFlowAreaResult;
			}

			_bufferGetFlowAreaResult = _crossSection.GetFlowArea(waterLevel) - _sedimentArea;
			return _bufferGetFlowAreaResult;
		}

        /// <summary>
        /// Flow area including the sediment-filled part, with no cache. The sediment corrections
        /// use it as the total before removing the sediment share.
        /// </summary>
        private double GetFlowAreaTotal(double waterLevel)
	    {
	        if (InBottomSlot(waterLevel))
	        {
	            return _bottomSlot.GetFlowArea(waterLevel);
	        }
	        if (InTopSlot(waterLevel))
	        {
	            return _topSlot.GetFlowArea(waterLevel);
	        }

	        return _crossSection.GetFlowArea(waterLevel);
	    }

	    /// <summary>
	    /// Area with the bottom slot ignored: the top slot or the wrapped section, minus sediment,
	    /// and 0 at or below the bottom level. It uses the storage-area queries GetArea of both.
	    /// </summary>
	    public double GetFlowAreaWithoutBottomSlot(double waterLevel)
		{
			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetArea(waterLevel) - _sedimentArea;
			}
			return waterLevel <= _crossSectionBottomLevel ? 0 : _crossSection.GetArea(waterLevel) - _sedimentArea;
		}

		public ResistanceFormulation ResistanceFormulation => _crossSection.ResistanceFormulation;

	    /// <summary>
	    /// Conveyance is resistance factor times flow area times a power of the hydraulic radius:
	    /// 2/3 for Manning M, 1/2 for Chezy. For example, M 30, area 4 and radius 1 give 120.
	    /// Levels strictly below the bottom level give 0; other formulations throw.
	    /// </summary>
	    public double GetConveyance(double waterLevel)
		{
            if (waterLevel < _crossSectionBottomLevel)
				return 0.0;

			if (ResistanceFormulation == ResistanceFormulation.Manning_M)
			{
				var n = GetResistanceFactor(waterLevel);
				var r = GetHydraulicRadius(waterLevel);
				var a = GetFlowArea(waterLevel);

				return n * a * Math.Pow(r, 2.0 / 3.0);
			}

			if (ResistanceFormulation == ResistanceFormulation.Chezy)
			{
				var c = GetResistanceFactor(waterLevel);
				var r = GetHydraulicRadius(waterLevel);
				var a = GetFlowArea(waterLevel);

				return c * a * Math.Pow(r, 0.5);
			}

			throw new Mike1DException("Can not calculate conveyance for resistance formulation " + ResistanceFormulation);
		}

		public double GetAdditionalSurfaceArea(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
			{
				return _bottomSlot.GetAdditionalSurfaceArea(waterLevel);
			}

			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetAdditionalSurfaceArea(waterLevel);
			}

			return _crossSection.GetAdditionalSurfaceArea(waterLevel);
		}

		/// <summary>
		/// Levels inside a slot are raised or lowered to that slot's start, so the wrapped section
		/// is only asked for volume within its own range and the slots add no volume from
		/// additional surface area.
		/// </summary>
		public double GetVolumeFromAdditionalSurfaceArea(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
				waterLevel = _crossSectionBottomLevel + _bottomSlotStartDepth;

			if (InTopSlot(waterLevel))
				waterLevel = _crossSection.ZMin + _topSlotStartDepth;

			return _crossSection.GetVolumeFromAdditionalSurfaceArea(waterLevel);
		}

        public bool HasBottomSlot() 
        {

            if (_bottomSlot == null)
                return false;
            else
                return true;
        }

		/// <summary>
		/// UpdateSedimentArea calls this to get the sediment width, so it must not depend on
		/// sediment state beyond the slot checks.
		/// </summary>
		public double GetStorageWidth(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
			{
				return _bottomSlot.GetStorageWidth(waterLevel);
			}

			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetStorageWidth(waterLevel);
			}

			return _crossSection.GetStorageWidth(waterLevel);
		}

		/// <summary>
		/// Hydraulic radius, cached per level. Bottom-slot results return before the sediment step.
		/// Otherwise, with sediment present, the perimeter is rebuilt as total area over radius,
		/// with the radius floored at 0.001. The sediment perimeter is swapped for the sediment
		/// width and the sediment area is removed. Example: area 10, radius 1, sediment area 2,
		/// perimeter 3 and width 2.5 give 8 / 9.5, about 0.842.
		/// </summary>
		public double GetHydraulicRadius(double waterLevel)
		{
            if (waterLevel == _bufferGetHydraulicRadiusWaterLevel)
				return _bufferGetHydraulicRadiusResult;

            _bufferGetHydraulicRadiusWaterLevel = waterLevel;
			if (InBottomSlot(waterLevel))
			{
				_bufferGetHydraulicRadiusResult = _bottomSlot.GetRadius(waterLevel);
				return _bufferGetHydraulicRadiusResult;
			}

			if (InTopSlot(waterLevel))
			{
				_bufferGetHydraulicRadiusResult = _topSlot.GetRadius(waterLevel);
			}
			else
			{
				_bufferGetHydraulicRadiusResult = _crossSection.GetHydraulicRadius(waterLevel);
			}

			// Add sediments 
			if (_sedimentArea > 0)
			{
				var area = GetFlowAreaTotal(waterLevel);

				double wp;
				if (_bufferGetHydraulicRadiusResult > 0.001)
				{
					wp = area / _bufferGetHydraulicRadiusResult;
				}
				else
				{
					wp = area / 0.001;
				}
				var areaModified = area - _sedimentArea;
				var wpModified = wp - _sedimentP + _sedimentWidth;
				// Stops the adjusted perimeter from falling below the width of the sediment
				// surface, which also keeps the divisor above zero whenever that width is
				// positive.
				if (wpModified < _sedimentWidth) wpModified = _sedimentWidth;

				_bufferGetHydraulicRadiusResult = areaModified / wpModified;
			}

			return _bufferGetHydraulicRadiusResult;
		}

		/// <summary>
		/// Slot-aware hydraulic radius with no sediment step and no cache, paired with
		/// GetFlowAreaTotal in ModifyResistanceWithSediments.
		/// </summary>
		private double GetHydraulicRadiusTotal(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
			{
				return _bottomSlot.GetRadius(waterLevel);
			}

			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetRadius(waterLevel);
			}

			return _crossSection.GetHydraulicRadius(waterLevel);
		}

		/// <summary>
		/// Derivatives are only defined without sediment. The bottom slot is checked first, so a
		/// level in the bottom slot still gets a value when sediment is present.
		/// </summary>
		public double GetHydraulicRadiusDerivative(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
			{
				return _bottomSlot.GetRadiusDerivative(waterLevel);
			}

			if (_sedimentArea > 0) throw new NotImplementedException("GetHydraulicRadiusDerivative with Urban morphological update, " + Location.ToStringInUserUnits());

			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetRadiusDerivative(waterLevel);
			}

			return _crossSection.GetHydraulicRadiusDerivative(waterLevel);
		}

		/// <summary>
		/// Picks the raw factor from the bottom slot, the top slot or the wrapped section, then
		/// blends it with the sediment resistance when sediment is present.
		/// </summary>
		public double GetResistanceFactor(double waterLevel)
		{
			double retVal;
			if (InBottomSlot(waterLevel))
			{
				retVal = _bottomSlot.GetResistanceFactor(waterLevel);
			}
			else if (InTopSlot(waterLevel))
			{
				retVal = _topSlot.GetResistanceFactor(waterLevel);
			}
			else
			{
				retVal = _crossSection.GetResistanceFactor(waterLevel);
			}

			return ModifyResistanceWithSediments(waterLevel, retVal);
		}

		/// <summary>
		/// Write-only; the value goes straight to the wrapped section, so slot factors read through
		/// it only if the slots query that section.
		/// </summary>
		public double ResistanceFactorProportionality
		{
			set { _crossSection.ResistanceFactorProportionality = value; }
		}

		public double GetResistanceFactorDerivative(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
			{
				return _bottomSlot.GetResistanceFactorDerivative(waterLevel);
			}

			if (_sedimentArea > 0) throw new NotImplementedException("GetResistanceFactorDerivative with Urban morphological update, " + Location.ToStringInUserUnits());

			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetResistanceFactorDerivative(waterLevel);
			}

			return _crossSection.GetResistanceFactorDerivative(waterLevel);
		}

		public IDiagnostics Validate()
		{
			return _crossSection.Validate();
		}

		/// <summary>
		/// Prepares the wrapped section, then takes its minimum water depth. With a bottom slot,
		/// that depth is raised to the solver's minimum depth above the slot bottom less the slot
		/// depth, both worked out from Delh. The bottom level is rebuilt so that it includes the
		/// current sediment depth.
		/// </summary>
		public void Prepare(HDParameterData hdParameters, IDiagnostics diagnostics)
		{
			_crossSection.Prepare(hdParameters, diagnostics);
			_minWaterDepth = _crossSection.MinWaterDepth;

			if (_bottomSlot != null)
			{
				var solver = hdParameters.SolverSettings;
				var d = solver.MinWaterDepthFromBottomOfSlot(solver.Delh) - solver.DepthOfSlot(solver.Delh);
				_minWaterDepth = Math.Max(_minWaterDepth, d);
			}

			_crossSectionBottomLevel = _crossSection.ZMin + _sedimentDepth;
		}

		public XSBase BaseCrossSection => _crossSection.BaseCrossSection;

		/// <summary>
		/// Needs the wrapped section to be a CrossSectionLocated; any other type makes the cast
		/// throw InvalidCastException.
		/// </summary>
		public double GetCriticalDepthOld(double discharge)
		{
			return ((CrossSectionLocated)_crossSection).GetCriticalDepthOld(discharge);
		}

		/// <summary>
		/// Walks the processed levels and works out critical discharge as sqrt(9.81 * A / W) * A
		/// with A reduced by sediment. The value is kept non-decreasing and zero-width levels carry
		/// the previous one. The walk stops at the first level whose value reaches the discharge,
		/// and the level is interpolated and returned as depth above the bottom level. If no level
		/// reaches it the depth is the height less sediment, and closed sections are capped there
		/// too.
		/// </summary>
		public double GetCriticalDepth(double discharge)
		{
			discharge = Math.Abs(discharge);

			if (discharge < 1e-10) return 0;

			var height = Height - _sedimentDepth;
			var nlevels = BaseCrossSection.NumberOfProcessedLevels;

			var criticalDischarge = 0.0;
			var criticalDischargeLeft = 0.0;
			int i;
			for (i = 1; i < nlevels; i++)
			{
				criticalDischargeLeft = criticalDischarge;

				// Levels under the sediment bed are skipped, leaving the critical discharge unchanged.
				if (BaseCrossSection.Level(i) + CrossSection.Location.Z < _crossSectionBottomLevel) continue;

				var area = BaseCrossSection.GetFlowArea(i) - _sedimentArea;
				var width = BaseCrossSection.GetStorageWidth(i);

				if (width > 0)
				{
					criticalDischarge = Math.Sqrt(9.81 * area /width) * area;
					if (criticalDischarge <= criticalDischargeLeft) criticalDischarge = criticalDischargeLeft;
				}
				else
				{
					criticalDischarge = criticalDischargeLeft;
				}

				if (criticalDischarge >= discharge)
					break;
			}

			double retVal;
			if (i == nlevels)
			{
				retVal = height;
			} 
			else
			{
				// Linear interpolation between the bracketing levels. Example: critical discharges 8 to
				// 12 with Q = 10 give a fraction of 0.5, the midpoint level.
				var fraction = (discharge - criticalDischargeLeft) / (criticalDischarge - criticalDischargeLeft);
				var levelLeft = BaseCrossSection.Level(i - 1);
				var levelRight = BaseCrossSection.Level(i);

				retVal = (1-fraction) * levelLeft + fraction * levelRight + CrossSection.Location.Z - _crossSectionBottomLevel; // Change into depth
			}
			if (!IsOpen && retVal > height) retVal = height;
			return retVal;
		}

		/// <summary>
		/// Starts from the critical discharge at the given depth and flow area, and from the depth
		/// that scales linearly to the discharge, used later as an upper cap. Levels with width
		/// below 0.01 or area below 0.0001 count as carrying nothing. Reaching the discharge at
		/// level 0 gives depth 0. When level 0 is near zero width, the step to level 1 is
		/// interpolated from zero discharge. The result is kept between 0 and that cap.
		/// </summary>
		[Obsolete("Deprecated MU functionality. Enable usage by setting mike1DData.HDParameters.Options.MUNaturalCriticalDepth")]
        public double GetCriticalDepth(double discharge, double depth, double flowArea)
        {
            discharge = Math.Abs(discharge);

            if (discharge < 1e-10) return 0;

            var height = Height - _sedimentDepth;
            var fAfterLevelChange = Math.Sqrt(9.81 * depth) * flowArea;
            var dAfterLevelChange = discharge / fAfterLevelChange * depth;

            var nlevels = BaseCrossSection.NumberOfProcessedLevels;
            var momentumLeft = 0.0;
            int i;

            for (i = 0; i < nlevels; i++)
            {
                var width = BaseCrossSection.GetStorageWidth(i);
                var area = BaseCrossSection.GetFlowArea(i) - _sedimentArea;
                momentumLeft = fAfterLevelChange;
                if (width < 0.01 || area < 0.0001)
                {
                    fAfterLevelChange = 0;
                }
                else if (width > 0)
                {
                    fAfterLevelChange = Math.Sqrt(9.81 * area / width) * area;
                }
                else
                {
                    fAfterLevelChange = 0;
                }

                if (fAfterLevelChange >= discharge)
                    break;
            }

            double retVal;
            if (i == nlevels)
            {
                retVal = height;
            }
            else if (i == 0)
            {
                retVal = 0;
            }
            else
            {
                double fraction;
                if (i == 1 && BaseCrossSection.GetStorageWidth(0) < 0.01)
                    fraction = discharge / fAfterLevelChange;
                else
                    fraction = (discharge - momentumLeft) / (fAfterLevelChange - momentumLeft);

                retVal = (1 - fraction) * BaseCrossSection.ProcessedLevel(i - 1) + fraction * BaseCrossSection.ProcessedLevel(i) + CrossSection.Location.Z - _crossSectionBottomLevel; // Change into depth
            }
            if (retVal < 0)
            {
                retVal = 0;
            }
            else if(dAfterLevelChange < retVal)
            {
                retVal = dAfterLevelChange;
            }

            return retVal;
        }

	    /// <summary>
	    /// Needs the wrapped section to be a CrossSectionLocated, as the cast throws otherwise.
	    /// </summary>
	    public double GetNaturalDepthOld(double discharge, double slope, HDParameterData hdParams = null)
		{
			return ((CrossSectionLocated)_crossSection).GetNaturalDepthOld(discharge, slope, hdParams);
		}

        /// <summary>
        /// Normal depth with no minimum depth.
        /// </summary>
        public double GetNaturalDepth(double discharge, double slope, HDParameterData hdParams)
		{
		    return GetNaturalDepth(discharge, slope, 0, hdParams);
        }

        /// <summary>
        /// Finds the depth at which conveyance times sqrt(slope) equals the discharge,
        /// interpolating between processed levels. Open sections may go up to ten times their full
        /// depth; closed ones stop at their height less sediment. The result is kept between
        /// minDNat and that limit, and a minimum depth above the limit returns the limit at once.
        /// </summary>
        public double GetNaturalDepth(double discharge, double slope, double minDNat, HDParameterData hdParams)
		{
			discharge = Math.Abs(discharge);
			slope = Math.Abs(slope);
		    var height = IsOpen ? (10 * (ZMax - ZMin)) : Height - _sedimentDepth;

            if (discharge < 1e-10)
				return 0;

            if (minDNat>height)
                return height;

            var nLevels = BaseCrossSection.NumberOfProcessedLevels;

            var sqrtSlope = Math.Sqrt(slope);
			var i = 1;
			double q2Left = 0, q2, conv;

		    // With a cutoff below 1, a discharge above the top capacity gives a depth that scales
		    // linearly instead of searching the levels. Example: Height 2, cutoff 0.8, Q 15 and
		    // capacity 10 give 2.4, which is returned if it is below the limit.
		    if (BaseCrossSection.RelativeConveyanceCutoff < 1)
		    {
		        var maxConveyance = this.GetConveyance(ZMin + Height, slope, hdParams) * sqrtSlope;
		        if (discharge > maxConveyance)
		        {
		            var d = (Height * BaseCrossSection.RelativeConveyanceCutoff) * discharge / maxConveyance;
                    if (d < height)
                        return d;
		            else
		                return height;
		        }
		    }

		    q2 = 0.0;

            // For preprocessed circular sections with a minimum depth inside the section, the
            // search starts at the level holding that depth. If that level already carries the
            // discharge, the minimum depth itself is the answer.
            if(BaseCrossSection is XSCircularPreprocessed && minDNat + _sedimentDepth > 0 && minDNat + _sedimentDepth < (ZMax))
		    {
		        // When we use min depth, we need to start the loop with the wl corresponding to the min. depth.
		        double fraction;
		        var i1 = CrossSection.BaseCrossSection.GetIndexFraction(minDNat + _sedimentDepth, -1, out fraction);
                var wl = BaseCrossSection.Level(i1) + CrossSection.Location.Z;
		        q2 = this.GetConveyance(wl, slope, hdParams) * sqrtSlope;
		        if (q2 > discharge)
		        {
		            return minDNat;
		        }

                i = i1 + 1;
            }

			for (; i < nLevels; i++)
			{
				q2Left = q2;
				var wl = BaseCrossSection.Level(i) + CrossSection.Location.Z;

			    // Levels below the sediment bottom are skipped; q2 carries over, so the next
			    // interpolation starts from the last level that counted.
			    if (wl < _crossSectionBottomLevel)
			        continue;

                conv = this.GetConveyance(wl,  slope, hdParams);			

				q2 = conv * sqrtSlope;

				if (q2 >= discharge)
					break;

				if (wl - _crossSectionBottomLevel > height)
					return height;
			}

			double retVal;
			if (i == nLevels)
			{
				retVal = height;
			}
			else
			{
				double wl;
				// At the first level the lower end is taken as zero discharge at Level(0), so the
				// fraction is discharge / q2.
				if (i == 1)
				{
					double q2Fraction = discharge / q2;
					wl = ((1 - q2Fraction) * BaseCrossSection.Level(0) + q2Fraction * BaseCrossSection.Level(1));
					wl = wl + CrossSection.Location.Z;
				}
				else
				{
					double q2Fraction = (discharge - q2Left) / (q2 - q2Left);
					wl = ((1 - q2Fraction) * BaseCrossSection.Level(i - 1) + q2Fraction * BaseCrossSection.Level(i));
					wl = wl + CrossSection.Location.Z;
				}

				retVal = wl - _crossSectionBottomLevel;
			}

            if (retVal > height)
                retVal = height;
		    else if (retVal < minDNat)
		        retVal = minDNat;

			return retVal;
		}

        #endregion 

		
		#region ICloneable, and ILocated Members

		/// <summary>
		/// This property returns or sets a string describing the Id in a database/topologi text file.
		/// </summary>
		public string TopoID
		{
			get
			{
				return _crossSection.TopoID;
			}
			set
			{
				_crossSection.TopoID = value;
			}
		}

		/// <summary>
		/// This property returns or sets the informational text string of a cross-section.
		/// </summary>
		public string Info
		{
			get
			{
				return _crossSection.Info;
			}
			set
			{
				_crossSection.Info = value;
			}
		}

		/// <summary>
		/// This property returns the highest level of the wetted cross-section area.
		/// </summary>
		public double ZMax
		{
			get 
			{
				return _crossSection.ZMax;
			}
		}

		// Get minimum level of cross section
		public double ZMin
		{
			get
			{
				return _crossSection.ZMin;
			}
		}

		/// <summary>
		/// Returns the bottom level of a cross section
		/// </summary>
		public double BottomLevel
		{
			get { return _crossSectionBottomLevel; }
		}

		/// <summary>
		/// Returns the min. level when the topslot is maintaned.
		/// </summary>
		/// <param name="dx">The distance from the cross section center to the location of ZMin.</param>
		/// <returns>The lowest level of the cross section taking in account the top slot.</returns>
		public double ZMinFromCenter(double dx)
		{
			return _crossSection.ZMinFromCenter(dx);
		}

		/// <summary>
		/// This property returns the height of the cross-section, i.e.
		/// the maximum wetted depth.
		/// </summary>
		public double Height
		{
			get 
			{
				return _crossSection.Height;
			}
		}

		/// <summary>
		/// This property returns the cross-section width.
		/// </summary>
		public double MaximumWidth
		{
			get 
			{
				return _crossSection.MaximumWidth;
			}
		}

		/// <summary>
		/// Minimum water depth for cross section.
		/// </summary>
		public double MinWaterDepth
		{
			get
			{
                return _minWaterDepth;
			}
		}

		/// <summary>
		/// This instance identifies a (X,Y,Z) position of a object
		/// on or in the topological nework.
		/// </summary>
		public ZLocation Location 
		{
			get 
			{
				return _crossSection.Location;
			}
			set
			{
				_crossSection.Location = value;
			}
		}

		/// <summary>
		/// This property returns or sets a boolean value indicating
		/// whether the location of the cross-section was calculated
		/// by means of the interpolation of cross-section positions on either
		/// side of the cross-section.
		/// </summary>
		public bool Interpolated
		{
			get 
			{
				return _crossSection.Interpolated;
			}
			set
			{
				_crossSection.Interpolated = value;
			}
		}

		/// <summary>
		/// If true, the coordinates from the branch is used when writing the xyz file again.
		/// </summary>
		public bool ApplyCoordinates
		{
			get
			{
				return _crossSection.ApplyCoordinates;
			}
			set
			{
				_crossSection.ApplyCoordinates = value;
			}
		}

		/// <summary>
		/// The XY coordinates of the cross-section.
		/// </summary>
		public ICoordinateSequence Coordinates
		{
			get
			{
				return _crossSection.Coordinates;
			}
			set
			{
				_crossSection.Coordinates = value;
			}
		}

		/// <summary>
		/// Whether or not the cross-section is open, for example river or channel.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return _crossSection.IsOpen;
			}
		}

        #endregion ICloneable, and ILocated Members

        /// <summary>
        /// Changes apply to later resistance blending; no cache holds resistance factors.
        /// </summary>
        public double SedimentResistanceFactor
		{
			get { return _sedimentResistanceFactor; }
			set { _sedimentResistanceFactor = value; }
		}

		/// <summary>
		/// UpdateSedimentArea overwrites this with the storage width at the sediment surface, so a
		/// value set here lasts only until the next sediment update.
		/// </summary>
		public double SedimentWidth
		{
			get { return _sedimentWidth; }
			set { _sedimentWidth = value; }
		}

		public double SedimentArea => _sedimentArea;

	    /// <summary>
	    /// Slot-aware derivative with no sediment adjustment and no cut-off below the bottom level.
	    /// </summary>
	    public double GetFlowAreaDerivative(double waterLevel)
		{
			if (InBottomSlot(waterLevel))
			{
				return _bottomSlot.GetFlowAreaDerivative(waterLevel);
			}

			if (InTopSlot(waterLevel))
			{
				return _topSlot.GetFlowAreaDerivative(waterLevel);
			}

			return _crossSection.GetFlowAreaDerivative(waterLevel);
		}

		public void Initialize()
		{
			_crossSection.Initialize();
		}

		public int CompareTo(object obj)
		{
			return _crossSection.CompareTo(obj);
		}

		public ICrossSection Extrapolate(ILocation location)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Resistance with the bottom slot ignored. Outside the top slot, a CrossSectionLocated
		/// supplies its friction values directly and any other section uses its resistance factor.
		/// The sediment blend is applied last.
		/// </summary>
		public double GetFrictionValuesNoBottomSlot(double waterLevel)
		{
            double retVal;
			if (InTopSlot(waterLevel))
			{
				retVal = _topSlot.GetResistanceFactor(waterLevel);
			}
			else
			{
                var located = _crossSection as CrossSectionLocated;
                if (located != null)
                {
                    retVal = located.GetFrictionValues(waterLevel);
                }
                else
                {
                    retVal = _crossSection.GetResistanceFactor(waterLevel);
                }
			}   
			return ModifyResistanceWithSediments(waterLevel, retVal);
		}

        /// <summary>
        /// Returns the factor and three derivatives together with the bottom slot ignored. Only the
        /// resistance factor gets the sediment blend; the derivatives are returned unchanged.
        /// </summary>
        public void GetFrictionValuesNoBottomSlot(double waterLevel, out double resistanceFactor, out double resistanceFactorDerivative,
            out double flowAreaDerivative, out double hydraulicRadiusDerivative)
        {
            if (InTopSlot(waterLevel))
			{
				resistanceFactor = _topSlot.GetResistanceFactor(waterLevel);
                resistanceFactorDerivative = _topSlot.GetResistanceFactorDerivative(waterLevel);
                flowAreaDerivative = _topSlot.GetFlowAreaDerivative(waterLevel);
                hydraulicRadiusDerivative = _topSlot.GetRadiusDerivative(waterLevel);
            }
			else
			{
                var located = _crossSection as CrossSectionLocated;
                if (located != null)
                {
                    located.GetFrictionValues(waterLevel, out resistanceFactor, out resistanceFactorDerivative, 
                        out flowAreaDerivative, out hydraulicRadiusDerivative);
                }
                else
                {
                    resistanceFactor = _crossSection.GetResistanceFactor(waterLevel);
                    resistanceFactorDerivative = _crossSection.GetResistanceFactorDerivative(waterLevel);
                    flowAreaDerivative = _crossSection.GetFlowAreaDerivative(waterLevel);
                    hydraulicRadiusDerivative = _crossSection.GetHydraulicRadiusDerivative(waterLevel);
                }
			}
            resistanceFactor = ModifyResistanceWithSediments(waterLevel, resistanceFactor);
        }

		/// <summary>
		/// Blends flow resistance with sediment resistance over the perimeter. p is the total
		/// perimeter, floored at the sediment width, less the sediment perimeter, and the result is
		/// 1 / sqrt((p / res^2 + Ws / Rs^2) / (Ws + p)). Example: res 40, p 10, Ws 2 and Rs 32 give
		/// about 38.25. Without sediment the factor is returned unchanged.
		/// </summary>
		private double ModifyResistanceWithSediments(double waterLevel, double res)
		{
			if (!(_sedimentArea > 0)) return res;

			var totalHydRad = GetHydraulicRadiusTotal(waterLevel);
			var totalArea = GetFlowAreaTotal(waterLevel);
			
			double totalP;
			if (totalHydRad > 0.001)
			{
				totalP = totalArea / totalHydRad;
			}
			else
			{
				totalP = totalArea / 0.001;
			}
			if(totalP < _sedimentWidth) totalP = _sedimentWidth;
			var p = totalP - _sedimentP;
			res = 1/ Math.Sqrt(( p/ (res*res) + _sedimentWidth / (_sedimentResistanceFactor * _sedimentResistanceFactor))/( _sedimentWidth+p));
			return res;
		}

		#region Clone Members

		public object Clone()
		{
			throw new NotImplementedException();
		}

        #endregion

        /// <summary>
        /// Builds a decorator from solver settings. The bottom slot starts at Delh and the top slot
        /// at the full section depth ZMax - ZMin. The top-slot type may be looked up per base
        /// cross-section type.
        /// </summary>
        public static CrossSectionSlotDecorator CreateSlotDecorator(ICrossSection crossSection, HDParameterData hdParam)
        {
            TopSlotType topSlotType;
            if (hdParam.SolverSettings.TopSlotType == TopSlotType.InferFromCrossSectionType)
                topSlotType = hdParam.SolverSettings.TopSlotTypeForCrossSectionTypes[crossSection.BaseCrossSection.CrossSectionType];
            else
                topSlotType = hdParam.SolverSettings.TopSlotType;

            var newXs = new CrossSectionSlotDecorator(hdParam.SolverSettings.BottomSlotType, hdParam.SolverSettings.Delh, topSlotType, crossSection.ZMax - crossSection.ZMin, crossSection);
            // An angled top slot gets the angle set for this location, or 0 when none is found.
            var topSlotAngle = newXs.TopSlot as TopSlotAngle;
            if (topSlotAngle != null)
                topSlotAngle.Angle = hdParam.SolverSettings.TopSlotAngle.GetValue(crossSection.Location, out var angle) ? angle : 0.0;

            double width;
            // A width set for this location takes priority over the global one; either applies
            // only to a constant-width top slot, so other slot kinds are left as built.
            if (hdParam.CrossSectionTopSlotWidth.GetValue(crossSection.Location, out width))
            {
                if (newXs.TopSlot is TopSlotConstantARW)
                    newXs.SetTopSlotWidth(width);
            }
            else if (hdParam.CrossSectionTopSlotWidth.HasGlobalValue)
            {
                if (newXs.TopSlot is TopSlotConstantARW)
                    newXs.SetTopSlotWidth(hdParam.CrossSectionTopSlotWidth.GlobalValue);
            }

            return newXs;

        }
    }
}
