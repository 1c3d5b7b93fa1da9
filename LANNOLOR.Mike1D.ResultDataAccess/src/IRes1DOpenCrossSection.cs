using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Open cross section
    /// </summary>
    [ComVisible(true)]
    [Guid("CC1068A8-3FBD-4bc3-A164-43A401182FC6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DOpenCrossSection : IRes1DCrossSection, INetworkCrossSection, INetworkOpenCrossSection
    {
        /// <summary>
        /// Gets or sets the left levee bank index.
        /// </summary>
        int LeftLeveeBank { get; set; }

        /// <summary>
        /// Gets or sets the Centre index.
        /// </summary>
        int LowestPoint { get; set; }

        /// <summary>
        /// Gets or sets the right levee bank index.
        /// </summary>
        int RightLeveeBank { get; set; }

        /// <summary>
        /// Gets or sets the left low flow bank index.
        /// </summary>
        int LeftLowFlowBank { get; set; }

        /// <summary>
        /// Gets or sets the right low flow bank index.
        /// </summary>
        int RightLowFlowBank { get; set; }

        /// <summary>
        /// Gets or sets the left coordinate marker.
        /// </summary>
        int LeftCoordinateMarker { get; set; }

        /// <summary>
        /// Gets or sets the right coordinate marker.
        /// </summary>
        int RightCoordinateMarker { get; set; }

        /// <summary>
        /// Points
        /// </summary>
        IRes1DCrossSectionPoints Points { get; }

        /// <summary>
        /// Gets or sets the coordinates.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        new ICoordinateSequence Coordinates { get; set; }
    }
}
