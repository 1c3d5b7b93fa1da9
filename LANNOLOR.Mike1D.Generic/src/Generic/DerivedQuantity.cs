using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Quantity derived from a base quantity, e.g. statistics over several timesteps of data.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class DerivedQuantity : Quantity
    {
        /// <summary>
        /// Create a new derived quantity.
        /// </summary>
        public DerivedQuantity(IQuantity quantity, IQuantity baseQuantity, DerivedQuantityType derivedType) : base (quantity, quantity.Id)
        {
            // The id, item, unit and description come from the derived quantity; TimeValueType is
            // not copied by that base constructor.
            DerivedType = derivedType;
            BaseQuantity = baseQuantity;
        }

        /// <summary>
        /// Selector for statistical derivation
        /// </summary>
        [DataMember(Name = "DerivedType")]
        public DerivedQuantityType DerivedType { get; set; }

        /// <summary>
        /// Base quantity used for the derivation.
        /// </summary>
        [DataMember(Name = "BaseQuantity")]
        public IQuantity BaseQuantity { get; set; }

        /// <summary>
        /// Make base quantity part of derived on (for loader/interface implementation.))
        /// </summary>
        public IQuantity ToQuantity()
        {
            // Drops DerivedType and BaseQuantity, leaving a plain Quantity with the same id, item
            // and description.
            return new Quantity(this, Id);
        }

        /// <summary>
        /// Create a new derived quantity for a predefined base type.
        /// </summary>
        public static DerivedQuantity Create(PredefinedQuantity basePreDefQuantity, DerivedQuantityType derivedType)
        {
            return Create(Quantity.Create(basePreDefQuantity), derivedType);
        }

        /// <summary>
        /// Create a new derived quantity for a named quantity type.
        /// </summary>
        public static DerivedQuantity Create(IQuantity baseQuantity, DerivedQuantityType derivedType)
        {
            // The base quantity is kept separately so the derivation can be traced back.
            return new DerivedQuantity(CreateDerived(baseQuantity, derivedType), baseQuantity, derivedType);
        }

        /// <summary>
        /// Converts a derived quantity type to description suffix.
        /// </summary>
        public static string ToDescription(DerivedQuantityType derivedType)
        {
            switch (derivedType)
            {
                case DerivedQuantityType.Statistics:
                    return "Statistics";
                case DerivedQuantityType.TimeIntegrate:
                    return "Accumulated";
                case DerivedQuantityType.TimeIntegratePositive:
                    return "Accumulated, Positive";
                case DerivedQuantityType.TimeIntegrateNegative:
                    return "Accumulated, Negative";
                case DerivedQuantityType.Average:
                    return "Average";
                case DerivedQuantityType.Max:
                    return "Maximum";
                case DerivedQuantityType.Min:
                    return "Minimum";
                case DerivedQuantityType.MaxTime:
                    return "Time of Maximum";
                case DerivedQuantityType.MinTime:
                    return "Time of Minimum";
                default:
                    // Any derived type not listed, including those Util treats as time types,
                    // throws here.
                    throw new ArgumentOutOfRangeException("derivedType", derivedType, null);
            }
        }
    }
}
