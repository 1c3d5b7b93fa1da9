/*
 * Converts between handles into the native dfs library (IntPtr item and header pointers) and the
 * managed spatial axis, temporal axis and custom block objects. Reading goes one way: the native
 * axis type is queried first, and a switch then hands the pointer to one private Create method
 * that calls the matching DfsDLLWrapper getter and wraps the out values in an axis object. Writing
 * goes the other way: the setters switch on the object's own AxisType or TimeAxisType, cast to the
 * matching interface, and pass its properties to the matching native setter. Helpers convert start
 * times to and from the fixed "yyyy-MM-dd" and "HH:mm:ss" strings, map element types to
 * DfsSimpleType, turn ufsError codes into messages and overwrite fixed-length strings. All members
 * are static and share no state.
 */
using System;
using System.Globalization;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Generic.MikeZero.DFS
{
  /// <summary>
  /// Utility class, which does the dirty work after dfsdll calls. It satisfies the "sane developer invariant"
  /// Stroustrup: "Make Interfaces Easy to Use Correctly, and Hard to Use Incorrectly."
  /// </summary>
  public static class DfsDLLWrapperUtil
  {
    /// <summary>
    /// Create a space axis object from an itempointer
    /// </summary>
    /// <param name="itemPointer"></param>
    public static IDfsSpatialAxis dfsGetItemSpatialAxis(IntPtr itemPointer)
    {
      // Public entry point that only forwards to the internal reader, exposing the result through
      // the IDfsSpatialAxis interface instead of the concrete abstract class.
      return GetItemSpatialAxis(itemPointer);
    }

    /// <summary>
    /// Create a space axis object from an itempointer
    /// </summary>
    /// <param name="itemPointer"></param>
    /// <returns></returns>
    internal static DfsAbstractSpatialAxis GetItemSpatialAxis(IntPtr itemPointer)
    {
      // The stored axis type must be read before anything else, because each native getter returns
      // a different set of out values and only the one matching this type is called.
      switch (DfsDLLWrapper.dfsGetItemAxisType(itemPointer))
      {
        case SpaceAxisType.Undefined:
          // Undefined comes from the file itself, so it is reported as a DfsException (bad file
          // data) rather than as an argument error.
          throw new DfsException("Undefined spatial axis, invalid file format");

        case SpaceAxisType.EqD0:
          return CreateItemAxisEqD0(itemPointer);

        case SpaceAxisType.EqD1:
          return CreateItemAxisEqD1(itemPointer);

        case SpaceAxisType.NeqD1:
          return CreateItemAxisNeqD1(itemPointer);

        case SpaceAxisType.EqD2:
          return CreateItemAxisEqD2(itemPointer);

        case SpaceAxisType.NeqD2:
          return CreateItemAxisNeqD2(itemPointer);

        case SpaceAxisType.EqD3:
          return CreateItemAxisEqD3(itemPointer);

        case SpaceAxisType.NeqD3:
          return CreateItemAxisNeqD3(itemPointer);

        case SpaceAxisType.EqD4:
          return CreateItemAxisEqD4(itemPointer);

        case SpaceAxisType.CurveLinearD2:
          return CreateItemAxisCurveLinearD2(itemPointer);

        case SpaceAxisType.CurveLinearD3:
          return CreateItemAxisCurveLinearD3(itemPointer);

        case SpaceAxisType.TvarD1:
        case SpaceAxisType.TvarD2:
        case SpaceAxisType.TvarD3:
          // The three time-varying axis types cannot be read into an object; they fall through to
          // one NotSupportedException with no message.
          throw new NotSupportedException();

        default:
          // Reached only for an integer value that is none of the named SpaceAxisType members.
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Set the spatial axis values on a item pointer
    /// </summary>
    /// <param name="itemPointer"></param>
    /// <param name="spatialAxis"></param>
    public static void dfsSetItemSpatialAxis(IntPtr itemPointer, IDfsSpatialAxis spatialAxis)
    {
      // Dispatch uses the AxisType the object reports, not its runtime type; each branch then
      // casts, so an object whose AxisType and implemented interface disagree is rejected with an
      // ArgumentException instead of being written with the wrong layout.
      switch (spatialAxis.AxisType)
      {
        case SpaceAxisType.Undefined:
          throw new ArgumentException("Axis can not be undefined", "spatialAxis");

        case SpaceAxisType.EqD0:
          var eqD0 = spatialAxis as IDfsAxisEqD0;
          if (eqD0 == null)
          {
            throw new ArgumentException("Axis can not be cast to IDfsAxisEqD0, even though its AxisType says so", "spatialAxis");
          }
          // An EqD0 axis carries only a unit, so nothing but the unit code is written.
          DfsDLLWrapper.dfsSetItemAxisEqD0(itemPointer, (int)eqD0.AxisUnit);
          break;


        case SpaceAxisType.EqD1:
          var eqD1 = spatialAxis as IDfsAxisEqD1;
          if (eqD1 == null)
          {
            throw new ArgumentException("Axis can not be cast to IDfsAxisEqD1, even though its AxisType says so", "spatialAxis");
          }
          // Origin and step are narrowed from double to float for the native call, so a value such
          // as X0 = 0.1 is stored as the nearest float and reads back as about 0.100000001 rather
          // than exactly 0.1.
          DfsDLLWrapper.dfsSetItemAxisEqD1(itemPointer, (int)eqD1.AxisUnit, eqD1.XCount, (float)eqD1.X0, (float)eqD1.Dx);
          break;

        case SpaceAxisType.NeqD1:
          var neqD1 = spatialAxis as IDfsAxisNeqD1;
          if (neqD1 == null)
          {
            throw new ArgumentException("Axis can not be cast to IDfsAxisNeqD1, even though its AxisType says so", "spatialAxis");
          }
          // For NeqD1 the count sent is the full Coordinates length, unlike the NeqD2 and NeqD3
          // branches below.
          DfsDLLWrapper.dfsSetItemAxisNeqD1(itemPointer, (int)neqD1.AxisUnit, neqD1.Coordinates.Length, neqD1.Coordinates, true);
          break;

        case SpaceAxisType.EqD2:
          var eqD2 = spatialAxis as IDfsAxisEqD2;
          if (eqD2 == null)
          {
            throw new ArgumentException("Axis can not be cast to IDfsAxisEqD2, even though its AxisType says so", "spatialAxis");
          }
          DfsDLLWrapper.dfsSetItemAxisEqD2(itemPointer, (int)eqD2.AxisUnit, eqD2.XCount, eqD2.YCount, (float)eqD2.X0, (float)eqD2.Y0, (float)eqD2.Dx, (float)eqD2.Dy);
          break;

        case SpaceAxisType.NeqD2:
          var neqD2 = spatialAxis as IDfsAxisNeqD2;
          if (neqD2 == null)
          {
            throw new ArgumentException("Axis can not be cast to IDfsAxisNeqD2, even though its AxisType says so", "spatialAxis");
          }
          // The counts sent are each coordinate array's length minus one, so an XCoordinates array
          // of 11 values is written with an x count of 10; the double arrays themselves are passed
          // without narrowing to float.
          DfsDLLWrapper.dfsSetItemAxisNeqD2(itemPointer, (int)neqD2.AxisUnit, neqD2.XCoordinates.Length - 1, neqD2.YCoordinates.Length - 1, neqD2.XCoordinates, neqD2.YCoordinates, true);
          break;

        case SpaceAxisType.EqD3:
          var eqD3 = spatialAxis as IDfsAxisEqD3;
          if (eqD3 == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsAxisEqD3, even though its AxisType says so", "spatialAxis");
          }
          // Same pattern as EqD2 with a third dimension: counts go unchanged and the three origins
          // and three steps are narrowed to float.
          DfsDLLWrapper.dfsSetItemAxisEqD3(itemPointer, (int)eqD3.AxisUnit, eqD3.XCount, eqD3.YCount, eqD3.ZCount, (float)eqD3.X0, (float)eqD3.Y0, (float)eqD3.Z0, (float)eqD3.Dx, (float)eqD3.Dy, (float)eqD3.Dz);
          break;

        case SpaceAxisType.NeqD3:
          var neqD3 = spatialAxis as IDfsAxisNeqD3;
          if (neqD3 == null)
          {
            throw new ArgumentException("Axis can not be cast to IDfsAxisNeqD3, even though its AxisType says so", "spatialAxis");
          }
          DfsDLLWrapper.dfsSetItemAxisNeqD3(itemPointer, (int)neqD3.AxisUnit, neqD3.XCoordinates.Length - 1, neqD3.YCoordinates.Length - 1, neqD3.ZCoordinates.Length - 1, neqD3.XCoordinates, neqD3.YCoordinates, neqD3.ZCoordinates, true);
          break;

        case SpaceAxisType.EqD4:
          var eqD4 = spatialAxis as IDfsAxisEqD4;
          if (eqD4 == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsAxisEqD4, even though its AxisType says so", "spatialAxis");
          }
          // Four dimensions are written, the fourth named F; as in the other equidistant branches,
          // all origins and steps are narrowed to float.
          DfsDLLWrapper.dfsSetItemAxisEqD4(itemPointer, (int)eqD4.AxisUnit, eqD4.XCount, eqD4.YCount, eqD4.ZCount, eqD4.FCount, (float)eqD4.X0, (float)eqD4.Y0, (float)eqD4.Z0, (float)eqD4.F0, (float)eqD4.Dx, (float)eqD4.Dy, (float)eqD4.Dz, (float)eqD4.Df);
          break;

        case SpaceAxisType.CurveLinearD2:
          var curveD2 = spatialAxis as IDfsAxisCurveLinearD2;
          if (curveD2 == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsAxisCurveLinearD2, even though its AxisType says so", "spatialAxis");
          }
          // Here the counts come from the XCount and YCount properties rather than from the array
          // lengths, and the coordinate arrays are passed as they are.
          DfsDLLWrapper.dfsSetItemAxisCurveLinearD2(itemPointer, (int)curveD2.AxisUnit, curveD2.XCount, curveD2.YCount, curveD2.XCoordinates, curveD2.YCoordinates, true);
          break;

        case SpaceAxisType.CurveLinearD3:
          var curveD3 = spatialAxis as IDfsAxisCurveLinearD3;
          if (curveD3 == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsAxisCurveLinearD3, even though its AxisType says so", "spatialAxis");
          }
          DfsDLLWrapper.dfsSetItemAxisCurveLinearD3(itemPointer, (int)curveD3.AxisUnit, curveD3.XCount, curveD3.YCount, curveD3.ZCount, curveD3.XCoordinates, curveD3.YCoordinates, curveD3.ZCoordinates, true);
          break;

        case SpaceAxisType.TvarD1:
        case SpaceAxisType.TvarD2:
        case SpaceAxisType.TvarD3:
          // Unlike the reader, which throws with no message, this names the rejected axis type.
          throw new NotSupportedException("Axis type: " + spatialAxis.AxisType.ToString());

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Create an axis object from the headerpointer
    /// </summary>
    /// <param name="headerPointer"></param>
    /// <returns></returns>
    public static IDfsTemporalAxis dfsGetTemporalAxis(IntPtr headerPointer)
    {
      // Forwards to the internal reader and returns the result through the IDfsTemporalAxis
      // interface.
      return GetTemporalAxis(headerPointer);
    }

    /// <summary>
    /// Create an axis object from the headerpointer
    /// </summary>
    /// <param name="headerPointer"></param>
    /// <returns></returns>
    internal static DfsTemporalAxis GetTemporalAxis(IntPtr headerPointer)
    {
      DfsTemporalAxis axis;
      // Which of the four native getters is valid depends on this stored type, so it is queried
      // before any time values are read.
      switch (DfsDLLWrapper.dfsGetTimeAxisType(headerPointer))
      {
        case TimeAxisType.Undefined:
          // As with the spatial reader, an undefined type is treated as a defect in the file.
          throw new DfsException("Invalid file: Undefined time axis type");

        case TimeAxisType.TimeEquidistant:
          axis = CreateEqTimeAxis(headerPointer);
          break;

        case TimeAxisType.TimeNonEquidistant:
          axis = CreateNonEqTimeAxis(headerPointer);
          break;

        case TimeAxisType.CalendarEquidistant:
          axis = CreateEqCalendarAxis(headerPointer);
          break;

        case TimeAxisType.CalendarNonEquidistant:
          axis = CreateNonEqCalendarAxis(headerPointer);
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
      return axis;
    }

    /// <summary>
    /// Refreshes an existing axis object in place from the header instead of creating a new one;
    /// the object's own TimeAxisType, not the header's, selects which native getter is called, and
    /// the object must be of the matching concrete class.
    /// </summary>
    internal static void dfsUpdateTemporalAxis(IntPtr headerPointer, DfsTemporalAxis temporalAxis)
    {
      switch (temporalAxis.TimeAxisType)
      {
        case TimeAxisType.Undefined:
          throw new DfsException("Invalid file: Undefined time axis type");

        case TimeAxisType.TimeEquidistant:
          var eq = temporalAxis as DfsEqTimeAxis;
          // The result of the as-cast is used further down, so this check must pass first;
          // otherwise SetValues would be called on null.
          if (!(temporalAxis is DfsEqTimeAxis))
          {
            throw new ArgumentException("Argument can not be cast to DfsEqTimeAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          int unit;
          string unitName;
          double tOff, tStep;
          int nTr, nDt;
          // The native call also returns a string value (unitName) that is not passed on to the axis.
          DfsDLLWrapper.dfsGetEqTimeAxis(headerPointer, out unit, out unitName, out tOff, out tStep, out nTr, out nDt);
          // The argument order here (offset, step, count, index) is the same as the one the
          // DfsEqTimeAxis constructor receives in CreateEqTimeAxis.
          eq.SetValues((eumUnit)unit, tOff, tStep, nTr, nDt);
          break;

        case TimeAxisType.TimeNonEquidistant:
          var neq = temporalAxis as DfsNonEqTimeAxis;
          if (!(temporalAxis is DfsNonEqTimeAxis))
          {
            throw new ArgumentException("Argument can not be cast to DfsNonEqTimeAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          double startTimeOffset;
          int firstTimeStepIndex;
          int numberOfTimeSteps;
          // unit, unitName and tStep are declared in the TimeEquidistant section; all sections of
          // a C# switch share one scope, so they are visible here and the out arguments assign
          // them before use.
          DfsDLLWrapper.dfsGetNeqTimeAxis(headerPointer, out unit, out unitName, out startTimeOffset, out tStep, out numberOfTimeSteps, out firstTimeStepIndex);
          // SetValues receives the step before the count, whereas CreateNonEqTimeAxis passes the
          // count before the step to the DfsNonEqTimeAxis constructor; each call must keep its own
          // order.
          neq.SetValues((eumUnit)unit, startTimeOffset, tStep, numberOfTimeSteps, firstTimeStepIndex);
          break;

        case TimeAxisType.CalendarEquidistant:
          var ceq = temporalAxis as DfsEqCalendarAxis;
          if (!(temporalAxis is DfsEqCalendarAxis))
          {
            throw new ArgumentException("Argument can not be cast to DfsEqCalendarAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          // Fresh names with suffix 2 are needed because the switch shares one scope and date,
          // unit and similar names would clash with variables declared in other sections.
          string date2;
          string time2;
          int unit2;
          string unitName2;
          double tOff2;
          double tStep2;
          int nTr2;
          int nDt2;
          DfsDLLWrapper.dfsGetEqCalendarAxis(headerPointer, out date2, out time2, out unit2, out unitName2, out tOff2, out tStep2, out nTr2, out nDt2);
          // Throws a DfsException wrapping the parse error when the header's date or time strings
          // are malformed or empty.
          DateTime dt = FromDfsDateStrings(date2, time2);
          // SetValues takes the start DateTime first and the unit second, the reverse of the
          // DfsEqCalendarAxis constructor call in CreateEqCalendarAxis.
          ceq.SetValues(dt, (eumUnit)unit2, tOff2, tStep2, nTr2, nDt2);
          break;

        case TimeAxisType.CalendarNonEquidistant:
          var cneq = temporalAxis as DfsNonEqCalendarAxis;
          if (!(temporalAxis is DfsNonEqCalendarAxis))
          {
            throw new ArgumentException("Argument can not be cast to DfsNonEqCalendarAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          string date3;
          string time3;
          int unit3;
          string unitName3;
          double tOff3;
          double tStep3;
          int nTr3;
          int nDt3;
          // Suffix 3 variables again avoid clashing with names in the other sections of the shared
          // switch scope.
          DfsDLLWrapper.dfsGetNeqCalendarAxis(headerPointer, out date3, out time3, out unit3, out unitName3, out tOff3, out tStep3, out nTr3, out nDt3);
          DateTime dt2 = FromDfsDateStrings(date3, time3);
          // SetValues gets step then count here, while CreateNonEqCalendarAxis passes count then
          // step to the constructor.
          cneq.SetValues(dt2, (eumUnit)unit3, tOff3, tStep3, nTr3, nDt3);
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Set a temporal axis in header. All parameters are extracted from the axis object
    /// </summary>
    /// <param name="headerPointer"></param>
    /// <param name="temporalAxis"></param>
    public static void dfsSetTemporalAxis(IntPtr headerPointer, IDfsTemporalAxis temporalAxis)
    {
      // Mirrors the spatial setter: dispatch on the reported TimeAxisType, then cast to the
      // matching interface and reject the object if the cast fails.
      switch (temporalAxis.TimeAxisType)
      {
        case TimeAxisType.Undefined:
          throw new ArgumentException("Temporal axis can not be undefined", "temporalAxis");

        case TimeAxisType.TimeEquidistant:
          var eq = temporalAxis as IDfsEqTimeAxis;
          if (eq == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsEqTimeAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          // Only unit, start offset, step and first index are written; no time step count is part
          // of this native call.
          DfsDLLWrapper.dfsSetEqTimeAxis(headerPointer, (int)eq.TimeUnit, eq.StartTimeOffset, eq.TimeStep, eq.FirstTimeStepIndex);
          break;

        case TimeAxisType.TimeNonEquidistant:
          var neq = temporalAxis as IDfsNonEqTimeAxis;
          if (neq == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsNonEqTimeAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          // A non-equidistant axis has no fixed step, so only unit, start offset and first index
          // are written.
          DfsDLLWrapper.dfsSetNeqTimeAxis(headerPointer, (int)neq.TimeUnit, neq.StartTimeOffset, neq.FirstTimeStepIndex);
          break;

        case TimeAxisType.CalendarEquidistant:
          var ceq = temporalAxis as IDfsEqCalendarAxis;
          if (ceq == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsEqCalendarAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          string sDate;
          string sTime;
          // The start DateTime is split into the two invariant-culture strings the native setter
          // takes; anything below whole seconds is dropped.
          ToDfsDateStrings(ceq.StartDateTime, out sDate, out sTime);
          DfsDLLWrapper.dfsSetEqCalendarAxis(headerPointer, sDate, sTime, (int)ceq.TimeUnit, ceq.StartTimeOffset, ceq.TimeStep, ceq.FirstTimeStepIndex);
          break;

        case TimeAxisType.CalendarNonEquidistant:
          var cneq = temporalAxis as IDfsNonEqCalendarAxis;
          if (cneq == null)
          {
            throw new ArgumentException("Argument can not be cast to IDfsNonEqCalendarAxis, even though its TimeAxisType says so", "temporalAxis");
          }
          string sDate2;
          string sTime2;
          ToDfsDateStrings(cneq.StartDateTime, out sDate2, out sTime2);
          // Same conversion as the equidistant branch; again no step and no count are sent.
          DfsDLLWrapper.dfsSetNeqCalendarAxis(headerPointer, sDate2, sTime2, (int)cneq.TimeUnit, cneq.StartTimeOffset, cneq.FirstTimeStepIndex);
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Add custom block. The data type is extracted from the custom block
    /// </summary>
    /// <param name="customBlock"></param>
    /// <param name="headerPointer"></param>
    public static void dfsAddCustomBlock(IntPtr headerPointer, IDfsCustomBlock customBlock)
    {
      // Branches compare the exact runtime type of the returned array, so a multidimensional array
      // such as float[,] or a jagged array matches none of them and reaches the exception at the
      // end.
      Array data = customBlock.ToArray();
      if (data.GetType() == typeof(float[]))
      {
        var values = data as float[];
        if (values != null)
        {
          // Each branch calls the dfsAddCustomBlock overload for its element type, chosen at
          // compile time from the typed array variable.
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }
      else if (data.GetType() == typeof(double[]))
      {
        var values = (data as double[]);
        if (values != null)
        {
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }
      else if (data.GetType() == typeof(byte[]))
      {
        var values = data as byte[];
        if (values != null)
        {
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }
      else if (data.GetType() == typeof(int[]))
      {
        var values = data as int[];
        if (values != null)
        {
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }
      else if (data.GetType() == typeof(uint[]))
      {
        var values = data as uint[];
        if (values != null)
        {
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }
      else if (data.GetType() == typeof(Int16[]))
      {
        var values = data as Int16[];
        if (values != null)
        {
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }
      else if (data.GetType() == typeof(ushort[]))
      {
        var values = data as UInt16[];
        if (values != null)
        {
          DfsDLLWrapper.dfsAddCustomBlock(headerPointer, customBlock.Name, values);
          return;
        }
      }

      // Reached when the array's type is none of the seven listed, for example long[] or char[].
      throw new ArgumentException("Data type in custom block is not supported", "customBlock");
    }

    /// <summary>
    /// Reads fixed character positions: year from date chars 0-3, month 5-6, day 8-9, and hour,
    /// minute and second from time chars 0-1, 3-4 and 6-7. Separator characters are never checked,
    /// so "yyyy/MM/dd" parses the same as "yyyy-MM-dd".
    /// </summary>
    public static DateTime FromDfsDateStrings(string date, string time)
    {
      try
      {
        return new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(5, 2)), int.Parse(date.Substring(8, 2)),
          int.Parse(time.Substring(0, 2)), int.Parse(time.Substring(3, 2)), int.Parse(time.Substring(6, 2)));
      }
      catch (Exception ex)
      {
        // A null string, a string too short for Substring, non-digit text or an out-of-range month
        // or day all end up here, wrapped with the offending strings and the original exception
        // kept as the inner exception.
        throw new DfsException(string.Format("Can not read start date time from dfs file: {0} {1}. Probably no start date time was set originally", date, time), ex);
      }
    }

    public static void ToDfsDateStrings(DateTime d, out string date, out string time)
    {
      // The invariant culture guarantees Gregorian fields and ASCII digits whatever the thread
      // culture is, which keeps the characters at the fixed offsets FromDfsDateStrings reads back.
      date = d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
      // HH is the 24-hour clock, so afternoon times are not ambiguous; milliseconds are lost, so a
      // round trip through these strings truncates to whole seconds.
      time = d.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Extension method giving the CLR element type for each DfsSimpleType; the inverse of
    /// GetDfsType(Type). Any other enum value throws.
    /// </summary>
    public static Type GetSystemType(this DfsSimpleType u)
    {
      switch (u)
      {
        case DfsSimpleType.Float:
          return typeof(float);
        case DfsSimpleType.Double:
          return typeof(double);
        case DfsSimpleType.Byte:
          return typeof(Byte);
        case DfsSimpleType.Int:
          return typeof(Int32);
        case DfsSimpleType.UInt:
          return typeof(UInt32);
        case DfsSimpleType.Short:
          return typeof(Int16);
        case DfsSimpleType.UShort:
          return typeof(UInt16);
        default:
          throw new ArgumentException("Unknown / unhandled ufs type");
      }
    }

    /// <summary>
    /// Compares Type objects by equality, so only the seven exact primitive types map; typeof(long)
    /// or a nullable such as typeof(int?) throws.
    /// </summary>
    public static DfsSimpleType GetDfsType(Type t)
    {
      if (t == typeof(float))
      {
        return DfsSimpleType.Float;
      }
      if (t == typeof(double))
      {
        return DfsSimpleType.Double;
      }
      if (t == typeof(byte))
      {
        return DfsSimpleType.Byte;
      }
      if (t == typeof(int))
      {
        return DfsSimpleType.Int;
      }
      if (t == typeof(uint))
      {
        return DfsSimpleType.UInt;
      }
      if (t == typeof(Int16))
      {
        return DfsSimpleType.Short;
      }
      if (t == typeof(UInt16))
      {
        return DfsSimpleType.UShort;
      }
      throw new ArgumentException("Unknown / unhandled ufs type");
    }

    /// <summary>
    /// Extension on Array matching the exact array type; a float[,] matches nothing and throws with
    /// the type name "Single[,]" in the message.
    /// </summary>
    public static DfsSimpleType GetDfsType(this Array array)
    {
      if (array.GetType() == typeof(float[]))
      {
        return DfsSimpleType.Float;
      }
      if (array.GetType() == typeof(double[]))
      {
        return DfsSimpleType.Double;
      }
      if (array.GetType() == typeof(byte[]))
      {
        return DfsSimpleType.Byte;
      }
      if (array.GetType() == typeof(int[]))
      {
        return DfsSimpleType.Int;
      }
      if (array.GetType() == typeof(uint[]))
      {
        return DfsSimpleType.UInt;
      }
      if (array.GetType() == typeof(short[]))
      {
        return DfsSimpleType.Short;
      }
      if (array.GetType() == typeof(ushort[]))
      {
        return DfsSimpleType.UShort;
      }
      throw new ArgumentException("Type not supported: " + array.GetType().Name, "array");
    }

    /// <summary>
    /// Gets a descriptive string from the error code returned from the unified dfs library
    /// </summary>
    /// <param name="error"></param>
    /// <returns></returns>
    internal static string dfsErrorToString(this ufsError error)
    {
      // Every named code maps to a fixed message, F_NO_ERROR maps to an empty string, and any
      // other value yields "Unknown error" instead of throwing.
      switch (error)
      {
        case ufsError.F_NO_ERROR:
          return String.Empty;
        case ufsError.F_END_OF_FILE:
          return "End of file was reached";
        case ufsError.F_FAIL_DATA:
          return "Failed reading/writing data from/to the file. File is corrupt, not a DFS file or handled incorrectly, or data is invalid";
        case ufsError.F_FAIL_ILLEGEAL_TSTEP:
          return "The time step number is out of range";
        case ufsError.F_FAIL_ILLEGEAL_ITEM:
          return "The item number is out of range";
        case ufsError.F_ERR_MALLOC:
          return "Error allocating memory";
        case ufsError.F_ERR_READ:
          return "Error reading file. Common reasons: File has zero size, file is open in write-only mode, disc is corrupt";
        case ufsError.F_ERR_WRITE:
          return "Error writing data to disc. Common reasons: Disc is full, filename is invalid, not enough available memory (for write buffers)";
        case ufsError.F_ERR_OPEN:
          return "Error opening file. Filename is invalid, or header could not be read (corrupt, or not a DFS file)";
        case ufsError.F_ERR_CLOSE:
          return "Error closing file";
        case ufsError.F_ERR_FLUSH:
          return "Error flushing data to disc. Disc/quota may be full";
        case ufsError.F_ERR_SEEK:
          return "Error seeking in file. File has been truncated or disc is corrupt";
        case ufsError.F_ERR_ITEMNO:
          return "An item number is out of range";
        case ufsError.F_ERR_INDEX:
          return "An index number is out of range";
        case ufsError.F_ERR_DTYPE:
          return "A data type does not match (internal error). File is most likely corrupt";
        case ufsError.F_ERR_DATA:
          return "Error in file data, file is most likely corrupt";
        case ufsError.F_ERR_DATE_FORMAT:
          return "Date format is invalid. Must be YYYY-MM-dd";
        case ufsError.F_ERR_TIME_FORMAT:
          return "Time format is invalid. Must be hh:mm:ss";
        case ufsError.F_ERR_SIZE:
          return "A size does not match (internal error). File is most likely corrupt";
        case ufsError.F_ERR_TAG:
          return "Error reading LANNOLOR DFS tag (LANNOLOR_). Most likely file is not a DFS file";
        case ufsError.F_ERR_READONLY:
          return "Trying to write to a file in read-only mode";
        case ufsError.F_ERR_SKIP:
          return " Error skipping a logical block (internal error). Most likely file is corrupt";
        case ufsError.F_ERR_APPTAG:
          return " Error reading LANNOLOR DFS API tag (DFS_). Most likely file is not a DFS file";
        case ufsError.F_ERR_AXIS:
          return "Wrong axis type number (internal error). Most likely the file is corrupt";
        case ufsError.F_ERR_CTYPE:
          return "Error reading logical block type (internal error). Most likely the file is corrupt";
        case ufsError.F_ERR_EUM:
          return "EUM unit and type does not match";
        case ufsError.F_ERR_NOT_DTX:
          return "File is not a dtx file, though loaded as such";
        case ufsError.F_ERR_PLUGIN:
          return "Plugin extension error";
        default:
          return "Unknown error";
      }
    }

    /// <summary>
    /// Returns a string exactly as long as oldStr, filled with the leading characters of newStr and
    /// padded with spaces; only oldStr's length is used, never its content. For oldStr "abcdef",
    /// newStr "xy" gives "xy    " and newStr "123456789" gives "123456".
    /// </summary>
    internal static string StringModify(string oldStr, string newStr)
    {
      var chars = new char[oldStr.Length];
      var copyLength = Math.Min(oldStr.Length, newStr.Length);
      int i;
      for (i = 0; i < copyLength; i++)
      {
        chars[i] = newStr[i];
      }
      // i carries on from where the copy loop stopped, so only the positions newStr did not cover
      // are filled with spaces; when newStr is at least as long, this loop does nothing.
      for (; i < chars.Length; i++)
      {
        chars[i] = ' ';
      }
      return new string(chars);
    }

    #region private methods

    /// <summary>
    /// Each private Create method makes exactly one native getter call and wraps its out values;
    /// the returned unit name is never used.
    /// </summary>
    private static DfsEqTimeAxis CreateEqTimeAxis(IntPtr headerPointer)
    {
      int unit;
      string unitName;
      double tOff, tStep;
      int nTr, nDt;
      DfsDLLWrapper.dfsGetEqTimeAxis(headerPointer, out unit, out unitName, out tOff, out tStep, out nTr, out nDt);
      return new DfsEqTimeAxis((eumUnit)unit, tOff, tStep, nTr, nDt);
    }

    private static DfsNonEqTimeAxis CreateNonEqTimeAxis(IntPtr headerPointer)
    {
      int unit;
      string unitName;
      double tOff, tStep;
      int nTr, nDt;
      DfsDLLWrapper.dfsGetNeqTimeAxis(headerPointer, out unit, out unitName, out tOff, out tStep, out nTr, out nDt);
      // The DfsNonEqTimeAxis constructor takes the count before the step, the reverse of the
      // getter's out order.
      return new DfsNonEqTimeAxis((eumUnit)unit, tOff, nTr, tStep, nDt);
    }

    private static DfsEqCalendarAxis CreateEqCalendarAxis(IntPtr headerPointer)
    {
      string date;
      string time;
      int unit;
      string unitName;
      double tOff;
      double tStep;
      int nTr;
      int nDt;
      DfsDLLWrapper.dfsGetEqCalendarAxis(headerPointer, out date, out time, out unit, out unitName, out tOff, out tStep, out nTr, out nDt);
      // Throws a DfsException if the file carries no valid start date and time strings.
      DateTime dt = FromDfsDateStrings(date, time);
      return new DfsEqCalendarAxis((eumUnit)unit, dt, tOff, tStep, nTr, nDt);
    }

    private static DfsNonEqCalendarAxis CreateNonEqCalendarAxis(IntPtr headerPointer)
    {
      string date;
      string time;
      int unit;
      string unitName;
      double tOff;
      double tStep;
      int nTr;
      int nDt;
      DfsDLLWrapper.dfsGetNeqCalendarAxis(headerPointer, out date, out time, out unit, out unitName, out tOff, out tStep, out nTr, out nDt);
      DateTime dt = FromDfsDateStrings(date, time);
      return new DfsNonEqCalendarAxis((eumUnit)unit, dt, tOff, nTr, tStep, nDt);
    }

    private static DfsAxisEqD0 CreateItemAxisEqD0(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      DfsDLLWrapper.dfsGetItemAxisEqD0(itemPointer, out unit, out unitName);
      // EqD0 has no size or spacing values, so the axis is created empty and only its unit is set.
      var axis = DfsAxisEqD0.Create();
      axis.AxisUnit = (eumUnit)unit;
      return axis;
    }

    private static DfsAxisEqD1 CreateItemAxisEqD1(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx;
      float x0;
      float dx;
      DfsDLLWrapper.dfsGetItemAxisEqD1(itemPointer, out unit, out unitName, out nx, out x0, out dx);
      return DfsAxisEqD1.Create((eumUnit)unit, nx, x0, dx);
    }

    private static DfsAxisEqD2 CreateItemAxisEqD2(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny;
      float x0;
      float y0;
      float dx;
      float dy;
      DfsDLLWrapper.dfsGetItemAxisEqD2(itemPointer, out unit, out unitName, out nx, out ny, out x0, out y0, out dx, out dy);
      // The native getter returns all counts, then origins, then steps; Create expects them
      // grouped per dimension as count, origin, step, so nx, ny, x0, y0, dx, dy become nx, x0, dx,
      // ny, y0, dy.
      return DfsAxisEqD2.Create((eumUnit)unit, nx, x0, dx, ny, y0, dy);
    }

    private static DfsAxisEqD3 CreateItemAxisEqD3(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny, nz;
      float x0, y0, z0;
      float dx, dy, dz;
      DfsDLLWrapper.dfsGetItemAxisEqD3(itemPointer, out unit, out unitName, out nx, out ny, out nz, out x0, out y0, out z0, out dx, out dy, out dz);
      return DfsAxisEqD3.Create((eumUnit)unit, nx, x0, dx, ny, y0, dy, nz, z0, dz);
    }

    private static DfsAxisEqD4 CreateItemAxisEqD4(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny, nz, nf;
      float x0, y0, z0, f0;
      float dx, dy, dz, df;
      DfsDLLWrapper.dfsGetItemAxisEqD4(itemPointer, out unit, out unitName, out nx, out ny, out nz, out nf, out x0, out y0, out z0, out f0, out dx, out dy, out dz, out df);
      // Same regrouping over four dimensions: each of x, y, z and f is passed as its count, origin
      // and step in turn.
      return DfsAxisEqD4.Create((eumUnit)unit, nx, x0, dx, ny, y0, dy, nz, z0, dz, nf, f0, df);
    }

    private static DfsAxisNeqD1 CreateItemAxisNeqD1(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx;
      Coords[] coords;
      DfsDLLWrapper.dfsGetItemAxisNeqD1(itemPointer, out unit, out unitName, out nx, out coords);
      // The count nx is discarded; the axis is built from the coordinate array alone.
      return DfsAxisNeqD1.Create((eumUnit)unit, coords);
    }

    private static DfsAxisNeqD2 CreateItemAxisNeqD2(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny;
      double[] xCoords;
      double[] yCoords;
      DfsDLLWrapper.dfsGetItemAxisNeqD2(itemPointer, out unit, out unitName, out nx, out ny, out xCoords, out yCoords);
      // nx and ny are discarded and the axis is built from the arrays; when written back,
      // dfsSetItemAxisNeqD2 sends each array's length minus one as the count.
      return DfsAxisNeqD2.Create((eumUnit)unit, xCoords, yCoords);
    }

    private static DfsAxisNeqD3 CreateItemAxisNeqD3(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny, nz;
      double[] xCoords, yCoords, zCoords;
      DfsDLLWrapper.dfsGetItemAxisNeqD3(itemPointer, out unit, out unitName, out nx, out ny, out nz, out xCoords, out yCoords, out zCoords);
      return DfsAxisNeqD3.Create((eumUnit)unit, xCoords, yCoords, zCoords);
    }

    private static DfsAxisCurveLinearD2 CreateItemAxisCurveLinearD2(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny;
      double[] xCoords;
      double[] yCoords;
      DfsDLLWrapper.dfsGetItemAxisCurveLinearD2(itemPointer, out unit, out unitName, out nx, out ny, out xCoords, out yCoords);
      // Unlike the non-equidistant readers, the curvilinear ones keep the native counts and pass
      // them to Create along with the coordinate arrays.
      return DfsAxisCurveLinearD2.Create((eumUnit)unit, nx, ny, xCoords, yCoords);
    }

    private static DfsAxisCurveLinearD3 CreateItemAxisCurveLinearD3(IntPtr itemPointer)
    {
      int unit;
      string unitName;
      int nx, ny, nz;
      double[] xCoords, yCoords, zCoords;
      DfsDLLWrapper.dfsGetItemAxisCurveLinearD3(itemPointer, out unit, out unitName, out nx, out ny, out nz, out xCoords, out yCoords, out zCoords);
      return DfsAxisCurveLinearD3.Create((eumUnit)unit, nx, ny, nz, xCoords, yCoords, zCoords);
    }

    #endregion
  }
}
