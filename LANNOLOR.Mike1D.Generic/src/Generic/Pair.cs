using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A serializable key and value pair used to store dictionaries as arrays.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public struct Pair<TKey, TValue>
    {
        [DataMember(Name = "Key")]
        public TKey Key;
        [DataMember(Name = "Value")]
        public TValue Value;
        public Pair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }

    public static class Pair
    {
        /// <summary>
        /// Converts dictionary to array
        /// </summary>
        /// <remarks>
        /// This method was made because after deserializing of summary data (dictionary) some values for keys can be corrupted. 
        /// (This is presumably because of double precision). 
        /// Converting to array and restoring the dictionary is more reliable. But not always (that is sad :-( ). 
        /// Converting and restoring with this method is verified 
        /// to provide correct results in the case of mixed values: (65137.5, BREACH_HEIGHT), (65452.1597979939, BREACH_HEIGHT)
        /// </remarks>
        public static Pair<T1, T2>[] DictionaryToArray<T1, T2>(IDictionary<T1, T2> dict)
        {
            if (dict == null)
                return null;
            
            // The array is sized from Count and filled in the dictionary's enumeration order,
            // which is not sorted.
            var arr = new Pair<T1, T2>[dict.Count];
            var i = 0;
            foreach (var kvp in dict)
            {
                arr[i] = new Pair<T1, T2>
                {
                    Key   = kvp.Key,
                    Value = kvp.Value
                };
                i++;
            }

            return arr;
        }

        /// <summary>
        /// converts dictionary to array of KeyValuePairs
        /// </summary>
        /// <param name="dict">Dictionary to convert</param>
        /// <returns> Array of KeyValuePairs</returns>
        /// <remarks>
        /// This method was made as a replacement in new code of the previous implementation - <see cref="DictionaryToArray{T1,T2}"/> 
        /// that contained Pair structures. Pair contains attributes for DataContract/DataMembers with namespace for data serialization. 
        /// That might not be a desirable on its own.
        /// </remarks>
        public static KeyValuePair<T1, T2>[] DictionaryToKVArray<T1, T2>(IDictionary<T1, T2> dict)
        {
            if (dict == null)
                return null;

            var arr = new KeyValuePair<T1, T2>[dict.Count];
            var i = 0;
            foreach (var kvp in dict)
            {
                arr[i] = new KeyValuePair<T1, T2>(kvp.Key, kvp.Value);
                i++;
            }

            return arr;
        }

        /// <see cref="DictionaryToArray"></see>
        public static void DictionaryFromArray<T1, T2>(IDictionary<T1, T2> dict, Pair<T1, T2>[] arr)
        {
            if (arr == null)
                return;

            // Uses Add, so a duplicate key in the array throws, and entries already in dict with
            // the same key throw too.
            foreach (var pair in arr)
                dict.Add(pair.Key, pair.Value);
        }

        /// <see cref="DictionaryToKVArray"/>
        public static void DictionaryFromKVArray<T1, T2>(IDictionary<T1, T2> dict, KeyValuePair<T1, T2>[] arr)
        {
            if (arr == null)
                return;

            foreach (var pair in arr)
                dict.Add(pair.Key, pair.Value);
        }

        /// <see cref="DictionaryToArray"></see>
        public static Dictionary<T1, T2> DictionaryFromArray<T1, T2>(Pair<T1, T2>[] arr)
        {
            // Unlike the other overloads, this one throws on a null array instead of returning
            // null.
            var dict = new Dictionary<T1, T2>();
            foreach (var pair in arr)
                dict.Add(pair.Key, pair.Value);

            return dict;
        }

        /// <see cref="DictionaryToArray"></see>
        public static Dictionary<T1, T2> DictionaryFromArray<T1, T2>(Pair<T1, T2>[] arr, IEqualityComparer<T1> comparer)
        {
            // A null array gives null rather than an empty dictionary.
            if (arr == null)
                return null;

            // The comparer decides key equality, so floating-point keys that differ slightly stay
            // separate unless it makes them equal.
            var dict = new Dictionary<T1, T2>(comparer);
            foreach (var pair in arr)
                dict.Add(pair.Key, pair.Value);

            return dict;
        }

        /// <see cref="DictionaryToKVArray"></see>
        public static Dictionary<T1, T2> DictionaryFromKVArray<T1, T2>(KeyValuePair<T1, T2>[] arr, IEqualityComparer<T1> comparer)
        {
            if (arr == null)
                return null;

            var dict = new Dictionary<T1, T2>(comparer);
            foreach (var pair in arr)
                dict.Add(pair.Key, pair.Value);

            return dict;
        }
    }
}
