using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A quantity used for Transport Sums.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Serializable]
    public class SummedQuantity : Quantity
    {
        /// <summary>
        /// Gets or sets the quantity to sum.
        /// </summary>
        [DataMember(Name = "QuantityToSum")]
        public IQuantity QuantityToSum { get; set; }

        /// <summary>
        /// Creates a summation quantity from a quantity to sum.
        /// </summary>
        public SummedQuantity(IQuantity quantity)
            : base(quantity.Id, quantity.Description, quantity.EumQuantity.Item, quantity.EumQuantity.Unit)
        {
        }

        /// <summary>
        /// Create a summation quantity on a basis of an quantity to sum.
        /// </summary>
        public static SummedQuantity Create(IQuantity quantityToSum, string extra)
        {
            // QuantityToSum keeps the original, while the id and description come from the
            // AD-modified quantity.
            return new SummedQuantity(ADQuantities.Create(quantityToSum, extra)) { QuantityToSum = quantityToSum };
        }

        /// <summary>
        /// Create a named quantity with modified description.
        /// </summary>
        public static SummedQuantity Create(PredefinedQuantity predefinedQuantity, string extra)
        {
            return Create(Quantity.Create(predefinedQuantity), extra);
        }

        /// <summary>
        /// Create a named quantity with modified description.
        /// </summary>
        public static SummedQuantity Create(IQuantity adQuantity, PredefinedQuantityAD predefinedQuantityAD, string extra)
        {
            return Create(ADQuantities.Create(adQuantity, predefinedQuantityAD), extra);
        }
    }
}
