using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero.DFS.dfs;

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>
    /// DfsDataConverter for converting float data to double data when reading a file via DfsFileFactory.OpenFile
    /// </summary>
    public class DfsConvertFloatToDouble : IDfsDataConverter
    {
        /// <summary>
        /// Holds the numbers of the dynamic items reported as double, so that data and revert calls
        /// touch only those items. It is filled by Convert(itemInfo), so that call must come before
        /// any data is converted.
        /// </summary>
        private readonly HashSet<int> _dynamicItemNumbersToConvert = new HashSet<int>();
        private double _deleteValueDouble;
        private float _deleteValueFloat;

        /// <summary>
        /// Initializes the data converter to convert any float items in the file to double items
        /// </summary>
        /// <param name="dfsFile">The file to read from</param>
        public void Initialize(IDfsFile dfsFile)
        {
            // Cleared so that item numbers from a previously opened file do not carry over.
            _dynamicItemNumbersToConvert.Clear();
            _deleteValueFloat = dfsFile.FileInfo.DeleteValueFloat;
            _deleteValueDouble = dfsFile.FileInfo.DeleteValueDouble;
        }

        /// <summary>
        /// Convert the dynamic item info from float to double. Does not change other properties!
        /// </summary>
        /// <param name="itemInfo">The original dynamic item info</param>
        /// <returns>A modified item info</returns>
        public IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo)
        {
            if (itemInfo.DataType == DfsSimpleType.Float)
            {
                _dynamicItemNumbersToConvert.Add(itemInfo.ItemNumber);

                // Only the reported type changes; every other property comes from the wrapped
                // item.
                return new MyDynamicItemInfo(itemInfo);
            }

            return itemInfo;
        }

        /// <summary>
        /// Converts the itemData from float to double
        /// </summary>
        /// <param name="itemData">The original itemData read from the file</param>
        /// <returns>Modified itemData</returns>
        public IDfsItemData Convert(IDfsItemData itemData)
        {
            // Items that were float in the file but never passed through Convert(itemInfo) stay
            // float.
            if (!_dynamicItemNumbersToConvert.Contains(itemData.ItemNumber))
            {
                return itemData;
            }

            var floats = itemData.Data as float[];
            if (floats != null)
            {
                return DfsItemData<double>.Create(itemData, CopyFloatsToDoubles(floats));
            }

            throw new DfsException("Expected data type float[], found " + itemData.Data.GetType());
        }

        /// <summary>
        /// Widening keeps every float value exactly. The float marker is swapped for the double
        /// marker explicitly, because the widened float marker need not equal the file's double
        /// marker.
        /// </summary>
        private double[] CopyFloatsToDoubles(float[] floats)
        {
            double[] doubles = new double[floats.Length];
            for (int i = 0; i < doubles.Length; i++)
            {
                if (floats[i] == _deleteValueFloat)
                {
                    doubles[i] = _deleteValueDouble;
                }
                else
                {
                    doubles[i] = floats[i];
                }
            }

            return doubles;
        }

        /// <summary>
        /// Narrowing can lose precision, and doubles beyond float range become infinity. Only a
        /// value exactly equal to the double marker maps back to the float marker.
        /// </summary>
        private float[] CopyDoublesToFloats(double[] doubles)
        {
            float[] floats = new float[doubles.Length];
            for (int i = 0; i < floats.Length; i++)
            {
                if (doubles[i] == _deleteValueDouble)
                {
                    floats[i] = _deleteValueFloat;
                }
                else
                {
                    floats[i] = (float)doubles[i];
                }
            }

            return floats;
        }

        /// <summary>
        /// Revert the data
        /// </summary>
        /// <param name="itemNumber">Item number</param>
        /// <param name="data">Data</param>
        /// <returns>Datatyod</returns>
        public Array Revert(int itemNumber, Array data)
        {
            // Items never converted are written back with their data unchanged.
            if (!_dynamicItemNumbersToConvert.Contains(itemNumber))
            {
                return data;
            }

            var doubles = data as double[];
            if (doubles != null)
            {
                return CopyDoublesToFloats(doubles);
            }

            throw new DfsException("Expected data type doubles[], found " + data.GetType());
        }

        /// <summary>
        /// Converts a staticItem to double if it is not double
        /// </summary>
        /// <param name="staticItem">The static item to convert</param>
        /// <returns>The converted static item</returns>
        public IDfsStaticItem Convert(IDfsStaticItem staticItem)
        {
            if (staticItem.DataType == DfsSimpleType.Float)
            {
                // Static items are not tracked by item number; the wrapper itself marks them for
                // revert.
                return new MyStaticItem(staticItem, this);
            }

            return staticItem;
        }

        /// <summary>
        /// Reverts the staticItem to the float type when written to file (done automatically)
        /// </summary>
        /// <param name="staticItem">The static item to convert</param>
        /// <param name="data">The data in the staticItem to convert</param>
        public void Revert(ref IDfsStaticItem staticItem, ref Array data)
        {
            // Unwraps to the original float item so that the writer sees the file's float type.
            // Items not wrapped by this converter are left alone.
            var staticItemDecorator = staticItem as MyStaticItem;
            if (staticItemDecorator != null)
            {
                staticItem = staticItemDecorator.StaticItem;
                var doubles = data as double[];
                if (doubles == null)
                {
                    throw new DfsException("Expected data type double[], found " + data.GetType());
                }

                var floats = new float[doubles.Length];
                for (int i = 0; i < floats.Length; i++)
                {
                    // Each value is narrowed directly, except the double marker, which becomes the float marker.
                    floats[i] = doubles[i] == _deleteValueDouble ? _deleteValueFloat : System.Convert.ToSingle(doubles[i]);
                }

                data = floats;
            }
        }

        private class MyDynamicItemInfo : DfsDynamicItemDecoratorBase
        {
            public MyDynamicItemInfo(IDfsDynamicItemInfo itemInfo)
                : base(itemInfo)
            {
            }

            public override DfsSimpleType DataType
            {
                get
                {
                    return DfsSimpleType.Double;
                }
            }
        }

        private class MyStaticItem : DfsStaticItemDecoratorBase
        {
            private readonly DfsConvertFloatToDouble _dfsConvertFloatToDouble;

            public MyStaticItem(IDfsStaticItem staticItem, DfsConvertFloatToDouble dfsConvertFloatToDouble)
                : base(staticItem)
            {
                _dfsConvertFloatToDouble = dfsConvertFloatToDouble;
            }

            public override DfsSimpleType DataType
            {
                get
                {
                    return DfsSimpleType.Double;
                }
            }

            /// <summary>
            /// Every get builds a new double array from the float data. Changes made to the
            /// returned array do not reach the underlying item.
            /// </summary>
            public override Array Data
            {
                get
                {
                    var floats = base.Data as float[];
                    if (floats != null)
                    {
                        return _dfsConvertFloatToDouble.CopyFloatsToDoubles(floats);
                    }

                    throw new DfsException("Expected data type float[], found " + base.Data.GetType());
                }
            }
        }
    }
}
