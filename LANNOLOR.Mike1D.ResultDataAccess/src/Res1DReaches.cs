/*
 * Serialisable list of reaches, each written under the element name Reach. It adds only
 * constructors and the interface Find.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D",ItemName="Reach")]
    [Guid("734B3CAA-5C3C-40ce-8CED-CD3D0253E7DC")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IRes1DReaches))]
    [ComVisible(true)]
    public class Res1DReaches : List<IRes1DReach>, IRes1DReaches
    {
        public Res1DReaches() { }
        public Res1DReaches(int capacity) : base(capacity) { }
        public Res1DReaches(IEnumerable<IRes1DReach> collection) : base(collection) { }

        /// <summary>
        /// The explicit interface Find passes through to List.Find, giving the first matching reach
        /// or null when none matches.
        /// </summary>
        IRes1DReach IRes1DReaches.Find(System.Predicate<IRes1DReach> match)
        {
            return base.Find(match);
        }
    }
}
