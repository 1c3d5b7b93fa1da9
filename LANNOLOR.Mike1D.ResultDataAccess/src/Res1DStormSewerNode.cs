/*
 * Defines outlet, structure outlet, basin and sewer junction node types. Only the outlet adds
 * members, its own bottom and ground levels, because it derives from the plain result node. The
 * other three add nothing and differ only in type and interface.
 */
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DOutlet : Res1DNode, IRes1DOutlet
    {
        protected double _bottomLevel;
        protected double _groundLevel;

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
    }

    public class Res1DStructureOutlet : Res1DOutlet, IRes1DStructureOutlet
    {
    }

    public class Res1DBasin : Res1DSewerNode, IRes1DBasin
    {
    }

    public class Res1DSewerJunction : Res1DSewerNode, IRes1DSewerJunction
    {
    }
}
