/*
 * Plain holder of a rectangular cross section's height, width and id, which also serves as a
 * network cross section.
 */
using System.Runtime.InteropServices;

using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [Guid("6BEDFF03-CC15-44de-8103-42EA7BF99A23")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Res1DRectangularCrossSection : IRes1DRectangularCrossSection
    {
        private double _height;
        private double _width;
        private string _id;

        /// <summary>
        /// Leaves height and width at zero and the id null until set.
        /// </summary>
        public Res1DRectangularCrossSection()
        {
        }

        public Res1DRectangularCrossSection(double height, double width)
        {
            _height = height;
            _width = width;
        }

        public double Height
        {
            get => _height;
            set => _height = value;
        }

        public double Width
        {
            get => _width;
            set => _width = value;
        }

        public string ID
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Through the network interface the section reports itself as closed, and its maximum
        /// width is just the stored width.
        /// </summary>
        bool INetworkCrossSection.IsOpen => false;

        double INetworkCrossSection.MaximumWidth => _width;
    }
}
