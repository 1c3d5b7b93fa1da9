using System;
using System.Linq;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Interface for a dfs3 file.
    /// 
    /// A dfs3 file is a spatial file: The spatial axis has 3 dimensions,
    /// and the values are represented at every (x,y,z) point.
    /// </summary>
    [ComVisible(true)]
    [Guid("038A8533-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
	public class Dfs3File : Dfs123File, IDfs3File
	{
        /// <summary>
        /// Grid counts, set once in Initialize and used as the x, y, z shape of every item data
        /// this file returns.
        /// </summary>
        private int _xCount;
        private int _yCount;
        private int _zCount;

        /// <summary>
        /// Constructor that takes an inner dfsFile
        /// </summary>
        /// <param name="dfsFile"></param>
        public Dfs3File(IDfsFile dfsFile): base(dfsFile)
		{
		    // Only a 3D spatial axis is accepted; anything else is rejected before any counts are
		    // read.
		    if (_spatialAxis.Dimension != 3)
		    {
                throw new DfsException("File is not a valid dfs3 file");
		    }

		    // Called before Initialize, so no grid counts are set if this throws.
		    CheckAllDynamicAxisEquals();
		    Initialize();
		}

        /// <summary>
        /// Uses the given spatial axis instead of the file's own, and runs neither the dimension
        /// check nor the dynamic axis check.
        /// </summary>
        internal Dfs3File(IDfsFile dfsFile, IDfsSpatialAxis spatialAxis): base(dfsFile, spatialAxis)
        {
            Initialize();
        }

        /// <summary>
        /// Takes the x, y and z cell counts from the spatial axis. Each cast is checked, because
        /// the AxisType value alone does not guarantee the interface. TvarD3 throws
        /// NotSupportedException, and any other type throws ArgumentOutOfRangeException.
        /// </summary>
        private void Initialize()
        {
            switch (_spatialAxis.AxisType)
            {
                case SpaceAxisType.EqD3:
                    var eqD3 = _spatialAxis as IDfsAxisEqD3;
                    if (eqD3 == null)
                    {
                        throw new DfsException(string.Format("Can not cast spatial axis to {0} even though the axis type says so", _spatialAxis.AxisType));
                    }

                    _xCount = eqD3.XCount;
                    _yCount = eqD3.YCount;
                    _zCount = eqD3.ZCount; 
                    break;
                case SpaceAxisType.NeqD3:
                    var neqD3 = _spatialAxis as IDfsAxisNeqD3;
                    if (neqD3 == null)
                    {
                        throw new DfsException(string.Format("Can not cast spatial axis to {0} even though the axis type says so", _spatialAxis.AxisType));
                    }

                    // A non-equidistant axis stores coordinates, so the count is one less. For
                    // example, 11 x coordinates give an xCount of 10.
                    _xCount = neqD3.XCoordinates.Length - 1;
                    _yCount = neqD3.YCoordinates.Length - 1;
                    _zCount = neqD3.ZCoordinates.Length - 1; 
                    break;
                case SpaceAxisType.CurveLinearD3:
                    var curveLinearD3 = _spatialAxis as IDfsAxisCurveLinearD3;
                    if (curveLinearD3 == null)
                    {
                        throw new DfsException(string.Format("Can not cast spatial axis to {0} even though the axis type says so", _spatialAxis.AxisType));
                    }

                    _xCount = curveLinearD3.XCount;
                    _yCount = curveLinearD3.YCount;
                    _zCount = curveLinearD3.ZCount; 
                    break;
                // Axes of this type are recognised but cannot be opened as a dfs3 file.
                case SpaceAxisType.TvarD3:
                    throw new NotSupportedException("Space axis type: " + _spatialAxis.AxisType);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Read next static item
        /// </summary>
        /// <returns>the read staticItem (null if data has been read)</returns>
        public override IDfsStaticItem ReadStaticItemNext()
        {
            return _dfsFile.ReadStaticItemNext();
        }

        /// <summary>
        /// Read a specific static item.
        ///
        /// Position the file using Seek to 0 to read all static items.
        /// </summary>
        /// <param name="staticItemNo">the number of the static item</param>
        /// <returns>the read staticItem</returns>
        public override IDfsStaticItem ReadStaticItem(int staticItemNo)
        {
            return _dfsFile.ReadStaticItem(staticItemNo);
        }

        /// <summary>
        /// Writes the data part of a static item
        /// </summary>
        /// <param name="staticItem">The staticItem which metadata corresponds to the staticItem written</param>
        /// <param name="data">An array of values</param>
        public override void WriteStaticItemData(IDfsStaticItem staticItem, Array data)
        {
            _dfsFile.WriteStaticItemData(staticItem, data);
        }

        /// <summary>
        /// Read next item
        /// </summary>
        /// <returns>Item data, or null if at end of file
        /// </returns>
        public IDfsItemData3D ReadItemTimeStepNext()
        {
            // The inner file reports the item number, so the 3D shape is chosen for whichever item
            // comes next.
            var itemData = _dfsFile.ReadItemTimeStepNext();

            if (itemData == null)
            {
                return null;
            }

            // Item numbers start at 1 and ItemInfo starts at 0, so item 1 is ItemInfo[0].
            var simpleDynamicItem = ItemInfo[itemData.ItemNumber - 1] as DfsSimpleDynamicItemInfoAdaptor;
            return ConvertItemData3D(itemData, simpleDynamicItem);
        }

        /// <summary>
        /// Read an item
        /// </summary>
        /// <param name="itemNumber">The item to read</param>
        /// <param name="timestepIndex">The index into the timestep</param>
        /// <returns>Item data</returns>
        public IDfsItemData3D ReadItemTimeStep(int itemNumber, int timestepIndex)
        {
            var itemData = _dfsFile.ReadItemTimeStep(itemNumber, timestepIndex);

            if (itemData == null)
            {
                return null;
            }

            var simpleDynamicItem = ItemInfo[itemData.ItemNumber - 1] as DfsSimpleDynamicItemInfoAdaptor;
            return ConvertItemData3D(itemData, simpleDynamicItem);
        }

        /// <summary>
        /// Fills a caller-supplied 3D buffer instead of making a new one. The result is the inner
        /// file's read status.
        /// </summary>
        public bool ReadItemTimeStep(IDfsItemData3D itemData, int timestepIndex)
        {
            return _dfsFile.ReadItemTimeStep(itemData, timestepIndex);
        }

        /// <summary>
        /// Picks the generic element type from the item's declared data type and reshapes the flat
        /// data using the cached counts. A type not listed here throws ArgumentOutOfRangeException.
        /// </summary>
        private IDfsItemData3D ConvertItemData3D(IDfsItemData itemData, IDfsSimpleDynamicItemInfo dynamicItem)
        {
            switch (dynamicItem.DataType)
            {
                case DfsSimpleType.Float:
                    return DfsItemData3D<float>.Create(itemData as IDfsItemData<float>, _xCount, _yCount, _zCount);
                case DfsSimpleType.Double:
                    return DfsItemData3D<double>.Create(itemData as IDfsItemData<double>, _xCount, _yCount, _zCount);
                case DfsSimpleType.Byte:
                    return DfsItemData3D<byte>.Create(itemData as IDfsItemData<byte>, _xCount, _yCount, _zCount);
                case DfsSimpleType.Int:
                    return DfsItemData3D<int>.Create(itemData as IDfsItemData<int>, _xCount, _yCount, _zCount);
                case DfsSimpleType.UInt:
                    return DfsItemData3D<uint>.Create(itemData as IDfsItemData<uint>, _xCount, _yCount, _zCount);
                case DfsSimpleType.Short:
                    return DfsItemData3D<short>.Create(itemData as IDfsItemData<short>, _xCount, _yCount, _zCount);
                case DfsSimpleType.UShort:
                    return DfsItemData3D<ushort>.Create(itemData as IDfsItemData<ushort>, _xCount, _yCount, _zCount);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Creates an empty item data for the itemNumber. The length of the data equals the number of points for timestep index 0.
        ///
        /// @note The data values are NOT set to the delete value which can be retrieved from the IDfsFile.
        /// </summary>
        /// <param name="itemNumber">the item number to to create, where 1 is the first item and ItemCount is the last</param>
        /// <returns>the item data</returns>
        public IDfsItemData3D CreateEmptyItemData(int itemNumber)
        {
            return Dfs3Util.CreateEmptyItemData(this, itemNumber);
        }

        /// <summary>
        /// Creates an empty item data for the itemNumber. The length of the data equals the number of points for timestep index 0.
        ///
        /// @note The data values are NOT set to the delete value which can be retrieved from the IDfsFile.
        /// </summary>
        /// <typeparam name="T">The data type of the data</typeparam>
        /// <param name="itemNumber">the item number to to create, where 1 is the first item and ItemCount is the last</param>
        /// <returns>the item data</returns>
        public IDfsItemData3D<T> CreateEmptyItemData<T>(int itemNumber)
        {
            return Dfs3Util.CreateEmptyItemData<T>(this, itemNumber);
        }
    }
}
