/*
 * Builds two lookup tables that map each member of the PredefinedQuantity and PredefinedQuantityAD
 * enumerations to a Quantity carrying an id string, a description, an eumItem and a TimeValueType.
 * Each table class fills itself row by row in its constructor. A private Add helper creates each
 * Quantity and stores it under the enum key in the underlying Dictionary. Two static holders each
 * hand out one shared table, which is created the first time Table is read. Their Init methods
 * discard that instance and build a new one, so callers that kept the old table keep the old
 * Quantity objects.
 */
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Table of the quantities of <see cref="PredefinedQuantity"/>: id (the name of the enumeration value),
  /// description and item. Integrated quantities of a base quantity id can be registered in
  /// <see cref="IntegrationQuantity"/>.
  /// </summary>
  public class PredefinedQuantityTable : Dictionary<PredefinedQuantity, Quantity>
  {
    /// <summary>
    /// Time integrated quantity of a base quantity id
    /// </summary>
    public Dictionary<string, Quantity> IntegrationQuantity { get; } = new Dictionary<string, Quantity>();

    /// <summary>
    /// Every row goes through the private five-argument Add below, which forwards to
    /// Dictionary.Add. Dictionary.Add throws ArgumentException on a key that is already present, so
    /// listing an enum member twice makes this constructor throw. Because
    /// PredefinedQuantityData.Table builds the table lazily, that exception surfaces on the first
    /// read of Table. An enum member with no row is simply absent: the indexer throws
    /// KeyNotFoundException for it, and TryGetValue returns false. IntegrationQuantity is not
    /// filled here and starts empty.
    /// </summary>
    public PredefinedQuantityTable()
    {
      // Undefined has a real entry with the undefined eumItem, so a lookup of
      // PredefinedQuantity.Undefined returns a Quantity rather than failing on a missing key.
      Add(PredefinedQuantity.Undefined, "Undefined", "Undefined", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // The id is a separate string literal, not taken from nameof or ToString. Renaming an enum
      // member therefore leaves its id unchanged unless this literal is edited as well, and any
      // code that matches quantities by id sees only the literal.
      Add(PredefinedQuantity.WaterLevel, "WaterLevel", "Water level", eumItem.eumIWaterLevel, TimeValueType.Instantaneous);
      // WaterLevel, WaterLevelChange and WaterLevelCorrection all carry eumIWaterLevel. The
      // eumItem is not unique per row; only the enum key and the id tell these rows apart.
      Add(PredefinedQuantity.WaterLevelChange, "WaterLevelChange", "Water level change", eumItem.eumIWaterLevel, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterLevelCorrection, "WaterLevelCorrection", "Water level correction", eumItem.eumIWaterLevel, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterDepth, "WaterDepth", "Water depth", eumItem.eumIWaterDepth, TimeValueType.Instantaneous);
      // The water volume rows below share eumIWaterVolume in the same way. WaterVolumeAboveGround,
      // WaterVolumeRetainedInMaxInflow, WaterVolumeM11 and WaterVolumeChange differ from this row
      // only in key, id and description.
      Add(PredefinedQuantity.WaterVolume, "WaterVolume", "Water volume", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterVolumeAboveGround, "WaterVolumeAboveGround", "Water volume above ground", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      // This flow rate row uses eumIDischarge, the same item as Discharge further down, even
      // though its id does not contain the word Discharge.
      Add(PredefinedQuantity.WaterFlowRateAboveGround, "WaterFlowRateAboveGround", "Water flow rate above ground", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterVolumeRetainedInMaxInflow, "WaterVolumeRetainedInMaxInflow", "Water volume retained in max inflow", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterVolumeM11, "WaterVolumeM11", "Water volume of backwater in model 1", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterVolumeChange, "WaterVolumeChange", "Water volume change", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      // Rows with eumIItemUndefined, like this one, still get a full Quantity. Only the item
      // passed to the Quantity constructor differs from rows that name a specific item.
      Add(PredefinedQuantity.MassError, "MassError", "Mass error", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.MassErrorM11Comp, "MassErrorM11Comp", "Mass error, model 1 compatibility", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // Accumulated is given in this table only to MassErrorAccumulated, MassErrorAbsAccumulated,
      // MassErrorAccumulatedChecksum, AccumulatedMassError, the two AccumulatedModelDischarge rows
      // and the two MassError…AsCubicMeter rows. Every other row is Instantaneous.
      Add(PredefinedQuantity.MassErrorAccumulated, "MassErrorAccumulated", "Mass error accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantity.MassErrorAbsAccumulated, "MassErrorAbsAccumulated", "Mass error absolute accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      // MassErrorChecksum is Instantaneous, while MassErrorAccumulatedChecksum, one row further
      // down, is Accumulated. The TimeValueType is chosen per row and is not derived from the id,
      // so each new row needs it set explicitly.
      Add(PredefinedQuantity.MassErrorChecksum, "MassErrorChecksum", "Mass error checksum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.MassErrorAccumulatedChecksum, "MassErrorAccumulatedChecksum", "Mass error accumulated checksum", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      // The description is free text and need not repeat the id. Here the id FlowArea is stored
      // with a longer description, and FlowAreaTsMean and FlowAreaInStructure follow the same
      // pattern with the same eumIArea item.
      Add(PredefinedQuantity.FlowArea, "FlowArea", "Wetted cross sectional area along reach", eumItem.eumIArea, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowAreaTsMean, "FlowAreaTsMean", "Wetted cross sectional area along reach, diagnostics of TsMean (consistent with m11)", eumItem.eumIArea, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowAreaInStructure, "FlowAreaInStructure", "Actual wetted cross sectional area in culvert structure", eumItem.eumIArea, TimeValueType.Instantaneous);
      // The \" escapes put literal double-quote characters into the stored description. They are
      // part of the text, not string delimiters.
      Add(PredefinedQuantity.FloodedArea, "FloodedArea", "Flooded area, direct \"integration\" val of T(z)", eumItem.eumIArea, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.GateLevel, "GateLevel", "Gate level", eumItem.eumIWaterLevel, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Discharge, "Discharge", "Discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeCorrection, "DischargeCorrection", "Discharge correction", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      // DischargePerLength and DischargePerArea get the same eumIDischarge item as Discharge. The
      // item alone therefore does not separate a discharge from a per-length or per-area
      // discharge; only the key, id and description do.
      Add(PredefinedQuantity.DischargePerLength, "DischargePerLength", "Discharge per length", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargePerArea, "DischargePerArea", "Discharge per area", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeInStructure, "DischargeInStructure", "Discharge in structure", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeFromSurface, "DischargeFromSurface", "Discharge at surface", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeOutflow, "DischargeOutflow", "Discharge outflow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeStepAveraged, "DischargeStepAveraged", "Discharge time step averaged", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.LateralSources, "LateralSources", "Lateral sources", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.LateralInflow, "LateralInflow", "Lateral inflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.LateralOutflow, "LateralOutflow", "Lateral outflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.LateralOutflowReduction, "LateralOutflowReduction", "Lateral outflow reduction", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TimestepInflow, "TimestepInflow", "Time step inflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TimestepOutflow, "TimestepOutflow", "Time step outflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalInflow, "TotalInflow", "Total inflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalOutflow, "TotalOutflow", "Total outflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // NodeInfiltration is one of the rows with eumIInfiltration. InfiltrationToGroundWater,
      // TotalInfiltration and InfiltrationToGroundWaterMinusCapillaryFlux below share that item,
      // while InfiltrationFlow uses eumIDischarge instead.
      Add(PredefinedQuantity.NodeInfiltration, "NodeInfiltration", "Node infiltration, rain, evaporation", eumItem.eumIInfiltration, TimeValueType.Instantaneous);
      // DischargeHPoints here and DischargeAtHPoints further down are separate enum members with
      // separate ids and near-identical descriptions. Both lookups succeed and return different
      // Quantity objects.
      Add(PredefinedQuantity.DischargeHPoints, "DischargeHPoints", "Discharge at h-points", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowVelocity, "FlowVelocity", "Flow velocity", eumItem.eumIFlowVelocity, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowVelocityInStructure, "FlowVelocityInStructure", "Flow velocity in structure", eumItem.eumIFlowVelocity, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WindVelocity, "WindVelocity", "Wind velocity", eumItem.eumIFlowVelocity, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WindDirection, "WindDirection", "Wind direction", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowWidth, "FlowWidth", "Flow width", eumItem.eumILength, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowWidthTsMean, "FlowWidthTsMean", "Flow width, diagnostics of TsMean (consistent with m11)", eumItem.eumILength, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Time, "Time", "Simulation time", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TimeStep, "TimeStep", "Actual time step", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NumberOfTriesForTimeStep, "NumberOfTriesForTimeStep", "Number of tries to reach a time step", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalRunOff, "TotalRunOff", "Total run-off", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.HydraulicRadius, "HydraulicRadius", "Hydraulic radius", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // ManningResistanceNumber and ChezyResistanceNumber carry eumIResistance, whereas
      // ManningNumber and ChezyNumber further down carry the undefined item. These are distinct
      // keys with distinct Quantity objects, and the table does not merge rows that look alike.
      Add(PredefinedQuantity.ManningResistanceNumber, "ManningResistanceNumber", "Manning's resistance number", eumItem.eumIResistance, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ChezyResistanceNumber, "ChezyResistanceNumber", "Chezy's resistance number", eumItem.eumIResistance, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.BedLevel, "BedLevel", "Bed level", eumItem.eumIBedLevel, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.BedShearStress, "BedShearStress", "Bed Shear Stress", eumItem.eumIShearStress, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CourantNumber, "CourantNumber", "Courant Number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // Froude here and FroudeNumber further down are two keys, two ids and two Quantity objects,
      // both with the undefined item and Instantaneous.
      Add(PredefinedQuantity.Froude, "Froude", "Froude", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterLevelSlope, "WaterLevelSlope", "Water level slope", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.EnergyLevelSlope, "EnergyLevelSlope", "Energy level slope", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.EnergyLevel, "EnergyLevel", "Energy level", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Conveyance, "Conveyance", "Conveyance", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NetRainfall, "NetRainfall", "Net rainfall", eumItem.eumIRainfall, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CatchmentDischarge, "CatchmentDischarge", "Catchment discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalLoad, "TotalLoad", "Total load", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WeirDischarge, "WeirDischarge", "Weir discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.PumpIsActive, "PumpIsActive", "Is pump active", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // OverlandFlow and the flow rows after it, up to InterFlowAndBaseFlow, share eumIDischarge.
      // OverlandAndInterflow, right after them, is given the undefined item instead, so item
      // choices follow each row rather than a naming pattern.
      Add(PredefinedQuantity.OverlandFlow, "OverlandFlow", "Overland flow runoff", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InterFlow, "InterFlow", "InterFlow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalBaseFlow, "TotalBaseFlow", "Total base flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.BaseFlow, "BaseFlow", "Base flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.LowerBaseFlow, "LowerBaseFlow", "Lower base flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InterFlowAndBaseFlow, "InterFlowAndBaseFlow", "InterFlow and base flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.OverlandAndInterflow, "OverlandAndInterflow", "Overland flow and interflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ActualRainfall, "ActualRainfall", "Actual rainfall", eumItem.eumIRainfall, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ActualEvaporation, "ActualEvaporation", "Actual evaporation", eumItem.eumIEvaporation, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.RootZoneStorage, "RootZoneStorage", "Root zone storage", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.SurfaceStorage, "SurfaceStorage", "Surface storage", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // GroundWaterDepth reuses eumIWaterDepth, the item of WaterDepth above. The two are told
      // apart by key and id only.
      Add(PredefinedQuantity.GroundWaterDepth, "GroundWaterDepth", "Groundwater depth", eumItem.eumIWaterDepth, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InfiltrationToGroundWater, "InfiltrationToGroundWater", "Infiltration to ground water", eumItem.eumIInfiltration, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InfiltrationFlow, "InfiltrationFlow", "Infiltration flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalInfiltration, "TotalInfiltration", "Total infiltration", eumItem.eumIInfiltration, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.OverlandFlowFirstReservoir, "OverlandFlowFirstReservoir", "Overland flow first reservoir", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InterFlowFirstReservoir, "InterFlowFirstReservoir", "InterFlow flow first reservoir", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CapillaryFlux, "CapillaryFlux", "Capillary flux", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.OverlandFirstReservoirStorage, "OverlandFirstReservoirStorage", "Overland first reservoir storage", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.OverlandSecondReservoirStorage, "OverlandSecondReservoirStorage", "Overland second reservoir storage", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.IrrigationSupply, "IrrigationSupply", "Irrigation supply", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.SnowStorage, "SnowStorage", "Snow storage", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Temperature, "Temperature", "Temperature", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ZoneTemperature, "ZoneTemperature", "Zone temperature", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ZoneRainfall, "ZoneRainfall", "Zonal rainfall", eumItem.eumIRainfall, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ZoneWaterRetention, "ZoneWaterRetention", "Zonal water retention", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ZoneMeltingCoeff, "ZoneMeltingCoeff", "Zonal melting coefficient", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ZoneSnowAreaCoverage, "ZoneSnowAreaCoverage", "Zonal snow area coverage", eumItem.eumIArea, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ZoneMeltingWater, "ZoneMeltingWater", "Zonal melting water", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ValveOpening, "ValveOpening", "Valve opening", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CrestLevel, "CrestLevel", "Crest level", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Force, "Force", "Force", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.GroundWaterLeakage, "GroundWaterLeakage", "Ground water leakage", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DamBreakBreachLevel, "DamBreakBreachLevel", "Dam break breach level", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DamBreakBreachWidth, "DamBreakBreachWidth", "Dam break breach width", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DamBreakBreachSlope, "DamBreakBreachSlope", "Dam break breach slope", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DamBreakPipeTopLevel, "DamBreakPipeTopLevel", "Dam break pipe top level", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InfiltrationToGroundWaterMinusCapillaryFlux, "InfiltrationToGroundWaterMinusCapillaryFlux", "Infiltration to groundwater minus capillary flux", eumItem.eumIInfiltration, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ControlStrategyId, "ControlStrategyId", "Control strategy ID", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // Concentration also appears, with the same id and description, in
      // PredefinedQuantityTableAD. The two tables are separate dictionaries holding separate
      // Quantity objects, so the same id can exist in both without a clash.
      Add(PredefinedQuantity.Concentration, "Concentration", "Concentration", eumItem.eumIConcentration, TimeValueType.Instantaneous);
      // CO1 to CO4 share one description string. The description cannot tell these four rows
      // apart; only their keys and ids differ.
      Add(PredefinedQuantity.CO1, "CO1", "Concentration, occupation number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CO2, "CO2", "Concentration, occupation number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CO3, "CO3", "Concentration, occupation number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.CO4, "CO4", "Concentration, occupation number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterSpillDischarge, "WaterSpillDischarge", "Water spill discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DamBreakBreachFlow, "DamBreakBreachFlow", "Dam break breach flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DamBreakCrestFlow, "DamBreakCrestFlow", "Dam break crest flow", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterSpillVolume, "WaterSpillVolume", "Water spill water volume", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NodeSources, "NodeSources", "Node Sources", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NodeInflow, "NodeInflow", "Node Inflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NodeOutflow, "NodeOutflow", "Node Outflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NodeInflowVolume, "NodeInflowVolume", "Node Inflow Volume accumulated", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.NodeOutflowVolume, "NodeOutflowVolume", "Node Outflow Volume accumulated", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.WaterSurcharge, "WaterSurcharge", "Water surcharge", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FullReachDischarge, "FullReachDischarge", "Discharge of full reach length in air water transport", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.SurfacePreciEvapoTranspiration, "SurfacePreciEvapoTranspiration", "Surface precipitation and evapotranspiration", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ControlVariables, "ControlVariables", "Control variables", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeLTSContinuous, "DischargeLTSContinuous", "Discharge running mean (continuous LTS)", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.SourcesInflow, "SourcesInflow", "Sources contribution to discharge inflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeVolume, "DischargeVolume", "Discharge volume", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalRunOffVolume, "TotalRunOffVolume", "Total runoff volume", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.StructureCriticalFlowMode, "StructureCriticalFlowMode", "Structure critical mode", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // StructureHeadLoss is the only row in this table with eumIHeadLoss. The neighbouring
      // StructureCriticalFlowMode and StructureHeadLossMode carry the undefined item.
      Add(PredefinedQuantity.StructureHeadLoss, "StructureHeadLoss", "Structure head loss", eumItem.eumIHeadLoss, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.StructureHeadLossMode, "StructureHeadLossMode", "Structure head loss mode", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeEnergyEquation, "DischargeEnergyEquation", "Discharge Energy equation - Rating Curve result", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.AbsoluteMassError, "AbsoluteMassError", "Absolute mass error", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // AccumulatedMassError and the earlier MassErrorAccumulated are different keys and ids. Both
      // are Accumulated and carry the undefined item, but each has its own Quantity.
      Add(PredefinedQuantity.AccumulatedMassError, "AccumulatedMassError", "Accumulated mass error", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantity.AccumulatedModelDischarge, "AccumulatedModelDischarge", "Accumulated model discharge", eumItem.eumIDischarge, TimeValueType.Accumulated);
      // This row keeps Accumulated but switches from eumIDischarge to eumIWaterVolume. It differs
      // from AccumulatedModelDischarge just above only in id, description and item.
      Add(PredefinedQuantity.AccumulatedModelDischargeAsCubicMeter, "AccumulatedModelDischargeAsCubicMeter", "Accumulated model discharge as cubic meter", eumItem.eumIWaterVolume, TimeValueType.Accumulated);
      Add(PredefinedQuantity.ChezyNumber, "ChezyNumber", "Chezy number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ControlSettingArrayIndex, "ControlSettingArrayIndex", "Control setting array index", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ControlSettingArrayIndexAtStructures, "ControlSettingArrayIndexAtStructures", "Control setting array index at structures", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ConveyanceChannel, "ConveyanceChannel", "Conveyance channel", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeAtHPoints, "DischargeAtHPoints", "Discharge at h points", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.DischargeAtStructures, "DischargeAtStructures", "Discharge at structures", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FlowAreaAtStructures, "FlowAreaAtStructures", "Flow area at structures", eumItem.eumIArea, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.FroudeNumber, "FroudeNumber", "Froude number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InfiltrationInflowDischarge, "InfiltrationInflowDischarge", "Infiltration inflow discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.InflowDischarge, "InflowDischarge", "Inflow discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.LateralDischarge, "LateralDischarge", "Lateral discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ManningNumber, "ManningNumber", "Manning number", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.MassErrorAbsAccumulatedAsCubicMeter, "MassErrorAbsAccumulatedAsCubicMeter", "Mass error abs accumulated as cubic meter", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantity.MassErrorAccumulatedAsCubicMeter, "MassErrorAccumulatedAsCubicMeter", "Mass error accumulated as cubic meter", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantity.ModelTotalBoundaryDischarge, "ModelTotalBoundaryDischarge", "Model total boundary discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.OutflowDischarge, "OutflowDischarge", "Outflow discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      // The underscore is part of the id exactly as written. Any lookup that compares ids must use
      // this spelling.
      Add(PredefinedQuantity.RCD_FlowAtQFullCapac, "RCD_FlowAtQFullCapac", "Rcd flow at q full capac", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.RetentionVolume, "RetentionVolume", "Retention volume", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.RetentionVolumeAboveGround, "RetentionVolumeAboveGround", "Retention volume above ground", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.ReverseFlowFormulationIndicationAtStructures, "ReverseFlowFormulationIndicationAtStructures", "Reverse flow formulation indication at structures", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Spill, "Spill", "Spill", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Surcharge, "Surcharge", "Surcharge", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalBoundaryDischarge, "TotalBoundaryDischarge", "Total boundary discharge", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.TotalShearStress, "TotalShearStress", "Total shear stress", eumItem.eumIShearStress, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.Velocity, "Velocity", "Velocity", eumItem.eumIFlowVelocity, TimeValueType.Instantaneous);
      Add(PredefinedQuantity.VelocityAtStructures, "VelocityAtStructures", "Velocity at structures", eumItem.eumIFlowVelocity, TimeValueType.Instantaneous);
      // This is the last row of the table. A new PredefinedQuantity member needs its own Add line
      // in this constructor; otherwise Table holds no entry for it.
      Add(PredefinedQuantity.VolumeRetainedInMaxInflow, "VolumeRetainedInMaxInflow", "Volume retained in max inflow", eumItem.eumIWaterVolume, TimeValueType.Instantaneous);
    }

    /// <summary>
    /// The constructor's five-argument calls bind to this private overload because the inherited
    /// Dictionary.Add takes only two arguments. This helper in turn calls that two-argument base
    /// method.
    /// </summary>
    private void Add(PredefinedQuantity predefinedQuantity, string id, string description, eumItem item, TimeValueType timeValueType)
    {
      // The object initializer assigns TimeValueType after the Quantity constructor has run with
      // the id, description and item, so the value is set before the Quantity is stored.
      // Dictionary.Add then throws if this enum key was added earlier.
      Add(predefinedQuantity, new Quantity(id, description, item) { TimeValueType = timeValueType });
    }
  }

  /// <summary>
  /// The predefined quantities
  /// </summary>
  public static class PredefinedQuantityData
  {
    /// <summary>
    /// Holds the shared table. It stays null until Table is first read or Init is called, and after
    /// either it points to the instance that Table returns.
    /// </summary>
    private static PredefinedQuantityTable _table;

    /// <summary>
    /// The table of predefined quantities, built on first use
    /// </summary>
    public static PredefinedQuantityTable Table => _table ?? (_table = new PredefinedQuantityTable());

    /// <summary>
    /// Build the table (again), so quantities get the units currently set as default user units.
    /// </summary>
    public static void Init()
    {
      // Replaces the shared instance unconditionally, so every Quantity is constructed anew and
      // IntegrationQuantity starts empty again. Anything registered on the old table, and any
      // reference a caller kept to the old table or its Quantity objects, is left as it was. From
      // now on Table returns this new instance, because _table is no longer null.
      _table = new PredefinedQuantityTable();
    }
  }

  /// <summary>
  /// Table of the quantities of <see cref="PredefinedQuantityAD"/>: id (the name of the enumeration value),
  /// description and item.
  /// </summary>
  public class PredefinedQuantityTableAD : Dictionary<PredefinedQuantityAD, Quantity>
  {
    /// <summary>
    /// Follows the same pattern as PredefinedQuantityTable: each row goes through the private Add
    /// below into Dictionary.Add. A repeated PredefinedQuantityAD key throws ArgumentException
    /// during construction, and members without a row are missing from the table. Unlike
    /// PredefinedQuantityTable, this class has no IntegrationQuantity dictionary.
    /// </summary>
    public PredefinedQuantityTableAD()
    {
      // Undefined has its own row here too. Its Quantity is a different object from the Undefined
      // entry of PredefinedQuantityTable, although the id, description, item and TimeValueType
      // match.
      Add(PredefinedQuantityAD.Undefined, "Undefined", "Undefined", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.Concentration, "Concentration", "Concentration", eumItem.eumIConcentration, TimeValueType.Instantaneous);
      // Transport, TransportSpill and TransportInfiltration all carry eumIMassTransport. The item
      // does not distinguish them; the key and id do.
      Add(PredefinedQuantityAD.Transport, "Transport", "Transport", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TransportSpill, "TransportSpill", "Spill Transport", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TransportInfiltration, "TransportInfiltration", "Infiltration Transport", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      // TimeValueType is set per row. In this table every row whose id ends in Accumulated is
      // created as Accumulated, while the plain Transport row above it is Instantaneous.
      Add(PredefinedQuantityAD.TransportAccumulated, "TransportAccumulated", "Transport Accumulated", eumItem.eumIMassTransport, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.TransportTotalMassChange, "TransportTotalMassChange", "Transport Total Mass Change", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TransportTotalSources, "TransportTotalSources", "Transport Total sources (load)", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TransportTotalSinks, "TransportTotalSinks", "Transport Total Sinks (removal)", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TransportTotalBoundaryInflow, "TransportTotalBoundaryInflow", "Transport Total Boundary Inflow (load)", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TransportTotalBoundaryOutflow, "TransportTotalBoundaryOutflow", "Transport Total Boundary Outflow (removal)", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.Mass, "Mass", "Mass", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassTotal, "MassTotal", "Mass Total", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassTotalSources, "MassTotalSources", "Mass Total Sources (load)", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassTotalSinks, "MassTotalSinks", "Mass Total Sinks (removal)", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassTotalBoundaryInflow, "MassTotalBoundaryInflow", "Mass Total Boundary Inflow (load)", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassTotalBoundaryOutflow, "MassTotalBoundaryOutflow", "Mass Total Boundary Outflow (removal)", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassRouted, "MassRouted", "Mass Routed, Mass transported between reaches", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassRoutedAccumulated, "MassRoutedAccumulated", "Mass Routed Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      // MassOnCatchment is the only row in this table with eumIMassOnCatchment. The other Mass
      // rows around it carry the undefined item.
      Add(PredefinedQuantityAD.MassOnCatchment, "MassOnCatchment", "Mass on Catchment, Mass waiting in surface runoff for transport between reaches", eumItem.eumIMassOnCatchment, TimeValueType.Instantaneous);
      // The ids MassError, MassErrorAccumulated, MassErrorAbsAccumulated, MassErrorChecksum and
      // MassErrorAccumulatedChecksum also occur in PredefinedQuantityTable, with descriptions that
      // differ only in capitalization. An id string alone does not show which table a Quantity
      // came from.
      Add(PredefinedQuantityAD.MassError, "MassError", "Mass Error", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassErrorTotal, "MassErrorTotal", "Mass Error Total", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassErrorAccumulated, "MassErrorAccumulated", "Mass Error Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassErrorAbsAccumulated, "MassErrorAbsAccumulated", "Mass Error Absolute Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassErrorTotalAccumulated, "MassErrorTotalAccumulated", "Mass Error Total Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassErrorTotalAbsAccumulated, "MassErrorTotalAbsAccumulated", "Mass Error Total Absolute Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      // Of the checksum rows, MassErrorChecksum and MassErrorTotalChecksum are Instantaneous, and
      // the three that follow are Accumulated. The choice is explicit in each row.
      Add(PredefinedQuantityAD.MassErrorChecksum, "MassErrorChecksum", "Mass Error Checksum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassErrorTotalChecksum, "MassErrorTotalChecksum", "Mass Error Total Checksum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassErrorAccumulatedChecksum, "MassErrorAccumulatedChecksum", "Mass Error Accumulated Checksum", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassErrorAbsAccumulatedChecksum, "MassErrorAbsAccumulatedChecksum", "Mass Error Absolute Accumulated Checksum", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassErrorTotalAbsAccumulatedChecksum, "MassErrorTotalAbsAccumulatedChecksum", "Mass Error Total Absolute Accumulated Checksum", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.Decay, "Decay", "Hydralic decay", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.DecayTotal, "DecayTotal", "Decay Total", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.DecayAccumulated, "DecayAccumulated", "Decay Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.DecayTotalAccumulated, "DecayTotalAccumulated", "Decay Total Accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      // CatchmentDischargeTransport is the only row in this table with eumIDischarge, so it shares
      // its item with discharge rows of PredefinedQuantityTable rather than with the transport
      // rows here.
      Add(PredefinedQuantityAD.CatchmentDischargeTransport, "CatchmentDischargeTransport", "Catchment discharge transport", eumItem.eumIDischarge, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.Load, "Load", "Load", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // LoadFraction is the only row with eumILoadFraction. Load, just above, carries the
      // undefined item.
      Add(PredefinedQuantityAD.LoadFraction, "LoadFraction", "Load fraction", eumItem.eumILoadFraction, TimeValueType.Instantaneous);
      // SourcesInflow also exists in PredefinedQuantityTable with a different description. Each
      // table keeps its own Quantity under its own enum key.
      Add(PredefinedQuantityAD.SourcesInflow, "SourcesInflow", "Sources Inflow", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // ConcentrationLTSContinuous shares eumIConcentration with Concentration. LoadLTSContinuous,
      // on the next row, carries the undefined item, like Load.
      Add(PredefinedQuantityAD.ConcentrationLTSContinuous, "ConcentrationLTSContinuous", "Concentration (Continuous LTS)", eumItem.eumIConcentration, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.LoadLTSContinuous, "LoadLTSContinuous", "Load (Continuous LTS)", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      // Integral is a single fixed Quantity with the undefined item and Instantaneous. This table
      // has no per-quantity integration registry like IntegrationQuantity.
      Add(PredefinedQuantityAD.Integral, "Integral", "Time integral", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.BoundaryTransport, "BoundaryTransport", "Boundary transport", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.BoundaryTransportAccumulated, "BoundaryTransportAccumulated", "Boundary transport accumulated", eumItem.eumIMassTransport, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.CatchmentTransport, "CatchmentTransport", "Catchment transport", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.CatchmentTransportAccumulated, "CatchmentTransportAccumulated", "Catchment transport accumulated", eumItem.eumIMassTransport, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.DecayLoss, "DecayLoss", "Decay loss", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.DecayLossAccumulated, "DecayLossAccumulated", "Decay loss accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.FaceTransport, "FaceTransport", "Face transport", eumItem.eumIMassTransport, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.FaceTransportAccumulated, "FaceTransportAccumulated", "Face transport accumulated", eumItem.eumIMassTransport, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassBalance, "MassBalance", "Mass balance", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassBalanceAccumulated, "MassBalanceAccumulated", "Mass balance accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      Add(PredefinedQuantityAD.MassBalanceTotal, "MassBalanceTotal", "Mass balance total", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassErrorAccChecksum, "MassErrorAccChecksum", "Mass error acc checksum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MassErrorTotalAccChecksum, "MassErrorTotalAccChecksum", "Mass error total acc checksum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MaxOverBranches, "MaxOverBranches", "Max over branches", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MissingMass, "MissingMass", "Missing mass", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.MissingMassSum, "MissingMassSum", "Missing mass sum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.NewMass, "NewMass", "New mass", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.NewMassSum, "NewMassSum", "New mass sum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.OldMass, "OldMass", "Old mass", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.OldMassSum, "OldMassSum", "Old mass sum", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TheoreticalDecay, "TheoreticalDecay", "Theoretical decay", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
      Add(PredefinedQuantityAD.TheoreticalDecayAccumulated, "TheoreticalDecayAccumulated", "Theoretical decay accumulated", eumItem.eumIItemUndefined, TimeValueType.Accumulated);
      // This is the last row of the AD table. A new PredefinedQuantityAD member needs a row here,
      // or Table has no entry for it.
      Add(PredefinedQuantityAD.TotalMass, "TotalMass", "Total mass", eumItem.eumIItemUndefined, TimeValueType.Instantaneous);
    }

    /// <summary>
    /// The five-argument calls in the constructor bind here rather than to the inherited
    /// two-argument Dictionary.Add, which this helper then calls.
    /// </summary>
    private void Add(PredefinedQuantityAD predefinedQuantity, string id, string description, eumItem item, TimeValueType timeValueType)
    {
      // TimeValueType is assigned through the object initializer before the Quantity is stored.
      // Dictionary.Add throws if the key already exists.
      Add(predefinedQuantity, new Quantity(id, description, item) { TimeValueType = timeValueType });
    }
  }

  /// <summary>
  /// The predefined advection-dispersion quantities
  /// </summary>
  public static class PredefinedQuantityDataAD
  {
    /// <summary>
    /// Holds the shared AD table, null until Table is first read or Init runs. It is independent of
    /// PredefinedQuantityData._table, so the two tables are built and rebuilt separately.
    /// </summary>
    private static PredefinedQuantityTableAD _table;

    /// <summary>
    /// The table of predefined advection-dispersion quantities, built on first use
    /// </summary>
    public static PredefinedQuantityTableAD Table => _table ?? (_table = new PredefinedQuantityTableAD());

    /// <summary>
    /// Build the table (again), so quantities get the units currently set as default user units.
    /// </summary>
    public static void Init()
    {
      // Rebuilds only the AD table; PredefinedQuantityData.Init must be called on its own to
      // rebuild the other one. Callers still holding the previous instance keep its Quantity
      // objects, while Table returns the new one.
      _table = new PredefinedQuantityTableAD();
    }
  }
}
