using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Structure on grid point
    /// </summary>
    public struct Res1DStructureLocation
    {
        /// <summary>
        /// The structure name
        /// </summary>
        public IRes1DStructure Structure;

        /// <summary>
        /// The location
        /// </summary>
        public ILocation Location;
    }
}
