using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface DihRes1DDataSet
    /// </summary>
    [ComVisible(true)]
    [Guid("D9775AC1-72BA-48df-B6C0-6F818F313124")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DDataSet
    {
        /// <summary>
        /// Id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Id")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "id")]
        string Id { get; set; }

        /// <summary>
        /// Data items
        /// </summary>
        IDataItems DataItems { get; set; }

        /// <summary>
        /// Gets the data item.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <returns>The data item</returns>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "get")]
        IDataItem GetDataItem(IQuantity quantity);
    }
}
