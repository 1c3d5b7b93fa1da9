/*
 * Writes simulation results for reach grid points to a text file in a wide layout: one column per
 * reach data item element, and one row per stored time step. Heading rows above the time rows give
 * river name, chainage, item name and unit. SetupDynamicItems builds the column array and the
 * minimum/maximum arrays, WriteHeader prints the heading rows, and Flush (through WriteTimeSteps)
 * prints the time rows while updating the statistics. Finish appends the selected statistics rows
 * and a static-item block per included grid point, then closes the writer. The column array and
 * the four statistics arrays share one index, so column i always uses statistics slot i.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LANNOLOR.Generic.MikeZero.EUM;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
  /// <summary>
  /// Class to access ASCII format file bridge 1.
  /// </summary>
  /// <seealso cref="T:LANNOLOR.Mike1D.ResultDataAccess.AsciiBridge" />
  /// <seealso cref="IResultWriteBridge" />
  public class Ascii1Bridge : AsciiBridge, IResultWriteBridge
  {
    #region Fields

    /// <summary>
    /// The dynamic items
    /// </summary>
    protected DataItemInstance[] _dynamicItems;

    /// <summary>
    /// The number dynamic items
    /// </summary>
    protected int _numDynamicItems;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="Ascii1Bridge"/> class.
    /// </summary>
    /// <param name="resultData">The result data.</param>
    public Ascii1Bridge(IResultData resultData)
    {
      // Only the result data is stored here; reaches, data items, times and the file connection
      // are all read from it by the other methods.
      _resultData = resultData;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Setups the dynamic items.
    /// </summary>
    /// <param name="quantities">The quantities.</param>
    /// <param name="asciiItemIndex">Index of the ascii item.</param>
    protected override void SetupDynamicItems(List<IQuantity> quantities, List<int> asciiItemIndex)
    {
      // count all relevant gridpoints
      int count = 0;
      // Upper bound for the array size: the elements of every data item on every reach, whatever
      // its quantity; the filling loop below may use fewer slots.
      foreach (var reach in _resultData.Reaches)
        for (int di = 0; di < reach.DataItems.Count; di++)
          count += reach.DataItems[di].NumberOfElements;
      _numDynamicItems = count;

      // With nothing to write no arrays are allocated; WriteHeader, WriteTimeSteps and the dynamic
      // part of Finish all test _numDynamicItems and skip, so the null arrays are never touched.
      if (_numDynamicItems == 0)
      {
        return;
      }

      // Columns are laid out quantity by quantity in the order of the quantities list, then by
      // data item and element, so columns of the same quantity stay adjacent.
      _dynamicItems = new DataItemInstance[_numDynamicItems];
      int index = 0;
      for (int i = 0; i < quantities.Count; i++)
      {
        IQuantity quantity = quantities[i];

        // Only reach data items whose quantity equals the requested one are taken; each element
        // becomes its own column, and AsciiItemIndex carries the position in the user-defined
        // names used for the Item heading, a negative value making the heading fall back to the
        // quantity description.
        foreach (var dataItem in _resultData.DataItems)
          if (dataItem.ItemTypeGroup == ItemTypeGroup.ReachItem && quantity.Equals(dataItem.Quantity))
            for (int j = 0; j < dataItem.NumberOfElements; j++)
              _dynamicItems[index++] = new DataItemInstance(dataItem, j) { AsciiItemIndex = asciiItemIndex[i] };
      }
      // Shrinks the active column count to the slots actually filled, e.g. 10 counted but 6
      // matched gives 6, so later loops stop before the unused null slots at the end of the array.
      _numDynamicItems = index;

      // Statistics arrays are sized to the filled columns, so slot i holds the minimum and maximum
      // value and time of column i.
      _maximumValue = new float[_numDynamicItems];
      _minimumValue = new float[_numDynamicItems];
      _maximumTime = new DateTime[_numDynamicItems];
      _minimumTime = new DateTime[_numDynamicItems];
      for (int i = 0; i < _numDynamicItems; i++)
      {
        // Starting at the extreme float values makes the first sample replace both, e.g. a first
        // value of 2.5 sets minimum and maximum to 2.5 at that time.
        _minimumValue[i] = float.MaxValue;
        _maximumValue[i] = float.MinValue;
      }
    }

    /// <summary>
    /// Write header lines in ascii file
    /// </summary>
    protected override void WriteHeader()
    {
      //---------------------
      if (_numDynamicItems != 0)
      {
        // The heading block has four rows (river name, chainage, item, unit), each starting with a
        // 21-wide right-aligned label followed by one delimited cell per column.
        _writer.WriteLine("Static Items");
        _writer.Write(String.Format(_culture, "{0,21}", "River Name"));
        _writer.Write(_data.Delimiter);
        string format = _formatDefault;
        for (int i = 0; i < _numDynamicItems; i++)
        {
          DataItemInstance di = _dynamicItems[i];
          if (di == null) break;//it can only happen in last iteration
          IDataItem dataItem = di.DataItem;
          // NumberWithinGroup of the reach item is used as the index into Reaches to find the
          // column's reach; the name is cut to 21 characters before formatting.
          IRes1DReach reach = _resultData.Reaches[dataItem.NumberWithinGroup];
          _writer.Write(String.Format(_culture, format, Truncate(reach.Name, 21)));
          _writer.Write(_data.Delimiter);
        }
        _writer.WriteLine("");

        //--------------------
        _writer.Write(String.Format(_culture, "{0,21}", "Chainage"));
        _writer.Write(_data.Delimiter);
        for (int i = 0; i < _numDynamicItems; i++)
        {
          DataItemInstance di = _dynamicItems[i];
          if (di == null) break;//it can only happen in last iteration
          IDataItem dataItem = di.DataItem;
          IRes1DReach reach = _resultData.Reaches[dataItem.NumberWithinGroup];
          // IndexList maps the element index to a grid point index on the reach, e.g. element 1
          // with IndexList {0, 2, 4} reads the chainage of grid point 2.
          double chainage = reach.GridPoints[dataItem.IndexList[di.ElementIndex]].Chainage;
          _writer.Write(String.Format(_culture, _formatChainage, chainage));
          _writer.Write(_data.Delimiter);
        }
        _writer.WriteLine("");

        //--------------------
        _writer.Write(String.Format(_culture, "{0,21}", "Item"));
        _writer.Write(_data.Delimiter);
        format = _formatDefault;
        for (int i = 0; i < _numDynamicItems; i++)
        {
          DataItemInstance di = _dynamicItems[i];
          if (di == null) break;//it can only happen in last iteration
          IDataItem dataItem = di.DataItem;
          // A non-empty user-defined name wins; an empty name or a negative AsciiItemIndex falls
          // back to the quantity's description.
          if (di.AsciiItemIndex >= 0)
          {
            if (!String.IsNullOrEmpty(_data.UserDefinedNames[di.AsciiItemIndex]))
            {
              string name = Truncate(_data.UserDefinedNames[di.AsciiItemIndex]);
              _writer.Write(String.Format(_culture, format, name));
            }
            else
            {
              string name = Truncate(dataItem.Quantity.Description);
              _writer.Write(String.Format(_culture, format, name));
            }
          }
          else
          {
            string name = Truncate(dataItem.Quantity.Description);
            _writer.Write(String.Format(_culture, format, name));
          }
          _writer.Write(_data.Delimiter);
        }
        _writer.WriteLine("");

        //--------------------
        _writer.Write(String.Format(_culture, "{0,21}", "Unit"));
        _writer.Write(_data.Delimiter);
        format = _formatDefault;
        for (int i = 0; i < _numDynamicItems; i++)
        {
          DataItemInstance di = _dynamicItems[i];
          if (di == null) break;//it can only happen in last iteration
          IDataItem dataItem = di.DataItem;
          // Unit text is the quantity's EUM unit description wrapped in parentheses, truncated
          // after wrapping.
          string unit = Truncate("(" + dataItem.Quantity.EumQuantity.UnitDescription + ")");
          _writer.Write(String.Format(_culture, format, unit));
          _writer.Write(_data.Delimiter);
        }
        _writer.WriteLine("");

      // The dash line spans the column count, then the "Date / time" line introduces the rows
      // written by WriteTimeSteps.
      WriteDashLine(_numDynamicItems);
      _writer.WriteLine("Date / time");
      }
    }

    /// <summary>
    /// Ascii1 case makes bridge file dump here, because it is full write all the way.
    /// </summary>
    public void Flush(bool fullFlush)
    {
      // A file path on the result data connection is required; without one a plain Exception is
      // thrown before anything is written.
      if (_resultData.Connection.FilePath.HasPath == false)
        throw new Exception("FilePath not defined");

      WriteTimeSteps(fullFlush);
    }

    /// <summary>
    /// Write time steps
    /// </summary>
    protected override void WriteTimeSteps(bool fullFlush)
    {
      if (_numDynamicItems == 0)
      {
        return;
      }
      // Every time in TimesList is visited, starting at index 0 on each call, and ti doubles as
      // the time index passed to GetData.
      for (int ti = 0; ti < _resultData.TimesList.Count; ti++)
      {
        DateTime time = _resultData.TimesList[ti];

        // DoStore decides from the time alone whether this step gets a printed row.
        bool doStore = DoStore(time);

        //--------------------
        if (doStore)
        {
          _writer.Write(String.Format(_culture, "{0,21}", time.ToString("yyyy-MM-dd HH:mm:ss")));
          _writer.Write(_data.Delimiter);
        }

        //--------------------
        int statIndex = 0;
        // statIndex advances once per column, so it equals i and addresses the same slot that
        // Finish later reads with i.
        for (int i = 0; i < _numDynamicItems; i++)
        {
          DataItemInstance di = _dynamicItems[i];
          if (di == null) break;//it can only happen in last iteration

          //doStore sets statistics also
          float value = di.GetData(ti);

          if (doStore)
          {
            // GetFormat supplies the number format for this column's item.
            string format = GetFormat(di);
            _writer.Write(String.Format(_culture, format, value));
            _writer.Write(_data.Delimiter);
          }

          // Strict comparisons keep the earliest time when an extreme value repeats, e.g. a
          // minimum of 1.0 reached at two steps records the first of them.
          if (value < _minimumValue[statIndex])
          {
            _minimumValue[statIndex] = value;
            _minimumTime[statIndex] = time;
          }
          if (value > _maximumValue[statIndex])
          {
            _maximumValue[statIndex] = value;
            _maximumTime[statIndex] = time;
          }
          statIndex++;
        }

        //--------------------
        if (doStore)
        {
          _writer.WriteLine("");
        }
        // With fullFlush the writer is flushed after every time step, so completed rows reach the
        // file while the loop runs; otherwise buffering is left to the writer.
        if (fullFlush)
        {
          _writer.Flush();
        }
      }
    }

    /// <summary>
    /// Finishes this instance.
    /// </summary>
    /// <exception cref="Mike1DException">Ascii file is empty.</exception>
    public override void Finish()
    {
      // Finish needs an open writer; a null writer is reported as an empty file.
      if (_writer == null)
      {
        throw new Mike1DException("Ascii file is empty.");
      }
      // Any failure while writing the trailer or closing is replaced by a WarningException with a
      // fixed message, so the original exception is not passed on.
      try
      {
        //---------------------
        if (_numDynamicItems != 0)
        {
          // The statistics block sits between two dash lines; each of its four rows is written
          // only when the matching option in _data is set.
          WriteDashLine(_numDynamicItems);

            //--------------------
            if (_data.Minimum)
            {
                _writer.Write(String.Format(_culture, "{0,21}", "Minimum"));
                _writer.Write(_data.Delimiter);
                for (int i = 0; i < _numDynamicItems; i++)
                {
                    DataItemInstance di = _dynamicItems[i];
                    if (di == null) break;//it can only happen in last iteration
                    string format = GetFormat(di);
                    _writer.Write(String.Format(_culture, format, _minimumValue[i]));
                    _writer.Write(_data.Delimiter);
                }
                _writer.WriteLine("");
            }

            //--------------------
            if (_data.TimeMinimum)
            {
                _writer.Write(String.Format(_culture, "{0,21}", "Time of Minimum"));
                _writer.Write(_data.Delimiter);
                for (int i = 0; i < _numDynamicItems; i++)
                {
                    // Time rows print the recorded time per column in the default column format,
                    // over the same filled column range as the value rows.
                    _writer.Write(String.Format(_culture, _formatDefault, _minimumTime[i].ToString("yyyy-MM-dd HH:mm:ss")));
                    _writer.Write(_data.Delimiter);
                }
                _writer.WriteLine("");
            }

            //--------------------
            if (_data.Maximum)
            {
                _writer.Write(String.Format(_culture, "{0,21}", "Maximum"));
                _writer.Write(_data.Delimiter);
                for (int i = 0; i < _numDynamicItems; i++)
                {
                    DataItemInstance di = _dynamicItems[i];
                    if (di == null) break;//it can only happen in last iteration
                    string format = GetFormat(di);
                    _writer.Write(String.Format(_culture, format, _maximumValue[i]));
                    _writer.Write(_data.Delimiter);
                }
                _writer.WriteLine("");
            }

            //--------------------
            if (_data.TimeMaximum)
            {
                _writer.Write(String.Format(_culture, "{0,21}", "Time of Maximum"));
                _writer.Write(_data.Delimiter);
                for (int i = 0; i < _numDynamicItems; i++)
                {
                    _writer.Write(String.Format(_culture, _formatDefault, _maximumTime[i].ToString("yyyy-MM-dd HH:mm:ss")));
                    _writer.Write(_data.Delimiter);
                }
                _writer.WriteLine("");
            }

            WriteDashLine(_numDynamicItems);
        }

        //---------------------
        var staticItems = _data.StaticItems;

        // The static block is written whenever static items are configured, even with no dynamic
        // columns; its columns are ordered by static item, then reach, then included grid point.
        int count = staticItems.Length;
        if (count > 0)
        {
          _writer.WriteLine("");
          _writer.WriteLine("Static Items");
          _writer.Write(String.Format(_culture, "{0,21}", "River Name"));
          _writer.Write(_data.Delimiter);
          int numColumns = 0;
          string format = _formatDefault;
          for (int i = 0; i < staticItems.Length; i++)
          {
            for (int j = 0; j < _resultData.Reaches.Count; j++)
            {
              string riverName = Truncate(_resultData.Reaches[j].Name);
              for (int k = 0; k < _resultData.Reaches[j].GridPoints.Count; k++)
              {
                //gridpoints are only in the non inner boundaries
                if (IsIncluded(_resultData.Reaches[j], k))
                {
                  _writer.Write(String.Format(_culture, format, riverName));
                  _writer.Write(_data.Delimiter);
                  // numColumns is counted only in this first row and sizes both dash lines of the
                  // block; the other rows iterate the same items, reaches and IsIncluded points so
                  // their cells line up.
                  numColumns++;

                  //xychainage
                  if (IsXyStaticItem(staticItems[i]))
                  {
                    // XY static items occupy a second column per grid point for Y, so each heading
                    // row repeats its cell at this point.
                    _writer.Write(String.Format(_culture, format, riverName));
                    _writer.Write(_data.Delimiter);
                    numColumns++;
                  }
                }
              }
            }
          }
          _writer.WriteLine("");
          //--------------------
          _writer.Write(String.Format(_culture, "{0,21}", "Chainage"));
          _writer.Write(_data.Delimiter);
          // Static chainages use a fixed three decimals at the column width, e.g. 1234.5 prints as
          // 1234.500.
          format = "{0," + _columnWidth.ToString() + ":0.000}";
          for (int i = 0; i < staticItems.Length; i++)
          {
            for (int j = 0; j < _resultData.Reaches.Count; j++)
            {
              for (int k = 0; k < _resultData.Reaches[j].GridPoints.Count; k++)
              {
                //gridpoint worksize only layer 0, so synch with writing
                if (IsIncluded(_resultData.Reaches[j], k))
                {
                  _writer.Write(String.Format(_culture, format, _resultData.Reaches[j].GridPoints[k].Chainage));
                  _writer.Write(_data.Delimiter);

                  //xychainage
                  if (IsXyStaticItem(staticItems[i]))
                  {
                    _writer.Write(String.Format(_culture, format, _resultData.Reaches[j].GridPoints[k].Chainage));
                    _writer.Write(_data.Delimiter);
                  }
                }
              }
            }
          }
          _writer.WriteLine("");
          //--------------------
          _writer.Write(String.Format(_culture, "{0,21}", "Item"));
          _writer.Write(_data.Delimiter);
          format = _formatDefault;
          for (int i = 0; i < staticItems.Length; i++)
          {
            // User-defined names and decimal counts list the dynamic items first, so static item i
            // sits at i plus the number of dynamic items.
            string name = _data.UserDefinedNames[i + _data.DynamicItems.Length];
            string nameY = name;
            // A plain item uses the user name or, if empty, its predefined name; an XY item uses
            // the predefined name and the one shifted by _itemPredefinedNamesYOffset for Y, or the
            // user name prefixed with "X-" and "Y-".
            if (!IsXyStaticItem(staticItems[i]))
            {
              if (String.IsNullOrEmpty(name))
              {
                name = _itemPredefinedNames[(int)staticItems[i]];
              }
            }
            else
            {
              if (String.IsNullOrEmpty(name))
              {
                name = _itemPredefinedNames[(int)staticItems[i]];
                nameY = _itemPredefinedNames[(int)staticItems[i] + _itemPredefinedNamesYOffset];
              }
              else
              {
                name = "X-" + name;
                nameY = "Y-" + nameY;
              }
            }
            name = Truncate(name);
            nameY = Truncate(nameY);

            for (int j = 0; j < _resultData.Reaches.Count; j++)
            {
              for (int k = 0; k < _resultData.Reaches[j].GridPoints.Count; k++)
              {
                //gridpoint worksize only layer 0, so synch with writing
                if (IsIncluded(_resultData.Reaches[j], k))
                {
                  _writer.Write(String.Format(_culture, format, name));
                  _writer.Write(_data.Delimiter);

                  //xychainage
                  if (IsXyStaticItem(staticItems[i]))
                  {
                    _writer.Write(String.Format(_culture, format, nameY));
                    _writer.Write(_data.Delimiter);
                  }
                }
              }
            }
          }
          _writer.WriteLine("");
          //--------------------
          _writer.Write(String.Format(_culture, "{0,21}", "Unit"));
          _writer.Write(_data.Delimiter);
          format = _formatDefault;
          for (int i = 0; i < staticItems.Length; i++)
          {
            for (int j = 0; j < _resultData.Reaches.Count; j++)
            {
              for (int k = 0; k < _resultData.Reaches[j].GridPoints.Count; k++)
              {
                if (IsIncluded(_resultData.Reaches[j], k))
                {
                  // Every static column carries the fixed unit text (meter), whatever the item.
                  _writer.Write(String.Format(_culture, format, "(meter)"));
                  _writer.Write(_data.Delimiter);
                  //xychainage
                  if (IsXyStaticItem(staticItems[i]))
                  {
                    _writer.Write(String.Format(_culture, format, "(meter)"));
                    _writer.Write(_data.Delimiter);
                  }
                }
              }
            }
          }
          _writer.WriteLine("");
          WriteDashLine(numColumns);

          //--------------------
          _writer.Write(String.Format(_culture, "{0,21}", ""));
          _writer.Write(_data.Delimiter);

          for (int i = 0; i < staticItems.Length; i++)
          {
            StaticItemTypes sii = staticItems[i];
            int numDec = _data.NumberDecimals[i + _data.DynamicItems.Length];

            // Builds the decimal part of the format, e.g. numDec 2 gives "{0,W:0.00}" with W the
            // column width, printing 3.14159 as 3.14.
            StringBuilder sb = new StringBuilder(numDec);
            for (int ii = 0; ii < numDec; ii++)
            {
              sb.Append("0");
            }
            string decimalZeros = sb.ToString();




            string staticItemFormat = "{0," + _columnWidth.ToString() + ":0." + decimalZeros + "}";

            for (int j = 0; j < _resultData.Reaches.Count; j++)
            {
              for (int k = 0; k < _resultData.Reaches[j].GridPoints.Count; k++)
              {
                //gridpoint worksize only layer 0, so synch with writing
                IRes1DReach reach = _resultData.Reaches[j];
                if (IsIncluded(reach, k))
                {
                  // WriteStaticValue writes this item's cell or cells at grid point k with the
                  // per-item format, under the same IsIncluded test as the heading rows.
                  WriteStaticValue(sii, reach, k, staticItemFormat);
                }
              }
            }
          }
          _writer.WriteLine("");
          WriteDashLine(numColumns);
        }
        // Closing is skipped if any earlier write throws; the catch then reports the warning
        // instead.
        _writer.Close();
      }
      catch (Exception)
      {
        throw new System.ComponentModel.WarningException("Could not close ascii file format 1");
      }
    }

    #endregion
  }
}
