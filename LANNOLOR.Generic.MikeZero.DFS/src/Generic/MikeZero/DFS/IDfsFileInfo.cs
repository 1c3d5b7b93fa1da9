using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// IDfsFileInfo class. Contains common file header information that is applicable
    /// to all dfs files.
    /// </summary>
    [Guid("038A9010-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsFileInfo
    {
        /// <summary>
        /// Get the name of the file
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// File title
        /// </summary>
        string FileTitle { get; set; }
        /// <summary>
        /// Application Title
        /// </summary>
        string ApplicationTitle { get; set; }
        /// <summary>
        /// Application version number. eg. 572
        /// </summary>
        int ApplicationVersion { get; set; }
        /// <summary>
        /// Data type. Custom data type integer. Usually not used
        /// </summary>
        int DataType { get; set; }
        /// <summary>
        /// File type that identifies what kind of file this is.
        /// </summary>
        FileType FileType { get; }
        /// <summary>
        /// Statistical data type. Set to RegularStat
        /// </summary>
        StatType StatsType { get; }
        /// <summary>
        /// delete value to use when converting data to floats.
        /// </summary>
        float DeleteValueFloat { get; set; }
        /// <summary>
        /// delete value to use when converting data to doubles.
        /// </summary>
        double DeleteValueDouble { get; set; }
        /// <summary>
        /// delete value to use when converting data to bytes.
        /// </summary>
        byte DeleteValueByte { get; set; }
        /// <summary>
        /// delete value to use when converting data to integers.
        /// </summary>
        int DeleteValueInt { get; set; }
        /// <summary>
        /// delete value to use when converting data to unsigned integers.
        /// </summary>
        uint DeleteValueUnsignedInt { get; set; }
        /// <summary>
        /// If the file has geographical spatial projection information
        /// it is returned here.
        /// </summary>
        IDfsProjection Projection { get; set; }
        /// <summary>
        /// temporal axis information
        /// </summary>
        IDfsTemporalAxis TimeAxis { get; }
        /// <summary>
        /// All custom blocks
        /// </summary>
        IList<IDfsCustomBlock> CustomBlocks { get; }
        /// <summary>
        /// True if file is compressed
        /// </summary>
        bool IsFileCompressed { get; }

        /// <summary>
        /// Get encoding key for file
        /// </summary>
        /// <param name="xKey">The encoding key of the x coordinate.</param>
        /// <param name="yKey">The encoding key of the y coordinate.</param>
        /// <param name="zKey">The encoding key of the z coordinate.</param>
        void GetEncodeKey(out int[] xKey, out int[] yKey, out int[] zKey);
    }
}
