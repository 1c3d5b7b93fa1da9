using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{   	
    /// <summary>
    /// Describes the available gridpoint types. 
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("61D0A028-3D7B-47e0-8726-DB680C709E2F")]
    [ComVisible(true)]
    public enum GridPointTypes
    {
        /// <summary>
        /// Only used when amount of gridpoints isn't known at runtime.
        /// </summary>
        [EnumMember]Undefined = -1,
        /// <summary>
        /// If a point is declared as an H-point then it will be included in if the engine is set 
        /// to write all internal water level points.
        /// </summary>
        [EnumMember]HPoint = 1 + (1 << 10),
        /// <summary>
        /// If a point is declared as an H-interpolation point then it will not be included in 
        /// the output if the engine is set to write all internal water level points.
        /// </summary>
        [EnumMember]InterpolatedHPoint = 2,
        /// <summary>
        /// This point is a Flow point.
        /// </summary>
        [EnumMember]QPoint = 3,
        /// <summary>
        /// Water level point placed at either side of structure. 
        /// </summary>
        [EnumMember]StructurePoint = 4,
        /// <summary>
        /// This point is placed at every end of pipes. 
        /// These points do not represent any physical place.
        /// </summary>
        [EnumMember]RoutingPoint = 5 + (1 << 10),
        /// <summary>
        /// This point contains a cross section flag.
        /// </summary>
        [EnumMember]PointWithCrossSectionFlag = 1 << 10
    }
}
