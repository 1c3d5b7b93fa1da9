/*
 * Extends a cross section above a slot start level, ZMin plus _slotStartDepth, with a slot whose
 * walls lean outward at a set angle. Width therefore grows linearly with height above the start.
 * Area and flow area add a trapezoid to the cross section's values at the start level, and the
 * hydraulic radius grows one for one with height. Resistance and additional surface area stay at
 * their start-level values. The start level is recomputed from ZMin on every call.
 */
using System;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
  public class TopSlotAngle : ITopSlot
  {
    protected double _slotStartDepth;
    private double _angle;
    protected readonly ICrossSection _crossSection;
    public TopSlotAngle(ICrossSection crossSection, double slotStartDepth)
    {
      _crossSection = crossSection;
      _slotStartDepth = slotStartDepth;
    }

    /// <summary>
    /// The getter and setter scale by reciprocal factors, so Angle reads back what was set. _angle
    /// holds the scaled value passed to Math.Tan, and an angle of 0 gives a slot of constant width.
    /// </summary>
    public double Angle
    {
      get
      {
        return 57.29577951308232 * _angle;
      }
      set
      {
        _angle = 0.017453292519943295 * value;
      }
    }

    private double HeightInSlot(double waterLevel)
    {
      return (waterLevel - (_slotStartDepth + _crossSection.ZMin));
    }

    /// <summary>
    /// Width is the cross section's width at the slot start plus 2·h·tan(angle). For example, start
    /// width 2, h 1 and tan 0.5 give 3. Below the start h is negative, and the width is clamped at
    /// 0.
    /// </summary>
    public double GetStorageWidth(double waterLevel)
    {
      double dDelta = 2 * HeightInSlot(waterLevel) * Math.Tan(_angle);
      return Math.Max(0, _crossSection.GetStorageWidth(_slotStartDepth + _crossSection.ZMin) + dDelta);
    }

    public double GetAdditionalSurfaceArea(double waterLevel)
    {
      return _crossSection.GetAdditionalSurfaceArea(_slotStartDepth + _crossSection.ZMin);
    }

    /// <summary>
    /// Adds a trapezoid between the start width and the current width. With widths 2 and 3 and h 1,
    /// 2.5 is added to the start-level area. Its derivative with respect to level is the current
    /// width, which is what GetFlowAreaDerivative returns.
    /// </summary>
    public double GetArea(double waterLevel)
    {
      double width = _crossSection.GetStorageWidth(_slotStartDepth + _crossSection.ZMin);
      double sWidth = GetStorageWidth(waterLevel);
      double area = 0.5 * (width + sWidth) * HeightInSlot(waterLevel);

      return _crossSection.GetArea(_slotStartDepth + _crossSection.ZMin) + area;
    }

    public double GetFlowAreaDerivative(double waterLevel)
    {
      return GetStorageWidth(waterLevel);
    }

    public double GetFlowArea(double waterLevel)
    {
      double width = _crossSection.GetStorageWidth(_slotStartDepth + _crossSection.ZMin);
      double sWidth = GetStorageWidth(waterLevel);
      double area = 0.5 * (width + sWidth) * HeightInSlot(waterLevel);

      return _crossSection.GetFlowArea(_slotStartDepth + _crossSection.ZMin) + area;
    }

    public double GetRadius(double waterLevel)
    {
      double delta = HeightInSlot(waterLevel);
      return _crossSection.GetHydraulicRadius(_slotStartDepth + _crossSection.ZMin) + delta;
    }

    public double GetRadiusDerivative(double waterLevel)
    {
      return 1;
    }

    public double GetResistanceFactor(double waterLevel)
    {
      return _crossSection.GetResistanceFactor(_slotStartDepth + _crossSection.ZMin);
    }

    public double GetResistanceFactorDerivative(double waterLevel)
    {
      return 0;
    }

    public void MoveSlot(double deltaZ)
    {
      _slotStartDepth += deltaZ;
    }

    public IDiagnostics Validate()
    {
      throw new NotSupportedException();
    }
  }
}
