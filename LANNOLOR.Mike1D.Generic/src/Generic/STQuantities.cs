/*
 * Builds IQuantity descriptions for sediment transport results. A result is either a shared entry
 * from STPredefinedQuantityData.Table or a new per-component quantity. The Create overloads funnel
 * into one another. A string component id is wrapped in a Quantity with an unknown item. The
 * IQuantity overload then calls the method stored in TableComponents, passing the component
 * quantity and the stored extra text. Overloads that take a ComponentResultType pass the result on
 * to ADQuantities.Create. The static methods below are those stored methods; each joins a fixed
 * prefix, the component id and the extra text into a new quantity with a fixed EUM item and unit.
 */
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public static class STQuantities
    {
        /// <summary>
        /// Looks only in the fixed table, so a key found only in TableComponents, such as BedLoad,
        /// throws KeyNotFoundException here. The returned object is the shared table entry, not a
        /// copy.
        /// </summary>
        public static IQuantity Create(PredefinedQuantityST stPredefinedQuantity)
        {
            return STPredefinedQuantityData.Table[stPredefinedQuantity];
        }

        /// <summary>
        /// Like the key-only overload, this never consults TableComponents; the shared quantity
        /// goes to ADQuantities.Create together with the result type.
        /// </summary>
        public static IQuantity Create(PredefinedQuantityST stPredefinedQuantity,
            ComponentResultType componentResultType)
        {
            return ADQuantities.Create(Create(stPredefinedQuantity), componentResultType);
        }

        /// <summary>
        /// The id serves as both id and description of a placeholder quantity. For example,
        /// Create("Sand", BedLoad) builds Quantity("Sand", "Sand", unknown item) and finds
        /// STQuantities.BedLoad in TableComponents. The result has id "BedLoadSand" plus
        /// ExtraForId, and description "Bed Load, Sand" plus ExtraForDescription.
        /// </summary>
        public static IQuantity Create(string stComponentId, PredefinedQuantityST stPredefinedQuantity)
        {
            return Create(new Quantity(stComponentId, stComponentId, eumItem.eumUnknownItem), stPredefinedQuantity);
        }

        public static IQuantity Create(string stComponentId, PredefinedQuantityST stPredefinedQuantity,
            ComponentResultType componentResultType)
        {
            return Create(new Quantity(stComponentId, stComponentId, eumItem.eumUnknownItem), stPredefinedQuantity, componentResultType);
        }

        /// <summary>
        /// A key with a creation method yields a new quantity on every call. A key without one
        /// ignores stQuantity and returns the shared Table entry, so the component id is dropped;
        /// BedLoadTotal is one such key. A key missing from both tables throws KeyNotFoundException
        /// from the Table indexer.
        /// </summary>
        public static IQuantity Create(IQuantity stQuantity, PredefinedQuantityST stPredefinedQuantity)
        {
            PredefinedQuantityProperties predefinedQuantityProperties;
            if (!STPredefinedQuantityData.TableComponents.TryGetValue(stPredefinedQuantity,
                out predefinedQuantityProperties))
                // the predefinedQuantityProperties has not been created, only ordinary quantity exists
                return STPredefinedQuantityData.Table[stPredefinedQuantity];


            // The extra text comes from the table entry, not from the caller, so every component
            // created for a given key gets the same suffix.
            return predefinedQuantityProperties.Method(stQuantity, predefinedQuantityProperties.Extra);
        }

        /// <summary>
        /// Unlike the key and result type overload, this one takes the per-component path first and
        /// only then applies the result type.
        /// </summary>
        public static IQuantity Create(IQuantity stQuantity, PredefinedQuantityST stPredefinedQuantity,
            ComponentResultType componentResultType)
        {
            stQuantity = Create(stQuantity, stPredefinedQuantity);
            return ADQuantities.Create(stQuantity, componentResultType);
        }

        #region Predefined Methods For Creation

        #region For Quantity Reading With Options

        /// <summary>
        /// A null stQuantity throws NullReferenceException when Id is read; all the creation
        /// methods below share this.
        /// </summary>
        public static IQuantity BedLoad(IQuantity stQuantity, string extra)
        {
            // A new ExtraForQuantities is built on each call and supplies separate id and
            // description suffixes from the extra text.
            var e = new ExtraForQuantities(extra);
            // Ids are joined with no separators, while descriptions put a comma and space after
            // the prefix. Both patterns repeat in every method below.
            return new Quantity("BedLoad" + stQuantity.Id + e.ExtraForId,
                "Bed Load, " + stQuantity.Description + e.ExtraForDescription, eumItem.eumIBedLoad,
                eumUnit.eumUkgPerMeterPerSec);
        }

        public static IQuantity SuspLoad(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("SuspendedLoad" + stQuantity.Id + e.ExtraForId,
                "Suspended Load, " + stQuantity.Description + e.ExtraForDescription, eumItem.eumIBedLoad,
                eumUnit.eumUkgPerMeterPerSec);
        }

        public static IQuantity TotalLoad(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("TotalLoad" + stQuantity.Id + e.ExtraForId,
                "Load, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIBedLoad, eumUnit.eumUkgPerMeterPerSec);
        }

        /// <summary>
        /// The fraction is dimensionless, unlike the three load rates above, which are in kg per
        /// metre per second.
        /// </summary>
        public static IQuantity TotalLoadFraction(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("TotalLoadFraction" + stQuantity.Id + e.ExtraForId,
                "Load Fraction, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumILoadFraction, eumUnit.eumUDimensionlessNumber);
        }

        /// <summary>
        /// Accumulated loads switch to the accumulated entity per time item in cubic metres, as
        /// BedLoadRemovalAccumulated also does.
        /// </summary>
        public static IQuantity TotalLoadAccumulated(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("TotalLoadAccumulated" + stQuantity.Id + e.ExtraForId,
                "Load, Accumulated, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIAccumulatedEntityPerTime, eumUnit.eumUm3);
        }

        public static IQuantity BedLoadRemovalAccumulated(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("BedLoadRemovalAccumulated" + stQuantity.Id + e.ExtraForId,
                "Bed Load Removal, Accumulated, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIAccumulatedEntityPerTime, eumUnit.eumUm3);
        }

        /// <summary>
        /// Shares item and unit with BedLoad; only the id and description prefix set them apart.
        /// </summary>
        public static IQuantity BedLoadRemoval(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("BedLoadRemoval" + stQuantity.Id + e.ExtraForId,
                "Bed Load Removal, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIBedLoad, eumUnit.eumUkgPerMeterPerSec);
        }

        #region Layers stuff

        /// <summary>
        /// The id prefix is ActiveLayerDistribution, not the method name, so code that matches
        /// results by id must use this prefix. PassiveLayerFraction follows the same pattern.
        /// </summary>
        public static IQuantity ActiveLayerFraction(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("ActiveLayerDistribution" + stQuantity.Id + e.ExtraForId,
                "Active layer distribution, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumITimeVaryingLayerDistributionSedimentTransportModel1D, eumUnit.eumUDimensionlessNumber);
        }

        public static IQuantity PassiveLayerFraction(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("PassiveLayerDistribution" + stQuantity.Id + e.ExtraForId,
                "Passive layer distribution, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumITimeVaryingLayerDistributionSedimentTransportModel1D, eumUnit.eumUDimensionlessNumber);
        }

        /// <summary>
        /// Pairs the mass per unit area item with a kilogram unit, the same pairing as the
        /// Fractional layer mass methods.
        /// </summary>
        public static IQuantity MassError(IQuantity stQuantity, string extra)
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("MassError" + stQuantity.Id + e.ExtraForId,
                "Mass error, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassPerUnitArea, eumUnit.eumUkg);
        }

        #endregion

        #endregion

        #region For Quantity Reading With No Options
        
        /// <summary>
        /// Here extra has a default, so these methods can be called with only the component
        /// quantity. When reached through TableComponents they still get the stored extra text. The
        /// id prefix is Concentration.
        /// </summary>
        public static IQuantity FractionalConcentration(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("Concentration" + stQuantity.Id + e.ExtraForId,
                "Concentration, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIConcentration, eumUnit.eumUkgPerm3);
        }


        public static IQuantity FractionalTotalLayerThickness(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("TotalLayerThickness" + stQuantity.Id + e.ExtraForId,
                "Total layer thickness, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumILayerThickness, eumUnit.eumUMilliMeter);
        }


        public static IQuantity FractionalActiveLayerThickness(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("ActiveLayerThickness" + stQuantity.Id + e.ExtraForId,
                "Active layer thickness, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumILayerThickness, eumUnit.eumUMilliMeter);
        }


        public static IQuantity FractionalPassiveLayerThickness(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("PassiveLayerThickness" + stQuantity.Id + e.ExtraForId,
                "Passive layer thickness, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumILayerThickness, eumUnit.eumUMilliMeter);
        }


        public static IQuantity FractionalTotalLayerMass(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("TotalLayerMass" + stQuantity.Id + e.ExtraForId,
                "Total layer mass, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassPerUnitArea, eumUnit.eumUkg);
        }


        public static IQuantity FractionalActiveLayerMass(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("ActiveLayerMass" + stQuantity.Id + e.ExtraForId,
                "Active layer mass, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassPerUnitArea, eumUnit.eumUkg);
        }


        public static IQuantity FractionalPassiveLayerMass(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("PassiveLayerMass" + stQuantity.Id + e.ExtraForId,
                "Passive layer mass, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassPerUnitArea, eumUnit.eumUkg);
        }


        /// <summary>
        /// Both item and unit are unknown here, unlike every other creation method in this class.
        /// </summary>
        public static IQuantity FractionalSurfaceDistribution(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("SurfaceDistribution" + stQuantity.Id + e.ExtraForId,
                "Surface distribution, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumUnknownItem, eumUnit.eumUnknownUnit);
        }


        public static IQuantity MassOnCatchment(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("MassOnCatchment" + stQuantity.Id + e.ExtraForId,
                "Mass on catchment, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassOnCatchment, eumUnit.eumUkg);
        }


        public static IQuantity MassTransport(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("MassTransport" + stQuantity.Id + e.ExtraForId,
                "Mass transport, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassTransport, eumUnit.eumUkgsPerSec);
        }

        
        /// <summary>
        /// The id prefix is AccumulatedMassTransport, and the result is a mass in kg, like
        /// MassOnCatchment, rather than a rate.
        /// </summary>
        public static IQuantity MassTransportAccumulated(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            return new Quantity("AccumulatedMassTransport" + stQuantity.Id + e.ExtraForId,
                "Accumulated mass transport, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassOnCatchment, eumUnit.eumUkg);
        }



        //Sediment Transport Extra
        #region Cohesive Sediment

        public static IQuantity CohesiveDeposition(IQuantity stQuantity, string extra = "")
        {
            var e = new ExtraForQuantities(extra);
            // The id prefix is Deposition, and the item and unit match MassTransport, a rate in kg
            // per second.
            return new Quantity("Deposition" + stQuantity.Id + e.ExtraForId,
                "Deposition, " + stQuantity.Description + e.ExtraForDescription,
                eumItem.eumIMassTransport, eumUnit.eumUkgsPerSec);
        }


        #endregion

        #endregion

        #endregion
    }
}
