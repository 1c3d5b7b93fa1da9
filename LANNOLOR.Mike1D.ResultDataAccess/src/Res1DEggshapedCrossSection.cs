/*
 * Describes an egg-shaped closed cross section by id, diameter and center level, without data
 * contract serialization. Height and the network maximum width both return the diameter, and
 * IsOpen is always false.
 */
using System;
 using System.Runtime.InteropServices;
 
 namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("D660D3D6-B11B-44b7-AAB1-ECE02615C502")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Res1DEggshapedCrossSection : IRes1DEggshapedCrossSection
    {
        string _id;
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        double _diameter;
        public double Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        double _centerLevel;
        public double CenterLevel
        {
            get { return _centerLevel; }
            set { _centerLevel = value; }
        }

        #region IRes1DClosedCrossSection Members

        public double Height
        {
            get { return _diameter; }
        }

        #endregion

        #region INetworkCrossSection Members
        bool LANNOLOR.Mike1D.Generic.INetworkCrossSection.IsOpen
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// GetCrossSectionWidths in Res1DExtensions also uses the diameter as each side's width for
        /// this shape.
        /// </summary>
        double LANNOLOR.Mike1D.Generic.INetworkCrossSection.MaximumWidth
        {
            get
            {
                return _diameter;
            }
        }

        #endregion
    }
}
