using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>HD Parameter additional output</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class HDAdditionalOutput
    {
        /// <summary>
        /// This is persisted with the other settings, but GetAdditionalOutputQuantities does not
        /// use it.
        /// </summary>
        [DataMember(Name = "OutputFilepath")] public IFilePath OutputFilepath;

        /// <summary>
        /// This holds the quantities selected through the set-backed flags below and through
        /// Quantities. The bool fields and auto properties are kept apart from it and are turned
        /// into quantities only in GetAdditionalOutputQuantities.
        /// </summary>
        private HashSet<IQuantity> _quantities = new HashSet<IQuantity>();

        /// <summary>
        /// The plain bool flags are persisted by name. Renaming a DataMember Name breaks loading of
        /// settings saved under the old name.
        /// </summary>
        [DataMember(Name = "VelocityHPoints")]
        public bool VelocityHPoints;

        [DataMember(Name = "VelocityQPoints")]
        public bool VelocityQPoints;

        [DataMember(Name = "VelocityReach")]
        public bool VelocityReach;

        [DataMember(Name = "ResistanceNumber")]
        public bool ResistanceNumber;

        [DataMember(Name = "FroudeQPoints")]
        public bool FroudeQPoints;

        [DataMember(Name = "FroudeHPoints")]
        public bool FroudeHPoints;

        [DataMember(Name = "FroudeReach")]
        public bool FroudeReach;

        /// <summary>Flag for output of time step (only available for variable DT)</summary>
        public bool TimeStep
        {
            // Each access builds a new quantity with Quantity.Create. Contains, Add and Remove
            // therefore match by the IQuantity equality the HashSet uses, not by reference. Adding
            // a flag that is already on leaves the set unchanged, and removing one that is off
            // does nothing.
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.TimeStep)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.TimeStep));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.TimeStep));
            }
        }

        /// <summary>Flag for output of discharge at h points</summary>
        public bool DischargeHPoints
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.DischargeAtHPoints)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.DischargeAtHPoints));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.DischargeAtHPoints));
            }
        }

        /// <summary>Flag for output of discharge at all Q-, H- and structure points, (Q-,H- discharge volume set to zero when MU computed with N equal 2 and M equal 3)</summary>
        public bool DischargeVolume
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.DischargeVolume)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.DischargeVolume));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.DischargeVolume));
            }
        }

        /// <summary>Flag for output of flow area calculated at the Q points</summary>
        public bool FlowArea
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.FlowArea)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.FlowArea));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.FlowArea));
            }
        }

        /// <summary>Flag for output of flow width calculated at the Q points</summary>
        public bool FlowWidth
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.FlowWidth)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.FlowWidth));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.FlowWidth));
            }
        }

        /// <summary>Flag for output of velocities at weir and orifice structures</summary>
        public bool VelocityStructurePoints
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.VelocityAtStructures)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.VelocityAtStructures));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.VelocityAtStructures));
            }
        }

        /// <summary>Flag for output of flow area at weir and orifice structures</summary>
        public bool FlowAreaStructurePoints
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.FlowAreaAtStructures)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.FlowAreaAtStructures));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.FlowAreaAtStructures));
            }
        }

        /// <summary>Flag for output of discharge at all Q-, H- and structure points, (Q-,H- discharge volume set to zero when MU computed with N equal 2 and M equal 3)</summary>
        public bool DischargeStructurePoints
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.DischargeAtStructures)); }
            set
            {
                // Turning this flag on or off adds or removes three quantities together: structure
                // discharge, the reverse flow indication and the control setting array index. The
                // getter checks only DischargeAtStructures, so it reads true as long as that one
                // is present.
                if (value)
                {
                    _quantities.Add(Quantity.Create(PredefinedQuantity.DischargeAtStructures));
                    _quantities.Add(Quantity.Create(PredefinedQuantity.ReverseFlowFormulationIndicationAtStructures));
                    _quantities.Add(Quantity.Create(PredefinedQuantity.ControlSettingArrayIndexAtStructures));
                }
                else
                {
                    _quantities.Remove(Quantity.Create(PredefinedQuantity.DischargeAtStructures));
                    _quantities.Remove(Quantity.Create(PredefinedQuantity.ReverseFlowFormulationIndicationAtStructures));
                    _quantities.Remove(Quantity.Create(PredefinedQuantity.ControlSettingArrayIndexAtStructures));
                }
            }
        }

        /// <summary>Flag for output of hydraulic radius</summary>
        public bool HydraulicRadius
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.HydraulicRadius)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.HydraulicRadius));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.HydraulicRadius));
            }
        }

        /// <summary>Flag for output of volume above ground level for Pond nodes. This represents extra storage that will be activated when the node's ground is flooded.</summary>
        [DataMember(Name = "VolumeInNodesAboveGround")]
        public bool VolumeInNodesAboveGround { get; set; }

        /// <summary> Flag for output of amount of water flowing out of the node at the top (i.e. flowing from below ground level to above ground level) before it can enter (e.g. in the catchment)</summary>
        [DataMember(Name = "WaterFlowRateAboveGround")]
        public bool WaterFlowRateAboveGround { get; set; }

        /// <summary> Flag for output of amount of water spilled over the edges of the manhole if it flows above ground level. This would either 'leave' the modelling or be lost from the 1D system.</summary>
        [DataMember(Name = "WaterSpillDischarge")]
        public bool WaterSpillDischarge { get; set; }

        /// <summary> Flag for output of amount of water inside the node above the maximum inflow level. If this number gets high, it indicates that too much water has been attempted to be fed into the node and parts of it have been discarded. This value represents a proportion of the valid water level in the node - namely the part that is above the maximum inflow level.</summary>
        [DataMember(Name = "VolumeRetainedInMaxInflow")]
        public bool VolumeRetainedInMaxInflow { get; set; }

        /// <summary>Flag for output of Total stored volume, does not include flooded area above ground level of Pond nodes.</summary>
        [DataMember(Name = "Volume")]
        public bool Volume { get; set; }

        /// <summary>Flag for output of Volume</summary>
        [DataMember(Name = "VolumeTotal")]
        public bool VolumeTotal { get; set; }

        /// <summary>Flag for output of Flooded area above ground level. Is zero if water level in Pond node is below ground level.</summary>
        [DataMember(Name = "FloodedArea")]
        public bool FloodedArea { get; set; }

        /// <summary>Flag for output of Flooded area</summary>
        [DataMember(Name = "FloodedAreaTotal")]
        public bool FloodedAreaTotal { get; set; }

        /// <summary>Flag for output of mass balance error</summary>
        [DataMember(Name = "MassError")]
        public bool MassError { get; set; }

        /// <summary>Flag for output of quantity mass balance error</summary>
        [DataMember(Name = "MassErrorTotal")]
        public bool MassErrorTotal { get; set; }

        /// <summary>Flag for output of accumulated mass balance error</summary>
        [DataMember(Name = "MassErrorAccumulated")]
        public bool MassErrorAccumulated { get; set; }

        /// <summary>Flag for output of quantity accumulated mass balance error</summary>
        [DataMember(Name = "MassErrorAccumulatedTotal")]
        public bool MassErrorAccumulatedTotal { get; set; }

        /// <summary>Flag for output of accumulated absolute mass balance error</summary>
        [DataMember(Name = "MassErrorAbsAccumulated")]
        public bool MassErrorAbsAccumulated { get; set; }

        /// <summary>Flag for output of quantity accumulated absolute mass balance error</summary>
        [DataMember(Name = "MassErrorAbsAccumulatedTotal")]
        public bool MassErrorAbsAccumulatedTotal { get; set; }

        /// <summary>Flag for output of inflows and outflows at all calculation points</summary>
        [DataMember(Name = "LateralInOutflows")]
        public bool LateralInOutflows { get; set; }

        /// <summary>Flag for output of bed shear stress</summary>
        [DataMember(Name = "BedShearStress")]
        public bool BedShearStress { get; set; }

        /// <summary>Flag for output of total inflow</summary>
        [DataMember(Name = "TotalInflow")]
        public bool TotalInflow { get; set; }

        /// <summary>Flag for output of total outflow</summary>
        [DataMember(Name = "TotalOutflow")]
        public bool TotalOutflow { get; set; }

        /// <summary>Flag for output of WaterLevelSlope</summary>
        public bool WaterLevelSlope
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.WaterLevelSlope)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.WaterLevelSlope));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.WaterLevelSlope));
            }
        }

        /// <summary>Flag for output of EnergyLevelSlope</summary>
        public bool EnergyLevelSlope
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.EnergyLevelSlope)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.EnergyLevelSlope));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.EnergyLevelSlope));
            }
        }

        /// <summary>Flag for output of EnergyLevel</summary>
        public bool EnergyLevel
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.EnergyLevel)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.EnergyLevel));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.EnergyLevel));
            }
        }

        /// <summary>Flag for output of Conveyance</summary>
        public bool Conveyance
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.ConveyanceChannel)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.ConveyanceChannel));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.ConveyanceChannel));
            }
        }

        /// <summary>Flag for output of ControlStrategyId</summary>
        public bool ControlStrategyId
        {
            get { return _quantities.Contains(Quantity.Create(PredefinedQuantity.ControlStrategyId)); }
            set
            {
                if (value) _quantities.Add(Quantity.Create(PredefinedQuantity.ControlStrategyId));
                else _quantities.Remove(Quantity.Create(PredefinedQuantity.ControlStrategyId));
            }
        }

        /// <summary>
        /// The flag properties built on the set have no DataMember of their own, so they are saved
        /// and loaded only through this "Quantities" member. DataContractSerializer does not run
        /// field initializers on load, so this setter is what restores the set. It copies into a
        /// new HashSet, so the loaded collection is not shared with the object.
        /// </summary>
        [DataMember(Name = "Quantities")]
        private Quantities __quantities
        {
            // A new Quantities wrapper is built on every save, so it is a copy of the set's
            // contents at that moment.
            get { return new Quantities(_quantities); }
            set { _quantities = new HashSet<IQuantity>(value); }
        }

        /// <summary> Open Quantities</summary>
        public HashSet<IQuantity> Quantities
        {
            // This returns the live set, not a copy. Adding or removing through it changes what
            // the set-backed flags report.
            get { return _quantities; }
        }

        /// <summary>GetAdditionalOutputQuantities</summary>
        public static List<IQuantity> GetAdditionalOutputQuantities(HDParameterData hdParameterData)
        {
            var addOut = hdParameterData.AdditionalOutput;
            var quantities = new List<IQuantity>();
            // Set-backed flags such as TimeStep, FlowArea and the slope and energy flags reach the
            // output only through this line. No later branch handles them.
            quantities.AddRange(addOut.Quantities);
            // The three velocity flags (H points, Q points and reach) collapse into a single
            // Velocity quantity. Turning on any one of them, or all three, adds it once.
            if (addOut.VelocityHPoints || addOut.VelocityQPoints || addOut.VelocityReach)
                quantities.Add(Quantity.Create(PredefinedQuantity.Velocity));
            // The quantity added depends on the bed resistance formulation. ManningStrickler gives
            // ManningNumber and Chezy gives ChezyNumber. Any other formulation adds nothing, even
            // when the flag is on.
            if (addOut.ResistanceNumber)
            {
                if (ResistanceFormulation.ManningStrickler == hdParameterData.BedResistance.ResistanceFormulation)
                    quantities.Add(Quantity.Create(PredefinedQuantity.ManningNumber));
                else if (ResistanceFormulation.Chezy == hdParameterData.BedResistance.ResistanceFormulation)
                    quantities.Add(Quantity.Create(PredefinedQuantity.ChezyNumber));
            }

            // As with velocity, any of the three Froude flags adds one FroudeNumber quantity.
            if (addOut.FroudeHPoints || addOut.FroudeQPoints || addOut.FroudeReach)
                quantities.Add(Quantity.Create(PredefinedQuantity.FroudeNumber));
            // The node flag and its Total variant map to the same quantity. With both on, it is
            // still added only once.
            if (addOut.Volume || addOut.VolumeTotal)
                quantities.Add(Quantity.Create(PredefinedQuantity.RetentionVolume));
            if (addOut.FloodedArea || addOut.FloodedAreaTotal)
                quantities.Add(Quantity.Create(PredefinedQuantity.FloodedArea));
            if (addOut.VolumeInNodesAboveGround)
                quantities.Add(Quantity.Create(PredefinedQuantity.RetentionVolumeAboveGround));
            if (addOut.WaterFlowRateAboveGround)
                quantities.Add(Quantity.Create(PredefinedQuantity.WaterFlowRateAboveGround));
            if (addOut.WaterSpillDischarge)
                quantities.Add(Quantity.Create(PredefinedQuantity.WaterSpillDischarge));
            if (addOut.VolumeRetainedInMaxInflow)
                quantities.Add(Quantity.Create(PredefinedQuantity.VolumeRetainedInMaxInflow));
            // Either mass error flag adds the full set of six quantities. The per-step mass error
            // comes from the extension method rather than a direct Quantity.Create, so it follows
            // whatever that method returns.
            if (addOut.MassError || addOut.MassErrorTotal)
            {
                quantities.Add(Quantity.Create(PredefinedQuantity.MassErrorAccumulated));
                quantities.Add(Quantity.Create(PredefinedQuantity.MassErrorAccumulatedAsCubicMeter));
                quantities.Add(Quantity.Create(PredefinedQuantity.AccumulatedModelDischarge));
                quantities.Add(addOut.MassErrorQuantity());
                quantities.Add(Quantity.Create(PredefinedQuantity.AccumulatedModelDischargeAsCubicMeter));
                quantities.Add(Quantity.Create(PredefinedQuantity.TotalBoundaryDischarge));
            }

            // Note the naming shift here. The MassErrorAccumulated flags add the absolute
            // accumulated quantities plus the quantity from MassErrorAccumulatedQuantity
            // (AccumulatedMassError).
            if (addOut.MassErrorAccumulated || addOut.MassErrorAccumulatedTotal)
            {
                quantities.Add(Quantity.Create(PredefinedQuantity.MassErrorAbsAccumulated));
                quantities.Add(Quantity.Create(PredefinedQuantity.MassErrorAbsAccumulatedAsCubicMeter));
                quantities.Add(addOut.MassErrorAccumulatedQuantity());
                quantities.Add(Quantity.Create(PredefinedQuantity.ModelTotalBoundaryDischarge));
            }

            // The absolute accumulated flags add only the quantity from
            // MassErrorAbsAccumulatedQuantity (AbsoluteMassError).
            if (addOut.MassErrorAbsAccumulated || addOut.MassErrorAbsAccumulatedTotal)
                quantities.Add(addOut.MassErrorAbsAccumulatedQuantity());
            // A single flag adds lateral, inflow and outflow discharge together.
            if (addOut.LateralInOutflows)
            {
                quantities.Add(Quantity.Create(PredefinedQuantity.LateralDischarge));
                quantities.Add(Quantity.Create(PredefinedQuantity.InflowDischarge));
                quantities.Add(Quantity.Create(PredefinedQuantity.OutflowDischarge));
            }

            if (addOut.BedShearStress)
                quantities.Add(Quantity.Create(PredefinedQuantity.BedShearStress));
            // ControlStrategyId lives in the set, so it is already in the list from the AddRange
            // above. This also adds ControlSettingArrayIndex, which is a different quantity from
            // the per-structure index that DischargeStructurePoints adds.
            if (addOut.ControlStrategyId)
                quantities.Add(Quantity.Create(PredefinedQuantity.ControlSettingArrayIndex));
            return quantities;
        }
    }

    /// <summary>
    ///Additional output options
    /// </summary>
    public static class HDAdditionalOutputExtensions
    {
        /// <summary>Default mass error quantity at hydrodynamic time step</summary>
        public static IQuantity MassErrorQuantity(this HDAdditionalOutput addOut)
        {
            // The addOut argument is not used. The extension form only lets callers obtain the
            // default quantity from an output settings object.
            return Quantity.Create(PredefinedQuantity.MassError);
        }

        /// <summary>Default accumulated mass error quantity at hydrodynamic  time step</summary>
        public static IQuantity MassErrorAccumulatedQuantity(this HDAdditionalOutput addOut)
        {
            return Quantity.Create(PredefinedQuantity.AccumulatedMassError);
        }

        /// <summary>Default accumulated absolute mass error quantity at hydrodynamic time step</summary>
        public static IQuantity MassErrorAbsAccumulatedQuantity(this HDAdditionalOutput addOut)
        {
            return Quantity.Create(PredefinedQuantity.AbsoluteMassError);
        }
    }
}
