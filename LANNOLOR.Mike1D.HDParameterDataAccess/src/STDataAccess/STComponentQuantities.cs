/*
 * Builds sediment transport quantity descriptors, mostly by handing the work to STQuantities. The
 * component overloads wrap a component in a new Quantity that gets the component Id as both of its
 * first two constructor arguments and an undefined EUM item. They then pass that Quantity and the
 * optional extra text to the STQuantities builder of the same name. The IQuantity overloads skip
 * the wrapping and pass an existing quantity straight through. The parameterless methods look up a
 * fixed entry in STPredefinedQuantityData.Table by its PredefinedQuantityST key, and the last four
 * build eumQuantity item and unit pairs.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    /// <summary>
    /// The class holds no state, so each result depends only on the arguments and on what
    /// STQuantities or the predefined table returns.
    /// </summary>
    public static class STComponentQuantities
    {
        /// <summary>
        /// Only the Id of stComponent is read here, so a null component fails on that member access
        /// before STQuantities is reached; the predefined kind is forwarded unchanged.
        /// </summary>
        public static IQuantity Create(STBaseComponent stComponent, PredefinedQuantityST stPredefinedQuantity)
        {
            return STQuantities.Create(new Quantity(stComponent.Id, stComponent.Id,eumItem.eumItemUndefined), stPredefinedQuantity);
        }

        /// <summary>
        /// Uses the same wrapping as the two-argument Create, and forwards componentResultType
        /// unchanged to the three-argument STQuantities.Create.
        /// </summary>
        public static IQuantity Create(STBaseComponent stComponent, PredefinedQuantityST stPredefinedQuantity,
            ComponentResultType componentResultType)
        {
            return STQuantities.Create(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), stPredefinedQuantity, componentResultType);
        }

        /// <summary>
        /// The component builders from here to MassTransportAccumulated share one pattern: extra
        /// defaults to empty text and the wrapped Quantity carries an undefined item, so any item
        /// or unit on the result comes from STQuantities, not from this wrapper.
        /// </summary>
        public static IQuantity BedLoad(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.BedLoad(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity SuspLoad(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.SuspLoad(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity TotalLoad(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.TotalLoad(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        /// <summary>
        /// This accumulated variant, like the others below, has only a component overload in this
        /// class and no IQuantity overload.
        /// </summary>
        public static IQuantity TotalLoadAccumulated(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.TotalLoadAccumulated(new Quantity(stComponent.Id, stComponent.Id,eumItem.eumItemUndefined), extra);
        }

        public static IQuantity BedLoadRemoval(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.BedLoadRemoval(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity BedLoadRemovalAccumulated(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.BedLoadRemovalAccumulated(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity ActiveLayerFraction(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.ActiveLayerFraction(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity PassiveLayerFraction(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.PassiveLayerFraction(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity MassError(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.MassError(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalConcentration(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalConcentration(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalTotalLayerThickness(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalTotalLayerThickness(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalActiveLayerThickness(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalActiveLayerThickness(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalPassiveLayerThickness(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalPassiveLayerThickness(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalTotalLayerMass(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalTotalLayerMass(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalActiveLayerMass(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalActiveLayerMass(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalPassiveLayerMass(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalPassiveLayerMass(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity FractionalSurfaceDistribution(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.FractionalSurfaceDistribution(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity MassOnCatchment(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.MassOnCatchment(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        public static IQuantity MassTransport(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.MassTransport(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }
        public static IQuantity MassTransportAccumulated(STBaseComponent stComponent, string extra = "")
        {
            return STQuantities.MassTransportAccumulated(new Quantity(stComponent.Id, stComponent.Id, eumItem.eumItemUndefined), extra);
        }

        /// <summary>
        /// The IQuantity overloads use the caller's quantity as given, Id and item included, and
        /// require extra explicitly; a one-argument call therefore only compiles when given an
        /// STBaseComponent.
        /// </summary>
        public static IQuantity BedLoad(IQuantity stQuantity, string extra)
        {
            return STQuantities.BedLoad(stQuantity, extra);
        }

        public static IQuantity SuspLoad(IQuantity stQuantity, string extra)
        {
            return STQuantities.SuspLoad(stQuantity, extra);
        }

        public static IQuantity TotalLoad(IQuantity stQuantity, string extra)
        {
            return STQuantities.TotalLoad(stQuantity, extra);
        }

        public static IQuantity BedLoadRemoval(IQuantity stQuantity, string extra)
        {
            return STQuantities.BedLoadRemoval(stQuantity, extra);
        }

        public static IQuantity ActiveLayerFraction(IQuantity stQuantity, string extra)
        {
            return STQuantities.ActiveLayerFraction(stQuantity, extra);
        }

        public static IQuantity PassiveLayerFraction(IQuantity stQuantity, string extra)
        {
            return STQuantities.PassiveLayerFraction(stQuantity, extra);
        }

        public static IQuantity MassError(IQuantity stQuantity, string extra)
        {
            return STQuantities.MassError(stQuantity, extra);
        }

        /// <summary>
        /// The getters from here on take no component, so the quantity they return comes from the
        /// shared predefined table and is not tied to any component passed in.
        /// </summary>
        public static IQuantity BedLevelChange()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.BedLevelChange];
        }

        public static IQuantity GeometricMeanDiameter()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.GeometricMeanDiameter];
        }

        public static IQuantity SkinFriction()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.SkinFriction];
        }

        public static IQuantity DimensionlessBedShearStress()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.DimensionlessBedShearStress];
        }

        /// <summary>
        /// Reads the d50Component key; the method name drops the Component suffix, and d90 does the
        /// same.
        /// </summary>
        public static IQuantity d50()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.d50Component];
        }

        public static IQuantity d90()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.d90Component];
        }

        public static IQuantity SedimentVolumeChange()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.SedimentVolumeChange];
        }

        public static IQuantity ActiveLayerThickness()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.ActiveLayerThickness];
        }

        /// <summary>
        /// The IOF getters each read the table key with the same name as the method, except
        /// BedLoadRemovalAccumulatedIOF.
        /// </summary>
        public static IQuantity BedLoadIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.BedLoadIOF];
        }

        public static IQuantity SuspLoadIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.SuspLoadIOF];
        }

        public static IQuantity TotalLoadIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.TotalLoadIOF];
        }

        public static IQuantity BedLoadRemovalIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.BedLoadRemovalIOF];
        }

        /// <summary>
        /// Maps to BedLoadRemovalCumulativeIOF, so Accumulated in the method name corresponds to
        /// Cumulative in the enum key.
        /// </summary>
        public static IQuantity BedLoadRemovalAccumulatedIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.BedLoadRemovalCumulativeIOF];
        }

        public static IQuantity ConcentrationIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.ConcentrationIOF];
        }

        public static IQuantity TotalLayerThicknessIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.TotalLayerThicknessIOF];
        }

        public static IQuantity ActiveLayerThicknessIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.ActiveLayerThicknessIOF];
        }

        public static IQuantity PassiveLayerThicknessIOF()
        {
            return STPredefinedQuantityData.Table[PredefinedQuantityST.PassiveLayerThicknessIOF];
        }
        /// <summary>
        /// Creates a new concentration quantity in milligrams per litre on each call, with the same
        /// item and unit pair as ConcentrationEumQuantity.
        /// </summary>
        public static eumQuantity FractionalConcentrationQuantity()
        {
            return new eumQuantity(eumItem.eumIConcentration, eumUnit.eumUmilliGramPerL);
        }

        public static eumQuantity ConcentrationEumQuantity()
        {
            return new eumQuantity(eumItem.eumIConcentration, eumUnit.eumUmilliGramPerL);
        }

        /// <summary>
        /// Item and unit codes must stay in step with the EUM definitions used for the other load
        /// quantities.
        /// </summary>
        public static eumQuantity LoadMassEumQuantity()
        {
            // Mass transport item in kilograms per second, the mass-rate counterpart of
            // LoadVolumeEumQuantity.
            return new eumQuantity(eumItem.eumIMassTransport, eumUnit.eumUkgsPerSec);
        }

        public static eumQuantity LoadVolumeEumQuantity()
        {
            // Casts a raw numeric code to eumItem instead of naming an enum member, so the result
            // depends on that code existing in the EUM library; the unit is cubic metres per
            // second.
            return new eumQuantity((eumItem) 100010, eumUnit.eumUm3PerSec);
        }
    }
}
