/*
 * Writes reach grid point results to a text file in a long layout: one row per included grid point
 * and one column per requested quantity, with the full table repeated under each stored time step.
 * SetupDynamicItems builds the row list, pairing each row with one data item instance per quantity
 * or null where the reach lacks it, and sizes the minimum/maximum arrays to the non-null
 * instances. Flush (through WriteTimeSteps) prints the tables while updating statistics. Finish
 * prints the selected statistics tables and a static-item table over the same rows, then closes
 * the writer. Statistics slots are addressed by visiting rows and then their non-null instances in
 * order, and each pass keeps that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
  /// <summary>
  /// Class to access ASCII format file bridge 2.
  /// </summary>
  /// <seealso cref="T:LANNOLOR.Mike1D.ResultDataAccess.AsciiBridge" />
  /// <seealso cref="IResultWriteBridge" />
  public class Ascii2Bridge : AsciiBridge, IResultWriteBridge
  {
    #region Fields

    /// <summary>
    /// The quantities
    /// </summary>
    private List<IQuantity> _quantities;

    /// <summary>
    /// The ascii item index
    /// </summary>
    private List<int> _asciiItemIndex;

    /// <summary>
    /// The dynamic rows
    /// </summary>
    List<DynamicRow> _dynamicRows;

    /// <summary>
    /// Internal data structure to a full row in ascii file
    /// One line: [Reachname] TAB [chainage] TAB dataitem 0 TAB .. TAB dataitem x 
    /// dataitems can be null if not existing on specific reach index
    /// </summary>
    private class DynamicRow
    {
      /// <summary>
      /// Reach and gridpointIndex locate the row's grid point; DynamicItems holds one slot per
      /// quantity in the quantities' order, so slot i lines up with column i of the heading.
      /// </summary>
      public IRes1DReach Reach;
      public int gridpointIndex;
      public List<DataItemInstance> DynamicItems = new List<DataItemInstance>();
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="Ascii2Bridge"/> class.
    /// </summary>
    /// <param name="resultData">The result data.</param>
    public Ascii2Bridge(IResultData resultData)
    {
      // Only the result data is stored; reaches, times and the file connection are read from it
      // later.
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
      // Quantities and their name indices are kept because the heading line is printed again for
      // every stored time step and for each statistics table.
      _quantities = quantities;
      _asciiItemIndex = asciiItemIndex;
      //---------------------
      // initialize collection of rows (one pr q gridpoint)
      _dynamicRows = new List<DynamicRow>();
      // Rows follow reach order and then grid point order, keeping only points IsIncluded accepts;
      // the static table in Finish reuses this list.
      for (int ir = 0; ir < _resultData.Reaches.Count; ir++)
      {
        IRes1DReach reach = _resultData.Reaches[ir];
        for (int ig = 0; ig < reach.GridPoints.Count; ig++)
        {
          if (IsIncluded(reach, ig))
          {
            DynamicRow row = new DynamicRow();
            row.Reach = reach;
            row.gridpointIndex = ig;
            _dynamicRows.Add(row);
          }
        }
      }
      //---------------------
      // Add quantities per row
      int count = 0;
      // Quantities form the outer loop so that, for every row, the entry for quantity i is
      // appended as its i-th entry.
      for (int i = 0; i < quantities.Count; i++)
      {
        IQuantity quantity = quantities[i];
        for (int r = 0; r < _dynamicRows.Count; r++)
        {
          //------------- 
          // get dataitem and dataItemInstance logic for specific gridpoint and add to dynamicrow
          DynamicRow row = _dynamicRows[r];
          IDataItem dataItem = row.Reach.GetDataItem(quantity);
          DataItemInstance dataItemInstance = null;
          if (dataItem != null && dataItem.IndexList != null)
          {
            // The grid point is looked up in the data item's IndexList to get the element index,
            // e.g. grid point 4 with IndexList {0, 2, 4} gives element 2; a point the item does
            // not cover gives -1 and leaves the slot null.
            int index = Array.IndexOf(dataItem.IndexList, row.gridpointIndex);
            if (index >= 0)
            {
              dataItemInstance = new DataItemInstance(dataItem, index) { AsciiItemIndex = asciiItemIndex[i] };
              // Only real instances are counted, since only they own a statistics slot.
              count++;
            }
          }
          // Null is still added so every row ends with exactly quantities.Count entries.
          row.DynamicItems.Add(dataItemInstance);
        }
      }

      //---------------------
      // Setup statistics
      _maximumValue = new float[count];
      // Statistics slots are numbered by visiting rows in order and, within a row, its non-null
      // instances, e.g. rows with 2 and 1 instances use slots 0-1 and 2.
      _minimumValue = new float[count];
      _maximumTime = new DateTime[count];
      _minimumTime = new DateTime[count];
      for (int i = 0; i < count; i++)
      {
        // Extreme start values let the first sample become both minimum and maximum.
        _minimumValue[i] = float.MaxValue;
        _maximumValue[i] = float.MinValue;
      }
    }

    /// <summary>
    /// Write header lines in ascii file
    /// This is delayed until flush due to max width
    /// </summary>
    protected override void WriteHeader()
    {
    }

    /// <summary>
    /// Ascii2 case makes bridge file dump here, because it is full write all the way.
    /// </summary>
    public void Flush(bool fullFlush)
    {
      // A file path on the connection is required before anything is written; without one a plain
      // Exception is thrown.
      if (_resultData.Connection.FilePath.HasPath == false)
        throw new Exception("FilePath not defined");

      WriteTimeSteps(fullFlush);
    }

    /// <summary>
    /// Write time steps
    /// </summary>
    protected override void WriteTimeSteps(bool fullFlush)
    {
      // With no included grid points there is nothing to print or measure.
      if (_dynamicRows.Count == 0)
      {
        return;
      }

      for (int ti = 0; ti < _resultData.TimesList.Count; ti++)
      {
        DateTime time = _resultData.TimesList[ti];

        bool doStore = DoStore(time);

        //--------------------
        if (doStore)
        {
          // Each stored step opens with a blank line, the time line and the two heading lines,
          // then one line per grid point row.
          _writer.WriteLine("");
          _writer.Write(String.Format(_culture, "{0,21}", time.ToString("yyyy-MM-dd HH:mm:ss")));
          _writer.Write(_data.Delimiter);
          _writer.WriteLine("");
          WriteDynamicHeaderline();
        }

        //--------------------
        int statIndex = 0;
        // statIndex runs across all rows and rises only for non-null instances, reproducing the
        // slot numbering set up in SetupDynamicItems.
        for (int r = 0; r < _dynamicRows.Count; r++)
        {
          DynamicRow row = _dynamicRows[r];
          if (doStore)
          {
            //format only header line
            _writer.Write(String.Format(_culture, "{0,21}", Truncate(row.Reach.Name)));
            _writer.Write(_data.Delimiter);
            // Each printed row starts with the truncated reach name and the grid point's chainage.
            _writer.Write(String.Format(_culture, _formatChainage, row.Reach.GridPoints[row.gridpointIndex].Chainage));
            _writer.Write(_data.Delimiter);
          }

          for (int i = 0; i < row.DynamicItems.Count; i++)
          {
            DataItemInstance di = row.DynamicItems[i];
            if (di != null)
            {
              //doStore sets statistics also
              float value = di.GetData(ti);

              if (doStore)
              {
                string format = GetFormat(di);
                _writer.Write(String.Format(_culture, format, value));
                _writer.Write(_data.Delimiter);
              }

              // Strict comparisons keep the first time a repeated extreme value was reached.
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
            else
            {
              if (doStore)
              {
                // A missing value writes "-" using the default width, followed by a delimiter.
                _writer.Write(_formatDefault, @"-");
                _writer.Write(_data.Delimiter);
              }
            }
          }
          if (doStore)
          {
            _writer.WriteLine("");
          }
        }
        // fullFlush pushes buffered text to the file after every time step.
        if (fullFlush)
        {
          _writer.Flush();
        }
      }
    }

    /// <summary>
    /// Finishes this instance.
    /// </summary>
    public override void Finish()
    {
      //---------------------
      WriteDashLine(1 + _quantities.Count);

      //--------------------
      if (_data.Minimum || _data.Maximum || _data.TimeMinimum || _data.TimeMaximum)
      {
        // Statistics tables are written only when at least one of the four options is set,
        // followed by a closing dash line.
        WriteDynamicStatistics();
        WriteDashLine(1 + _quantities.Count);
      }

      //---------------------
      int headerwidth = 0;
      // The static table is skipped when StaticItems is null or empty; the writer is still closed
      // afterwards.
      if (_data.StaticItems != null && _data.StaticItems.Length > 0)
      {
        _writer.WriteLine("");
        _writer.Write(String.Format(_culture, "{0,-21}", "Static Items"));
        _writer.Write(_data.Delimiter);

        _writer.WriteLine("");
        // blank collects the unit line while the name line is written, so both come from one pass;
        // it starts with two empty cells under the River and chainage headings.
        StringBuilder blank = new StringBuilder();
        _writer.Write(String.Format(_culture, "{0,21}", "River"));
        _writer.Write(_data.Delimiter);

        _writer.Write(String.Format(_culture, _formatDefault, "chainage"));
        _writer.Write(_data.Delimiter);
        blank.Append(String.Format(_culture, "{0,21}", ""));
        blank.Append(_data.Delimiter);
        blank.Append(String.Format(_culture, _formatDefault, ""));
        blank.Append(_data.Delimiter);

        var staticItems = _data.StaticItems;
        var fmts = new string[staticItems.Length];

        for (int i = 0; i < staticItems.Length; i++)
        {
          // Decimal counts list the dynamic items first, so static item i is found at i plus the
          // number of dynamic items; e.g. 3 gives "{0,W:0.000}" with W the column width.
          int numDec = _data.NumberDecimals[i + _data.DynamicItems.Length];
          StringBuilder sb = new StringBuilder(numDec);
          for (int ii = 0; ii < numDec; ii++)
          {
            sb.Append("0");
          }
          string decimalZeros = sb.ToString();
          string staticItemFormat = "{0," + _columnWidth.ToString() + ":0." + decimalZeros + "}";
          fmts[i] = staticItemFormat;

          // User name, else predefined name; XY items also get a Y column, named from the
          // predefined table shifted by _itemPredefinedNamesYOffset, or with "X-" and "Y-"
          // prefixes on a user name.
          string name = _data.UserDefinedNames[i + _data.DynamicItems.Length];
          string nameY = name;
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

          _writer.Write(String.Format(_culture, _formatDefault, name));
          _writer.Write(_data.Delimiter);
          blank.Append(String.Format(_culture, _formatDefault, "(meter)"));
          blank.Append(_data.Delimiter);
          // headerwidth counts static columns, including the Y column of XY items, to size the
          // closing dash line.
          headerwidth++;

          //xychainage
          if (IsXyStaticItem(staticItems[i]))
          {
            _writer.Write(String.Format(_culture, _formatDefault, nameY));
            _writer.Write(_data.Delimiter);
            blank.Append(String.Format(_culture, _formatDefault, "(meter)"));
            blank.Append(_data.Delimiter);
            headerwidth++;
          }
        }
        //footer + name line
        _writer.WriteLine("");
        // The unit line, (meter) for every static column, follows the name line.
        _writer.WriteLine(blank.ToString());

        //line for each reach and gridpoint
        for (int r = 0; r < _dynamicRows.Count; r++)
        {
          // Static rows reuse _dynamicRows, so they cover the same grid points in the same order
          // as the dynamic tables.
          var row = _dynamicRows[r];
          _writer.Write(String.Format(_culture, "{0,21}", Truncate(row.Reach.Name)));
          _writer.Write(_data.Delimiter);
          _writer.Write(String.Format(_culture, _formatChainage, row.Reach.GridPoints[row.gridpointIndex].Chainage));
          _writer.Write(_data.Delimiter);

          for (int i = 0; i < staticItems.Length; i++)
          {
            // fmts[i] is the per-item format built above; WriteStaticValue writes that item's cell
            // or cells at this grid point.
            WriteStaticValue(staticItems[i], row.Reach, row.gridpointIndex, fmts[i]);
          }
          _writer.WriteLine("");
        }

        //end
        WriteDashLine(1 + headerwidth);
      }
      // Finish relies on SetupDynamicItems having set _quantities and _dynamicRows.
      _writer.Close();
    }

    /// <summary>
    /// Write line with headers in ascii file dynamic part
    /// </summary>
    private void WriteDynamicHeaderline()
    {
      // Writes a heading line of River, Chainage and one name per quantity, then a unit line under
      // it.
      _writer.Write(String.Format(_culture, "{0,21}", @"River"));
      _writer.Write(_data.Delimiter);
      _writer.Write(String.Format(_culture, _formatDefault, @"Chainage"));
      _writer.Write(_data.Delimiter);
      for (int i = 0; i < _quantities.Count; i++)
      {
        // A non-empty user-defined name wins; a negative index or an empty name falls back to the
        // quantity description.
        if (_asciiItemIndex[i] >= 0)
        {
          if (!String.IsNullOrEmpty(_data.UserDefinedNames[_asciiItemIndex[i]]))
          {
            string name = Truncate(_data.UserDefinedNames[_asciiItemIndex[i]]);
            _writer.Write(String.Format(_culture, _formatDefault, name));
          }
          else
          {
            string name = Truncate(_quantities[i].Description);
            _writer.Write(String.Format(_culture, _formatDefault, name));
          }
        }
        else
        {
          string name = Truncate(_quantities[i].Description);
          _writer.Write(String.Format(_culture, _formatDefault, name));
        }
        _writer.Write(_data.Delimiter);
      }
      _writer.WriteLine("");
      // The two empty cells under River and Chainage use the invariant culture; padding an empty
      // string gives the same text in any culture.
      _writer.Write(String.Format(CultureInfo.InvariantCulture, "{0,21}", ""));
      _writer.Write(_data.Delimiter);
      _writer.Write(String.Format(CultureInfo.InvariantCulture, _formatDefault, ""));
      _writer.Write(_data.Delimiter);
      for (int i = 0; i < _quantities.Count; i++)
      {
        string unit = Truncate("(" + _quantities[i].EumQuantity.UnitDescription + ")");
        _writer.Write(String.Format(_culture, _formatDefault, unit));
        _writer.Write(_data.Delimiter);
      }
      _writer.WriteLine("");
    }

    /// <summary>
    /// Write dynamic statistics
    /// </summary>
    private void WriteDynamicStatistics()
    {
      // Writes up to four tables, one per enabled statistic, each with its own title line, heading
      // lines and one line per grid point row.
      var lines = new string[] { @"Minimum", @"Time of minimum", @"Maximum", @"Time of maximum" };
      for (int line = 0; line < 4; line++)
      {
        bool doOutput = false;
        switch (line)
        {
          case 0:
            doOutput = _data.Minimum;
            break;
          case 1:
            doOutput = _data.TimeMinimum;
            break;
          case 2:
            doOutput = _data.Maximum;
            break;
          case 3:
            doOutput = _data.TimeMaximum;
            break;
        }

        if (doOutput == false)
        {
          continue;
        }
        _writer.WriteLine("");
        _writer.Write(String.Format(_culture, "{0,-21}", lines[line]));
        _writer.Write(_data.Delimiter);
        _writer.WriteLine("");
        WriteDynamicHeaderline();

        // statIndex restarts for every table and follows the same row and instance order as
        // WriteTimeSteps, so each cell reads the slot filled for that instance.
        int statIndex = 0;
        for (int r = 0; r < _dynamicRows.Count; r++)
        {
          DynamicRow row = _dynamicRows[r];
          //format only header line
          _writer.Write(String.Format(_culture, "{0,21}", Truncate(row.Reach.Name)));
          _writer.Write(_data.Delimiter);
          _writer.Write(String.Format(_culture, _formatChainage, row.Reach.GridPoints[row.gridpointIndex].Chainage));
          _writer.Write(_data.Delimiter);

          for (int i = 0; i < row.DynamicItems.Count; i++)
          {
            DataItemInstance di = row.DynamicItems[i];
            if (di != null)
            {
              switch (line)
              {
                case 0:
                  float vMin = _minimumValue[statIndex];
                  string fMin = GetFormat(di);
                  _writer.Write(String.Format(_culture, fMin, vMin));
                  break;
                case 1:
                  DateTime dtmMin = _minimumTime[statIndex];
                  _writer.Write(String.Format(_culture, _formatDefault, dtmMin.ToString("yyyy-MM-dd HH:mm:ss")));
                  break;
                case 2:
                  float vMax = _maximumValue[statIndex];
                  string fMax = GetFormat(di);
                  _writer.Write(String.Format(_culture, fMax, vMax));
                  break;
                case 3:
                  DateTime dtmMax = _maximumTime[statIndex];
                  _writer.Write(String.Format(_culture, _formatDefault, dtmMax.ToString("yyyy-MM-dd HH:mm:ss")));
                  break;
              }
              _writer.Write(_data.Delimiter);
              statIndex++;
            }
            else
            {
              // A missing instance gets a "-" placeholder so the columns stay aligned with the
              // heading.
              _writer.Write(_formatDefault, @"-");
              _writer.Write(_data.Delimiter);
            }
          }
          _writer.WriteLine("");
        }
      }
    }

    #endregion
  }
}
