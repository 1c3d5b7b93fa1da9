/*
 * Describes a circular closed cross section by diameter and center level. It is serialized by data
 * contract, and unknown members are kept in ExtensionData. Height and the network maximum width
 * both equal the diameter, and IsOpen is always false.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("FB48E08D-6ED6-4995-BEC7-DC6D50F5BD33")]
    [ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DCircularCrossSection : IRes1DCircularCrossSection, IExtensibleDataObject
    {
        private double _diameter;

        private double _centerLevel;

        private string _id;

        /// <summary>
        /// Holds serialized members this contract does not know, so they survive a read and write
        /// round trip.
        /// </summary>
        private ExtensionDataObject theData;

        #region Constructors

        public Res1DCircularCrossSection()
        {
        }

        /// <summary>
        /// Sets all three values; the parameterless constructor leaves diameter and center level at
        /// 0 and the id null.
        /// </summary>
        public Res1DCircularCrossSection(string id, double diameter, double centerLevel)
        {
            _id = id;
            _diameter = diameter;
            _centerLevel = centerLevel;
        }

        #endregion

        #region IRes1DCircularCrossSection Members

        [DataMember(Name = "Diameter")]
        public double Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        [DataMember(Name="CenterLevel")]
        public double CenterLevel
        {
            get { return _centerLevel; }
            set { _centerLevel = value; }
        }

        [DataMember(Name="Id")]
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        #endregion

        #region IRes1DClosedCrossSection Members

        /// <summary>
        /// A circle is as tall as it is wide, so the diameter doubles as height.
        /// </summary>
        public double Height
        {
            get { return _diameter; }
        }

        #endregion

        #region INetworkCrossSection Members

        bool LANNOLOR.Mike1D.Generic.INetworkCrossSection.IsOpen
        {
            get { return false; }
        }

        double LANNOLOR.Mike1D.Generic.INetworkCrossSection.MaximumWidth
        {
            get { return _diameter; }
        }

        #endregion

        public virtual ExtensionDataObject ExtensionData
        {
            get { return theData; }
            set { theData = value; }
        }
    }
}
