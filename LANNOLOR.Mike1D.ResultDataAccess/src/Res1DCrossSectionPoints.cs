/*
 * A COM-visible list of cross section points that serializes each entry as CsPoint; closed polygon
 * cross sections create one when their Points are first read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("9C5D0466-A0F8-43de-AD2D-B35BB1242755")]
    [ClassInterface(ClassInterfaceType.None)]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName="CsPoint")]
    [ComDefaultInterface(typeof(IRes1DCrossSectionPoints))]
    public class Res1DCrossSectionPoints : List<IRes1DCrossSectionPoint>, IRes1DCrossSectionPoints
    {
        //COM visibell constructors are needed for SKL
        public Res1DCrossSectionPoints() : base() { }

        public Res1DCrossSectionPoints(int capacity) : base(capacity) { }

        public Res1DCrossSectionPoints(IEnumerable<IRes1DCrossSectionPoint> collection) : base(collection) { }

        #region IRes1DCrossSectionPoints Members

        /// <summary>
        /// Forwards to List.Find, which returns the first match or the default value when none
        /// matches.
        /// </summary>
        IRes1DCrossSectionPoint IRes1DCrossSectionPoints.Find(Predicate<IRes1DCrossSectionPoint> match)
        {
            return Find(match);
        }

        #endregion
    }
}
