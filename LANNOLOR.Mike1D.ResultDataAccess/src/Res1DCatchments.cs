/*
 * A COM-visible, data-contract-serializable list of catchments whose members come from List, with
 * each entry written under the item name Catchment.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("4F65B07A-C6CD-45c1-9F55-899A307445AC")]
    [ClassInterface(ClassInterfaceType.None)]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName="Catchment")]
    [ComDefaultInterface(typeof(IRes1DCatchments))]
    public class Res1DCatchments : List<IRes1DCatchment>, IRes1DCatchments
   {
        //COM visibell constructors are needed for SKL
        public Res1DCatchments () : base () { }

        public Res1DCatchments (int capacity) : base (capacity) { }
        
        public Res1DCatchments(IEnumerable<IRes1DCatchment> collection) : base(collection) { }

        #region IRes1DCatchments Members

        /// <summary>
        /// Explicit interface members forward to List's Find and ToArray so COM callers reach them
        /// through IRes1DCatchments; Find gives the first match or the default value.
        /// </summary>
        IRes1DCatchment IRes1DCatchments.Find(Predicate<IRes1DCatchment> match)
        {
            return Find(match);
        }

        IRes1DCatchment[] IRes1DCatchments.ToArray()
        {
            return ToArray();
        }
#endregion
    }
}
