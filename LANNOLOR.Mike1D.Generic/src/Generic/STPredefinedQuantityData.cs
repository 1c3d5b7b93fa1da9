/*
 * Two static lookup tables map each sediment transport quantity key to what is needed to build an
 * IQuantity for it. PredefinedQuantityTableSTComponent maps a key to a
 * PredefinedQuantityProperties that holds a creation method. That method derives a per-component
 * quantity from the component's own quantity. PredefinedQuantityTableST maps a key to one finished
 * quantity, mostly totals and bed values not tied to a component. STPredefinedQuantityData holds
 * one instance of each. STQuantities.Create checks the component table first and falls back to the
 * fixed one.
 */
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// The constructor fills the table with Dictionary.Add, which throws ArgumentException on a
    /// repeated key, so each key may appear once. The instance is built in a static field
    /// initializer, so such a throw surfaces as a type initialization failure on first use of
    /// STPredefinedQuantityData.
    /// </summary>
    public class PredefinedQuantityTableSTComponent : Dictionary<PredefinedQuantityST, PredefinedQuantityProperties>
    {
        public PredefinedQuantityTableSTComponent()
        {
            // Undefined is in both tables. STQuantities.Create(IQuantity, key) checks this table
            // first, so that overload uses ADQuantities.Create rather than the fixed Undefined
            // quantity.
            Add(PredefinedQuantityST.Undefined, new PredefinedQuantityProperties("", ADQuantities.Create));

            Add(PredefinedQuantityST.BedLoad, new PredefinedQuantityProperties("", STQuantities.BedLoad));
            Add(PredefinedQuantityST.SuspendedLoad, new PredefinedQuantityProperties("", STQuantities.SuspLoad));
            Add(PredefinedQuantityST.Transport, new PredefinedQuantityProperties("", STQuantities.TotalLoad));
            Add(PredefinedQuantityST.TransportFraction, new PredefinedQuantityProperties("", STQuantities.TotalLoadFraction));
            Add(PredefinedQuantityST.TransportAccumulated, new PredefinedQuantityProperties("", STQuantities.TotalLoadAccumulated));
            Add(PredefinedQuantityST.BedLoadRemoval, new PredefinedQuantityProperties("", STQuantities.BedLoadRemoval));
            Add(PredefinedQuantityST.BedLoadRemovalAccumulated,
                new PredefinedQuantityProperties("", STQuantities.BedLoadRemovalAccumulated));

            Add(PredefinedQuantityST.ActiveLayerFraction, new PredefinedQuantityProperties("", STQuantities.ActiveLayerFraction));
            Add(PredefinedQuantityST.PassiveLayerFraction, new PredefinedQuantityProperties("", STQuantities.PassiveLayerFraction));
            Add(PredefinedQuantityST.MassError, new PredefinedQuantityProperties("", STQuantities.MassError));

            Add(PredefinedQuantityST.FractionalConcentration, new PredefinedQuantityProperties("", STQuantities.FractionalConcentration));
            Add(PredefinedQuantityST.FractionalTotalLayerThickness,
                new PredefinedQuantityProperties("", STQuantities.FractionalTotalLayerThickness));
            Add(PredefinedQuantityST.FractionalActiveLayerThickness,
                new PredefinedQuantityProperties("", STQuantities.FractionalActiveLayerThickness));
            Add(PredefinedQuantityST.FractionalPassiveLayerThickness,
                new PredefinedQuantityProperties("", STQuantities.FractionalPassiveLayerThickness));
            Add(PredefinedQuantityST.FractionalTotalLayerMass, new PredefinedQuantityProperties("", STQuantities.FractionalTotalLayerMass));
            Add(PredefinedQuantityST.FractionalActiveLayerMass, new PredefinedQuantityProperties("", STQuantities.FractionalActiveLayerMass));
            Add(PredefinedQuantityST.FractionalPassiveLayerMass, new PredefinedQuantityProperties("", STQuantities.FractionalPassiveLayerMass));
            Add(PredefinedQuantityST.FractionalSurfaceDistribution,
                new PredefinedQuantityProperties("", STQuantities.FractionalSurfaceDistribution));

            // These three keys also have Total entries in PredefinedQuantityTableST. The Total
            // entries use the same EUM item and unit as the matching per-component method, so the
            // totals and the per-component results agree on units.
            Add(PredefinedQuantityST.MassOnCatchment, new PredefinedQuantityProperties("", STQuantities.MassOnCatchment));
            Add(PredefinedQuantityST.MassTransport, new PredefinedQuantityProperties("", STQuantities.MassTransport));
            Add(PredefinedQuantityST.MassTransportAccumulated, new PredefinedQuantityProperties("", STQuantities.MassTransportAccumulated));


            //Sediment Transport extra

            Add(PredefinedQuantityST.CohesiveDeposition, new PredefinedQuantityProperties("", STQuantities.CohesiveDeposition));
        }
    }

    /// <summary>
    /// The indexer returns the same stored object on every lookup, so a change made through one
    /// caller is seen by all. A key found only in the component table, such as BedLoad, makes
    /// STQuantities.Create(key) throw KeyNotFoundException.
    /// </summary>
    public class PredefinedQuantityTableST : Dictionary<PredefinedQuantityST, IQuantity>
    {
        public PredefinedQuantityTableST()
        {
            // Entries built with Quantity.Create reuse a general predefined quantity. The rest are
            // constructed here from an id, a description, an EUM item and, where given, an EUM
            // unit.
            Add(PredefinedQuantityST.Undefined, Quantity.Create(PredefinedQuantity.Undefined));

            Add(PredefinedQuantityST.BedLevel, Quantity.Create(PredefinedQuantity.BedLevel));
            Add(PredefinedQuantityST.BedLevelChange,
                new Quantity("BedLevelChange", "Bed Level Change", eumItem.eumIBedLevelChange));

            Add(PredefinedQuantityST.GeometricMeanDiameter,
                new Quantity("GeometricMeanDiameter", "Geometric Mean Diameter", eumItem.eumIMeanParticleDiameter));

            Add(PredefinedQuantityST.SkinFriction, new Quantity("SkinFrictionShearStress", "Skin friction shear stress",
                eumItem.eumIShearStress, eumUnit.eumUPascal));

            Add(PredefinedQuantityST.BedShearStress, Quantity.Create(PredefinedQuantity.BedShearStress));

            Add(PredefinedQuantityST.DimensionlessBedShearStress, new Quantity("DimensionlessBedShearStress",
                "Dimensionless bed shear stress", eumItem.eumIDimensionlessShearStress,
                eumUnit.eumUDimensionlessNumber));

            // d50 and d90 share the mean particle diameter item and millimetre unit; only their id
            // and description tell them apart.
            Add(PredefinedQuantityST.d50, new Quantity("d50", "d50", eumItem.eumIMeanParticleDiameter,
                eumUnit.eumUMilliMeter));
            Add(PredefinedQuantityST.d90, new Quantity("d90", "d90", eumItem.eumIMeanParticleDiameter,
                eumUnit.eumUMilliMeter));

            Add(PredefinedQuantityST.SedimentVolumeChange, new Quantity("TotalSedimentVolumeChangePrLength",
                "Sediment volume change pr. length", eumItem.eumITotalSedimentVolumeChangePrLength,
                eumUnit.eumUm3PrMeterPrDay));

            Add(PredefinedQuantityST.ActiveLayerThickness, new Quantity("ActiveLayerThickness",
                "Active layer thickness", eumItem.eumILayerThickness,
                eumUnit.eumUMilliMeter));


            // These three totals all use the bed load item, like the per-component BedLoad,
            // SuspLoad and TotalLoad methods. Those methods also fix the unit to kg per metre per
            // second, while these entries pass no unit.
            Add(PredefinedQuantityST.BedLoadTotal, new Quantity("BedLoadTotal", "Bed Load, Total",
                eumItem.eumIBedLoad));
            Add(PredefinedQuantityST.SuspendedLoadTotal, new Quantity("SuspendedLoadTotal",
                "Suspended Load, Total", eumItem.eumIBedLoad));
            Add(PredefinedQuantityST.TransportTotal, new Quantity("TotalLoadTotal", "Load, Total",
                eumItem.eumIBedLoad));

            Add(PredefinedQuantityST.BedLoadRemovalTotal, new Quantity("BedLoadRemovalTotal",
                "Bed Load Removal, Total", eumItem.eumIBedLoad));

            Add(PredefinedQuantityST.BedLoadRemovalAccumulatedTotal,
                new Quantity("BedLoadRemovalAccumulatedTotal", "Bed Load Removal, Accumulated, Total",
                    eumItem.eumIAccumulatedEntityPerTime));

            Add(PredefinedQuantityST.TransportAccumulatedTotal, new Quantity("TotalLoadAccumulatedTotal",
                "Load, Accumulated, Total", eumItem.eumIAccumulatedEntityPerTime));


            // The concentration and layer thickness totals use the same item and unit as
            // FractionalConcentration and the Fractional layer thickness methods in STQuantities.
            Add(PredefinedQuantityST.ConcentrationTotal, new Quantity("ConcentrationTotal", "Concentration, Total",
                eumItem.eumIConcentration, eumUnit.eumUkgPerm3));

            Add(PredefinedQuantityST.LayerThicknessTotal, new Quantity("TotalLayerThicknessTotal",
                "Total layer thickness, Total", eumItem.eumILayerThickness,
                eumUnit.eumUMilliMeter));

            Add(PredefinedQuantityST.ActiveLayerThicknessTotal, new Quantity("ActiveLayerThickness, Total",
                "Active layer thickness, Total", eumItem.eumILayerThickness,
                eumUnit.eumUMilliMeter));

            Add(PredefinedQuantityST.PassiveLayerThicknessTotal, new Quantity("PassiveLayerThickness, Total",
                "Passive layer thickness, Total", eumItem.eumILayerThickness,
                eumUnit.eumUMilliMeter));

            Add(PredefinedQuantityST.MassOnCatchmentTotal, new Quantity("MassOnCatchmentTotal",
                "Mass on catchment, Total", eumItem.eumIMassOnCatchment, eumUnit.eumUkg));

            Add(PredefinedQuantityST.MassTransportTotal, new Quantity("MassTransportTotal", "Mass transport, Total",
                eumItem.eumIMassTransport, eumUnit.eumUkgsPerSec));

            Add(PredefinedQuantityST.MassTransportAccumulatedTotal, new Quantity("MassTransportAccumulatedTotal",
                "Accumulated mass transport, Total", eumItem.eumIMassOnCatchment, eumUnit.eumUkg));
        }
    }

    /// <summary>
    /// Both tables are built once, no later than the first access to either field, and then shared
    /// by every caller.
    /// </summary>
    public static class STPredefinedQuantityData
    {
        /// <summary>
        /// Read by STQuantities.Create(IQuantity, key) to find a per-component creation method.
        /// </summary>
        public static PredefinedQuantityTableSTComponent TableComponents = new PredefinedQuantityTableSTComponent();

        /// <summary>
        /// Read by every Create overload, either directly or as the fallback when a key has no
        /// creation method.
        /// </summary>
        public static PredefinedQuantityTableST Table = new PredefinedQuantityTableST();
    }
}
