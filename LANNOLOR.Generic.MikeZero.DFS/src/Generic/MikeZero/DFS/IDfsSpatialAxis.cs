using System.Runtime.InteropServices;
using System;
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// This interface holds spatial information about an item in a dfs file.
    /// </summary>
    /// <remarks>
    /// Note that this value is only used as a unit conversion mechanism and not
    /// to tell the unit/structure of a specific file.
    /// </remarks>
    [Guid("038A9200-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsSpatialAxis
    {
        /// <summary>
        /// Type of spatial axis
        /// </summary>
        SpaceAxisType AxisType { get; }

        /// <summary>
        /// Dimension of item
        /// </summary>
        int Dimension { get; }

        /// <summary>
        /// Number of data elements, e.g. if this axis describes a line, this would be
        /// the number of points on that line.
        /// </summary>
        int SizeOfData { get; }

        /// <summary>
        /// Return the size of the child axis with the specified dimension
        /// </summary>
        /// <param name="dimension">Dimension of the 'this' spatial size</param>
        /// <returns>number of element of the child axis</returns>
        int SizeOfDimension(int dimension);

        /// <summary>
        /// Unit used for size and other settings
        /// </summary>
        eumUnit AxisUnit { get; set; }
    }
}
