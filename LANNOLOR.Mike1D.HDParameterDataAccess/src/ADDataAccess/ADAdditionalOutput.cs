/*
 * Turns a set of on/off switches into the list of extra AD result quantities to produce for each
 * component. GetAdditionalOutputQuantities reads the serialized switches from
 * ADComponentData.AdditionalOutput and walks ADComponentData.Components. It builds each quantity
 * with the Create extension in ADComponentQuantities, starting from the component's own Quantity.
 * Sediment-scope components get nothing, and decay-related quantities are added only for
 * components whose DecayCoefficient has values. The result keeps component order, and within one
 * component a fixed order of switches.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ADAdditionalOutput
    {
        [DataMember(Name = "Transport")] public bool Transport { get; set; }
        [DataMember(Name = "TransportAccumulated")] public bool TransportAccumulated { get; set; }

        [DataMember(Name = "Mass")] public bool Mass { get; set; }
        [DataMember(Name = "MassTotal")] public bool MassTotal { get; set; }

        [DataMember(Name = "MassBalance")] public bool MassBalance { get; set; }
        [DataMember(Name = "MassBalanceAccumulated")] public bool MassBalanceAccumulated { get; set; }
        [DataMember(Name = "MassBalanceTotal")] public bool MassBalanceTotal { get; set; }
        [DataMember(Name = "MassBalanceTotalAccumulated")] public bool MassBalanceTotalAccumulated { get; set; }
        /// <summary>
        /// Serialized under the name "MassErrorChecksum", not the property name. It has no quantity
        /// of its own: it only adds a checksum next to MassBalance, MassBalanceAccumulated,
        /// MassBalanceTotal or MassBalanceTotalAccumulated when that switch is on.
        /// </summary>
        [DataMember(Name = "MassErrorChecksum")] public bool MassBalanceChecksum { get; set; }

        [DataMember(Name = "Decay")] public bool Decay { get; set; }
        [DataMember(Name = "DecayAccumulated")] public bool DecayAccumulated { get; set; }
        [DataMember(Name = "DecayTotal")] public bool DecayTotal { get; set; }
        [DataMember(Name = "DecayTotalAccumulated")] public bool DecayTotalAccumulated { get; set; }

        /// <summary>
        /// Returns a new list on every call, and the list is empty when no switch is set or all
        /// components are sediments. Example: two water-scope components with Transport and Mass
        /// set give four entries: FaceTransport then Mass for the first, then the same two for the
        /// second. adData must not be null.
        /// </summary>
        public static ICollection<IQuantity> GetAdditionalOutputQuantities(ADComponentData adData)
        {
            List<IQuantity> additionalOutputQuantities = new List<IQuantity>();
            // The getter creates an all-false ADAdditionalOutput when none is stored, so this is
            // never null.
            ADAdditionalOutput additionalOutput = adData.AdditionalOutput;
            foreach (var component in adData.Components)
            {
                // Not for sediments
                if (component.Scope == ADScope.CohesiveSediment || component.Scope == ADScope.NonCohesiveSediment)
                    continue;
                if (additionalOutput.Transport)
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.FaceTransport));
                if (additionalOutput.TransportAccumulated)
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.FaceTransportAccumulated));

                if (additionalOutput.Mass)
                {
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.Mass));
                }
                if (additionalOutput.MassTotal)
                {
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.TotalMass));
                }
                if (additionalOutput.MassBalance)
                {
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassBalance));
                    // The checksum goes with each enabled mass-balance variant. With MassBalance
                    // and MassBalanceAccumulated both set, a component gets both MassErrorChecksum
                    // and MassErrorAccChecksum.
                    if (additionalOutput.MassBalanceChecksum)
                        additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassErrorChecksum));
                }
                if (additionalOutput.MassBalanceAccumulated)
                {
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassBalanceAccumulated));
                    if (additionalOutput.MassBalanceChecksum)
                        additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassErrorAccChecksum));
                }
                // The total balance expands into its parts in this order: boundary transport, old
                // mass, new mass, catchment transport, missing mass, optional decay loss, the
                // total itself and the optional checksum. For example, a component without decay
                // values gets six entries here, or seven with the checksum.
                if (additionalOutput.MassBalanceTotal)
                {
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.BoundaryTransport));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.OldMass));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.NewMass));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.CatchmentTransport));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MissingMass));
                    // DecayLoss is added here when decay values exist. The DecayTotal switch below
                    // is skipped while MassBalanceTotal is on, so the quantity is not listed
                    // twice.
                    if (component.DecayCoefficient.HasValues)
                        additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.DecayLoss));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassBalanceTotal));
                    if (additionalOutput.MassBalanceChecksum)
                        additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassErrorTotalChecksum));
                }
                if (additionalOutput.MassBalanceTotalAccumulated)
                {
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.BoundaryTransportAccumulated));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.OldMassSum));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.NewMassSum));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.CatchmentTransportAccumulated));
                    // The accumulated decay term in this block comes from DecayAccQuantity with
                    // the extra text "Accumulated, Total", not from a predefined quantity.
                    // DecayTotalAccumulated below is skipped while this block is on.
                    if (component.DecayCoefficient.HasValues)
                        additionalOutputQuantities.Add(component.DecayAccQuantity("Accumulated, Total"));
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MissingMassSum));
                    if (additionalOutput.MassBalanceChecksum)
                        additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.MassErrorTotalAccChecksum));
                }
                // Both theoretical decay outputs need decay coefficient values, so with an empty
                // DecayCoefficient these switches have no effect.
                if (additionalOutput.Decay && component.DecayCoefficient.HasValues)
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.TheoreticalDecay));
                if (additionalOutput.DecayAccumulated && component.DecayCoefficient.HasValues)
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.TheoreticalDecayAccumulated));
                // Adds DecayLoss only when the total balance block above did not already add it.
                if (additionalOutput.DecayTotal && !additionalOutput.MassBalanceTotal && component.DecayCoefficient.HasValues)
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.DecayLoss));
                if (additionalOutput.DecayTotalAccumulated && !additionalOutput.MassBalanceTotalAccumulated && component.DecayCoefficient.HasValues)
                    additionalOutputQuantities.Add(component.Create(PredefinedQuantityAD.DecayLossAccumulated));
            }
            return additionalOutputQuantities;
        }
    }
}
