/*
 * Res1DGridPoint is a serializable point on a reach, holding its chainage, X, Y and Z coordinates,
 * a point type and an index. The four coordinates carry DataMember attributes, so data contract
 * serialization reads and writes them. PointType and PointIndex have no DataMember attribute, so
 * they are not serialized. Subclasses override PointType to pin or limit the type.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DGridPoint : IRes1DGridPoint, INetworkGridPoint, IExtensibleDataObject
    {
        /// <summary>
        /// Protected fields
        /// </summary>
        protected double _chainage;
        protected double _x;
        protected double _y;
        protected double _z;
        protected GridPointTypes _pointType;

        /// <summary>
        /// Chainage and coordinates all start at -1.0E-30 and the point type at Undefined until a
        /// reader or caller sets them.
        /// </summary>
        public Res1DGridPoint()
        {
            _chainage = -1.0E-30;
            _x = -1.0E-30;
            _y = -1.0E-30;
            _z = -1.0E-30;
            _pointType = GridPointTypes.Undefined;
        }

        /// <summary>
        /// Property of chainage
        /// </summary>
        [DataMember(Name = "Chainage")]
        public double Chainage
        {
            get => _chainage;
            set => _chainage = value;
        }

        /// <summary>
        /// Property of X
        /// </summary>
        [DataMember(Name = "X")]
        public double X
        {
            get => _x;
            set => _x = value;
        }

        /// <summary>
        /// Property of Y
        /// </summary>
        [DataMember(Name = "Y")]
        public double Y
        {
            get => _y;
            set => _y = value;
        }

        /// <summary>
        /// Property of Z
        /// </summary>
        [DataMember(Name = "Z")]
        public double Z
        {
            get => _z;
            set => _z = value;
        }

        /// <summary>
        /// Property of PointType
        /// </summary>
        public virtual GridPointTypes PointType
        {
            // Subclasses override this property and may ignore _pointType, so read the type
            // through the property rather than the field.
            get => _pointType;
            set => _pointType = value;
        }

        /// <summary>
        /// Property of PointIndex
        /// </summary>
        public int PointIndex { get; set; }

        #region Implementation of IExtensibleDataObject

        private ExtensionDataObject theData;

        public virtual ExtensionDataObject ExtensionData
        {
            get => theData;
            set => theData = value;
        }
        #endregion
    }
}
