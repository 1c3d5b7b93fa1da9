using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Data item filter interface
    /// </summary>
    [ComVisible(true)]    
    [Guid("AD0841C0-575A-4776-9D72-BAE7EDFCA9B4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDataItemFilter
    {
        /// <summary>
        /// Flags if this DataItem is accepted by this filter
        /// </summary>
        /// <param name="dataItem">The DataItem in question</param>
        /// <returns>True if accepted otherwise false</returns>
        bool Include(IDataItem dataItem);
    }
}
