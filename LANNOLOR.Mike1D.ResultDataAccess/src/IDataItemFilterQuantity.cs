using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a data item filter that uses quantites
    /// </summary>
    [ComVisible(true)] 
    [Guid("5CF73001-318D-425f-A1A0-ECB1BF98F8BD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]    
    public interface IDataItemFilterQuantity : IDataItemFilter
    {
        /// <summary>
        /// Gets/Sets quantities
        /// </summary>
        IQuantities Quantities { get; set; }    
    }
}
