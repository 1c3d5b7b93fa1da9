/*
 * Extension methods that turn an ADComponent, or a quantity already taken from one, into derived
 * result quantities. Every method forwards to the matching ADQuantities method. The ADComponent
 * forms first read the component's Quantity, which is rebuilt from its ID, description and EUM
 * quantity on each call. The two overload sets let callers start from either a component or a bare
 * IQuantity and get the same result.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    public static class ADComponentQuantities
    {
        /// <summary>
        /// ADAdditionalOutput uses this overload for all of its predefined output quantities.
        /// </summary>
        public static IQuantity Create(this ADComponent adComponent, PredefinedQuantityAD adPredefinedQuantity)
        {
            return ADQuantities.Create(adComponent.Quantity, adPredefinedQuantity);
        }

        /// <summary>
        /// Same as the two-argument form, but also passes a ComponentResultType through to
        /// ADQuantities.
        /// </summary>
        public static IQuantity Create(this ADComponent adComponent, PredefinedQuantityAD adPredefinedQuantity, ComponentResultType componentResultType)
        {            
            return ADQuantities.Create(adComponent.Quantity, adPredefinedQuantity, componentResultType);
        }

        /// <summary>
        /// The extra text defaults to empty. A call with a PredefinedQuantityAD value binds to the
        /// overload above, not to this one.
        /// </summary>
        public static IQuantity Create(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.Create(adComponent.Quantity, extra);
        }

        public static IQuantity FaceTransport(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.FaceTransport(adComponent.Quantity, extra);
        }
          /// <summary>
          /// Always passes an empty extra text; neither FaceTransportAccumulated form accepts one.
          /// </summary>
          public static IQuantity FaceTransportAccumulated(this ADComponent adComponent)
        {
            return ADQuantities.FaceTransportAccumulated(adComponent.Quantity, "");
        }
           public static IQuantity MassQuantity(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.MassQuantity(adComponent.Quantity, extra);
        }

        public static IQuantity MassErrorQuantity(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.MassErrorQuantity(adComponent.Quantity, extra);
        }

        public static IQuantity MassPerTimeQuantity(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.MassPerTimeQuantity(adComponent.Quantity, extra);
        }

        public static IQuantity DecayQuantity(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.DecayQuantity(adComponent.Quantity, extra);
        }
     
        /// <summary>
        /// ADAdditionalOutput calls this with "Accumulated, Total" for the accumulated total mass
        /// balance.
        /// </summary>
        public static IQuantity DecayAccQuantity(this ADComponent adComponent, string extra = "")
        {
            return ADQuantities.DecayAccQuantity(adComponent.Quantity, extra);
        }
        public static IQuantity CatchmentDischargeTransport(this ADComponent adComponent)
        {
            return ADQuantities.CatchmentDischargeTransport(adComponent.Quantity, "");
        }
        /// <summary>
        /// These IQuantity forms avoid rebuilding the component quantity, so one quantity fetched
        /// once can be reused for several derived quantities.
        /// </summary>
        public static IQuantity FaceTransport(this IQuantity adQuantity, string extra = "")
        {
            return ADQuantities.FaceTransport(adQuantity, extra);
        }
        public static IQuantity FaceTransportAccumulated(this IQuantity adQuantity)
        {
            return ADQuantities.FaceTransportAccumulated(adQuantity, "");
        }
        public static IQuantity MassQuantity(this IQuantity adQuantity, string extra = "")
        {
            return ADQuantities.MassQuantity(adQuantity, extra);
        }

        public static IQuantity MassErrorQuantity(this IQuantity adQuantity, string extra = "")
        {
            return ADQuantities.MassErrorQuantity(adQuantity, extra);
        }

        public static IQuantity MassPerTimeQuantity(this IQuantity adQuantity, string extra = "")
        {
            return ADQuantities.MassPerTimeQuantity(adQuantity, extra);
        }

        public static IQuantity DecayQuantity(this IQuantity adQuantity, string extra = "")
        {
            return ADQuantities.DecayQuantity(adQuantity, extra);
        }

        public static IQuantity DecayAccQuantity(this IQuantity adQuantity, string extra = "")
        {
            return ADQuantities.DecayAccQuantity(adQuantity, extra);
        }

        public static IQuantity CatchmentDischargeTransport(this IQuantity adQuantity)
        {
            return ADQuantities.CatchmentDischargeTransport(adQuantity, "");
        }
    }
}
