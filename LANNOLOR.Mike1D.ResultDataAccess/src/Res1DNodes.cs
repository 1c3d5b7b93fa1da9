/*
 * Res1DNodes is the COM-visible, serializable list of result nodes, written as "Node" elements in
 * data contract XML. The explicit Find returns the first match, or null when none match.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ClassInterface(ClassInterfaceType.None),
     ComVisible(true),
     ComDefaultInterface(typeof(IRes1DNodes)),
     Guid("8F04E5B4-FB74-4d70-8124-E7A914B9E2F4"),
      CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "Node")]
    public class Res1DNodes : List<IRes1DNode>, IRes1DNodes
    {
        public Res1DNodes() : base() { }
        public Res1DNodes(int capacity) : base(capacity) { }
        public Res1DNodes(IEnumerable<IRes1DNode> collection) : base(collection) { }

        IRes1DNode IRes1DNodes.Find(Predicate<IRes1DNode> match) => base.Find(match);
    }
}
