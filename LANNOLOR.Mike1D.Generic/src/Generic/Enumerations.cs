using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>The radius type</summary>
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum RadiusType
    {
        /// <summary>Resistance radius</summary>
        [EnumMember]ResistanceRadius,
        /// <summary>Hydraulic radius, effective area</summary>
        [EnumMember]HydraulicRadiusEffectiveArea,
        /// <summary>Hydraulic radius, total area</summary>
        [EnumMember]HydraulicRadiusTotalArea
    }

    /// <summary>Resistance distribution</summary>
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ResistanceDistribution
    {
        /// <summary>Uniform</summary>
        [EnumMember]Uniform,
        /// <summary>Zones</summary>
        [EnumMember]Zones,
        /// <summary>Distributed</summary>
        [EnumMember]Distributed,
        /// <summary>Constant (for Manning M formulation)</summary>
        [EnumMember]Constant = 16,
        /// <summary>Exponent varying (for Manning M formulation)</summary>
        [EnumMember]ExponentVarying = 17
    }

    /// <summary>The resistance formulation applied</summary>
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ResistanceFormulation
    {
        /// <summary>Relative resistance on normalized axes</summary>
        [EnumMember]Relative,
        /// <summary>Manning's number</summary>
        [EnumMember]Manning_n,
        /// <summary>Manning's number relative (Sb = m Sb,x)</summary>
        [EnumMember]Manning_MRelative = 66,
        /// <summary>Manning's M</summary>
        [EnumMember]Manning_M = 2,
        /// <summary>Chezy's number</summary>
        [EnumMember]Chezy,
        /// <summary>Darcy-Weisbach's number</summary>
        [EnumMember]DarcyWeisbach,
        /// <summary>Colebrook-White's number</summary>
        [EnumMember]ColebrookWhite,
        /// <summary>Hazen-Williams's number</summary>
        [EnumMember]HazenWilliams,
        /// <summary>Two parameter formulation</summary>
        [EnumMember]Two_parameter,
        /// <summary>Manning-Strickler's number</summary>
        [EnumMember]ManningStrickler,
        /// <summary>Modified Manning's number</summary>
        [EnumMember]ManningModified,
        /// <summary>Manning's number with indication</summary>
        [EnumMember]ManningIndica,
        /// <summary>River formulation with Colebrook-White's number</summary>
        [EnumMember]RiverFormulationColebrookWhite,
    }

    /// <summary>
    /// Flooding approach used
    /// </summary>
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ResistanceZoneApproachType
    {
        /// <summary>Single zone</summary>
        [EnumMember]SingleZone,
        /// <summary>Multi zone</summary>
        [EnumMember]MultiZone
    }

    /// <summary>Reach side, used for testing for branch connectivity</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ReachSide
    {
        /// <summary>Undefined</summary>
        [EnumMember]Undefined = 0,
        /// <summary>Left</summary>
        [EnumMember]Left = -1,
        /// <summary>Right</summary>
        [EnumMember]Right = 1
    }

    /// <summary>Standard cross-section type</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum StandardCrossSectionType
    {
        /// <summary>Circular simple or side-by-side</summary>
        [EnumMember]CircularMU,
        /// <summary>Egg-shaped</summary>
        [EnumMember]EggShaped,
        /// <summary>O-shaped or CSO</summary>
        [EnumMember]OShaped
    }

    /// <summary>Unit system</summary>
    public enum UnitSystem
    {
        /// <summary>No conversion</summary>
        NoConversion = -2,
        /// <summary>Automatic</summary>
        Automatic = -1,
        /// <summary>Default</summary>
        Default = 0,
        /// <summary>User</summary>
        User = 1,
        /// <summary>MU mu, m, sec</summary>
        UBG = 2,
        /// <summary>US ft, lbs, sec</summary>
        US = 3,
        /// <summary> EM kg, m, sec</summary>
        Engine = 10
    }

    /// <summary>Processing option of structures</summary>
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ProcessingOption
    {
        /// <summary>Automatic levels</summary>
        [EnumMember]AutomaticLevels,
        /// <summary>Equidistant levels</summary>
        [EnumMember]EquidistantLevels,
        /// <summary>User defined levels</summary>
        [EnumMember]UserDefinedLevels
    }

    /// <summary>Processed data status</summary>
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum ProcessedDataStatus
    {
        /// <summary>Updated</summary>
        [EnumMember]Updated,
        /// <summary>Not updated</summary>
        [EnumMember]NotUpdated,
        /// <summary>Edited by user</summary>
        [EnumMember]EditedByUser
    }

    /// <summary>The predefined quantity</summary>
    [ComVisible(true)]
    [Guid("9780A650-92F5-4c1f-878C-A5FA33E23E3A")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum PredefinedQuantity
    {
        ///<summary>Undefined</summary>
        [EnumMember]Undefined = -1,
        ///<summary>Water level</summary>
        [EnumMember]WaterLevel,
        ///<summary>Water level change</summary>
        [EnumMember]WaterLevelChange,
        ///<summary>Water level correction</summary>
        [EnumMember]WaterLevelCorrection,
        ///<summary>Water depth</summary>
        [EnumMember]WaterDepth,
        ///<summary>Water volume</summary>
        [EnumMember]WaterVolume,
        ///<summary>Water volume above ground</summary>
        [EnumMember]WaterVolumeAboveGround,
        ///<summary>Water flow rate above ground</summary>
        [EnumMember]WaterFlowRateAboveGround,
        ///<summary>Water volume retained in max inflow</summary>
        [EnumMember]WaterVolumeRetainedInMaxInflow,
        ///<summary>Water volume of backwater in model 1</summary>
        [EnumMember]WaterVolumeM11,
        ///<summary>Water volume change</summary>
        [EnumMember]WaterVolumeChange,
        ///<summary>Mass error</summary>
        [EnumMember]MassError,
        ///<summary>Mass error, model 1 compatibility</summary>
        [EnumMember]MassErrorM11Comp,
         ///<summary>Mass error accumulated</summary>
        [EnumMember]MassErrorAccumulated,
        ///<summary>Mass error absolute accumulated</summary>
        [EnumMember]MassErrorAbsAccumulated,
        ///<summary>Mass error checksum</summary>
        [EnumMember]MassErrorChecksum,
        ///<summary>Mass error accumulated checksum</summary>
        [EnumMember]MassErrorAccumulatedChecksum,
        ///<summary>Wetted cross sectional area along reach</summary>
        [EnumMember]FlowArea,
        ///<summary>Wetted cross sectional area along reach, diagnostics of TsMean (consistent with m11)</summary>
        [EnumMember]FlowAreaTsMean,
        ///<summary>Actual wetted cross sectional area in culvert structure</summary>
        [EnumMember]FlowAreaInStructure,
        ///<summary>Flooded area, direct "integration" val of T(z)</summary>
        [EnumMember]FloodedArea,
        ///<summary>Gate level</summary>
        [EnumMember]GateLevel,
        ///<summary>Discharge</summary>
        [EnumMember]Discharge,
        ///<summary>Discharge correction</summary>
        [EnumMember]DischargeCorrection,
        ///<summary>Discharge per length</summary>
        [EnumMember]DischargePerLength,
        ///<summary>Discharge per area</summary>
        [EnumMember]DischargePerArea,
        ///<summary>Discharge in structure</summary>
        [EnumMember]DischargeInStructure,
        ///<summary>Discharge at surface</summary>
        [EnumMember]DischargeFromSurface,
        ///<summary>Discharge outflow</summary>
        [EnumMember]DischargeOutflow,
        ///<summary>Discharge time step averaged</summary>
        [EnumMember]DischargeStepAveraged,
        ///<summary>Lateral sources</summary>
        [EnumMember]LateralSources,
        ///<summary>Lateral inflow</summary>
        [EnumMember]LateralInflow,
        ///<summary>Lateral outflow</summary>
        [EnumMember]LateralOutflow,
        ///<summary>Lateral outflow reduction</summary>
        [EnumMember]LateralOutflowReduction,
        ///<summary>Time step inflow</summary>
        [EnumMember]TimestepInflow,
        ///<summary>Time step outflow</summary>
        [EnumMember]TimestepOutflow,
        ///<summary>Total inflow</summary>
        [EnumMember]TotalInflow,
        ///<summary>Total outflow</summary>
        [EnumMember]TotalOutflow,
        ///<summary>Node infiltration, rain, evaporation</summary>
        [EnumMember]NodeInfiltration,
        ///<summary>Discharge at h-points</summary>
        [EnumMember]DischargeHPoints,
        ///<summary>Flow velocity</summary>
        [EnumMember]FlowVelocity,
        ///<summary>Flow velocity in structure</summary>
        [EnumMember]FlowVelocityInStructure,
        ///<summary>Wind velocity</summary>
        [EnumMember]WindVelocity,
        ///<summary>Wind direction</summary>
        [EnumMember]WindDirection,
        ///<summary>Flow width</summary>
        [EnumMember]FlowWidth,
        ///<summary>Flow width, diagnostics of TsMean (consistent with m11)</summary>
        [EnumMember]FlowWidthTsMean,
        ///<summary>Simulation time</summary>
        [EnumMember]Time,
        ///<summary>Actual time step</summary>
        [EnumMember]TimeStep,
        ///<summary>Number of tries to reach a time step</summary>
        [EnumMember]NumberOfTriesForTimeStep,
        ///<summary>Total run-off</summary>
        [EnumMember]TotalRunOff,
        ///<summary>Hydraulic radius</summary>
        [EnumMember]HydraulicRadius,
        ///<summary>Manning's resistance number</summary>
        [EnumMember]ManningResistanceNumber,
        ///<summary>Chezy's resistance number</summary>
        [EnumMember]ChezyResistanceNumber,
        ///<summary>Bed level</summary>
        [EnumMember]BedLevel,
        ///<summary>Bed Shear Stress</summary>
        [EnumMember]BedShearStress,
        ///<summary>Courant Number</summary>
        [EnumMember]CourantNumber,
        ///<summary>Froude</summary>
        [EnumMember]Froude,
        ///<summary>Water level slope</summary>
        [EnumMember]WaterLevelSlope,
        ///<summary>Energy level slope</summary>
        [EnumMember]EnergyLevelSlope,
        ///<summary>Energy level</summary>
        [EnumMember]EnergyLevel,
        ///<summary>Conveyance</summary>
        [EnumMember]Conveyance,
        ///<summary>Net rainfall</summary>
        [EnumMember]NetRainfall,
        ///<summary>Catchment discharge</summary>
        [EnumMember]CatchmentDischarge,
        ///<summary>Total load</summary>
        [EnumMember]TotalLoad,
        ///<summary>Weir discharge</summary>
        [EnumMember]WeirDischarge,
        ///<summary>Pump discharge</summary>
        [EnumMember]
        [System.Obsolete("Not used, use DischargeInStructure instead")]
        PumpDischarge,
        ///<summary>Is pump active</summary>
        [EnumMember]PumpIsActive, //bool
        ///<summary>Overland flow runoff</summary>
        [EnumMember]OverlandFlow,
        ///<summary>InterFlow</summary>
        [EnumMember]InterFlow,
        ///<summary>Total base flow</summary>
        [EnumMember]TotalBaseFlow,
        ///<summary>Base flow</summary>
        [EnumMember]BaseFlow,
        ///<summary>Lower base flow</summary>
        [EnumMember]LowerBaseFlow,
        ///<summary>InterFlow and base flow</summary>
        [EnumMember]InterFlowAndBaseFlow,
        ///<summary>Overland flow and interflow</summary>
        [EnumMember]OverlandAndInterflow,
        ///<summary>Actual rainfall</summary>
        [EnumMember]ActualRainfall,
        ///<summary>Actual evaporation</summary>
        [EnumMember]ActualEvaporation,
        ///<summary>Root zone storage</summary>
        [EnumMember]RootZoneStorage,
        ///<summary>Surface storage</summary>
        [EnumMember]SurfaceStorage,
        ///<summary>Groundwater depth</summary>
        [EnumMember]GroundWaterDepth,
        ///<summary>Infiltration to ground water</summary>
        [EnumMember]InfiltrationToGroundWater,
        ///<summary>Infiltration flow</summary>
        [EnumMember]InfiltrationFlow,
        ///<summary>Total infiltration</summary>
        [EnumMember]TotalInfiltration,
        ///<summary>Overland flow first reservoir</summary>
        [EnumMember]OverlandFlowFirstReservoir,
        ///<summary>InterFlow flow first reservoir</summary>
        [EnumMember]InterFlowFirstReservoir,
        ///<summary>Capillary flux</summary>
        [EnumMember]CapillaryFlux,
        ///<summary>Overland first reservoir storage</summary>
        [EnumMember]OverlandFirstReservoirStorage,
        ///<summary>Overland second reservoir storage</summary>
        [EnumMember]OverlandSecondReservoirStorage,
        ///<summary>Irrigation supply</summary>
        [EnumMember]IrrigationSupply,
        ///<summary>Snow storage</summary>
        [EnumMember]SnowStorage,
        ///<summary>Temperature</summary>
        [EnumMember]Temperature,
        ///<summary>Zone temperature</summary>
        [EnumMember]ZoneTemperature,
        ///<summary>Zonal rainfall</summary>
        [EnumMember]ZoneRainfall,
        ///<summary>Zonal water retention</summary>
        [EnumMember]ZoneWaterRetention,
        ///<summary>Zonal melting coefficient</summary>
        [EnumMember]ZoneMeltingCoeff,
        ///<summary>Zonal snow area coverage</summary>
        [EnumMember]ZoneSnowAreaCoverage,
        ///<summary>Zonal melting water</summary>
        [EnumMember]ZoneMeltingWater,
        ///<summary>Valve opening</summary>
        [EnumMember]ValveOpening,
        ///<summary>Crest level</summary>
        [EnumMember]CrestLevel,
        ///<summary>Force</summary>
        [EnumMember]Force,
        ///<summary>Ground water leakage</summary>
        [EnumMember]GroundWaterLeakage,
        ///<summary>Dam break breach level</summary>
        [EnumMember]DamBreakBreachLevel,
        ///<summary>Dam break breach width</summary>
        [EnumMember]DamBreakBreachWidth,
        ///<summary>Dam break breach slope</summary>
        [EnumMember]DamBreakBreachSlope,
        ///<summary>Dam break pipe top level</summary>
        [EnumMember]DamBreakPipeTopLevel,
        ///<summary>Infiltration to groundwater minus capillary flux</summary>
        [EnumMember]InfiltrationToGroundWaterMinusCapillaryFlux,
        ///<summary>Control strategy ID</summary>
        [EnumMember]ControlStrategyId,
        ///<summary>Concentration</summary>
        [EnumMember]Concentration,
        ///<summary>Concentration, occupation number</summary>
        [EnumMember]CO1,
        ///<summary>Concentration, occupation number</summary>
        [EnumMember]CO2,
        ///<summary>Concentration, occupation number</summary>
        [EnumMember]CO3,
        ///<summary>Concentration, occupation number</summary>
        [EnumMember]CO4,
        /// <summary>Water spill discharge</summary>
        [EnumMember]WaterSpillDischarge,
        /// <summary>Dam break breach flow</summary>
        [EnumMember]DamBreakBreachFlow,
        /// <summary>Dam break crest flow</summary>
        [EnumMember]DamBreakCrestFlow,
        /// <summary>Water spill water volume</summary>
        [EnumMember]WaterSpillVolume,
        /// <summary>Node Sources</summary>
        [EnumMember]NodeSources,
        /// <summary>Node Inflow</summary>
        [EnumMember]NodeInflow,
        /// <summary>Node Outflow</summary>
        [EnumMember]NodeOutflow,
        /// <summary>Node Inflow Volume accumulated</summary>
        [EnumMember]NodeInflowVolume,
        /// <summary>Node Outflow Volume accumulated</summary>
        [EnumMember]NodeOutflowVolume,
        /// <summary>Water surcharge</summary>
        [EnumMember]WaterSurcharge,
        /// <summary>Discharge of full reach length in air water transport</summary>
        [EnumMember]FullReachDischarge,
        /// <summary>Surface precipitation and evapotranspiration</summary>
        [EnumMember]SurfacePreciEvapoTranspiration,
        /// <summary>Control variables</summary>
        [EnumMember]ControlVariables,
        /// <summary>Discharge running mean (continuous LTS)</summary>
        [EnumMember]DischargeLTSContinuous,
        /// <summary>Sources contribution to discharge inflow</summary>
        [EnumMember]SourcesInflow,
        /// <summary>Discharge volume</summary>
        [EnumMember]DischargeVolume,
        /// <summary>Total runoff volume</summary>
        [EnumMember]TotalRunOffVolume,
        /// <summary>Structure critical mode</summary>
        [EnumMember]StructureCriticalFlowMode,
        /// <summary>Structure head loss</summary>
        [EnumMember]StructureHeadLoss,
        /// <summary>Structure head loss mode</summary>
        [EnumMember]StructureHeadLossMode,
        /// <summary>Discharge Energy equation - Rating Curve result</summary>
        [EnumMember]DischargeEnergyEquation,
        ///<summary>Absolute mass error</summary>
        [EnumMember]AbsoluteMassError,
        ///<summary>Accumulated mass error</summary>
        [EnumMember]AccumulatedMassError,
        ///<summary>Accumulated model discharge</summary>
        [EnumMember]AccumulatedModelDischarge,
        ///<summary>Accumulated model discharge as cubic meter</summary>
        [EnumMember]AccumulatedModelDischargeAsCubicMeter,
        ///<summary>Chezy number</summary>
        [EnumMember]ChezyNumber,
        ///<summary>Control setting array index</summary>
        [EnumMember]ControlSettingArrayIndex,
        ///<summary>Control setting array index at structures</summary>
        [EnumMember]ControlSettingArrayIndexAtStructures,
        ///<summary>Conveyance channel</summary>
        [EnumMember]ConveyanceChannel,
        ///<summary>Discharge at h points</summary>
        [EnumMember]DischargeAtHPoints,
        ///<summary>Discharge at structures</summary>
        [EnumMember]DischargeAtStructures,
        ///<summary>Flow area at structures</summary>
        [EnumMember]FlowAreaAtStructures,
        ///<summary>Froude number</summary>
        [EnumMember]FroudeNumber,
        ///<summary>Infiltration inflow discharge</summary>
        [EnumMember]InfiltrationInflowDischarge,
        ///<summary>Inflow discharge</summary>
        [EnumMember]InflowDischarge,
        ///<summary>Lateral discharge</summary>
        [EnumMember]LateralDischarge,
        ///<summary>Manning number</summary>
        [EnumMember]ManningNumber,
        ///<summary>Mass error abs accumulated as cubic meter</summary>
        [EnumMember]MassErrorAbsAccumulatedAsCubicMeter,
        ///<summary>Mass error accumulated as cubic meter</summary>
        [EnumMember]MassErrorAccumulatedAsCubicMeter,
        ///<summary>Model total boundary discharge</summary>
        [EnumMember]ModelTotalBoundaryDischarge,
        ///<summary>Outflow discharge</summary>
        [EnumMember]OutflowDischarge,
        ///<summary>Rcd flow at q full capac</summary>
        [EnumMember]RCD_FlowAtQFullCapac,
        ///<summary>Retention volume</summary>
        [EnumMember]RetentionVolume,
        ///<summary>Retention volume above ground</summary>
        [EnumMember]RetentionVolumeAboveGround,
        ///<summary>Reverse flow formulation indication at structures</summary>
        [EnumMember]ReverseFlowFormulationIndicationAtStructures,
        ///<summary>Spill</summary>
        [EnumMember]Spill,
        ///<summary>Surcharge</summary>
        [EnumMember]Surcharge,
        ///<summary>Total boundary discharge</summary>
        [EnumMember]TotalBoundaryDischarge,
        ///<summary>Total shear stress</summary>
        [EnumMember]TotalShearStress,
        ///<summary>Velocity</summary>
        [EnumMember]Velocity,
        ///<summary>Velocity at structures</summary>
        [EnumMember]VelocityAtStructures,
        ///<summary>Volume retained in max inflow</summary>
        [EnumMember]VolumeRetainedInMaxInflow,
    }

    /// <summary>The predefined quantity. AD - ADvection Diffusion</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum PredefinedQuantityAD
    {
        ///<summary>Undefined</summary>
        [EnumMember]Undefined,
        ///<summary>Concentration</summary>
        [EnumMember]Concentration,
        ///<summary>Transport</summary>
        [EnumMember]Transport,
        ///<summary>Spill Transport</summary>
        [EnumMember]TransportSpill,
        ///<summary>Infiltration Transport</summary>
        [EnumMember]TransportInfiltration,
        ///<summary>Transport Accumulated</summary>
        [EnumMember]TransportAccumulated,
        ///<summary>Transport Total Mass Change</summary>
        [EnumMember]TransportTotalMassChange,
        ///<summary>Transport Total sources (load)</summary>
        [EnumMember]TransportTotalSources,
        ///<summary>Transport Total Sinks (removal)</summary>
        [EnumMember]TransportTotalSinks,
        ///<summary>Transport Total Boundary Inflow (load)</summary>
        [EnumMember]TransportTotalBoundaryInflow,
        ///<summary>Transport Total Boundary Outflow (removal)</summary>
        [EnumMember]TransportTotalBoundaryOutflow,
        ///<summary>Mass</summary>
        [EnumMember]Mass,
        ///<summary>Mass Total</summary>
        [EnumMember]MassTotal,
        ///<summary>Mass Total Sources (load)</summary>
        [EnumMember]MassTotalSources,
        ///<summary>Mass Total Sinks (removal)</summary>
        [EnumMember]MassTotalSinks,
        ///<summary>Mass Total Boundary Inflow (load)</summary>
        [EnumMember]MassTotalBoundaryInflow,
        ///<summary>Mass Total Boundary Outflow (removal)</summary>
        [EnumMember]MassTotalBoundaryOutflow,
        ///<summary>Mass Routed, Mass transported between reaches</summary>
        [EnumMember]MassRouted,
        ///<summary>Mass Routed Accumulated</summary>
        [EnumMember]MassRoutedAccumulated,
        ///<summary>Mass on Catchment, Mass waiting in surface runoff for transport between reaches</summary>
        [EnumMember]MassOnCatchment,
        ///<summary>Mass Error</summary>
        [EnumMember]MassError,
        ///<summary>Mass Error Total</summary>
        [EnumMember]MassErrorTotal,
        ///<summary>Mass Error Accumulated</summary>
        [EnumMember]MassErrorAccumulated,
        ///<summary>Mass Error Absolute Accumulated</summary>
        [EnumMember]MassErrorAbsAccumulated,
        ///<summary>Mass Error Total Accumulated</summary>
        [EnumMember]MassErrorTotalAccumulated,
        ///<summary>Mass Error Total Absolute Accumulated</summary>
        [EnumMember]MassErrorTotalAbsAccumulated,
        ///<summary>Mass Error Checksum</summary>
        [EnumMember]MassErrorChecksum,
        ///<summary>Mass Error Total Checksum</summary>
        [EnumMember]MassErrorTotalChecksum,
         ///<summary>Mass Error Accumulated Checksum</summary>
        [EnumMember]MassErrorAccumulatedChecksum,
        ///<summary>Mass Error Absolute Accumulated Checksum</summary>
        [EnumMember]MassErrorAbsAccumulatedChecksum,
        ///<summary>Mass Error Total Absolute Accumulated Checksum</summary>
        [EnumMember]MassErrorTotalAbsAccumulatedChecksum,
        ///<summary>Hydralic decay</summary>
        [EnumMember]Decay,
        ///<summary>Decay Total</summary>
        [EnumMember]DecayTotal,
        ///<summary>Decay Accumulated</summary>
        [EnumMember]DecayAccumulated,
        ///<summary>Decay Total Accumulated</summary>
        [EnumMember]DecayTotalAccumulated,
        ///<summary>Catchment discharge transport</summary>
        [EnumMember]CatchmentDischargeTransport,
        ///<summary>Load</summary>
        [EnumMember]Load,
        ///<summary>Load fraction</summary>
        [EnumMember]LoadFraction,
        ///<summary>Sources Inflow</summary>
        [EnumMember]SourcesInflow,
        ///<summary>Concentration (Continuous LTS)</summary>
        [EnumMember]ConcentrationLTSContinuous,
        ///<summary>Load (Continuous LTS)</summary>
        [EnumMember]LoadLTSContinuous,
        ///<summary>Time integral</summary>
        [EnumMember]Integral,
        ///<summary>Boundary transport</summary>
        [EnumMember]BoundaryTransport,
        ///<summary>Boundary transport accumulated</summary>
        [EnumMember]BoundaryTransportAccumulated,
        ///<summary>Catchment transport</summary>
        [EnumMember]CatchmentTransport,
        ///<summary>Catchment transport accumulated</summary>
        [EnumMember]CatchmentTransportAccumulated,
        ///<summary>Decay loss</summary>
        [EnumMember]DecayLoss,
        ///<summary>Decay loss accumulated</summary>
        [EnumMember]DecayLossAccumulated,
        ///<summary>Face transport</summary>
        [EnumMember]FaceTransport,
        ///<summary>Face transport accumulated</summary>
        [EnumMember]FaceTransportAccumulated,
        ///<summary>Mass balance</summary>
        [EnumMember]MassBalance,
        ///<summary>Mass balance accumulated</summary>
        [EnumMember]MassBalanceAccumulated,
        ///<summary>Mass balance total</summary>
        [EnumMember]MassBalanceTotal,
        ///<summary>Mass error acc checksum</summary>
        [EnumMember]MassErrorAccChecksum,
        ///<summary>Mass error total acc checksum</summary>
        [EnumMember]MassErrorTotalAccChecksum,
        ///<summary>Max over branches</summary>
        [EnumMember]MaxOverBranches,
        ///<summary>Missing mass</summary>
        [EnumMember]MissingMass,
        ///<summary>Missing mass sum</summary>
        [EnumMember]MissingMassSum,
        ///<summary>New mass</summary>
        [EnumMember]NewMass,
        ///<summary>New mass sum</summary>
        [EnumMember]NewMassSum,
        ///<summary>Old mass</summary>
        [EnumMember]OldMass,
        ///<summary>Old mass sum</summary>
        [EnumMember]OldMassSum,
        ///<summary>Theoretical decay</summary>
        [EnumMember]TheoreticalDecay,
        ///<summary>Theoretical decay accumulated</summary>
        [EnumMember]TheoreticalDecayAccumulated,
        ///<summary>Total mass</summary>
        [EnumMember]TotalMass,
    }

    /// <summary>The predefined quantity. ST - Sediment Transport</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum PredefinedQuantityST
    {
        ///<summary>Undefined</summary>
        [EnumMember]Undefined,
        ///<summary>Bed load</summary>
        [EnumMember]BedLoad,
        ///<summary>Suspended load</summary>
        [EnumMember]SuspendedLoad,
        ///<summary>Bed load removal</summary>
        [EnumMember]BedLoadRemoval,
        ///<summary>Transport</summary>
        [EnumMember]Transport,
        ///<summary>Transport fraction</summary>
        [EnumMember]TransportFraction,
        ///<summary>Transport accumulated</summary>
        [EnumMember]TransportAccumulated,
        ///<summary>Bed load removal accumulated</summary>
        [EnumMember]BedLoadRemovalAccumulated,
        ///<summary>Bed load removal accumulated total</summary>
        [EnumMember]BedLoadRemovalAccumulatedTotal,
        ///<summary>Active layer fraction</summary>
        [EnumMember]ActiveLayerFraction,
        ///<summary>Passive layer fraction</summary>
        [EnumMember]PassiveLayerFraction,
        ///<summary>Mass error</summary>
        [EnumMember]MassError,
        ///<summary>Fractional concentration</summary>
        [EnumMember]FractionalConcentration,
        ///<summary>Fractional total layer thickness</summary>
        [EnumMember]FractionalTotalLayerThickness,
        ///<summary>Fractional active layer thickness</summary>
        [EnumMember]FractionalActiveLayerThickness,
        ///<summary>Fractional passive layer thickness</summary>
        [EnumMember]FractionalPassiveLayerThickness,
        ///<summary>Fractional total layer mass</summary>
        [EnumMember]FractionalTotalLayerMass,
        ///<summary>Fractional active layer mass</summary>
        [EnumMember]FractionalActiveLayerMass,
        ///<summary>Fractional passive layer mass</summary>
        [EnumMember]FractionalPassiveLayerMass,
        ///<summary>Fractional surface distribution</summary>
        [EnumMember]FractionalSurfaceDistribution,
        ///<summary>Mass on Catchment, Mass waiting in surface runoff for transport between reaches</summary>
        [EnumMember]MassOnCatchment,
        ///<summary>Mass transport, Mass transported between reaches</summary>
        [EnumMember]MassTransport,
        ///<summary>Mass transport accumulated</summary>
        [EnumMember]MassTransportAccumulated,
        ///<summary>Cohesive deposition</summary>
        [EnumMember]CohesiveDeposition,
        ///<summary>Bed level</summary>
        [EnumMember]BedLevel,
        ///<summary>Bed level change</summary>
        [EnumMember]BedLevelChange,
        ///<summary>geometric mean diameter</summary>
        [EnumMember]GeometricMeanDiameter,
        ///<summary>Skin friction</summary>
        [EnumMember]SkinFriction,
        ///<summary>Bed shear stress</summary>
        [EnumMember]BedShearStress,
        ///<summary>Dimensionless bed shear stress</summary>
        [EnumMember]DimensionlessBedShearStress,
        ///<summary>d50</summary>
        [EnumMember]d50,
        ///<summary>d90</summary>
        [EnumMember]d90,
        ///<summary>Sediment volume change</summary>
        [EnumMember]SedimentVolumeChange,
        ///<summary>Average of local active layer thickness</summary>
        [EnumMember]ActiveLayerThickness,
        ///<summary>Bed load total</summary>
        [EnumMember]BedLoadTotal,
        ///<summary>Suspended load total</summary>
        [EnumMember]SuspendedLoadTotal,
        ///<summary>Transport total</summary>
        [EnumMember]TransportTotal,
        ///<summary>Transport accumulated total</summary>
        [EnumMember]TransportAccumulatedTotal,
        ///<summary>Bed load removal total</summary>
        [EnumMember]BedLoadRemovalTotal,
        ///<summary>Concentration total</summary>
        [EnumMember]ConcentrationTotal,
        ///<summary>Fractional layer thickness total</summary>
        [EnumMember]LayerThicknessTotal,
        ///<summary>Fractional active layer thickness total</summary>
        [EnumMember]ActiveLayerThicknessTotal,
        ///<summary>Fractional passive layer thickness total</summary>
        [EnumMember]PassiveLayerThicknessTotal,
        ///<summary>Mass on Catchment, Mass waiting in surface runoff for transport between reaches total</summary>
        [EnumMember]MassOnCatchmentTotal,
        ///<summary>Mass transport, Mass transported between reaches total</summary>
        [EnumMember]MassTransportTotal,
        ///<summary>Mass transport accumulated total</summary>
        [EnumMember]MassTransportAccumulatedTotal,
        ///<summary>Active layer thickness iof</summary>
        [EnumMember]ActiveLayerThicknessIOF,
        ///<summary>Bed load iof</summary>
        [EnumMember]BedLoadIOF,
        ///<summary>Bed load removal cumulative iof</summary>
        [EnumMember]BedLoadRemovalCumulativeIOF,
        ///<summary>Bed load removal iof</summary>
        [EnumMember]BedLoadRemovalIOF,
        ///<summary>Concentration iof</summary>
        [EnumMember]ConcentrationIOF,
        ///<summary>Mass transport iof accumulated</summary>
        [EnumMember]MassTransportIOFAccumulated,
        ///<summary>Passive layer thickness iof</summary>
        [EnumMember]PassiveLayerThicknessIOF,
        ///<summary>Susp load iof</summary>
        [EnumMember]SuspLoadIOF,
        ///<summary>Total layer thickness iof</summary>
        [EnumMember]TotalLayerThicknessIOF,
        ///<summary>Total load iof</summary>
        [EnumMember]TotalLoadIOF,
        ///<summary>Total load iof accumulated</summary>
        [EnumMember]TotalLoadIOFAccumulated,
        ///<summary>d50 component</summary>
        [EnumMember]d50Component,
        ///<summary>d90 component</summary>
        [EnumMember]d90Component,
    }

    /// <summary>The variable time series type</summary>
    [ComVisible(true)]
    [Guid("5A3FB093-3A65-47ef-ADA2-9D38482E3C24")]
    public enum TimeValueType
    {
        /// <summary>
        /// Instantaneous
        /// </summary>
        Instantaneous = 0,
        /// <summary>
        /// Accumulated
        /// </summary>
        Accumulated = 1,
        /// <summary>
        /// Step accumulated
        /// </summary>
        StepAccumulated = 2,
        /// <summary>
        /// Mean step backward
        /// </summary>
        MeanStepBackward = 3,
        /// <summary>
        /// Mean step forward
        /// </summary>
        MeanStepForward = 4
    }
}
