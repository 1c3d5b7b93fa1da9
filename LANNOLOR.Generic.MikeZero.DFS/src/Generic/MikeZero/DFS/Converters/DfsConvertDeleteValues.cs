using System;
using LANNOLOR.Generic.MikeZero.DFS.dfs;

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>
    /// A DfsConverter for converting deleteValues in a file to a new delete value.
    ///
    /// This must be the last converter in the converter pipeline because the delete values are
    /// identified by their value. If this converter is not the last, other converters may convert the
    /// new delete value into another new value before this converter kicks in.
    /// </summary>
    public class DfsConvertDeleteValues : IDfsDataConverter
    {
        /// <summary>
        /// The new markers are written in place of the file's markers. The float and double values
        /// are kept apart, because each array type is matched against its own marker.
        /// </summary>
        private readonly double _deleteValueDouble;
        private readonly float _deleteValueFloat;
        /// <summary>
        /// Read from the file in Initialize. Initialize must run before any Convert call, otherwise
        /// the markers being searched for are not the file's.
        /// </summary>
        private double _fileDeleteValueDouble;
        private float _fileDeleteValueFloat;

        /// <summary>
        /// Constructor. Note that the float and double values should be created using the same EUM values!
        /// </summary>
        /// <param name="deleteValueDouble">The new double delete value to be used</param>
        /// <param name="deleteValueFloat">The new float delete value to be used</param>
        public DfsConvertDeleteValues(double deleteValueDouble, float deleteValueFloat)
        {
            _deleteValueDouble = deleteValueDouble;
            _deleteValueFloat = deleteValueFloat;
        }

        /// <summary>
        /// Initialize the delete values to search for.
        /// </summary>
        /// <param name="dfsFile"></param>
        public void Initialize(IDfsFile dfsFile)
        {
            _fileDeleteValueFloat = dfsFile.FileInfo.DeleteValueFloat;
            _fileDeleteValueDouble = dfsFile.FileInfo.DeleteValueDouble;
        }

        /// <summary>
        /// Conversion of dynamic item nothing is needed here.
        /// </summary>
        /// <param name="itemInfo">Input dynamic item info</param>
        /// <returns>Dynamic item info (modified)</returns>
        public IDfsDynamicItemInfo Convert(IDfsDynamicItemInfo itemInfo)
        {
            return itemInfo;
        }

        /// <summary>
        /// Convert items (deleteValues)
        /// </summary>
        /// <param name="itemData"></param>
        /// <returns></returns>
        public IDfsItemData Convert(IDfsItemData itemData)
        {
            // The array is changed in place, and the same item data object is returned.
            ConvertDeleteValues(itemData.Data);
            return itemData;
        }

        /// <summary>
        /// No need to revert
        /// </summary>
        /// <param name="itemNumber"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public Array Revert(int itemNumber, Array data)
        {
            // Writing does not turn the new marker back into the file's marker; data goes out
            // exactly as given.
            return data;
        }

        /// <summary>
        /// Convert static items (deleteValues)
        /// </summary>
        /// <param name="staticItem"></param>
        /// <returns></returns>
        public IDfsStaticItem Convert(IDfsStaticItem staticItem)
        {
            ConvertDeleteValues(staticItem.Data);
            return staticItem;
        }

        /// <summary>
        /// No need to revert
        /// </summary>
        /// <param name="staticItem"></param>
        /// <param name="data"></param>
        public void Revert(ref IDfsStaticItem staticItem, ref Array data)
        {
            //No need to revert
        }

        /// <summary>
        /// Only float[] and double[] arrays are scanned; arrays of any other element type are left
        /// untouched. A value is replaced only when it is exactly equal to the marker.
        /// </summary>
        private void ConvertDeleteValues(Array data)
        {
            var floats = data as float[];
            if (floats != null)
            {
                for (int i = 0; i < floats.Length; i++)
                {
                    if (floats[i] == _fileDeleteValueFloat)
                    {
                        floats[i] = _deleteValueFloat;
                    }
                }

                return;
            }

            var doubles = data as double[];
            if (doubles != null)
            {
                for (int i = 0; i < doubles.Length; i++)
                {
                    if (doubles[i] == _fileDeleteValueDouble)
                    {
                        doubles[i] = _deleteValueDouble;
                    }
                }
            }
        }
    }
}
