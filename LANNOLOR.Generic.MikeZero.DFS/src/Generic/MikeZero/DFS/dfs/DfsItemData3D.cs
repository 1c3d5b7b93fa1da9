/*
 * Presents one item's flat value array at one time step as a 3D grid, mapping (x,y,z) to a flat
 * index from the stored counts. One Create factory takes over an existing item's data, step and
 * time. The other allocates a fresh array sized by the item's element count. To3DArray copies the
 * values out into a T[,,].
 */
namespace LANNOLOR.Generic.MikeZero.DFS.dfs
{
    /// <summary>
    /// Data of one item at one time step on a 3D grid. Values are stored x fastest, then y, so the
    /// value at (x,y,z) has index x + (y + z*YCount)*XCount.
    /// </summary>
    public class DfsItemData3D<T> : DfsItemData<T>, IDfsItemData3D<T>
    {
        private int _xCount;
        private int _yCount;
        private int _zCount;

        /// <summary>
        /// The counts are stored as given. The indexer relies on XCount*YCount*ZCount matching the
        /// length of Data.
        /// </summary>
        public static DfsItemData3D<T> Create(IDfsItemData<T> itemData, int xCount, int yCount, int zCount)
        {
            return new DfsItemData3D<T>
            {
                ItemNumber = itemData.ItemNumber,
                TimeStepIndex = itemData.TimeStepIndex,
                Time = itemData.Time,
                Data = itemData.Data,
                _xCount = xCount,
                _yCount = yCount,
                _zCount = zCount
            };
        }

        /// <summary>
        /// Allocates ElementCount default values. TimeStepIndex and Time keep their default values.
        /// </summary>
        public static DfsItemData3D<T> Create(IDfsSimpleItemInfo itemInfo, int xCount, int yCount, int zCount)
        {
            return new DfsItemData3D<T>
            {
                ItemNumber = itemInfo.ItemNumber,
                Data = new T[itemInfo.ElementCount],
                _xCount = xCount,
                _yCount = yCount,
                _zCount = zCount
            };
        }

        public T this[int xIndex, int yIndex, int zIndex]
        {
            // ZCount takes no part in the index. With XCount 4 and YCount 3, the point (1,2,1)
            // maps to 1 + (2 + 1*3)*4 = 21.
            get { return Data[xIndex + (yIndex + zIndex * _yCount) * _xCount]; }
            set { Data[xIndex + (yIndex + zIndex * _yCount) * _xCount] = value; }
        }

        object IDfsItemData3D.this[int xIndex, int yIndex, int zIndex]
        {
            get { return this[xIndex, yIndex, zIndex]; }
            // The cast throws when the boxed value is not a T.
            set { this[xIndex, yIndex, zIndex] = (T)value; }
        }

        public T[,,] To3DArray()
        {
            // Values are copied element by element, so assigning into the returned array does not
            // change Data.
            var array = new T[_xCount, _yCount, _zCount];
            for (int z = 0; z < _zCount; z++)
            {
                for (int y = 0; y < _yCount; y++)
                {
                    for (int x = 0; x < _xCount; x++)
                    {
                        array[x, y, z] = this[x, y, z];
                    }
                }
            }
            return array;
        }
    }
}
