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
