/*
 * Adapts sequences without copying them: one class converts each element with a function, others
 * present derived-type elements as their base type, give string-double key value pairs as
 * IStringDoublePair objects, or yield a single element. Each wrapper keeps only a reference to its
 * source, so later changes to the source show in the next enumeration, and any conversion runs
 * again on every pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// Enumerable that converts each element of another enumerable while enumerating.
  /// </summary>
  public class EnumerableWrapper<TIn, TOut> : IEnumerable<TOut>
  {
    private readonly IEnumerable<TIn> _enumerable;
    private readonly Func<TIn, TOut> _converter;

    public EnumerableWrapper(IEnumerable<TIn> enumerable, Func<TIn, TOut> converter)
    {
      _enumerable = enumerable;
      _converter = converter;
    }

    public IEnumerator<TOut> GetEnumerator()
    {
      // Lazy: the converter runs only as the caller advances, once per element per enumeration, so
      // an exception from the converter surfaces from MoveNext and not from the constructor.
      foreach (TIn element in _enumerable)
        yield return _converter(element);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }

  /// <summary>
  /// Enumerator over elements of a derived type, giving them as a base type.
  /// </summary>
  public class EnumeratorBaseWrapper<TDerived, TBase> : IEnumerator<TBase> where TDerived : TBase
  {
    private readonly IEnumerator<TDerived> _enumerator;

    public EnumeratorBaseWrapper(IEnumerator<TDerived> enumerator)
    {
      _enumerator = enumerator;
    }

    /// <summary>
    /// No conversion work is needed here, because the TDerived : TBase constraint makes each
    /// element assignable to TBase as it stands.
    /// </summary>
    public TBase Current => _enumerator.Current;

    object IEnumerator.Current => Current;

    public bool MoveNext()
    {
      return _enumerator.MoveNext();
    }

    public void Reset()
    {
      _enumerator.Reset();
    }

    public void Dispose()
    {
      _enumerator.Dispose();
    }
  }

  /// <summary>
  /// Enumerable of string-double pairs, giving each key value pair as an <see cref="IStringDoublePair"/>
  /// </summary>
  public class StringDoubleEnumerable : IEnumerable<IStringDoublePair>
  {
    private readonly IEnumerable<KeyValuePair<string, double>> _pairs;

    public StringDoubleEnumerable(IEnumerable<KeyValuePair<string, double>> pairs)
    {
      _pairs = pairs;
    }

    public IEnumerator<IStringDoublePair> GetEnumerator()
    {
      // A new StringDoublePair is allocated for each pair on every enumeration, so enumerating
      // twice gives different objects holding equal values.
      foreach (KeyValuePair<string, double> pair in _pairs)
        yield return new StringDoublePair(pair.Key, pair.Value);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    private class StringDoublePair : IStringDoublePair
    {
      public StringDoublePair(string s, double d)
      {
        String = s;
        Double = d;
      }

      public string String { get; }

      public double Double { get; }
    }
  }
}

namespace LANNOLOR.Mike1D.Generic.Collections
{
  /// <summary>
  /// Enumerable over elements of a derived type, giving them as a base type.
  /// </summary>
  public class EnumerableBaseWrapper<TDerived, TBase> : IEnumerable<TBase> where TDerived : TBase
  {
    private readonly IEnumerable<TDerived> _enumerable;

    public EnumerableBaseWrapper(IEnumerable<TDerived> enumerable)
    {
      _enumerable = enumerable;
    }

    public IEnumerator<TBase> GetEnumerator()
    {
      // Each call wraps a fresh enumerator from the source, so separate foreach loops over one
      // wrapper run independently.
      return new EnumeratorBaseWrapper<TDerived, TBase>(_enumerable.GetEnumerator());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }

  /// <summary>
  /// Enumerator giving one element
  /// </summary>
  public class SingleEnumerator<T> : IEnumerator<T>
  {
    private readonly T _element;
    /// <summary>
    /// Position -1 means before the first MoveNext, 0 means on the element, and 1 means past the
    /// end.
    /// </summary>
    private int _position = -1;

    public SingleEnumerator(T element)
    {
      _element = element;
    }

    /// <summary>
    /// Outside position 0 this returns default(T) instead of throwing, so reading Current before
    /// MoveNext or after the end gives null or zero.
    /// </summary>
    public T Current => _position == 0 ? _element : default(T);

    object IEnumerator.Current => Current;

    public bool MoveNext()
    {
      // Trace: the first MoveNext moves -1 to 0 and returns true; the second moves 0 to 1 and
      // returns false; every later call stays at 1 and returns false until Reset sets -1 again.
      if (_position >= 0)
      {
        _position = 1;
        return false;
      }
      _position = 0;
      return true;
    }

    public void Reset()
    {
      _position = -1;
    }

    public void Dispose()
    {
    }
  }
}
