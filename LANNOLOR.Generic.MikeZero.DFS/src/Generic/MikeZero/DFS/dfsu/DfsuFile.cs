/*
 * Wraps an open dfs file as a flexible-mesh file. The public constructor reads nine static items
 * in a fixed order, keeps their data as arrays, and splits the flat connectivity list into one
 * node array per element. The internal constructor takes items and arrays that are already
 * prepared. Both constructors finish with ReadFileType, which derives the mesh kind and layer
 * counts from a "MIKE_FM" custom block. Node and element setters write the new array to the file
 * through the matching static item before replacing the cached copy. Time-step reads, writes and
 * positioning go straight to the wrapped file, which Close and Dispose both close.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS.dfsu
{
    /// <summary>
    /// A dfsu file: a dfs file whose static items hold a flexible mesh (nodes, elements) and whose
    /// dynamic items have one value per element. The custom block "MIKE_FM" holds number of nodes,
    /// number of elements, dimension, number of layers and number of sigma layers.
    /// </summary>
    public class DfsuFile : IDfsuFile
    {
        /// <summary>
        /// Every file-level property, the item list and each time-step call read or write through
        /// this object.
        /// </summary>
        private readonly IDfsFile _dfsFile;
        /// <summary>
        /// These item handles are kept so the NodeIds, X, Y, Z, Code and ElementIds setters can
        /// rewrite the matching item in the file. The element type, nodes-per-element and
        /// connectivity items are not kept, so ElementType and ElementTable have no setter.
        /// </summary>
        private readonly IDfsStaticItem _nodeIdItem;
        private readonly IDfsStaticItem _xItem;
        private readonly IDfsStaticItem _yItem;
        private readonly IDfsStaticItem _zItem;
        private readonly IDfsStaticItem _codeItem;
        private readonly IDfsStaticItem _elementIdItem;
        /// <summary>
        /// Cached static data. A setter replaces an array only after WriteStatic has returned, so a
        /// write that throws leaves the old array in place.
        /// </summary>
        private int[] _nodeIds;
        private double[] _x;
        private double[] _y;
        /// <summary>
        /// Z is held as floats, while X and Y are held as doubles.
        /// </summary>
        private float[] _z;
        private int[] _code;
        private int[] _elementIds;
        private readonly int[] _elementType;
        /// <summary>
        /// One array of node numbers per element; its length is NumberOfElements.
        /// </summary>
        private readonly int[][] _elementTable;
        private readonly eumUnit _zUnit;
        /// <summary>
        /// These three fields are set by ReadFileType. Both layer counts stay 0 when the file has
        /// no usable MIKE_FM block.
        /// </summary>
        private DfsuFileType _dfsuFileType;
        private int _numberOfLayers;
        private int _numberOfSigmaLayers;
        private List<IDfsSimpleDynamicItemInfo> _itemInfo;

        /// <summary>
        /// The arrays are stored as given. The element table must already be split per element.
        /// </summary>
        internal DfsuFile(IDfsFile dfsFile, IDfsStaticItem nodeIdItem, IDfsStaticItem xItem, IDfsStaticItem yItem, IDfsStaticItem zItem,
                          IDfsStaticItem codeItem, IDfsStaticItem elementIdItem, int[] nodeIds, double[] x, double[] y, float[] z, int[] code,
                          int[] elementIds, int[] elementType, int[][] elementTable, eumUnit zUnit)
        {
            _dfsFile = dfsFile;
            _nodeIdItem = nodeIdItem;
            _xItem = xItem;
            _yItem = yItem;
            _zItem = zItem;
            _codeItem = codeItem;
            _elementIdItem = elementIdItem;
            _nodeIds = nodeIds;
            _x = x;
            _y = y;
            _z = z;
            _code = code;
            _elementIds = elementIds;
            _elementType = elementType;
            _elementTable = elementTable;
            _zUnit = zUnit;
            // This needs _dfsFile to be set first, because it reads the custom blocks from the
            // file info.
            ReadFileType();
        }

        /// <summary>
        /// Reads the mesh of an open dfs file.
        /// </summary>
        public DfsuFile(IDfsFile dfsFile)
        {
            _dfsFile = dfsFile;
            // Each ReadStatic call takes the next static item in the file, so these calls must
            // keep the order the items have in the file. Moving any of them makes the name check
            // throw.
            _nodeIdItem = ReadStatic("Node id");
            _xItem = ReadStatic("X-coord");
            _yItem = ReadStatic("Y-coord");
            _zItem = ReadStatic("Z-coord");
            _codeItem = ReadStatic("Code");
            _elementIdItem = ReadStatic("Element id");
            IDfsStaticItem elementTypeItem = ReadStatic("Element type");
            IDfsStaticItem nodesPerElementItem = ReadStatic("No of nodes");
            IDfsStaticItem connectivityItem = ReadStatic("Connectivity");

            // The id, code, element type, nodes-per-element and connectivity items must hold int
            // arrays, or these casts throw InvalidCastException.
            _nodeIds = (int[])_nodeIdItem.Data;
            // Coordinates may be stored as float or double. X and Y are brought to double and Z to
            // float, whichever type the file used.
            _x = ToDoubles(_xItem.Data);
            _y = ToDoubles(_yItem.Data);
            _z = ToFloats(_zItem.Data);
            _code = (int[])_codeItem.Data;
            _elementIds = (int[])_elementIdItem.Data;
            _elementType = (int[])elementTypeItem.Data;
            _zUnit = _zItem.Quantity.Unit;

            var nodesPerElement = (int[])nodesPerElementItem.Data;
            var connectivity = (int[])connectivityItem.Data;
            // The index walks the flat connectivity list across all elements. For example,
            // nodesPerElement {3,4} with connectivity {1,2,3,2,4,5,3} gives element 0 = {1,2,3}
            // and element 1 = {2,4,5,3}. A connectivity list shorter than the sum of
            // nodesPerElement throws IndexOutOfRangeException.
            _elementTable = new int[nodesPerElement.Length][];
            int index = 0;
            for (int i = 0; i < nodesPerElement.Length; i++)
            {
                _elementTable[i] = new int[nodesPerElement[i]];
                for (int j = 0; j < nodesPerElement[i]; j++)
                {
                    _elementTable[i][j] = connectivity[index++];
                }
            }
            ReadFileType();
        }

        /// <summary>
        /// Throws DfsException when there are no more static items (null) or when the next item's
        /// name is not exactly the expected one. The comparison is case-sensitive and ordinal.
        /// </summary>
        private IDfsStaticItem ReadStatic(string name)
        {
            IDfsStaticItem item = _dfsFile.ReadStaticItemNext();
            if (item == null || item.Name != name)
            {
                throw new DfsException("File is not a valid dfsu file, missing static item: " + name);
            }
            return item;
        }

        /// <summary>
        /// A float[] is widened element by element. Anything else is cast, so an array that is
        /// neither float[] nor double[] throws InvalidCastException.
        /// </summary>
        private static double[] ToDoubles(Array data)
        {
            var floats = data as float[];
            return floats != null ? floats.ToDoubleArray() : (double[])data;
        }

        private static float[] ToFloats(Array data)
        {
            var doubles = data as double[];
            return doubles != null ? doubles.ToFloatArray() : (float[])data;
        }

        /// <summary>
        /// The default is Dfsu2D. Blocks that are not named MIKE_FM, or that have fewer than five
        /// values, are skipped. Values 2, 3 and 4 are the dimension, layers and sigma layers, and a
        /// later matching block overwrites an earlier one. Example: dimension 3 with 10 layers and
        /// 10 sigma layers gives Dfsu3DSigma, while 6 sigma layers gives Dfsu3DSigmaZ. Dimension 2
        /// with 0 layers stays Dfsu2D, but its layer counts are still stored.
        /// </summary>
        private void ReadFileType()
        {
            _dfsuFileType = DfsuFileType.Dfsu2D;
            foreach (IDfsCustomBlock block in _dfsFile.FileInfo.CustomBlocks)
            {
                if (block.Name != "MIKE_FM" || block.Count < 5)
                {
                    continue;
                }
                int dimension = Convert.ToInt32(block[2]);
                _numberOfLayers = Convert.ToInt32(block[3]);
                _numberOfSigmaLayers = Convert.ToInt32(block[4]);
                if (dimension == 1)
                {
                    _dfsuFileType = DfsuFileType.DfsuVerticalColumn;
                }
                else if (dimension == 2 && _numberOfLayers > 0)
                {
                    _dfsuFileType = _numberOfLayers == _numberOfSigmaLayers ? DfsuFileType.DfsuVerticalProfileSigma : DfsuFileType.DfsuVerticalProfileSigmaZ;
                }
                else if (dimension == 3)
                {
                    _dfsuFileType = _numberOfLayers == _numberOfSigmaLayers ? DfsuFileType.Dfsu3DSigma : DfsuFileType.Dfsu3DSigmaZ;
                }
            }
        }

        public DfsuFileType DfsuFileType { get { return _dfsuFileType; } }
        public int NumberOfLayers { get { return _numberOfLayers; } }
        public int NumberOfSigmaLayers { get { return _numberOfSigmaLayers; } }

        public string FileTitle
        {
            get { return _dfsFile.FileInfo.FileTitle; }
            set { _dfsFile.FileInfo.FileTitle = value; }
        }

        public string ApplicationTitle
        {
            get { return _dfsFile.FileInfo.ApplicationTitle; }
            set { _dfsFile.FileInfo.ApplicationTitle = value; }
        }

        public int ApplicationVersion
        {
            get { return _dfsFile.FileInfo.ApplicationVersion; }
            set { _dfsFile.FileInfo.ApplicationVersion = value; }
        }

        public IDfsProjection Projection
        {
            get { return _dfsFile.FileInfo.Projection; }
            set { _dfsFile.FileInfo.Projection = value; }
        }

        public IDfsTemporalAxis TimeAxis { get { return _dfsFile.FileInfo.TimeAxis; } }

        /// <summary>
        /// The setter tries an equidistant calendar axis first, then a non-equidistant one. Any
        /// other axis kind throws InvalidOperationException.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return TimeAxis.StartTime(); }
            set
            {
                var eq = TimeAxis as IDfsEqCalendarAxis;
                if (eq != null)
                {
                    eq.StartDateTime = value;
                    return;
                }
                var neq = TimeAxis as IDfsNonEqCalendarAxis;
                if (neq == null)
                {
                    throw new InvalidOperationException("Time axis is not a calendar axis");
                }
                neq.StartDateTime = value;
            }
        }

        /// <summary>
        /// The getter takes the step from an equidistant calendar axis or an equidistant time axis
        /// and converts it with the axis' ToSeconds. It returns NaN for a non-equidistant axis. The
        /// setter accepts only an equidistant calendar axis and converts the seconds back into the
        /// axis' own time unit.
        /// </summary>
        public double TimeStepInSeconds
        {
            get
            {
                var eq = TimeAxis as IDfsEqCalendarAxis;
                if (eq != null)
                {
                    return TimeAxis.ToSeconds(eq.TimeStep);
                }
                var eqTime = TimeAxis as IDfsEqTimeAxis;
                return eqTime != null ? TimeAxis.ToSeconds(eqTime.TimeStep) : double.NaN;
            }
            set
            {
                var eq = TimeAxis as IDfsEqCalendarAxis;
                if (eq == null)
                {
                    throw new InvalidOperationException("Time axis is not an equidistant calendar axis");
                }
                eq.TimeStep = TimeAxis.ToRelativeTime(value);
            }
        }

        public int NumberOfTimeSteps { get { return TimeAxis.NumberOfTimeSteps; } }

        public float DeleteValueFloat
        {
            get { return _dfsFile.FileInfo.DeleteValueFloat; }
            set { _dfsFile.FileInfo.DeleteValueFloat = value; }
        }

        /// <summary>
        /// The node count comes from the X array, not from NodeIds, so setting X to an array of
        /// another length changes it.
        /// </summary>
        public int NumberOfNodes { get { return _x.Length; } }
        public int NumberOfElements { get { return _elementTable.Length; } }

        public int[] NodeIds
        {
            get { return _nodeIds; }
            set { _nodeIds = WriteStatic(_nodeIdItem, value); }
        }

        public double[] X
        {
            get { return _x; }
            set { _x = WriteStatic(_xItem, value); }
        }

        public double[] Y
        {
            get { return _y; }
            set { _y = WriteStatic(_yItem, value); }
        }

        public float[] Z
        {
            get { return _z; }
            set { _z = WriteStatic(_zItem, value); }
        }

        public int[] Code
        {
            get { return _code; }
            set { _code = WriteStatic(_codeItem, value); }
        }

        public eumUnit ZUnit { get { return _zUnit; } }

        public int[] ElementIds
        {
            get { return _elementIds; }
            set { _elementIds = WriteStatic(_elementIdItem, value); }
        }

        /// <summary>
        /// These return the cached arrays themselves. Edits to their contents change what later
        /// callers see here but are never written to the file.
        /// </summary>
        public int[] ElementType { get { return _elementType; } }
        public int[][] ElementTable { get { return _elementTable; } }

        /// <summary>
        /// The whole array is written to the item. The same reference is then returned so a setter
        /// can store it in one expression.
        /// </summary>
        private T[] WriteStatic<T>(IDfsStaticItem item, T[] values)
        {
            _dfsFile.WriteStaticItemData(item, values);
            return values;
        }

        /// <summary>
        /// The list is built on first access by wrapping each dynamic item of the file in an
        /// adaptor. Later calls return that same list, so changes to the file's items after the
        /// first call are not reflected.
        /// </summary>
        public IList<IDfsSimpleDynamicItemInfo> ItemInfo
        {
            get
            {
                if (_itemInfo == null)
                {
                    _itemInfo = new List<IDfsSimpleDynamicItemInfo>();
                    foreach (IDfsDynamicItemInfo item in _dfsFile.ItemInfo)
                    {
                        _itemInfo.Add(new DfsSimpleDynamicItemInfoAdaptor(item));
                    }
                }
                return _itemInfo;
            }
        }

        /// <summary>
        /// Every call from here down is passed unchanged to the wrapped file, so its read and write
        /// position is shared with anyone else using _dfsFile.
        /// </summary>
        public IDfsItemData ReadItemTimeStepNext() { return _dfsFile.ReadItemTimeStepNext(); }
        public IDfsItemData ReadItemTimeStep(int itemNumber, int timestepIndex) { return _dfsFile.ReadItemTimeStep(itemNumber, timestepIndex); }
        public bool ReadItemTimeStep(IDfsItemData itemData, int timestepIndex) { return _dfsFile.ReadItemTimeStep(itemData, timestepIndex); }
        public void WriteItemTimeStepNext(double time, Array data) { _dfsFile.WriteItemTimeStepNext(time, data); }
        public void WriteItemTimeStep(int itemNumber, int timestepIndex, double time, Array data) { _dfsFile.WriteItemTimeStep(itemNumber, timestepIndex, time, data); }
        public void FindItem(int itemNumber, int timestepIndex) { _dfsFile.FindItem(itemNumber, timestepIndex); }
        public void FindTimeStep(int timestepIndex) { _dfsFile.FindTimeStep(timestepIndex); }
        public void Reset() { _dfsFile.Reset(); }
        public void Flush() { _dfsFile.Flush(); }
        public void FlushTimeStep() { _dfsFile.FlushTimeStep(); }
        public void Close() { _dfsFile.Close(); }
        /// <summary>
        /// Dispose closes the wrapped file in the same way Close does.
        /// </summary>
        public void Dispose() { _dfsFile.Close(); }
    }
}
