using System;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	/// <summary>
	/// Rectangular slot below the slot start depth, so the section never runs dry: its width is the
	/// cross-section's storage width at the slot top and its area grows from zero at the bed with
	/// that width. The area at the slot top therefore differs from the cross-section's own area.
	/// Radius grows linearly from zero at the bed to the cross-section's radius at the slot top.
	/// </summary>
	internal class BottomSlotClassic : IBottomSlot
	{
		protected readonly ICrossSection _crossSection;
		private readonly double _slotStartDepth;
		private double _bottomLevel;

		public BottomSlotClassic(ICrossSection crossSection, double slotStartDepth)
		{
			_crossSection = crossSection;
			_slotStartDepth = slotStartDepth;
			_bottomLevel = crossSection.ZMin;
		}

		/// <summary>
		/// Level of the slot top
		/// </summary>
		protected double SlotTopLevel => _bottomLevel + _slotStartDepth;

		/// <summary>
		/// Depth of the water above the bed, zero below it
		/// </summary>
		protected double DepthInSlot(double waterLevel)
		{
			return Math.Max(0, waterLevel - _bottomLevel);
		}

		protected double SlotStartDepth => _slotStartDepth;

		public virtual double GetStorageWidth(double waterLevel)
		{
			return _crossSection.GetStorageWidth(SlotTopLevel);
		}

		public double GetFlowArea(double waterLevel)
		{
			return GetStorageWidth(waterLevel) * DepthInSlot(waterLevel);
		}

		public double GetFlowAreaDerivative(double waterLevel)
		{
			return GetStorageWidth(waterLevel);
		}

		public double GetAdditionalSurfaceArea(double waterLevel)
		{
			return _crossSection.GetAdditionalSurfaceArea(SlotTopLevel);
		}

		public double GetRadius(double waterLevel)
		{
			return GetRadiusDerivative(waterLevel) * DepthInSlot(waterLevel);
		}

		public double GetRadiusDerivative(double waterLevel)
		{
			return _slotStartDepth > 0 ? _crossSection.GetHydraulicRadius(SlotTopLevel) / _slotStartDepth : 0;
		}

		public double GetResistanceFactor(double waterLevel)
		{
			return _crossSection.GetResistanceFactor(SlotTopLevel);
		}

		public double GetResistanceFactorDerivative(double waterLevel)
		{
			return 0;
		}

		public void MoveSlot(double bottomLevel)
		{
			_bottomLevel = bottomLevel;
		}

		public IDiagnostics Validate()
		{
			throw new NotSupportedException();
		}
	}
}
