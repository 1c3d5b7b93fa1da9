/*
 * Serialisable list of structures that exposes List's Find and ToArray through explicit
 * IRes1DStructures members.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("2E84078A-A173-472A-A904-648AAC996F54")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IRes1DStructures))] 
    [ComVisible(true)]
    #region Public Class Res1DStructures
    public class Res1DStructures : List<IRes1DStructure>, IRes1DStructures
    {
        public Res1DStructures() { }
        public Res1DStructures(int capacity) : base(capacity) { }
        public Res1DStructures(IEnumerable<IRes1DStructure> collection) : base(collection) { }

        #region IRes1DStructures Members

        IRes1DStructure IRes1DStructures.Find(System.Predicate<IRes1DStructure> match)
        {
            // Gives the first matching structure, or null when none matches.
            return Find(match);
        }

        IRes1DStructure[] IRes1DStructures.ToArray()
        {
            // Calls List.ToArray, so callers get a new array rather than the list itself.
            return ToArray();
        }
        #endregion
    }
    #endregion
}
