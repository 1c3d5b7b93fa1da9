/*
 * Res1DManhole is a sewer node that adds a diameter, held as a plain value with no checks.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ClassInterface(ClassInterfaceType.None), 
     ComVisible(true),
     Guid("6F631D40-8628-43a7-9120-64E28773CDD3")]
    public class Res1DManhole : Res1DSewerNode, IRes1DManhole
    {
        protected double diameter;

        /// <summary>
        /// Gets or sets Diameter.
        /// </summary>
        public double Diameter
        {
            get => diameter;
            set => diameter = value;
        }
    }
}
