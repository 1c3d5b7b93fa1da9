using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for reach
    /// </summary>
    [ComVisible(true)]
    [Guid("AB966A46-5E39-4b33-8AFE-7BF1066AD231")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DReach : IRes1DDataSet, INetworkReach
    {
        /// <summary>
        /// Reach name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Start node index in Nodes collection in RES1D object
        /// </summary>
        int StartNodeIndex { get; set; }

        /// <summary>
        /// End node index in Nodes collection in RES1D object
        /// </summary>
        int EndNodeIndex { get; set; }

        /// <summary>
        /// Length of reach
        /// </summary>
        double Length { get; }

        /// <summary>
        /// Gets or sets the type of the direction.
        /// </summary>
        /// <value>The type of the direction.</value>
        DirectionTypes DirectionType { get; set; }

        /// <summary>
        /// Gets or sets the topo ID.
        /// </summary>
        /// <value>The topo ID.</value>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "TopoId")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Topo")]
        string TopoID { get; set; }

        /// <summary>
        /// Gridpoints on reach
        /// </summary>
        IRes1DGridPoints GridPoints { get; set; }

        /// <summary>
        /// Points needed to describe the shape of a reach.  
        /// Corresponds to a polyline described in a digital map.  
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        ICoordinateSequence DigiPoints { get; set; }

        /// <summary>
        /// Flag to indicate that reach is a structure reach primarily representing a structure
        /// </summary>
        bool IsStructureReach { get; }

        /// <summary>
        /// Gets or sets the reach list index.
        /// </summary>
        int ReachListIndex { get; set; }

        /// <summary>
        /// Find grid point index for chainage
        /// </summary>
        /// <param name="chainage">Chainage from start</param>
        /// <returns>Gridpoint index</returns>
        int GridPointIndexForChainage(double chainage);

        /// <summary>
        /// Gets the chainages
        /// </summary>
        /// <param name="dataItem">The data item</param>
        /// <returns>The chainages</returns>
        double[] GetChainages(IDataItem dataItem);

        /// <summary>
        /// Gets the chainages
        /// </summary>
        /// <param name="dataItemIndex">The data item index</param>
        /// <returns>The chainages</returns>
        double[] GetChainages(int dataItemIndex);

        /// <summary>
        /// Gets the lower limit chainages
        /// </summary>
        /// <param name="dataItem">The data item</param>
        /// <returns>The chainages</returns>
        double[] GetLowerLimitChainages(IDataItem dataItem);

        /// <summary>
        /// Gets the lower limit chainages
        /// </summary>
        /// <param name="dataItemIndex">The data item index</param>
        /// <returns>The chainages</returns>
        double[] GetLowerLimitChainages(int dataItemIndex);

        /// <summary>
        /// Gets the upper limit chainages
        /// </summary>
        /// <param name="dataItem">The data item</param>
        /// <returns>The chainages</returns>
        double[] GetUpperLimitChainages(IDataItem dataItem);

        /// <summary>
        /// Gets the upper limit chainages
        /// </summary>
        /// <param name="dataItemIndex">The data item index</param>
        /// <returns>The chainages</returns>
        double[] GetUpperLimitChainages(int dataItemIndex);
    }
}
