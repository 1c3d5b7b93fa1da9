using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#if WINDOWS
namespace LANNOLOR.Mike1D.MessageSeriesDataAccess
#else
namespace LANNOLOR.Mike1D.Generic
#endif
{
  /// <summary>
  /// A list of DateTimes, for com access
  /// </summary>
  [Guid("0F2D3A61-5E0B-4B1D-9C2E-7A4E8E3B1C01"), ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IListDateTimes : IList<DateTime>, IReadOnlyList<DateTime>
  {
    /// <summary>
    /// The value at the index
    /// </summary>
    new DateTime this[int index] { get; set; }

    /// <summary>
    /// The number of values
    /// </summary>
    new int Count { get; }

    /// <summary>
    /// Finds the first value that matches the predicate
    /// </summary>
    DateTime Find(Predicate<DateTime> match);

    /// <summary>
    /// Copies the values to an array
    /// </summary>
    DateTime[] ToArray();
  }

  /// <summary>
  /// A list of doubles, for com access
  /// </summary>
  [Guid("0F2D3A61-5E0B-4B1D-9C2E-7A4E8E3B1C02"), ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IListdoubles : IList<double>
  {
    /// <summary>
    /// Finds the first value that matches the predicate
    /// </summary>
    double Find(Predicate<double> match);

    /// <summary>
    /// Copies the values to an array
    /// </summary>
    double[] ToArray();
  }

  /// <summary>
  /// A list of longs, for com access
  /// </summary>
  [Guid("0F2D3A61-5E0B-4B1D-9C2E-7A4E8E3B1C03"), ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IListlongs : IList<long>
  {
    /// <summary>
    /// Finds the first value that matches the predicate
    /// </summary>
    long Find(Predicate<long> match);
  }

  /// <summary>
  /// A list of strings, for com access
  /// </summary>
  [Guid("0F2D3A61-5E0B-4B1D-9C2E-7A4E8E3B1C04"), ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IListstrings : IList<string>
  {
    /// <summary>
    /// Finds the first value that matches the predicate
    /// </summary>
    string Find(Predicate<string> match);
  }
}
