/*
 * Extension helpers for dfs2 files. They build and read the "M21_Misc" custom block and create
 * empty 2D item data sized from the spatial axis. They also read data across time steps: either
 * all items at one grid point, or the per-cell minimum or maximum of one float item. Item numbers
 * are 1-based throughout, and the time-step loops run over the count from the file's time axis,
 * reading each step by index.
 */
using System;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Utility methods for Dfs2-files
    /// </summary>
    public static class Dfs2Util
    {
        /// <summary>
        /// Create a custom block for M21 Toolbox
        /// </summary>
        /// <param name="orientation">Projection orientation</param>
        /// <param name="dryingDepth">Threshold below which the water depth is considered zero</param>
        /// <param name="landValue">Value to use as land value. See <see cref="LandValue"/></param>
        public static IDfsCustomBlock CreateM21MiscCustomBlock(float orientation, float dryingDepth, float landValue)
        {
            // Seven floats, with orientation, drying depth and land value at indexes 0, 1 and 3;
            // LandValue reads index 3 back.
            return DfsCustomBlock<float>.Create<float>("M21_Misc", new float[]{orientation, dryingDepth, -900f, landValue, 0f, 0f, 0f});
        }

        /// <summary>
        /// Get the land value used to define land cells in a Dfs2-file
        /// </summary>
        public static float LandValue(this IDfs2File dfs2File)
        {
            // Only the first custom block is checked. It must be named "M21_Misc", have more than
            // 3 values and hold floats; anything else throws.
            if (dfs2File.FileInfo.CustomBlocks.Count > 0 &&
                dfs2File.FileInfo.CustomBlocks[0].Name == "M21_Misc" &&
                dfs2File.FileInfo.CustomBlocks[0].Count > 3 &&
                dfs2File.FileInfo.CustomBlocks[0].SimpleType == typeof (float))
            {
                return (float) dfs2File.FileInfo.CustomBlocks[0][3];
            }
            
            throw new Exception("Not a dfs2 file with a land value");
        }

        /// <summary>
        /// Create an empty item data from the source info
        /// </summary>
        /// <param name="itemNumber">Item number used to get type of data (float, double, etc)</param>
        public static IDfsItemData2D CreateEmptyItemData(this IDfs2File dfs2File, int itemNumber)
        {
            // Valid item numbers run from 1 to ItemInfo.Count; 0 and negative numbers are rejected
            // too.
            if (itemNumber <= 0 || itemNumber > dfs2File.ItemInfo.Count)
            {
                throw new ArgumentOutOfRangeException("itemNumber");
            }

            // Dimension 1 of the axis gives x and dimension 2 gives y, matching the [x, y]
            // indexing of the item data.
            int xCount = dfs2File.SpatialAxis.SizeOfDimension(1);
            int yCount = dfs2File.SpatialAxis.SizeOfDimension(2);

            IDfsSimpleDynamicItemInfo item = dfs2File.ItemInfo[itemNumber - 1];

            switch (item.DataType)
            {
                case DfsSimpleType.Float:
                    return DfsItemData2D<float>.Create(item, xCount, yCount);
                case DfsSimpleType.Double:
                    return DfsItemData2D<double>.Create(item, xCount, yCount);
                case DfsSimpleType.Byte:
                    return DfsItemData2D<byte>.Create(item, xCount, yCount);
                case DfsSimpleType.Int:
                    return DfsItemData2D<int>.Create(item, xCount, yCount);
                case DfsSimpleType.UInt:
                    return DfsItemData2D<uint>.Create(item, xCount, yCount);
                case DfsSimpleType.Short:
                    return DfsItemData2D<short>.Create(item, xCount, yCount);
                case DfsSimpleType.UShort:
                    return DfsItemData2D<ushort>.Create(item, xCount, yCount);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Create an empty itemdata of a specific type
        /// </summary>
        public static IDfsItemData2D<T> CreateEmptyItemData<T>(this IDfs2File dfs2File, int itemNumber)
        {
            if (itemNumber <= 0 || itemNumber > dfs2File.ItemInfo.Count)
            {
                throw new ArgumentOutOfRangeException("itemNumber");
            }

            IDfsSimpleDynamicItemInfo simpleItem = dfs2File.ItemInfo[itemNumber - 1];

            // T is checked against the item's data type before any data is created.
            simpleItem.ValidateItemDataType<T>();

            int xCount = dfs2File.SpatialAxis.SizeOfDimension(1);
            int yCount = dfs2File.SpatialAxis.SizeOfDimension(2);

            return DfsItemData2D<T>.Create(simpleItem, xCount, yCount);
        }

        /// <summary>
        /// Returns [timeStep, item]. With 3 time steps and 2 items the result is 3 by 2, filled by
        /// 6 reads by index. Each value is cast to float whatever the item's type.
        /// </summary>
        public static float[,] ReadFloatTimeSeriesByPoint(this Dfs2File dfs2File, int xIndex, int yIndex)
        {
            int timeStepCount = dfs2File.FileInfo.TimeAxis.NumberOfTimeSteps;
            int itemCount = dfs2File.ItemInfo.Count;

            float[,] arr = new float[timeStepCount, itemCount];

            for (int timeStep = 0; timeStep < timeStepCount; timeStep++)
            {
                for (int item = 0; item < itemCount; item++)
                {
                    // The loop counter is 0-based while item numbers are 1-based, hence item + 1.
                    IDfsItemData2D itemData = dfs2File.ReadItemTimeStep(item + 1, timeStep);
                    arr[timeStep, item] = (float)itemData[xIndex, yIndex];
                }
            }

            return arr;            
        }

        /// <summary>
        /// Generate an itemdata containing the minimum values where data is available
        /// </summary>
        public static IDfsItemData2D<float> GenerateMinItemData(this Dfs2File dfs2File, int itemNumber)
        {
            // Works only for float items, because the casts below to DfsItemData2D<float> throw
            // otherwise.
            int timeSteps = dfs2File.FileInfo.TimeAxis.NumberOfTimeSteps;

            int xCount = dfs2File.SpatialAxis.SizeOfDimension(1);
            int yCount = dfs2File.SpatialAxis.SizeOfDimension(2);

            // minData starts as time step 0 and is lowered cell by cell, while currentData is a
            // second buffer refilled in place for each step. For a cell holding 2.0, 1.5 and 3.0
            // over three steps, the result is 1.5.
            DfsItemData2D<float> minData = (DfsItemData2D<float>) dfs2File.ReadItemTimeStep(itemNumber, 0);
            DfsItemData2D<float> currentData = (DfsItemData2D<float>) dfs2File.ReadItemTimeStep(itemNumber, 0);

            for (int timeStep = 0; timeStep < timeSteps; timeStep++)
            {
                dfs2File.ReadItemTimeStep(currentData, timeStep);

                for (int x = 0; x < xCount; x++)
                {
                    for (int y = 0; y < yCount; y++)
                    {
                        if (minData[x, y] > currentData[x, y])
                        {
                            minData[x, y] = currentData[x, y];
                        }
                    }
                }
            }
            return minData;
        }

        /// <summary>
        /// Generate an itemdata containing the maximum values where data is available
        /// </summary>
        public static IDfsItemData2D<float> GenerateMaxItemData(this Dfs2File dfs2File, int itemNumber)
        {
            // Same as GenerateMinItemData with the comparison reversed: each cell keeps the
            // largest value seen over all steps, and non-float items make the cast throw.
            int timeSteps = dfs2File.FileInfo.TimeAxis.NumberOfTimeSteps;

            int xCount = dfs2File.SpatialAxis.SizeOfDimension(1);
            int yCount = dfs2File.SpatialAxis.SizeOfDimension(2);

            DfsItemData2D<float> maxData = (DfsItemData2D<float>)dfs2File.ReadItemTimeStep(itemNumber, 0);
            DfsItemData2D<float> currentData = (DfsItemData2D<float>)dfs2File.ReadItemTimeStep(itemNumber, 0);

            for (int timeStep = 0; timeStep < timeSteps; timeStep++)
            {
                dfs2File.ReadItemTimeStep(currentData, timeStep);

                for (int x = 0; x < xCount; x++)
                {
                    for (int y = 0; y < yCount; y++)
                    {
                        if (maxData[x, y] < currentData[x, y])
                        {
                            maxData[x, y] = currentData[x, y];
                        }
                    }
                }
            }
            return maxData;
        }
    }
}
