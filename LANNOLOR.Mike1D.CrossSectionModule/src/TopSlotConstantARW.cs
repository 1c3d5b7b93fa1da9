/*
 * Extends a cross section above a slot start level with a slot of constant storage width. Area,
 * flow area, hydraulic radius, resistance and additional surface area are all read from the cross
 * section at the start level and do not change with water level. The radius and resistance
 * derivatives are zero, while the flow-area derivative reports the constant width.
 */
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
  internal class TopSlotConstantARW : ITopSlot
  {
    protected double _slotStartLevel;
    protected readonly ICrossSection _crossSection;
    private double _constantWidth;

    /// <summary>
    /// Slot starts at ZMax, with the width the cross section has there.
    /// </summary>
    public TopSlotConstantARW(ICrossSection crossSection)
    {
      _crossSection = crossSection;
      _slotStartLevel = _crossSection.ZMax;

      _constantWidth = _crossSection.GetStorageWidth(_slotStartLevel);
    }

    /// <summary>
    /// The start level is ZMin plus the depth, capped at ZMax. For example, ZMin 10, depth 5 and
    /// ZMax 12 give 12, and the width is then read at that capped level.
    /// </summary>
    public TopSlotConstantARW(ICrossSection crossSection, double slotStartDepth)
    {
      _crossSection = crossSection;
      _slotStartLevel = _crossSection.ZMin + slotStartDepth;
      if (_slotStartLevel > _crossSection.ZMax)
        _slotStartLevel = _crossSection.ZMax;

      _constantWidth = _crossSection.GetStorageWidth(_slotStartLevel);
    }

    /// <summary>
    /// Takes the width as given and does not cap the start level at ZMax.
    /// </summary>
    public TopSlotConstantARW(ICrossSection crossSection, double slotStartDepth, double constantWidth)
    {
      _crossSection = crossSection;

      _constantWidth = constantWidth;
      _slotStartLevel = _crossSection.ZMin + slotStartDepth;
    }

    /// <summary>
    /// Write-only; replaces whatever width the constructor chose.
    /// </summary>
    public double ConstantWidth
    {
      set
      {
        _constantWidth = value;
      }
    }

    public double GetStorageWidth(double waterLevel)
    {
      return _constantWidth;
    }

    public double GetArea(double waterLevel)
    {
      return _crossSection.GetArea(_slotStartLevel);
    }

    public double GetFlowAreaDerivative(double waterLevel)
    {
      return GetStorageWidth(waterLevel);
    }

    public double GetFlowArea(double waterLevel)
    {
      return _crossSection.GetFlowArea(_slotStartLevel);
    }

    public double GetAdditionalSurfaceArea(double waterLevel)
    {
      return _crossSection.GetAdditionalSurfaceArea(_slotStartLevel);
    }

    public double GetRadius(double waterLevel)
    {
      return _crossSection.GetHydraulicRadius(_slotStartLevel);
    }

    public double GetRadiusDerivative(double waterLevel)
    {
      return 0;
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
    /// Shifts only the level; the width keeps its value.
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
