/*
 * Holds only an identifier for an interpolated cross section; seen as an INetworkCrossSection, it
 * reports itself closed with zero maximum width.
 */
using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("A9C061B8-89B6-484a-B0E7-F60B4987827B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Res1DInterpolatedCrossSection : IRes1DInterpolatedCrossSection
    {
        private string _id = "";

        public string ID
        {
            get => _id;
            set => _id = value;
        }

        
        /// <summary>
        /// These members are implemented explicitly, so they are reachable only through an
        /// INetworkCrossSection reference.
        /// </summary>
        bool INetworkCrossSection.IsOpen => false;

        double INetworkCrossSection.MaximumWidth => 0;
    }
}
