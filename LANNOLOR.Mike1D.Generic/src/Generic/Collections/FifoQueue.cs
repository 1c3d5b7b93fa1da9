using System;
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// First-in first-out queue in a circular buffer, with index access: index 0 is the front
  /// (the oldest element). The buffer grows when full.
  /// </summary>
  public class FifoQueue<T> : IEnumerable<T>
  {
    private T[] _buffer;
    private int _head;
    private int _count;

    public FifoQueue() : this(4)
    {
    }

    public FifoQueue(int capacity)
    {
      _buffer = new T[Math.Max(1, capacity)];
    }

    public int Count => _count;

    public T this[int index]
    {
      get
      {
        CheckIndex(index);
        return _buffer[(_head + index) % _buffer.Length];
      }
      set
      {
        CheckIndex(index);
        _buffer[(_head + index) % _buffer.Length] = value;
      }
    }

    /// <summary>
    /// Add an element at the back of the queue
    /// </summary>
    public void Enqueue(T item)
    {
      if (_count == _buffer.Length)
        Grow();
      _buffer[(_head + _count) % _buffer.Length] = item;
      _count++;
    }

    /// <summary>
    /// Add an element at the back of the queue, as <see cref="Enqueue"/>
    /// </summary>
    public void Add(T item)
    {
      Enqueue(item);
    }

    /// <summary>
    /// Remove and return the front element
    /// </summary>
    public T Dequeue()
    {
      if (_count == 0)
        throw new InvalidOperationException("Queue is empty");
      T item = _buffer[_head];
      _buffer[_head] = default(T);
      _head = (_head + 1) % _buffer.Length;
      _count--;
      return item;
    }

    /// <summary>
    /// Remove the element at the index; the elements behind it move one forward.
    /// </summary>
    public void RemoveAt(int index)
    {
      CheckIndex(index);
      if (index == 0)
      {
        Dequeue();
        return;
      }
      for (int i = index; i < _count - 1; i++)
        this[i] = this[i + 1];
      this[_count - 1] = default(T);
      _count--;
    }

    public void Clear()
    {
      Array.Clear(_buffer, 0, _buffer.Length);
      _head = 0;
      _count = 0;
    }

    private void Grow()
    {
      var buffer = new T[_buffer.Length * 2];
      for (int i = 0; i < _count; i++)
        buffer[i] = _buffer[(_head + i) % _buffer.Length];
      _buffer = buffer;
      _head = 0;
    }

    private void CheckIndex(int index)
    {
      if (index < 0 || index >= _count)
        throw new ArgumentOutOfRangeException(nameof(index));
    }

    public IEnumerator<T> GetEnumerator()
    {
      for (int i = 0; i < _count; i++)
        yield return this[i];
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
