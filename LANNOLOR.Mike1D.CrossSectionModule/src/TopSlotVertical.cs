/*
 * Extends a cross section above a slot start level with a vertical slot. Its width is the cross
 * section's storage width at that level, read once at construction. Area and flow area grow by
 * height times that width, and the hydraulic radius grows by the height itself. Resistance and
 * additional surface area stay at their start-level values.
 */
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	internal class TopSlotVertical : ITopSlot
	{
		private double _slotStartLevel;
		private readonly ICrossSection _crossSection;
    private readonly double _storageWidth;

		public TopSlotVertical(ICrossSection crossSection)
		{
			_crossSection		= crossSection;
			_slotStartLevel = _crossSection.ZMax;
		  _storageWidth = _crossSection.GetStorageWidth(_slotStartLevel);
    }

		/// <summary>
		/// The start level is ZMin plus the depth, with no cap at ZMax.
		/// </summary>
		public TopSlotVertical(ICrossSection crossSection, double slotStartDepth)
		{
			_crossSection		= crossSection;
			_slotStartLevel = slotStartDepth + _crossSection.ZMin;
      _storageWidth = _crossSection.GetStorageWidth(_slotStartLevel);
    }

		private double HeightInSlot(double waterLevel)
		{
			return (waterLevel - _slotStartLevel);
		}
	
		public double GetStorageWidth(double waterLevel)
		{
			return _storageWidth;
		}

		public double GetAdditionalSurfaceArea(double waterLevel)
		{
			return _crossSection.GetAdditionalSurfaceArea(_slotStartLevel);
		}

		/// <summary>
		/// For example, a start-level area of 10, width 0.5 and water 2 above the start give 11.
		/// Below the start the height is negative, so the result falls under the start-level area.
		/// </summary>
		public double GetArea(double waterLevel)
		{
			double height = HeightInSlot(waterLevel);
		  return _crossSection.GetArea(_slotStartLevel) + height * _storageWidth;
		}

		public double GetFlowAreaDerivative(double waterLevel)
		{
			return GetStorageWidth(waterLevel);
		}

		public double GetFlowArea(double waterLevel)
		{
			double height = HeightInSlot(waterLevel);
			return _crossSection.GetFlowArea(_slotStartLevel) + height * _storageWidth;
		}

		public double GetRadius(double waterLevel)
		{
			double height = HeightInSlot(waterLevel);
			return _crossSection.GetHydraulicRadius(_slotStartLevel) + height;
		}

		public double GetRadiusDerivative(double waterLevel)
		{
			return 1;
		}

		public double GetResistanceFactor(double waterLevel)
		{
			return _crossSection.GetResistanceFactor(_slotStartLevel);
		}

		public double GetResistanceFactorDerivative(double waterLevel)
		{
			return 0;
		}

		/// <summary>
		/// Moves the level without recomputing _storageWidth, so the width stays the one read at
		/// the first start level.
		/// </summary>
		public void MoveSlot(double deltaZ)
		{
			_slotStartLevel += deltaZ;
		}

		public IDiagnostics Validate()
		{
			throw new System.NotSupportedException();
		}
	}
}
