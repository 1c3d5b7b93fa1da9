/*
 * Res1DRoutingGridPoint is an H grid point, so it has a lazily created cross section, with its
 * type fixed to RoutingPoint. This override replaces the HPoint and InterpolatedHPoint rule of
 * Res1DHGridPoint.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ClassInterface(ClassInterfaceType.None), 
     ComVisible(true),
     Guid("4219A319-A848-4bdc-A285-3A670DA9A94C")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DRoutingGridPoint : Res1DHGridPoint, IRes1DRoutingGridPoint
    {
        public Res1DRoutingGridPoint() : base()
        {
            // Sets the base field. The getter below ignores both this field and the parent's
            // _gridPointType.
            _pointType = GridPointTypes.RoutingPoint;
        }
        /// <summary>
        /// Property of IsRoutingPoint
        /// </summary>
        public override GridPointTypes PointType
        {
            get => GridPointTypes.RoutingPoint;
            set
            {
                // Only RoutingPoint is accepted, with no effect; any other value throws.
                if (value != GridPointTypes.RoutingPoint && value != GridPointTypes.RoutingPoint)
                    throw new Mike1DException("GridPointType invalid for Res1DRoutingGridPoint");
            }
        }
    }
}
