using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfsu;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// An item is used in a dfs file to refer to a specific data
    /// variable (e.g. Discharge, Precipitation etc.).
    /// </summary>
    [Guid("038A9120-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemInfo : IDfsSimpleItemInfo
    {
        /// <summary>
        /// Holds spatial axis data such as number of grid points and the size
        /// of these points.
        /// </summary>
        IDfsSpatialAxis SpatialAxis { get; }

        /// <summary>
        /// Reference X coordinate in a asch file, stationary node x, y, z coordinates are relative to this point
        /// </summary>
        float ReferenceCoordinateX { get; }
        /// <summary>
        /// Reference Y coordinate in a asch file, stationary node x, y, z coordinates are relative to this point
        /// </summary>
        float ReferenceCoordinateY { get; }
        /// <summary>
        /// Reference Z coordinate in a asch file, stationary node x, y, z coordinates are relative to this point
        /// </summary>
        float ReferenceCoordinateZ { get; }
        /// <summary>
        /// Orientation alpha of x-axis relative to the x-axis of the coordinate system,
        /// in degrees
        /// </summary>
        float OrientationAlpha { get; }
        /// <summary>
        /// Orientation phi of x-axis relative to the x-axis of the coordinate system,
        /// in degrees
        /// </summary>
        float OrientationPhi { get; }
        /// <summary>
        /// Orientation theta of x-axis relative to the x-axis of the coordinate system,
        /// in degrees
        /// </summary>
        float OrientationTheta { get; }
        /// <summary>
        /// Sets the x,y, and z reference coordinates of the asch nodes. If nodes are given in decimal degrees
        /// this would be longitude, latitude and an optional fourth parameter can be given
        /// </summary>
        /// <param name="x">x reference coordinate</param>
        /// <param name="y">y reference coordinate</param>
        /// <param name="z">z reference coordinate</param>
        void SetReferenceCoordinates(float x, float y, float z);

        /// <summary>
        /// In a asch file all nodal coordinates are relative to a reference X, Y, and Z coordinate. When nodal coordinates
        /// are around 0.0 do to this reference relativeness. The axis can be rotated, and normally a rotated axis would still
        /// lie near 0.0 in X, Y, and/or Z when a rotation is applied. This method sets the orientation angles of the axis.
        /// </summary>
        /// <param name="alpha"> orientation alpha of x-axis relative to the x-axis of the coordinate system, in degrees</param>
        /// <param name="phi">Orientation phi of x-axis relative to the x-axis of the coordinate system, in degrees</param>
        /// <param name="theta">Orientation theta of x-axis relative to the x-axis of the coordinate system, in degrees</param>
        void SetOrientation(float alpha, float phi, float theta);
        /// <summary>
        /// Describes the conversion type of the spatial unit. When the ubg conversion type is
        /// set the spatial unit is stored as meters or degrees when data is being read. Setting it to defalt,
        /// the data is represented as stored in the file and any conversion must be handled by the user.
        /// </summary>
        UnitConversionType AxisConversionType { get; }

        /// <summary>
        /// When the axis conversion type is free conversion this property holds the new unit to use for the axis
        /// being converted too.
        /// </summary>
        eumUnit AxisConversionUnit { get; }

        /// <summary>
        /// Sets the unit conversion of this axis type
        /// </summary>
        /// <param name="conversionType"> describes the conversion type to be used</param>
        /// <param name="conversionUnit"> describe the conversion unit to use if the free conversion type was specified</param>
        void SetAxisUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit);

        /// <summary>
        /// Used by DFSU files to describe the number of actual used element count.
        /// for regular dfsu files this value is 0.
        /// Re-meshed dfsu files with aliases have a used element count larger than zero,
        /// and installed meshes also have this property set.
        /// </summary>
        int UsedElementCount { get; }
    }
}
