/*
 * Views the flat value array of one item at one time step as a 2D grid, using the stored x and y
 * counts to turn (x, y) into a flat index. Create either wraps existing item data, sharing its
 * array, or allocates an array for an item. To2DArray copies the values into a rectangular array.
 */
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Data of one item at one time step on a 2D grid. Values are stored x fastest, so the value at
    /// (x,y) has index x + y*XCount.
    /// </summary>
    public class DfsItemData2D<T> : DfsItemData<T>, IDfsItemData2D<T>
    {
        private int _xCount;
        private int _yCount;

        public static DfsItemData2D<T> Create(IDfsItemData<T> itemData, int xCount, int yCount)
        {
            // The data array is shared, not copied: writes through the indexer change the array of
            // itemData too.
            return new DfsItemData2D<T>
            {
                ItemNumber = itemData.ItemNumber,
                TimeStepIndex = itemData.TimeStepIndex,
                Time = itemData.Time,
                Data = itemData.Data,
                _xCount = xCount,
                _yCount = yCount
            };
        }

        public static DfsItemData2D<T> Create(IDfsSimpleItemInfo itemInfo, int xCount, int yCount)
        {
            // The counts are not checked against ElementCount; TimeStepIndex and Time stay zero.
            return new DfsItemData2D<T>
            {
                ItemNumber = itemInfo.ItemNumber,
                Data = new T[itemInfo.ElementCount],
                _xCount = xCount,
                _yCount = yCount
            };
        }

        public T this[int xIndex, int yIndex]
        {
            // Only the flat index is bounds-checked: with _xCount 3, (3, 0) and (0, 1) both give
            // index 3.
            get { return Data[xIndex + yIndex * _xCount]; }
            set { Data[xIndex + yIndex * _xCount] = value; }
        }

        object IDfsItemData2D.this[int xIndex, int yIndex]
        {
            get { return this[xIndex, yIndex]; }
            // Throws InvalidCastException if value is not a T.
            set { this[xIndex, yIndex] = (T)value; }
        }

        public T[,] To2DArray()
        {
            // The first dimension is x, so for a 3 by 2 grid array[2, 1] takes Data[2 + 1*3] =
            // Data[5].
            var array = new T[_xCount, _yCount];
            for (int y = 0; y < _yCount; y++)
            {
                for (int x = 0; x < _xCount; x++)
                {
                    array[x, y] = this[x, y];
                }
            }
            return array;
        }
    }
}
