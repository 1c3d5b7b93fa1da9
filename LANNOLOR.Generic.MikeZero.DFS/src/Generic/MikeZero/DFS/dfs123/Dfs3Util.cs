/*
 * Extension methods that allocate an empty 3D item-data object for one item of a dfs3 file. The x,
 * y and z sizes come from spatial axis dimensions 1, 2 and 3. The non-generic method chooses the
 * element type from the item's data type. The generic method instead validates that T matches the
 * item before creating data of type T. Item numbers are 1-based in both methods.
 */
using System;
using LANNOLOR.Generic.MikeZero.DFS.dfs;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Utility class for working with Dfs3.
    /// </summary>
    public static class Dfs3Util
    {
        /// <summary>
        /// <see cref="Dfs3File.CreateEmptyItemData(int)"/>
        /// </summary>
        public static IDfsItemData3D CreateEmptyItemData(this IDfs3File dfs3File, int itemNumber)
        {
            // Valid item numbers run from 1 to ItemInfo.Count. For a file with 3 items, both 0 and
            // 4 throw.
            if (itemNumber <= 0 || itemNumber > dfs3File.ItemInfo.Count)
            {
                throw new ArgumentOutOfRangeException("itemNumber");
            }

            // The dimensions are numbered from 1, so 1, 2 and 3 give the x, y and z sizes.
            int xCount = dfs3File.SpatialAxis.SizeOfDimension(1);
            int yCount = dfs3File.SpatialAxis.SizeOfDimension(2);
            int zCount = dfs3File.SpatialAxis.SizeOfDimension(3);
            
            // Item number 1 is at index 0 in ItemInfo.
            var dynamicItem = dfs3File.ItemInfo[itemNumber - 1];
            // Seven element types are supported. Any other data type throws
            // ArgumentOutOfRangeException.
            switch (dynamicItem.DataType)
            {
                case DfsSimpleType.Float:
                    return DfsItemData3D<float>.Create(dynamicItem, xCount, yCount, zCount);
                case DfsSimpleType.Double:
                    return DfsItemData3D<double>.Create(dynamicItem, xCount, yCount, zCount);
                case DfsSimpleType.Byte:
                    return DfsItemData3D<byte>.Create(dynamicItem, xCount, yCount, zCount);
                case DfsSimpleType.Int:
                    return DfsItemData3D<int>.Create(dynamicItem, xCount, yCount, zCount);
                case DfsSimpleType.UInt:
                    return DfsItemData3D<uint>.Create(dynamicItem, xCount, yCount, zCount);
                case DfsSimpleType.Short:
                    return DfsItemData3D<short>.Create(dynamicItem, xCount, yCount, zCount);
                case DfsSimpleType.UShort:
                    return DfsItemData3D<ushort>.Create(dynamicItem, xCount, yCount, zCount);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// <see cref="Dfs3File.CreateEmptyItemData{T}(int)"/>
        /// </summary>
        public static IDfsItemData3D<T> CreateEmptyItemData<T>(this IDfs3File dfs3File, int itemNumber)
        {
            if (itemNumber <= 0 || itemNumber > dfs3File.ItemInfo.Count)
            {
                throw new ArgumentOutOfRangeException("itemNumber");
            }

            var dynamicItem = dfs3File.ItemInfo[itemNumber - 1];
            // T is checked against the item before the axis sizes are read or any data is created.
            dynamicItem.ValidateItemDataType<T>();

            int xCount = dfs3File.SpatialAxis.SizeOfDimension(1);
            int yCount = dfs3File.SpatialAxis.SizeOfDimension(2);
            int zCount = dfs3File.SpatialAxis.SizeOfDimension(3);

            return DfsItemData3D<T>.Create(dynamicItem, xCount, yCount, zCount);
        }
    }
}
