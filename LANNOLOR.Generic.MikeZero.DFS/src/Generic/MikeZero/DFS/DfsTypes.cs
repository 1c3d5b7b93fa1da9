using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Simple data types of item values in a dfs file. The numbers are the codes of the dfs library.
    /// </summary>
    public enum DfsSimpleType
    {
        Float = 1,
        Double = 2,
        Byte = 3,
        Int = 4,
        UInt = 5,
        Short = 6,
        UShort = 7
    }

    /// <summary>
    /// How a value of a dynamic item relates to its time step.
    /// </summary>
    public enum DataValueType
    {
        Instantaneous = 0,
        Accumulated = 1,
        StepAccumulated = 2,
        MeanStepBackward = 3,
        MeanStepForward = 4
    }

    /// <summary>
    /// Mode in which a dfs file is open.
    /// </summary>
    public enum DfsFileMode
    {
        Read = 0,
        ReadWrite = 1,
        Append = 2,
        Closed = 3,
        /// <summary>Same as <see cref="Read"/>.</summary>
        DfsFileReadOnly = Read
    }

    /// <summary>
    /// The file type stored in the header of a dfs file.
    /// <para>Files made by the builders are of type <see cref="EqtimeFixedspaceAllitems"/> or
    /// <see cref="NeqtimeFixedspaceAllitems"/>; the other names are the ones result readers use for the same values.</para>
    /// </summary>
    public enum FileType
    {
        EqtimeFixedspaceAllitems = 1,
        NeqtimeFixedspaceAllitems = 2,
        /// <summary>Dfs1 result file, equidistant time</summary>
        Dfs1 = EqtimeFixedspaceAllitems,
        /// <summary>Dfs1 result file, non-equidistant time</summary>
        DynamicProfile = NeqtimeFixedspaceAllitems,
        /// <summary>Time series (result) file, non-equidistant time</summary>
        TimeSeries = NeqtimeFixedspaceAllitems
    }

    /// <summary>
    /// Called by the dfs library when it needs more bytes in the read buffer. Returns number of bytes filled in.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate Int32 FillBufferCallback();

    /// <summary>
    /// Buffer between a .NET stream and the dfs library.
    /// </summary>
    public interface IStreamBuffer : IDisposable
    {
    }

    /// <summary>
    /// Coordinate of a point of a non-equidistant 1D axis.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct Coords
    {
        public float X;
        public float Y;
        public float Z;

        public Coords(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// Exception thrown on errors in dfs file handling.
    /// </summary>
    [Serializable]
    public class DfsException : Exception
    {
        public DfsException(string message) : base(message)
        {
        }

        public DfsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
