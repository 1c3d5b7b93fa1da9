using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Searching in sorted lists
  /// </summary>
  public static class ListExtensions
  {
    /// <summary>
    /// Binary search of a value in a sorted list. Returns the index of the value if found, otherwise
    /// the bitwise complement of the index of the first element larger than the value
    /// (as <see cref="List{T}.BinarySearch(T)"/>).
    /// </summary>
    public static int BinarySearch<T>(this IList<T> list, T value) where T : IComparable<T>
    {
      return BinarySearch(list, x => x, value);
    }

    /// <summary>
    /// Binary search of a key in a list sorted by the key. Returns the index of the key if found, otherwise
    /// the bitwise complement of the index of the first element with a larger key.
    /// </summary>
    public static int BinarySearch<T, TKey>(this IList<T> list, Func<T, TKey> keySelector, TKey key) where TKey : IComparable<TKey>
    {
      int low = 0;
      int high = list.Count - 1;
      while (low <= high)
      {
        int mid = low + ((high - low) >> 1);
        int compare = keySelector(list[mid]).CompareTo(key);
        if (compare == 0)
          return mid;
        if (compare < 0)
          low = mid + 1;
        else
          high = mid - 1;
      }
      return ~low;
    }
  }
}
