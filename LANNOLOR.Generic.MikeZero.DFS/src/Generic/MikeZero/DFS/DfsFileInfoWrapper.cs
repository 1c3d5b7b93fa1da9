/*
 * Gives the header values of an open dfs file by calling the native header handle on each get and
 * set, so the header is the store for most properties. Projection and custom blocks are read on
 * first access and cached after that. The time axis is read once in the constructor and writes
 * itself back to the header whenever it raises OnUpdate. FileType and StatsType can only be read
 * through this class.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Header values of an open dfs file. Values are read from the header when the file is opened;
    /// values set are written to the header.
    /// </summary>
    internal class DfsFileInfoWrapper : IDfsFileInfo
    {
        private readonly DfsAbstractFile _dfsFile;
        private readonly IntPtr _headerPointer;
        private readonly DfsTemporalAxis _timeAxis;
        private IDfsProjection _projection;
        private List<IDfsCustomBlock> _customBlocks;

        /// <summary>
        /// headerPointer must stay a valid header handle for as long as this object is used, since
        /// every property goes through it.
        /// </summary>
        internal DfsFileInfoWrapper(DfsAbstractFile dfsFile, IntPtr headerPointer, IDfsParameters parameters)
        {
            _dfsFile = dfsFile;
            _headerPointer = headerPointer;
            // The time axis is read once when the file is opened; the file keeps its number of
            // time steps up to date from then on.
            _timeAxis = DfsDLLWrapperUtil.GetTemporalAxis(_headerPointer);
            // The handler captures the header pointer, so each update of the axis object is
            // written straight to the header.
            _timeAxis.OnUpdate += axis => DfsDLLWrapperUtil.dfsSetTemporalAxis(_headerPointer, axis);
        }

        internal IntPtr HeaderPointer
        {
            get { return _headerPointer; }
        }

        /// <summary>
        /// The name comes from the owning file object, not from the header.
        /// </summary>
        public string FileName
        {
            get { return _dfsFile.FileName; }
        }

        public string FileTitle
        {
            get { return DfsDLLWrapper.dfsGetFileTitle(_headerPointer); }
            set { DfsDLLWrapper.dfsSetFileTitle(_headerPointer, value); }
        }

        public string ApplicationTitle
        {
            get { return DfsDLLWrapper.dfsGetAppTitle(_headerPointer); }
            set { DfsDLLWrapper.dfsSetAppTitle(_headerPointer, value); }
        }

        public int ApplicationVersion
        {
            get { return DfsDLLWrapper.dfsGetAppVersionNo(_headerPointer); }
            set { DfsDLLWrapper.dfsSetAppVersionNo(_headerPointer, value); }
        }

        public int DataType
        {
            get { return DfsDLLWrapper.dfsGetDataType(_headerPointer); }
            set { DfsDLLWrapper.dfsSetDataType(_headerPointer, value); }
        }

        public FileType FileType
        {
            // No setter: file type and statistics type can't be changed through this class.
            get { return DfsDLLWrapper.dfsGetFileType(_headerPointer); }
        }

        public StatType StatsType
        {
            get { return DfsDLLWrapper.dfsGetItemStatsType(_headerPointer); }
        }

        public float DeleteValueFloat
        {
            get { return DfsDLLWrapper.dfsGetDeleteValFloat(_headerPointer); }
            set { DfsDLLWrapper.dfsSetDeleteValFloat(_headerPointer, value); }
        }

        public double DeleteValueDouble
        {
            get { return DfsDLLWrapper.dfsGetDeleteValDouble(_headerPointer); }
            set { DfsDLLWrapper.dfsSetDeleteValDouble(_headerPointer, value); }
        }

        public byte DeleteValueByte
        {
            get { return DfsDLLWrapper.dfsGetDeleteValByte(_headerPointer); }
            set { DfsDLLWrapper.dfsSetDeleteValByte(_headerPointer, value); }
        }

        public int DeleteValueInt
        {
            get { return DfsDLLWrapper.dfsGetDeleteValInt(_headerPointer); }
            set { DfsDLLWrapper.dfsSetDeleteValInt(_headerPointer, value); }
        }

        public uint DeleteValueUnsignedInt
        {
            get { return DfsDLLWrapper.dfsGetDeleteValUnsignedInt(_headerPointer); }
            set { DfsDLLWrapper.dfsSetDeleteValUnsignedInt(_headerPointer, value); }
        }

        public IDfsProjection Projection
        {
            get
            {
                // Cached after the first read, so header changes made other than through this
                // setter are not seen later.
                if (_projection == null)
                {
                    // For an undefined projection nothing more is read; the projection is built
                    // with an empty string and zero origin and orientation.
                    if (DfsDLLWrapper.dfsGetGeoInfoType(_headerPointer) == ProjectionType.Undefined)
                    {
                        _projection = DfsProjection.CreateRaw(ProjectionType.Undefined, string.Empty, 0.0, 0.0, 0.0);
                    }
                    else
                    {
                        string wkt;
                        double lon0, lat0, orientation;
                        // Reads the projection string, the origin longitude and latitude and the
                        // orientation in one call.
                        DfsDLLWrapper.dfsGetGeoInfoUTMProj(_headerPointer, out wkt, out lon0, out lat0, out orientation);
                        _projection = DfsProjection.CreateWithGeoOrigin(wkt, lon0, lat0, orientation);
                    }
                }
                return _projection;
            }
            set
            {
                // value must not be null. Undefined clears the geo information; any other type
                // writes all four values. The cache is updated only after the header write, so if
                // that call throws the cache keeps the old projection.
                if (value.Type == ProjectionType.Undefined)
                {
                    DfsDLLWrapper.dfsSetGeoInfoUndefined(_headerPointer);
                }
                else
                {
                    DfsDLLWrapper.dfsUpdateGeoInfoUTMProj(_headerPointer, value.WKTString, value.Longitude, value.Latitude, value.Orientation);
                }
                _projection = value;
            }
        }

        public DfsTemporalAxis TimeAxis
        {
            get { return _timeAxis; }
        }

        IDfsTemporalAxis IDfsFileInfo.TimeAxis
        {
            get { return TimeAxis; }
        }

        public IList<IDfsCustomBlock> CustomBlocks
        {
            get
            {
                // Built once by walking the header's chain of custom blocks: Create takes the
                // pointer by ref and must move it on, and the loop ends when it reaches zero.
                if (_customBlocks == null)
                {
                    _customBlocks = new List<IDfsCustomBlock>();
                    IntPtr blockPointer = DfsDLLWrapper.dfsGetCustomBlockRef(_headerPointer);
                    while (blockPointer != IntPtr.Zero)
                    {
                        _customBlocks.Add(DfsCustomBlockWrapper.Create(ref blockPointer, true));
                    }
                }
                return _customBlocks;
            }
        }

        public bool IsFileCompressed
        {
            get { return DfsDLLWrapper.dfsIsFileCompressed(_headerPointer); }
        }

        public void GetEncodeKey(out int[] xKey, out int[] yKey, out int[] zKey)
        {
            // The size is read first so the arrays can be allocated before the native call fills
            // them; with size zero three empty arrays come back and the key itself is not read.
            int size = DfsDLLWrapper.dfsGetEncodeKeySize(_headerPointer);
            xKey = new int[size];
            yKey = new int[size];
            zKey = new int[size];
            if (size > 0)
            {
                DfsDLLWrapper.dfsGetEncodeKey(_headerPointer, xKey, yKey, zKey);
            }
        }
    }
}
