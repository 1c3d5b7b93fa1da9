using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// A dfs1 file is a 1 dimensional file
    /// </summary>
    [Guid("038A8531-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Dfs1File : Dfs123File, IDfs1File
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <remarks>
        /// Remember to dispose this object after use
        /// </remarks>
        public Dfs1File(IDfsFile dfsFile)
            : base(dfsFile)
        {
            // The axis comes from item 1, or from the first static item when there are no dynamic
            // items; any dimension but 1 is rejected.
            if (_spatialAxis.Dimension != 1)
            {
                throw new DfsException("File is not a valid dfs1 file");
            }

            // Every dynamic item must share item 1's axis, so one SpatialAxis describes all items.
            CheckAllDynamicAxisEquals();
        }

        /// <summary>
        /// Internal constructor (used when creating file)
        /// </summary>
        internal Dfs1File(IDfsFile dfsFile, IDfsSpatialAxis spatialAxis)
            : base(dfsFile, spatialAxis)
        {
        }
        #endregion

        #region IDfs1File Members

        /// <summary>
        /// Read the next item at the time step on the file
        /// </summary>
        public IDfsItemData ReadItemTimeStepNext()
        {
            return _dfsFile.ReadItemTimeStepNext();
        }

        /// <summary>
        /// Read a specific item at a specific time step
        /// </summary>
        public IDfsItemData ReadItemTimeStep(int itemNumber, int timestepIndex)
        {
            return ((IDfsFileIO)_dfsFile).ReadItemTimeStep(itemNumber, timestepIndex);
        }

        #endregion

        /// <summary>
        /// Read itemdata at a specific timestep and specific itemnumber
        /// </summary>
        /// <returns>true, if new item data, otherwise false</returns>
        public bool ReadItemTimeStep(IDfsItemData itemData, int timestepIndex)
        {
            return ((IDfsFileIO)_dfsFile).ReadItemTimeStep(itemData, timestepIndex);
        }
    }    

    /// <summary>
    /// Some utility functions related to Dfs1-files
    /// </summary>
    public static class Dfs1Util
    {
        /// <summary>
        /// Read a float array at a specific item and specific time step array
        /// </summary>
        /// <returns>Float values where 1. dimension is the spatial index and the 2.dimension is the time index</returns>
        public static float[,] ReadFloatDataForItem(this Dfs1File dfs1File, int itemNumber, int[] timeStepIndices)
        {
            // One value per grid point; each time step read must hold at least this many floats.
            int xCount = dfs1File.SpatialAxis.SizeOfData;
            // Column i holds the values for timeStepIndices[i], so columns follow the caller's
            // order, repeats included.
            float[,] arr = new float[xCount, timeStepIndices.Length];
            for (int i = 0; i < timeStepIndices.Length; i++)
            {
                int timestepIndex = timeStepIndices[i];
                // The cast only succeeds for float items; other data types throw
                // InvalidCastException.
                float[] floats = (float[])dfs1File.ReadItemTimeStep(itemNumber, timestepIndex).Data;
                for (int x = 0; x < xCount; x++)
                {
                    arr[x, i] = floats[x];
                }
            }
            return arr;
        }
    }
}
