/*
 * List of data items exposed through the IDataItems interface for COM and data-contract
 * serialization, with each entry written as a DataItem element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [CollectionDataContract(ItemName = "DataItem", Namespace = "LANNOLOR.Mike1D")]
    [ComVisible(true), Guid("AA7AD991-B83A-4b84-A10F-88EC9ECCDCA8"), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IDataItems))]
    public class DataItems : List<IDataItem>, IDataItems
    {
        public DataItems()
        {
        }
        public DataItems(int capacity) : base(capacity)
        {
        }
        public DataItems(IEnumerable<IDataItem> collection) : base(collection)
        {
        }
        /// <summary>
        /// Explicit interface member forwarding to List.Find, which returns the first match or
        /// null.
        /// </summary>
        IDataItem IDataItems.Find(Predicate<IDataItem> match)
        {
            return Find(match);
        }
    }
}
