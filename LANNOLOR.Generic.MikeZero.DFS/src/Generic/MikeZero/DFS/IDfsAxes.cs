using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>Axis of a single value</summary>
    [ComVisible(true)]
    public interface IDfsAxisEqD0 : IDfsSpatialAxis
    {
    }

    /// <summary>Equidistant 1D axis</summary>
    [ComVisible(true)]
    public interface IDfsAxisEqD1 : IDfsSpatialAxis
    {
        int XCount { get; }
        double X0 { get; }
        double Dx { get; }
    }

    /// <summary>Equidistant 2D axis</summary>
    [ComVisible(true)]
    public interface IDfsAxisEqD2 : IDfsSpatialAxis
    {
        int XCount { get; }
        double X0 { get; }
        double Dx { get; }
        int YCount { get; }
        double Y0 { get; }
        double Dy { get; }
    }

    /// <summary>Equidistant 3D axis</summary>
    [ComVisible(true)]
    public interface IDfsAxisEqD3 : IDfsSpatialAxis
    {
        int XCount { get; }
        double X0 { get; }
        double Dx { get; }
        int YCount { get; }
        double Y0 { get; }
        double Dy { get; }
        int ZCount { get; }
        double Z0 { get; }
        double Dz { get; }
    }

    /// <summary>Equidistant 4D axis</summary>
    [ComVisible(true)]
    public interface IDfsAxisEqD4 : IDfsSpatialAxis
    {
        int XCount { get; }
        double X0 { get; }
        double Dx { get; }
        int YCount { get; }
        double Y0 { get; }
        double Dy { get; }
        int ZCount { get; }
        double Z0 { get; }
        double Dz { get; }
        int FCount { get; }
        double F0 { get; }
        double Df { get; }
    }

    /// <summary>Non-equidistant 1D axis, one coordinate a value</summary>
    [ComVisible(true)]
    public interface IDfsAxisNeqD1 : IDfsSpatialAxis
    {
        Coords[] Coordinates { get; }
    }

    /// <summary>Non-equidistant 2D axis; the coordinates are the cell boundaries, one more than the number of cells</summary>
    [ComVisible(true)]
    public interface IDfsAxisNeqD2 : IDfsSpatialAxis
    {
        double[] XCoordinates { get; }
        double[] YCoordinates { get; }
    }

    /// <summary>Non-equidistant 3D axis; the coordinates are the cell boundaries, one more than the number of cells</summary>
    [ComVisible(true)]
    public interface IDfsAxisNeqD3 : IDfsSpatialAxis
    {
        double[] XCoordinates { get; }
        double[] YCoordinates { get; }
        double[] ZCoordinates { get; }
    }

    /// <summary>Curvilinear 2D axis; a coordinate for every node, (XCount+1)*(YCount+1)</summary>
    [ComVisible(true)]
    public interface IDfsAxisCurveLinearD2 : IDfsSpatialAxis
    {
        int XCount { get; }
        int YCount { get; }
        double[] XCoordinates { get; }
        double[] YCoordinates { get; }
    }

    /// <summary>Curvilinear 3D axis; a coordinate for every node, (XCount+1)*(YCount+1)*(ZCount+1)</summary>
    [ComVisible(true)]
    public interface IDfsAxisCurveLinearD3 : IDfsSpatialAxis
    {
        int XCount { get; }
        int YCount { get; }
        int ZCount { get; }
        double[] XCoordinates { get; }
        double[] YCoordinates { get; }
        double[] ZCoordinates { get; }
    }

    /// <summary>Time varying 1D axis (not supported)</summary>
    [ComVisible(true)]
    public interface IDfsAxisTvarD1 : IDfsSpatialAxis
    {
    }

    /// <summary>Time varying 2D axis (not supported)</summary>
    [ComVisible(true)]
    public interface IDfsAxisTvarD2 : IDfsSpatialAxis
    {
    }

    /// <summary>Time varying 3D axis (not supported)</summary>
    [ComVisible(true)]
    public interface IDfsAxisTvarD3 : IDfsSpatialAxis
    {
    }
}
