using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic.TimeSeries.DataConverters;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
  /// <summary>
  /// Time series bridge reading the items of a dfs file into a <see cref="TsCollection"/>.
  /// The header gives the time axis and one <see cref="TsItem"/> per dynamic item; the data of an item
  /// is read on request (first element of each time step) and passed through the data converters.
  /// The file is opened for each read and closed again.
  /// </summary>
  public class TSOBridge : ITsBridge
  {
    private readonly TsCollection _collection;
    private readonly List<ITsDataConverter> _converters;
    private readonly TsConvertToSI _convertToSI = new TsConvertToSI();

    private TSOBridge(TsCollection collection, IList<ITsDataConverter> converters, string filePath)
    {
      _collection = collection;
      _converters = new List<ITsDataConverter>(converters ?? new ITsDataConverter[0]);
      FilePath = filePath;
    }

    /// <summary>
    /// Create a bridge reading <paramref name="filePath"/> into <paramref name="collection"/>
    /// </summary>
    public static TSOBridge Create(TsCollection collection, IList<ITsDataConverter> converters, string filePath)
    {
      return new TSOBridge(collection, converters, filePath);
    }

    public string FilePath { get; set; }

    public bool FileExists => File.Exists(FilePath);

    public IDiagnostics Diagnostics { get; set; }

    public IList<ITsDataConverter> Converters => _converters;

    public void Load(IDiagnostics diagnostics)
    {
      LoadHeader(diagnostics);
      LoadData();
    }

    /// <summary>
    /// Read time axis, delete value and items. A time axis that can not be handled is reported
    /// as an error, and the collection stays not loaded.
    /// </summary>
    public void LoadHeader(IDiagnostics diagnostics)
    {
      Diagnostics = diagnostics;
      IDfsFile dfsFile = DfsFileFactory.DfsGenericOpen(FilePath);
      try
      {
        TsTime time = ReadTimeAxis(dfsFile);
        if (time == null)
        {
          diagnostics?.Error(new DiagnosticItemID("GE_ERR_TimeSeriesFileInvalidTimeAxis", FilePath));
          return;
        }
        _collection.Time = time;
        _collection.DeleteValue = dfsFile.FileInfo.DeleteValueFloat;

        if (_collection.Count == 0)
        {
          foreach (IDfsDynamicItemInfo itemInfo in dfsFile.ItemInfo)
          {
            TsItem item = TsItem.Create(typeof(double), ToValueType(itemInfo.ValueType), itemInfo.Quantity);
            item.Name = itemInfo.Name;
            item.Collection = _collection;
            foreach (ITsDataConverter converter in _converters)
              item = converter.ConvertItem(item);
            _collection.Add(item);
          }
        }
        _collection.LoadState = TsLoadState.HeaderLoaded;
      }
      finally
      {
        dfsFile.Close();
      }
    }

    /// <summary>
    /// Read the data of all items
    /// </summary>
    public void LoadData()
    {
      for (int i = 0; i < _collection.Count; i++)
        LoadDataForItem(i);
      _collection.LoadState = TsLoadState.DataLoaded;
    }

    /// <summary>
    /// Read the data of one item (index from 0), convert it and set it on the item.
    /// </summary>
    public void LoadDataForItem(int itemIndex)
    {
      TsItem item = _collection.GetItem(itemIndex);
      IDfsFile dfsFile = DfsFileFactory.DfsGenericOpen(FilePath);
      try
      {
        int numberOfTimeSteps = dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps;
        Array array = null;
        for (int t = 0; t < numberOfTimeSteps; t++)
        {
          Array data = dfsFile.ReadItemTimeStep(itemIndex + 1, t).Data;
          if (array == null)
            array = Array.CreateInstance(data.GetType().GetElementType(), numberOfTimeSteps);
          array.SetValue(data.GetValue(0), t);
        }
        if (array == null)
          array = new double[0];

        foreach (ITsDataConverter converter in _converters)
          array = converter.Convert(item, array);
        if (item.Properties.ConvertToSI)
          array = _convertToSI.Convert(_convertToSI.ConvertItem(item), array);

        TsItemDataDouble itemData = TsItemDataDouble.Create(item.ValueType, _collection.Time, new double[0]);
        itemData.DataArray = array;
        item.Data = itemData;
        item.DataIsLoaded = true;
      }
      finally
      {
        dfsFile.Close();
      }
    }

    public void Dispose()
    {
    }

    private static TsTime ReadTimeAxis(IDfsFile dfsFile)
    {
      IDfsTemporalAxis axis = dfsFile.FileInfo.TimeAxis;
      int n = axis.NumberOfTimeSteps;
      switch (axis.TimeAxisType)
      {
        case TimeAxisType.CalendarEquidistant:
        {
          var eqAxis = (IDfsEqCalendarAxis)axis;
          DateTime start = eqAxis.StartDateTime.AddSeconds(axis.ToSeconds(eqAxis.StartTimeOffset));
          return TsTime.CreateEqCalendarAxis(start, axis.ToSeconds(eqAxis.TimeStep), n);
        }
        case TimeAxisType.CalendarNonEquidistant:
        {
          var neqAxis = (IDfsNonEqCalendarAxis)axis;
          var times = new DateTime[n];
          for (int t = 0; t < n; t++)
            times[t] = neqAxis.StartDateTime.AddSeconds(axis.ToSeconds(dfsFile.ReadItemTimeStep(1, t).Time));
          return TsTime.CreateNonEqCalendarAxis(times);
        }
        case TimeAxisType.TimeNonEquidistant:
        case TimeAxisType.TimeEquidistant:
        {
          var relativeTimes = new double[n];
          for (int t = 0; t < n; t++)
            relativeTimes[t] = dfsFile.ReadItemTimeStep(1, t).Time;
          return TsTime.CreateNonEqTimeAxis(relativeTimes, axis.ToSeconds(1.0));
        }
        default:
          return null;
      }
    }

    private static TsItemValueType ToValueType(DataValueType valueType)
    {
      switch (valueType)
      {
        case DataValueType.Accumulated:
          return TsItemValueType.Accumulated;
        case DataValueType.StepAccumulated:
          return TsItemValueType.StepAccumulated;
        case DataValueType.MeanStepBackward:
          return TsItemValueType.BackwardStep;
        case DataValueType.MeanStepForward:
          return TsItemValueType.ForwardStep;
        default:
          return TsItemValueType.Instantaneous;
      }
    }
  }
}
