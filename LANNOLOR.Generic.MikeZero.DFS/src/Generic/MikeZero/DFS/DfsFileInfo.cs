/*
 * Holds the header values of a dfs file that does not yet exist, as plain properties kept in
 * memory. FileName is always null because there is no file. The three encoding keys are set and
 * read together, and IsFileCompressed depends on the x key alone.
 */
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Header values of a dfs file that is being built.
    /// </summary>
    public class DfsFileInfo : IDfsFileInfo
    {
        /// <summary>
        /// Callers add custom blocks through the list CustomBlocks returns; the list itself can't
        /// be replaced.
        /// </summary>
        private readonly List<IDfsCustomBlock> _customBlocks = new List<IDfsCustomBlock>();
        private int[] _xKey;
        private int[] _yKey;
        private int[] _zKey;

        /// <summary>
        /// A new header starts with regular statistics; every other value starts at its type
        /// default.
        /// </summary>
        public DfsFileInfo()
        {
            StatsType = StatType.RegularStat;
        }

        public string FileName { get { return null; } }
        public string FileTitle { get; set; }
        public string ApplicationTitle { get; set; }
        public int ApplicationVersion { get; set; }
        public int DataType { get; set; }
        public FileType FileType { get; set; }
        public StatType StatsType { get; set; }
        public float DeleteValueFloat { get; set; }
        public double DeleteValueDouble { get; set; }
        public byte DeleteValueByte { get; set; }
        public int DeleteValueInt { get; set; }
        public uint DeleteValueUnsignedInt { get; set; }
        public IDfsProjection Projection { get; set; }
        public IDfsTemporalAxis TimeAxis { get; set; }

        public IList<IDfsCustomBlock> CustomBlocks
        {
            get { return _customBlocks; }
        }

        public bool IsFileCompressed
        {
            // Only the x key decides: a null or empty x key means not compressed, whatever the y
            // and z keys hold.
            get { return _xKey != null && _xKey.Length > 0; }
        }

        public void SetEncodingKey(int[] xKey, int[] yKey, int[] zKey)
        {
            // The arrays are kept by reference, so later changes the caller makes to them show
            // through GetEncodeKey.
            _xKey = xKey;
            _yKey = yKey;
            _zKey = zKey;
        }

        public void GetEncodeKey(out int[] xKey, out int[] yKey, out int[] zKey)
        {
            xKey = _xKey;
            yKey = _yKey;
            zKey = _zKey;
        }
    }
}
