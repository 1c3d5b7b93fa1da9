/*
 * Res1DHGridPoint is a grid point that carries a cross section, and its type is limited to HPoint
 * or InterpolatedHPoint. The cross section is created on first read, so callers always receive an
 * object. Res1DRoutingGridPoint derives from this class.
 */
using System;
using LANNOLOR.Mike1D.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ClassInterface(ClassInterfaceType.None), 
     ComVisible(true),
     Guid("03AB2A15-6CA8-42f8-BE23-DF2A730BE473")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DHGridPoint : Res1DGridPoint, IRes1DHGridPoint, INetworkHGridPoint
    {
        /// <summary>Private field for grid point type</summary>
        private GridPointTypes _gridPointType = GridPointTypes.HPoint;

        public Res1DHGridPoint() : base()
        {
            _crossSection = null;
        }

        /// <summary>
        /// Protected field for cross section
        /// </summary>
        protected IRes1DCrossSection _crossSection;

        /// <summary>
        /// Property of cross section
        /// </summary>
        [DataMember(Name = "CrossSection")]
        public IRes1DCrossSection CrossSection
        {
            get
            {
                // A null cross section, whether from construction or from a null set, is replaced
                // by a new empty open cross section on the next read. Serialization reads through
                // this getter too.
                if (_crossSection == null)
                    _crossSection = new Res1DOpenCrossSection();

                return _crossSection;
            }
            set => _crossSection = value;
        }

        ///<summary>Returns Z</summary>
        public double BottomLevel => _z;
        INetworkCrossSection INetworkHGridPoint.CrossSection => CrossSection;

        /// <summary>
        /// Property of point type
        /// </summary>
        public override GridPointTypes PointType
        {
            get => _gridPointType;
            set
            {
                // Any value other than HPoint or InterpolatedHPoint throws, and the stored type
                // stays unchanged.
                if (value == GridPointTypes.HPoint || value == GridPointTypes.InterpolatedHPoint)
                    _gridPointType = value;
                else
                    throw new Mike1DException("GridPointType invalide for Res1DHGridPoint");
            }
        }
    }
}
