using System.Linq;

using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Generic.MikeZero;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class BedResistance: IExtensibleDataObject
  {
    [DataMember(Name="ResistanceFormulation")]
    ResistanceFormulation _resistanceFormulation = ResistanceFormulation.RiverFormulationColebrookWhite;

    /// <summary>
    /// Zone limits for multi-zone friction, given either as water depths above the bed or as
    /// absolute levels.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class BedResistanceZoneSeperators
    {
      [DataMember(Name="DepthBased")]
      public bool DepthBased;
      [DataMember(Name = "ZoneSeperators")]
      public double[] ZoneSeperators;

      public BedResistanceZoneSeperators() { }

      public BedResistanceZoneSeperators(bool depthBased)
      {
        DepthBased = depthBased;
      }

      public BedResistanceZoneSeperators(bool depthBased, double[] zoneSeperators)
      {
        DepthBased = depthBased;
        ZoneSeperators = zoneSeperators;
      }
    }

    /// <summary>
    /// Gets or sets the formulation.
    /// </summary>
    public ResistanceFormulation ResistanceFormulation { get { return _resistanceFormulation;  } set { _resistanceFormulation = value; } }

    /// <summary>
    /// Lets zone separators defined at different network points be blended for locations between
    /// them.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class BedResistenceZoneSeperatorInterpolatable : IInterpolatable<BedResistanceZoneSeperators>
    {
      /// <summary>
      /// Always true; mismatched inputs are rejected by Interpolate with an exception instead.
      /// </summary>
      public bool CanInterpolate(double bRatio, BedResistance.BedResistanceZoneSeperators aValue, BedResistance.BedResistanceZoneSeperators bValue)
      {
        return true;
      }

      public BedResistance.BedResistanceZoneSeperators Interpolate(double bRatio, BedResistance.BedResistanceZoneSeperators aValue, BedResistance.BedResistanceZoneSeperators bValue)
      {
        // Depth-based and level-based separators are measured from different references, so
        // blending one with the other has no meaning.
        if (aValue.DepthBased != bValue.DepthBased)
        {
          throw new Mike1DException("Can not interpolate between depth based and level based zone values");
        }

        // Separators are blended pairwise by index, so both sides need the same number of zones.
        if (aValue.ZoneSeperators.Length != bValue.ZoneSeperators.Length)
        {
          throw new Mike1DException("Can not interpolate when there are not the same number of zone levels");
        }

        BedResistance.BedResistanceZoneSeperators result = new BedResistance.BedResistanceZoneSeperators();
        result.DepthBased = aValue.DepthBased;
        double[] newZones = new double[aValue.ZoneSeperators.Length];

        for (int i = 0; i < aValue.ZoneSeperators.Length; i++)
        {
          // Each separator is blended linearly, e.g. with bRatio 0.25, values 10 and 14 give
          // 0.75*10 + 0.25*14 = 11.
          newZones[i] = (1 - bRatio) * aValue.ZoneSeperators[i] +
                        bRatio * bValue.ZoneSeperators[i];
        }

        result.ZoneSeperators = newZones;
        return result;
      }
    }

    [DataMember(Name = "ZoneApproach")]
    ResistanceZoneApproachType _resistanceZoneApproach;

    /// <summary>
    /// Gets or sets the zone approach.
    /// </summary>
    public ResistanceZoneApproachType ResistanceZoneApproach { get { return _resistanceZoneApproach; } set { _resistanceZoneApproach = value; } }

    /// <summary>
    /// The global resistance value
    /// </summary>
    public double GlobalResistanceValue
    {
      get
      {
        // Reads 0.0 when no global value is set, so 0.0 cannot be told apart from an unset value.
        if (_resistanceValues != null && _resistanceValues.GlobalValue != null && _resistanceValues.GlobalValue.Length >= 1)
        {
          return _resistanceValues.GlobalValue[0];
        }
        return 0.0;
      }
      set
      {
        // Replaces any multi-value global array with a single value, so global zone values are
        // lost.
        _resistanceValues.GlobalValue = new double[] { value };
      }
    }
    
    /// <summary>
    /// The network data for the zone levels or water depths used over multiple friction zones
    /// </summary>
    [DataMember(Name = "ZoneLevels")]
    readonly NetworkDataInterp<BedResistanceZoneSeperators> _zoneLevels = new NetworkDataInterp<BedResistanceZoneSeperators>(new BedResistenceZoneSeperatorInterpolatable());
    public NetworkDataInterp<BedResistanceZoneSeperators> ZoneLevels { get {return _zoneLevels;} }

    /// <summary>
    /// The network data with the resistance values
    /// </summary>
    [DataMember(Name = "ResistanceValues")]
    NetworkDataDoubleArray _resistanceValues = new NetworkDataDoubleArray();
    public NetworkDataDoubleArray ResistanceValues { get { return _resistanceValues; } set { _resistanceValues = value; } }
    


    /// <summary>
    /// The coefficients used in the Colebrook-White friction formula
    /// </summary>
    [DataMember(Name = "ColebrookWhiteCoefficients")]
    ColebrookWhiteCoefficients _colebrookWhiteCoefficients = new ColebrookWhiteCoefficients();

    /// <summary>
    /// The coefficients used in the Colebrook-White friction formula
    /// </summary>
    public ColebrookWhiteCoefficients ColebrookWhiteCoefficients 
    { 
      get { return _colebrookWhiteCoefficients; } 
      set { _colebrookWhiteCoefficients = value; } 
    }

    /// <summary>
    /// Gets the bed resistance values for a location and a given bottom level
    /// </summary>
    /// <param name="location"></param>
    /// <param name="bottomLevel"></param>
    /// <param name="diagnostics"></param>
    /// <returns></returns>
    public BedResistanceValueSet GetBedResistanceValues(ILocation location, double bottomLevel, IDiagnostics diagnostics)
    {
      BedResistanceValueSet parameterSet = new BedResistanceValueSet();
      double[] resistanceValues;
      double[] temp;

      if (_resistanceZoneApproach == ResistanceZoneApproachType.SingleZone) // no multple zones, get resistance value at location
      {
        // The value at the location takes precedence; the global value is used only when the
        // location has none.
        resistanceValues = _resistanceValues.GetValue(location, out temp) ? temp : _resistanceValues.GetGlobalValue(out temp) ? temp : null;
        parameterSet.MultiZone = false;
        if (resistanceValues == null)
        {
          diagnostics.Warning(new DiagnosticItemID(@"HD_WAR_NoResistanceValuesInHDParameters"));
          // A missing value does not stop the run: a warning is raised and a uniform value of 1.0
          // is used.
          parameterSet.UniformResistantValue = 1.0;
        }
        else
        {
          parameterSet.UniformResistantValue = resistanceValues[0];
        }

        return parameterSet;
      }

      else
      {
        resistanceValues = _resistanceValues.GetValue(location, out temp) ? temp : _resistanceValues.GetGlobalValue(out temp) ? temp : null;

        BedResistanceZoneSeperators zoneLevels;
        // The zone levels at the location take precedence over the global zone levels, and null
        // means neither is defined.
        if (!_zoneLevels.GetValue(location, out zoneLevels))
        {
          if (!_zoneLevels.GetGlobalValue(out zoneLevels))
          {
            zoneLevels = null;
          }
        }

        // Unlike the single-zone branch, which warns and uses 1.0, a missing value here is an
        // error.
        if (resistanceValues == null)
        {
          throw new Mike1DException(@"No global resistance value defined, could not get resistance value for location: " + location);
        }

        // A single resistance value or no zone data at all falls back to a uniform value, even
        // when the multi-zone approach is selected.
        if (zoneLevels == null || resistanceValues.Length == 1)
        {
          parameterSet.MultiZone = false;
          parameterSet.UniformResistantValue = resistanceValues[0];
          return parameterSet;
        }

        // Multi-zone layout rule: N separators split the bed into N+1 zones, so the resistance
        // array must hold exactly one more value than the separator array, e.g. 2 separators with
        // 3 values.
        if (zoneLevels.ZoneSeperators.Length != resistanceValues.Length - 1)
        {
          throw new Mike1DException(@"Sizes of zone level array and resistance value array does not match at location: " + location);
        }

        parameterSet.MultiZone = true;
        parameterSet.MultiZoneResistanceValues = resistanceValues;

        // if it is a depth based multi zone resistance then the values are already relative to the pipe bottom
        if (zoneLevels.DepthBased)
        {
          // The stored array is handed on as-is rather than copied, so changing the result's
          // separators also changes the zone-level data.
          parameterSet.MultiZoneResistanceSeperators = zoneLevels.ZoneSeperators;
        }
        else // if they are level based then we must make the zone seperators relative to the pipe bottom
        {
          parameterSet.MultiZoneResistanceSeperators = new double[zoneLevels.ZoneSeperators.Length];
          for (int i = 0; i < zoneLevels.ZoneSeperators.Length; i++)
          {
            // Level-based separators are made relative to the bed: a separator at level 12.5 over
            // a bottom level of 10.0 becomes 2.5.
            parameterSet.MultiZoneResistanceSeperators[i] = zoneLevels.ZoneSeperators[i] - bottomLevel;
          }
        }

        return parameterSet;
      }
    }

    /// <summary>
    /// Keeps unknown data members read during loading so they are written back when saving.
    /// </summary>
    public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData { get { return theData; } set { theData = value; } }
    private ExtensionDataObject theData;
  }

  /// <summary>
  /// The coefficients used in the Colebrook-White formula
  /// </summary>
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class ColebrookWhiteCoefficients
  {
    /// <summary>
    /// Default Colebrook-White coefficients, used unless loaded settings supply others.
    /// </summary>
    public ColebrookWhiteCoefficients()
    {
      Cw1 = 6.4;
      Cw2 = -2.45;
      Cw3 = 3.3;
      Cw4 = 1.0;
    }

    [DataMember(Name = "CW1")]
    public double Cw1 { get; set; }

    [DataMember(Name = "CW2")]
    public double Cw2 { get; set; }

    [DataMember(Name = "CW3")]
    public double Cw3 { get; set; }

    [DataMember(Name = "CW4")]
    public double Cw4 { get; set; }
  }

  /// <summary>
  /// Class used to store bed resistance values defined for a simulation given a location and a pipe bottom level
  /// </summary>
  public class BedResistanceValueSet
  {
    /// <summary>
    /// true if it is a multi zone defintion
    /// </summary>
    public bool MultiZone;
    /// <summary>
    /// The resistance value if no multi zone
    /// </summary>
    public double UniformResistantValue;
    /// <summary>
    /// The multi zone resistance values
    /// </summary>
    public double[] MultiZoneResistanceValues;
    /// <summary>
    /// The multi zone resitance seperators measured from the pipe bottom
    /// </summary>
    public double[] MultiZoneResistanceSeperators;
  }


}
