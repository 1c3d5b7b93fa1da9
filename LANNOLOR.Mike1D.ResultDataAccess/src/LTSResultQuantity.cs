using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Quantity of the Long Term Statistics results: a base quantity with the kind of statistics
    /// (<see cref="LTSResultTypes"/>) computed on it, and the spatial filter it is stored with.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class LTSResultQuantity : Quantity
    {
        /// <summary>
        /// Creates an LTS quantity on the base quantity, keeping its id, unit and description
        /// </summary>
        public LTSResultQuantity(IQuantity baseQuantity) : this(baseQuantity, baseQuantity.Id)
        {
        }

        private LTSResultQuantity(IQuantity baseQuantity, string id) : base(baseQuantity, id)
        {
        }

        /// <summary>
        /// Creates an LTS quantity of the given statistics type on the base quantity.
        /// The id is the base id followed by the type and the extra id, e.g. "WaterLevelMax".
        /// </summary>
        public static LTSResultQuantity Create(IQuantity baseQuantity, LTSResultTypes resultType, string idExtra)
        {
            return new LTSResultQuantity(baseQuantity, baseQuantity.Id + resultType + idExtra);
        }

        /// <summary>
        /// The spatial filter the quantity is stored with
        /// </summary>
        [DataMember(Name = "Filter")]
        public IRes1DSpatialFilter Filter { get; set; }
    }
}
