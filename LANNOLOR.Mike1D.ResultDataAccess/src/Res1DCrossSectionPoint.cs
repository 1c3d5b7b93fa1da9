/*
 * Represents one cross section point with horizontal offset X and level Z, serialized by data
 * contract with unknown members kept in ExtensionData.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("1EF0E663-A25F-4f2c-A835-1C34C9A55529")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class Res1DCrossSectionPoint : IRes1DCrossSectionPoint, IExtensibleDataObject
	{
        private double _x;

        private double _z;

        private ExtensionDataObject theData;

        #region Constructors

        public Res1DCrossSectionPoint()
        {
        }

        public Res1DCrossSectionPoint(double x, double z)
       {
           _x = x;
           _z = z;
       }
        #endregion

        #region IRes1DCrossSectionPoint Members

        [DataMember(Name = "X")]
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        [DataMember(Name="Z")]
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        /// <summary>
        /// Free integer marker, 0 by default; it is not a data member, so the serializer does not
        /// write it.
        /// </summary>
        private int _userMarker;
        public int UserMarker
        {
            get { return _userMarker; }
            set { _userMarker = value;}
        }

        #endregion

        /// <summary>
        /// Example: X 1.5 and Z 2 give "Res1D XS Point (1.5,2)", formatted with the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            return $"Res1D XS Point ({X},{Z})";
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get { return theData; }
            set { theData = value; }
        }
    }
}
