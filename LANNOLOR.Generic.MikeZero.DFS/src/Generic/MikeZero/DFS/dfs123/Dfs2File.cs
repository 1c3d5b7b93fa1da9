/*
 * Gives a two-dimensional view of a dfs2 file. On construction it reads the grid size from the
 * spatial axis. Each item read from the wrapped file is then wrapped into an IDfsItemData2D of the
 * element type named by its item info. Equidistant, non-equidistant and curvilinear 2D axes are
 * handled; TvarD2 and unknown axis types throw during construction.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// A dfs2 file
    /// </summary>
    [Guid("038A8532-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Dfs2File : Dfs123File, IDfs2File
    {
        /// <summary>
        /// Cell counts along x and y, set once by Initialize and passed to every
        /// DfsItemData2D.Create call in ConvertItemData2D.
        /// </summary>
        private int _xCount;
        private int _yCount;

        #region Constructor

        /// <summary>
        /// Open a dfs2 file
        /// </summary>
        /// <param name="dfsFile">The dfs2 file to open</param>
        public Dfs2File(IDfsFile dfsFile)
            : base(dfsFile)
        {
            // The base constructor took the axis from the first item; a non-2D axis means the file
            // is not dfs2.
            if (_spatialAxis.Dimension != 2)
            {
                throw new DfsException("File is not a valid dfs2 file");
            }

            CheckAllDynamicAxisEquals();
            // Initialize runs after CheckAllDynamicAxisEquals, so the counts taken from item 1's
            // axis hold for every item.
            Initialize();
        }

        /// <summary>
        /// Internal constructor - used when creating new file
        /// </summary>
        internal Dfs2File(IDfsFile dfsFile, IDfsSpatialAxis spatialAxis) : base(dfsFile, spatialAxis)
        {
            Initialize();
        }

        private void Initialize()
        {
            switch (_spatialAxis.AxisType)
            {
                case SpaceAxisType.EqD2:
                    IDfsAxisEqD2 eqAxis = _spatialAxis as IDfsAxisEqD2;
                    if (eqAxis == null)
                    {
                        throw new DfsException(string.Format("Can not cast spatial axis to {0} even though the axis type says so", _spatialAxis.AxisType));
                    }
                    _xCount = eqAxis.XCount;
                    _yCount = eqAxis.YCount;
                    break;
                case SpaceAxisType.NeqD2:
                    IDfsAxisNeqD2 neqAxis = _spatialAxis as IDfsAxisNeqD2;
                    if (neqAxis == null)
                    {
                        throw new DfsException(string.Format("Can not cast spatial axis to {0} even though the axis type says so", _spatialAxis.AxisType));
                    }
                    // The count here is one less than the number of coordinates, so 11
                    // x-coordinates give an _xCount of 10.
                    _xCount = neqAxis.XCoordinates.Length -1;
                    _yCount = neqAxis.YCoordinates.Length -1;
                    break;
                case SpaceAxisType.CurveLinearD2:
                    IDfsAxisCurveLinearD2 curveAxis = _spatialAxis as IDfsAxisCurveLinearD2;
                    if (curveAxis == null)
                    {
                        throw new DfsException(string.Format("Can not cast spatial axis to {0} even though the axis type says so", _spatialAxis.AxisType));
                    }
                    _xCount = curveAxis.XCount;
                    _yCount = curveAxis.YCount;
                    break;
                case SpaceAxisType.TvarD2:                    
                    throw new NotSupportedException("Space axis type: " + _spatialAxis.AxisType.ToString());                                            
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        #endregion

        #region IDfs2File Members

        /// <summary>
        /// Read the next item available on the timestep
        /// </summary>
        public IDfsItemData2D ReadItemTimeStepNext()
        {
            // A null from the wrapped file is passed on as null, and no conversion is tried.
            IDfsItemData itemData = _dfsFile.ReadItemTimeStepNext();

            if (itemData == null)
            {
                return null;
            }

            // Item numbers are 1-based, so item 3 maps to ItemInfo[2]; that info's DataType picks
            // the element type in ConvertItemData2D.
            DfsSimpleDynamicItemInfoAdaptor dynamicItem = ItemInfo[itemData.ItemNumber - 1] as DfsSimpleDynamicItemInfoAdaptor;

            return ConvertItemData2D(itemData, dynamicItem);
        }

        /// <summary>
        /// Read a specific source at a specific timestep
        /// </summary>
        /// <returns>null, if reading after latest timestep</returns>
        public IDfsItemData2D ReadItemTimeStep(int itemNumber, int timestepIndex)
        {
            IDfsItemData itemData = ((IDfsFileIO)_dfsFile).ReadItemTimeStep(itemNumber, timestepIndex);
            if (itemData == null)
            {
                return null;
            }

            DfsSimpleDynamicItemInfoAdaptor dynamicItem = ItemInfo[itemData.ItemNumber - 1] as DfsSimpleDynamicItemInfoAdaptor;


            return ConvertItemData2D(itemData, dynamicItem);
        }

        /// <summary>
        /// Fills a caller-supplied 2D item, for example one from CreateEmptyItemData, in place; the
        /// object is already 2D, so no conversion is needed.
        /// </summary>
        public bool ReadItemTimeStep(IDfsItemData2D itemData, int timestepIndex)
        {
            return ((IDfsFileIO)_dfsFile).ReadItemTimeStep(itemData, timestepIndex);
        }

        #endregion

        /// <summary>
        /// Chooses the generic DfsItemData2D by the item's DataType; for example, Float gives a
        /// DfsItemData2D&lt;float&gt; of _xCount by _yCount. Any type outside the seven listed
        /// throws.
        /// </summary>
        private IDfsItemData2D ConvertItemData2D(IDfsItemData itemData, IDfsSimpleDynamicItemInfo dynamicItem)
        {
            switch (dynamicItem.DataType)
            {
                case DfsSimpleType.Float:
                    return DfsItemData2D<float>.Create(itemData as IDfsItemData<float>, _xCount, _yCount);
                case DfsSimpleType.Double:
                    return DfsItemData2D<double>.Create(itemData as IDfsItemData<double>, _xCount, _yCount);
                case DfsSimpleType.Byte:
                    return DfsItemData2D<byte>.Create(itemData as IDfsItemData<byte>, _xCount, _yCount);
                case DfsSimpleType.Int:
                    return DfsItemData2D<int>.Create(itemData as IDfsItemData<int>, _xCount, _yCount);
                case DfsSimpleType.UInt:
                    return DfsItemData2D<uint>.Create(itemData as IDfsItemData<uint>, _xCount, _yCount);
                case DfsSimpleType.Short:
                    return DfsItemData2D<short>.Create(itemData as IDfsItemData<short>, _xCount, _yCount);
                case DfsSimpleType.UShort:
                    return DfsItemData2D<ushort>.Create(itemData as IDfsItemData<ushort>, _xCount, _yCount);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Delegates to Dfs2Util, which sizes the data from the axis dimensions rather than from
        /// _xCount and _yCount.
        /// </summary>
        public IDfsItemData2D CreateEmptyItemData(int itemNumber)
        {
            return Dfs2Util.CreateEmptyItemData(this, itemNumber);
        }

        public IDfsItemData2D<T> CreateEmptyItemData<T>(int itemNumber)
        {
            return Dfs2Util.CreateEmptyItemData<T>(this, itemNumber);
        }
    }
}
