using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [Guid("5CF73001-287D-425f-A1A0-ECB1BF98F8BD")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true)]
    public class DataItemFilterQuantity : IDataItemFilterQuantity
    {
        /// <summary>
        /// A collection of quantities that must match the quantities of the dataitems
        /// </summary>
        [DataMember(Name = "Quantities")]
        IQuantities _quantities = new Quantities();

        /// <summary>
        /// A collection of quantities that must match the quantities of the dataitems
        /// </summary>
        public IQuantities Quantities
        {
            get => _quantities;
            set => _quantities = value;
        }

        /// <summary>
        /// Returns whether the data item should be included depending on the quantities
        /// </summary>
        /// <param name="dataItem"></param>
        public bool Include(IDataItem dataItem)
        {
            // Items are kept only when their quantity is in the set; an empty set rejects every
            // item.
            return _quantities.Contains(dataItem.Quantity);
        }
    }
}
