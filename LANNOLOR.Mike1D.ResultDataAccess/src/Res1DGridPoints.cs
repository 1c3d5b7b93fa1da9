/*
 * Res1DGridPoints is the COM-visible, serializable list of grid points for a reach. In data
 * contract XML each element is written as "GridPoint". All list behaviour comes from List.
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
     ComDefaultInterface(typeof(IRes1DGridPoints)),
     Guid("5384BA31-B1F8-40a2-B13F-12572B6C7F0B"), 
     CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "GridPoint")]
    public class Res1DGridPoints : List<IRes1DGridPoint>, IRes1DGridPoints
    {
        public Res1DGridPoints() : base() { }
        public Res1DGridPoints(int capacity) : base(capacity) { }
        public Res1DGridPoints(IEnumerable<IRes1DGridPoint> collection) : base(collection) { }

        /// <summary>
        /// Explicit interface version of Find for COM callers: returns the first matching point, or
        /// null when none match.
        /// </summary>
        IRes1DGridPoint IRes1DGridPoints.Find(Predicate<IRes1DGridPoint> match) => base.Find(match);
    }
}
