/*
 * Presents an IList<TIn> as a read-only IList<TOut> and converts on every read. Nothing is cached,
 * so each index access, search and copy calls the converter again and sees the current contents of
 * the source list. Every member that would change the list throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// Read-only list view of another list, converting each element on access.
  /// </summary>
  public class ListWrapper<TIn, TOut> : IList<TOut>
  {
    private readonly IList<TIn> _list;
    private readonly Func<TIn, TOut> _converter;

    public ListWrapper(IList<TIn> list, Func<TIn, TOut> converter)
    {
      _list = list;
      _converter = converter;
    }

    public TOut this[int index]
    {
      get { return _converter(_list[index]); }
      set { throw new NotSupportedException(); }
    }

    public int Count => _list.Count;

    public bool IsReadOnly => true;

    public int IndexOf(TOut item)
    {
      // The search converts each element in turn and compares it with the default equality
      // comparer of TOut, stopping at the first match. It returns -1 when nothing matches or the
      // list is empty.
      var comparer = EqualityComparer<TOut>.Default;
      for (int i = 0; i < _list.Count; i++)
        if (comparer.Equals(_converter(_list[i]), item))
          return i;
      return -1;
    }

    public bool Contains(TOut item)
    {
      return IndexOf(item) >= 0;
    }

    public void CopyTo(TOut[] array, int arrayIndex)
    {
      // The array must have Count free slots from arrayIndex onward; if it is too short, elements
      // are written until the index runs past the end and the array access throws.
      for (int i = 0; i < _list.Count; i++)
        array[arrayIndex + i] = _converter(_list[i]);
    }

    public IEnumerator<TOut> GetEnumerator()
    {
      foreach (TIn element in _list)
        yield return _converter(element);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void Add(TOut item) { throw new NotSupportedException(); }
    public void Insert(int index, TOut item) { throw new NotSupportedException(); }
    public bool Remove(TOut item) { throw new NotSupportedException(); }
    public void RemoveAt(int index) { throw new NotSupportedException(); }
    public void Clear() { throw new NotSupportedException(); }
  }
}
