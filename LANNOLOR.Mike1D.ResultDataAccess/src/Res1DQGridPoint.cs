/*
 * Res1DQGridPoint is a grid point whose type is fixed to QPoint. The setter accepts only QPoint,
 * with no effect, and throws for anything else.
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
     Guid("42199219-A848-4bdc-A285-3A670DA9A94C")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DQGridPoint : Res1DGridPoint, IRes1DQGridPoint, INetworkQGridPoint
    {
        public Res1DQGridPoint() : base()
        {
            // Sets the base field for code that reads it directly; the overridden getter ignores
            // it.
            _pointType = GridPointTypes.QPoint;
        }

        /// <summary>
        /// Property of QPoint
        /// </summary>
        public override GridPointTypes PointType
        {
            get => GridPointTypes.QPoint;
            set
            {
                // Writing QPoint changes nothing, so a deserializer or caller can set it
                // harmlessly.
                if (value != GridPointTypes.QPoint)
                    throw new Mike1DException("GridPointType invalid for Res1DQGridPoint");
            }
        }
    }
}
