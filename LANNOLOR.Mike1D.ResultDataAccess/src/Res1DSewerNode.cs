/*
 * Extends the result node with bottom, ground and critical levels, kept in protected fields so
 * that subclasses such as basins and junctions share them.
 */
using System.Runtime.InteropServices;

using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [Guid("EE708637-74F0-4899-B324-68D28AA60F83")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Res1DSewerNode : Res1DNode, IRes1DSewerNode
    {
        protected double _bottomLevel;
        protected double _groundLevel;
        protected double _criticalLevel;

        public double BottomLevel
        {
            get => _bottomLevel;
            set => _bottomLevel = value;
        }

        public double GroundLevel
        {
            get => _groundLevel;
            set => _groundLevel = value;
        }

        /// <summary>
        /// Still stored and settable, though marked obsolete in favour of a network data set with
        /// id CriticalLevel.
        /// </summary>
        [System.Obsolete("Replaced by a ResultData.NetworkDataSet with id: \"CriticalLevel\"")]
        public double CriticalLevel
        {
            get => _criticalLevel;
            set => _criticalLevel = value;
        }
    }
}
