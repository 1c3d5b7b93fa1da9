// Stand-in for the native DFS file library (the binding that DfsDLLWrapper calls).
//
// It is a managed replacement: headers, items, static items, custom blocks and time step data
// are kept in memory behind IntPtr handles (GCHandle), and files are written and read in the
// stand-in's own binary format, described here. All numbers are little endian (BinaryWriter).
//
//   string  magic        "DFSSTANDIN"
//   int32   version      1
//   header  file type, title, application title, application version, data type, statistics
//           type, delete values (float, double, byte, int, uint), projection (type, WKT string,
//           longitude, latitude, orientation), time axis (type, unit, start offset, time step,
//           time span, first time step index, start date, start time), encode keys (count and
//           x, y, z values), declared number of time steps
//   int32   number of dynamic items, then each item (see WriteItem)
//   int32   number of custom blocks, then each: data type, name, element count, elements
//   int32   number of static items, then each: item (see WriteItem) and its elements
//   int32   number of time steps, then each: time (double) and the elements of every item
//
// An item is written as: quantity item, name, unit, data type, value type, axis type, axis unit,
// axis counts j, k, l, m, origin x0, y0, z0, f0 and steps dx, dy, dz, df (float), the axis
// coordinate arrays (count + values, for x, y, z; Coords are written as x, y, z triples),
// reference coordinates, orientation angles, unit conversion (type, unit), axis unit conversion
// (type, unit) and the numbers of the associated static items.
//
// Strings are written with BinaryWriter.Write(string). A file is written as a whole when it is
// closed or flushed; a file opened for reading is read as a whole when it is opened.
// Unit conversions set on an item are applied to the values when they are read (from the item
// unit to the conversion unit), and reverted when they are written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
  /// <summary>
  /// Keeps each file in memory as a FileData behind GCHandle pointers, which Get turns back into
  /// objects, giving null for a zero handle. Opening reads the whole file through ReadFile, and
  /// AttachHeader ties the header's items and time step count to that FileData. Dynamic reads and
  /// writes share one TimeStep and ItemNo cursor that Advance moves item by item, so a new time
  /// step begins only when item 1 is written just past the last step; static items use their own
  /// StaticIndex cursor. Flush and close of a writable file save it through WriteFile to its path;
  /// on close, a streamed file goes to its callback in buffer-sized pieces.
  /// </summary>
  internal static class DfsDLLAccess
  {
    private const int F_NO_ERROR = 0;
    private const int F_END_OF_FILE = 1;
    private const int F_FAIL_ILLEGEAL_TSTEP = 1001;
    private const int F_FAIL_ILLEGEAL_ITEM = 1002;
    private const int F_ERR_READ = 2001;
    private const int F_ERR_WRITE = 2002;
    private const int F_ERR_OPEN = 2003;
    private const int F_ERR_ITEMNO = 2007;
    private const int F_ERR_INDEX = 2008;
    private const int F_ERR_DTYPE = 2009;
    private const int F_ERR_SIZE = 2013;
    private const int F_ERR_TAG = 2014;
    private const int F_ERR_READONLY = 2015;
    private const int F_ERR_AXIS = 2018;

    private const string Magic = "DFSSTANDIN";
    private const int FormatVersion = 1;

    #region In-memory model

    private class Item
    {
      public IntPtr Handle;
      public int ItemType;
      public string Name = string.Empty;
      public int Unit;
      public int DataType = 1;
      public int ValueType;
      public int AxisType;
      public int AxisUnit;
      public int J, K, L, M;
      public float X0, Y0, Z0, F0, Dx, Dy, Dz, Df;
      public Coords[] Coords;
      public double[] Xc, Yc, Zc;
      public float RefX, RefY, RefZ;
      public float Alpha, Phi, Theta;
      public int ConvType, ConvUnit, AxisConvType, AxisConvUnit;
      public List<int> AssocStatic = new List<int>();
      // The file whose time steps hold the item's data
      public FileData File;

      public Item Copy()
      {
        var c = (Item)MemberwiseClone();
        c.Handle = IntPtr.Zero;
        c.AssocStatic = new List<int>(AssocStatic);
        return c;
      }

      public int Elements
      {
        get
        {
          switch (AxisType)
          {
            case 1: return 1;
            case 2: case 3: case 4: return J;
            case 5: case 6: case 7: case 12: return J * K;
            case 8: case 9: case 10: case 13: return J * K * L;
            case 11: return J * K * L * M;
            default: return 0;
          }
        }
      }
    }

    private class CustomBlock
    {
      public IntPtr Handle;
      public int DataType;
      public string Name;
      public Array Data;
      public CustomBlock Next;
    }

    private class Header
    {
      public int FileType;
      public string Title = string.Empty;
      public string AppTitle = string.Empty;
      public int AppVersion;
      public int DataType;
      public int StatType;
      public float DelFloat = 1e-35f;
      public double DelDouble = -1e-255;
      public byte DelByte;
      public int DelInt = int.MaxValue;
      public uint DelUInt = int.MaxValue;
      public int GeoType;
      public string Projection = string.Empty;
      public double Lon0, Lat0, Orientation;
      public int TimeType;
      public int TimeUnit;
      public double TStart, TStep, TSpan;
      public int TIndex;
      public string StartDate = string.Empty, StartTime = string.Empty;
      public int[] XKey, YKey, ZKey;
      public int NumberOfTimeSteps = -1;
      public List<Item> Items = new List<Item>();
      public List<CustomBlock> Blocks = new List<CustomBlock>();
      // Number of time steps in the file the header was read from or is written to
      public Func<int> TimeStepCount;
    }

    private class StaticVec
    {
      public Item Item = new Item();
      public Array Data;
    }

    private enum Mode { Read, Create, Edit, Append }

    private class FileData
    {
      public Header Header;
      public string Path;
      public Mode Mode;
      public List<StaticVec> Statics = new List<StaticVec>();
      public List<double> Times = new List<double>();
      public List<Array[]> Steps = new List<Array[]>();
      public int StaticIndex;
      public int TimeStep;
      public int ItemNo = 1;
      public IntPtr StreamBuffer;
      public int StreamBufferSize;
      public WriteBufferCallback StreamCallback;
    }

    private static T Get<T>(IntPtr handle) where T : class
    {
      if (handle == IntPtr.Zero)
        return null;
      return GCHandle.FromIntPtr(handle).Target as T;
    }

    private static IntPtr NewHandle(object o)
    {
      return GCHandle.ToIntPtr(GCHandle.Alloc(o));
    }

    private static void FreeHandle(ref IntPtr handle)
    {
      if (handle != IntPtr.Zero)
        GCHandle.FromIntPtr(handle).Free();
      handle = IntPtr.Zero;
    }

    private static IntPtr ItemHandle(Item item)
    {
      if (item.Handle == IntPtr.Zero)
        item.Handle = NewHandle(item);
      return item.Handle;
    }

    // Strings handed out as native pointers live for the life of the process, one copy each.
    private static readonly Dictionary<string, IntPtr> _strings = new Dictionary<string, IntPtr>();

    private static IntPtr Str(string s)
    {
      if (s == null)
        s = string.Empty;
      lock (_strings)
      {
        IntPtr p;
        if (!_strings.TryGetValue(s, out p))
        {
          p = Marshal.StringToHGlobalAnsi(s);
          _strings[s] = p;
        }
        return p;
      }
    }

    // Arrays handed out as native pointers are copied by the caller right after the call; each
    // slot is reused by the next call.
    [ThreadStatic] private static IntPtr[] _slots;
    [ThreadStatic] private static int[] _slotSizes;

    private static IntPtr Slot(int slot, int bytes)
    {
      if (_slots == null)
      {
        _slots = new IntPtr[4];
        _slotSizes = new int[4];
      }
      if (_slotSizes[slot] < bytes || _slots[slot] == IntPtr.Zero)
      {
        if (_slots[slot] != IntPtr.Zero)
          Marshal.FreeHGlobal(_slots[slot]);
        _slots[slot] = Marshal.AllocHGlobal(Math.Max(bytes, 8));
        _slotSizes[slot] = Math.Max(bytes, 8);
      }
      return _slots[slot];
    }

    private static IntPtr ToSlot(int slot, double[] values)
    {
      values = values ?? new double[0];
      IntPtr p = Slot(slot, values.Length * 8);
      if (values.Length > 0)
        Marshal.Copy(values, 0, p, values.Length);
      return p;
    }

    private static Type SystemType(int dataType)
    {
      switch (dataType)
      {
        case 1: return typeof(float);
        case 2: return typeof(double);
        case 3: return typeof(byte);
        case 4: return typeof(int);
        case 5: return typeof(uint);
        case 6: return typeof(short);
        case 7: return typeof(ushort);
        default: return null;
      }
    }

    private static Array FromPointer(IntPtr p, int dataType, int n)
    {
      Type t = SystemType(dataType);
      Array a = Array.CreateInstance(t, n);
      int size = Marshal.SizeOf(t);
      byte[] bytes = new byte[size * n];
      if (n > 0)
        Marshal.Copy(p, bytes, 0, bytes.Length);
      Buffer.BlockCopy(bytes, 0, a, 0, bytes.Length);
      return a;
    }

    private static void ToPointer(Array a, IntPtr p)
    {
      int size = Marshal.SizeOf(a.GetType().GetElementType());
      byte[] bytes = new byte[size * a.Length];
      Buffer.BlockCopy(a, 0, bytes, 0, bytes.Length);
      if (bytes.Length > 0)
        Marshal.Copy(bytes, 0, p, bytes.Length);
    }

    #endregion

    #region Unit conversion

    private static int TargetUnit(int itemType, int unit, int convType, int convUnit)
    {
      switch (convType)
      {
        case 1: // user unit
        case 3:
          if (itemType == 0)
            return unit;
          int userUnit;
          EUMWrapper.eumGetItemUserUnit(itemType, out userUnit);
          return userUnit;
        case 2:
          return convUnit;
        default:
          return unit;
      }
    }

    // Converts values from the unit of the item to the unit of its conversion (toItem = false
    // reverts it). Only float and double data is converted.
    private static void ConvertValues(Header h, Item item, Array data, bool revert)
    {
      int target = TargetUnit(item.ItemType, item.Unit, item.ConvType, item.ConvUnit);
      if (target == item.Unit || target == 0 || item.Unit == 0)
        return;
      int from = revert ? target : item.Unit;
      int to = revert ? item.Unit : target;
      var floats = data as float[];
      if (floats != null)
      {
        EUMWrapper.eumConvertItemArrayF(from, to, floats, floats.Length, h != null ? h.DelFloat : 1e-35f);
        return;
      }
      var doubles = data as double[];
      if (doubles != null)
        EUMWrapper.eumConvertItemArrayD(from, to, doubles, doubles.Length, h != null ? h.DelDouble : -1e-255);
    }

    private static double AxisValue(Item item, double value, bool isStep)
    {
      // Only a free axis conversion changes axis values.
      int target = item.AxisConvType == 2 ? item.AxisConvUnit : item.AxisUnit;
      if (target == item.AxisUnit || target == 0 || item.AxisUnit == 0)
        return value;
      double result;
      if (isStep)
      {
        double zero, one;
        EUMWrapper.eumConvertUnit(item.AxisUnit, 0.0, target, out zero);
        EUMWrapper.eumConvertUnit(item.AxisUnit, value, target, out one);
        return one - zero;
      }
      EUMWrapper.eumConvertUnit(item.AxisUnit, value, target, out result);
      return result;
    }

    private static double[] AxisValues(Item item, double[] values)
    {
      if (values == null)
        return null;
      var r = new double[values.Length];
      for (int i = 0; i < r.Length; i++)
        r[i] = AxisValue(item, values[i], false);
      return r;
    }

    #endregion

    #region General

    public static void dfsDebugOn(bool on)
    {
    }

    public static int dfsGetVersionCurrent()
    {
      return FormatVersion;
    }

    public static int dfsHeaderCreate(int file_type, string title, string apptitle, int appverno, int no_of_items, int stat_type, out IntPtr pdfs)
    {
      var h = new Header
      {
        FileType = file_type,
        Title = title ?? string.Empty,
        AppTitle = apptitle ?? string.Empty,
        AppVersion = appverno,
        StatType = stat_type
      };
      for (int i = 0; i < no_of_items; i++)
        h.Items.Add(new Item());
      pdfs = NewHandle(h);
      return F_NO_ERROR;
    }

    public static int dfsHeaderDestroy(ref IntPtr pdfs)
    {
      var h = Get<Header>(pdfs);
      if (h != null)
      {
        foreach (var item in h.Items)
          FreeHandle(ref item.Handle);
        foreach (var b in h.Blocks)
          FreeHandle(ref b.Handle);
      }
      FreeHandle(ref pdfs);
      return F_NO_ERROR;
    }

    public static int dfsSetEncodeKey(IntPtr pdfs, int[] xkey, int[] ykey, int[] zkey, int n)
    {
      var h = Get<Header>(pdfs);
      h.XKey = Take(xkey, n);
      h.YKey = Take(ykey, n);
      h.ZKey = Take(zkey, n);
      return F_NO_ERROR;
    }

    private static int[] Take(int[] a, int n)
    {
      var r = new int[n];
      Array.Copy(a, r, n);
      return r;
    }

    public static int dfsGetEncodeKey(IntPtr pdfs, int[] xkey, int[] ykey, int[] zkey)
    {
      var h = Get<Header>(pdfs);
      if (h.XKey == null)
        return F_ERR_SIZE;
      Array.Copy(h.XKey, xkey, h.XKey.Length);
      Array.Copy(h.YKey, ykey, h.YKey.Length);
      Array.Copy(h.ZKey, zkey, h.ZKey.Length);
      return F_NO_ERROR;
    }

    public static int dfsGetEncodeKeySize(IntPtr pdfs)
    {
      var h = Get<Header>(pdfs);
      return h.XKey == null ? 0 : h.XKey.Length;
    }

    public static int dfsIsFileCompressed(IntPtr pdfs)
    {
      var h = Get<Header>(pdfs);
      return h.XKey != null && h.XKey.Length > 0 ? 1 : 0;
    }

    public static int dfsEnablePlugin(IntPtr pdfs, IntPtr fp)
    {
      // No plugins exist in the stand-in.
      return F_ERR_OPEN;
    }

    public static void dfsUnloadPlugin(IntPtr pdfs)
    {
    }

    public static int dfsParamModifyTimes(IntPtr pdfs, bool doModifyTimes)
    {
      return F_NO_ERROR;
    }

    #endregion

    #region Files

    public static int dfsFileRead(string pathname, out IntPtr pdfs, out IntPtr fp)
    {
      return Open(pathname, Mode.Read, out pdfs, out fp);
    }

    public static int dfsFileEdit(string pathname, out IntPtr pdfs, out IntPtr fp)
    {
      return Open(pathname, Mode.Edit, out pdfs, out fp);
    }

    public static int dfsFileAppend(string pathname, out IntPtr pdfs, out IntPtr fp)
    {
      int rc = Open(pathname, Mode.Append, out pdfs, out fp);
      if (rc == F_NO_ERROR)
      {
        var f = Get<FileData>(fp);
        f.TimeStep = f.Steps.Count;
        f.ItemNo = 1;
      }
      return rc;
    }

    private static int Open(string pathname, Mode mode, out IntPtr pdfs, out IntPtr fp)
    {
      pdfs = IntPtr.Zero;
      fp = IntPtr.Zero;
      if (string.IsNullOrEmpty(pathname) || !File.Exists(pathname))
        return F_ERR_OPEN;
      FileData f;
      try
      {
        using (var stream = File.OpenRead(pathname))
        {
          int rc = ReadFile(stream, out f);
          if (rc != F_NO_ERROR)
            return rc;
        }
      }
      catch (IOException)
      {
        return F_ERR_READ;
      }
      f.Path = pathname;
      f.Mode = mode;
      pdfs = NewHandle(f.Header);
      fp = NewHandle(f);
      return F_NO_ERROR;
    }

    public static int dfsStreamRead(IntPtr buffer, int bufferSize, FillBufferCallback callback, out IntPtr pdfs, out IntPtr fp)
    {
      pdfs = IntPtr.Zero;
      fp = IntPtr.Zero;
      var ms = new MemoryStream();
      var bytes = new byte[bufferSize];
      int n;
      while ((n = callback()) > 0)
      {
        Marshal.Copy(buffer, bytes, 0, n);
        ms.Write(bytes, 0, n);
      }
      ms.Position = 0;
      FileData f;
      int rc = ReadFile(ms, out f);
      if (rc != F_NO_ERROR)
        return rc;
      f.Mode = Mode.Read;
      pdfs = NewHandle(f.Header);
      fp = NewHandle(f);
      return F_NO_ERROR;
    }

    public static int dfsFileCreateEx(string pathname, IntPtr pdfs, out IntPtr fp, bool unused)
    {
      fp = IntPtr.Zero;
      var h = Get<Header>(pdfs);
      try
      {
        // The file is made at once, so an invalid path fails here.
        File.WriteAllBytes(pathname, new byte[0]);
      }
      catch (Exception)
      {
        return F_ERR_WRITE;
      }
      var f = new FileData { Header = h, Path = pathname, Mode = Mode.Create };
      AttachHeader(f);
      fp = NewHandle(f);
      return F_NO_ERROR;
    }

    public static int dfsStreamCreate(IntPtr buffer, int bufferSize, WriteBufferCallback callback, IntPtr pdfs, out IntPtr fp)
    {
      var h = Get<Header>(pdfs);
      var f = new FileData { Header = h, Mode = Mode.Create, StreamBuffer = buffer, StreamBufferSize = bufferSize, StreamCallback = callback };
      AttachHeader(f);
      fp = NewHandle(f);
      return F_NO_ERROR;
    }

    private static void AttachHeader(FileData f)
    {
      f.Header.TimeStepCount = () => f.Steps.Count;
      foreach (var item in f.Header.Items)
        item.File = f;
    }

    public static int dfsFileFlush(IntPtr pdfs, IntPtr fp)
    {
      var f = Get<FileData>(fp);
      if (f == null)
        return F_ERR_WRITE;
      if (f.Mode != Mode.Read && f.Path != null)
        return Save(f);
      return F_NO_ERROR;
    }

    public static int dfsFileFlushTimeStep(IntPtr pdfs, IntPtr fp)
    {
      return dfsFileFlush(pdfs, fp);
    }

    public static int dfsFileClose(IntPtr pdfs, ref IntPtr fp)
    {
      var f = Get<FileData>(fp);
      if (f == null)
        return F_ERR_WRITE;
      int rc = F_NO_ERROR;
      if (f.Mode != Mode.Read)
      {
        if (f.Path != null)
        {
          rc = Save(f);
        }
        else if (f.StreamCallback != null)
        {
          var ms = new MemoryStream();
          WriteFile(ms, f);
          byte[] all = ms.ToArray();
          int pos = 0;
          while (pos < all.Length)
          {
            int n = Math.Min(f.StreamBufferSize, all.Length - pos);
            Marshal.Copy(all, pos, f.StreamBuffer, n);
            if (f.StreamCallback(n) != n)
            {
              rc = F_ERR_WRITE;
              break;
            }
            pos += n;
          }
        }
      }
      // The header stays valid after the close; its time step count no longer follows the data.
      int count = f.Steps.Count;
      f.Header.TimeStepCount = () => count;
      FreeHandle(ref fp);
      return rc;
    }

    private static int Save(FileData f)
    {
      try
      {
        using (var stream = File.Create(f.Path))
          WriteFile(stream, f);
      }
      catch (IOException)
      {
        return F_ERR_WRITE;
      }
      catch (UnauthorizedAccessException)
      {
        return F_ERR_WRITE;
      }
      return F_NO_ERROR;
    }

    public static int dfsWriteStartBlockDynamic(IntPtr pdfs, IntPtr fp)
    {
      var f = Get<FileData>(fp);
      f.TimeStep = f.Steps.Count;
      f.ItemNo = 1;
      return F_NO_ERROR;
    }

    #endregion

    #region Header properties

    public static IntPtr dfsGetAppTitle(IntPtr pdfs) { return Str(Get<Header>(pdfs).AppTitle); }
    public static int dfsSetAppTitle(IntPtr pdfs, string apptitle) { Get<Header>(pdfs).AppTitle = apptitle ?? string.Empty; return F_NO_ERROR; }
    public static int dfsGetAppVersionNo(IntPtr pdfs) { return Get<Header>(pdfs).AppVersion; }
    public static int dfsSetAppVersionNo(IntPtr pdfs, int appverno) { Get<Header>(pdfs).AppVersion = appverno; return F_NO_ERROR; }
    public static IntPtr dfsGetFileTitle(IntPtr pdfs) { return Str(Get<Header>(pdfs).Title); }
    public static int dfsSetFileTitle(IntPtr pdfs, string title) { Get<Header>(pdfs).Title = title ?? string.Empty; return F_NO_ERROR; }
    public static int dfsGetFileType(IntPtr pdfs) { return Get<Header>(pdfs).FileType; }
    public static int dfsGetDataType(IntPtr pdfs) { return Get<Header>(pdfs).DataType; }
    public static int dfsSetDataType(IntPtr pdfs, int data_type) { Get<Header>(pdfs).DataType = data_type; return F_NO_ERROR; }
    public static byte dfsGetDeleteValByte(IntPtr pdfs) { return Get<Header>(pdfs).DelByte; }
    public static double dfsGetDeleteValDouble(IntPtr pdfs) { return Get<Header>(pdfs).DelDouble; }
    public static float dfsGetDeleteValFloat(IntPtr pdfs) { return Get<Header>(pdfs).DelFloat; }
    public static int dfsGetDeleteValInt(IntPtr pdfs) { return Get<Header>(pdfs).DelInt; }
    public static uint dfsGetDeleteValUnsignedInt(IntPtr pdfs) { return Get<Header>(pdfs).DelUInt; }
    public static int dfsSetDeleteValByte(IntPtr pdfs, byte v) { Get<Header>(pdfs).DelByte = v; return F_NO_ERROR; }
    public static int dfsSetDeleteValDouble(IntPtr pdfs, double v) { Get<Header>(pdfs).DelDouble = v; return F_NO_ERROR; }
    public static int dfsSetDeleteValFloat(IntPtr pdfs, float v) { Get<Header>(pdfs).DelFloat = v; return F_NO_ERROR; }
    public static int dfsSetDeleteValInt(IntPtr pdfs, int v) { Get<Header>(pdfs).DelInt = v; return F_NO_ERROR; }
    public static int dfsSetDeleteValUnsignedInt(IntPtr pdfs, uint v) { Get<Header>(pdfs).DelUInt = v; return F_NO_ERROR; }

    public static int dfsGetGeoInfoType(IntPtr pdfs) { return Get<Header>(pdfs).GeoType; }

    public static int dfsGetGeoInfoUTMProj(IntPtr pdfs, ref IntPtr projection, out double lon0, out double lat0, out double orientation)
    {
      var h = Get<Header>(pdfs);
      projection = Str(h.Projection);
      lon0 = h.Lon0;
      lat0 = h.Lat0;
      orientation = h.Orientation;
      return F_NO_ERROR;
    }

    public static int dfsSetGeoInfoUTMProj(IntPtr pdfs, string projection_id, double lon0, double lat0, double orientation)
    {
      var h = Get<Header>(pdfs);
      h.GeoType = 1;
      h.Projection = projection_id ?? string.Empty;
      h.Lon0 = lon0;
      h.Lat0 = lat0;
      h.Orientation = orientation;
      return F_NO_ERROR;
    }

    public static int dfsUpdateGeoInfoUTMProj(IntPtr pdfs, string projection_id, double lon0, double lat0, double orientation)
    {
      return dfsSetGeoInfoUTMProj(pdfs, projection_id, lon0, lat0, orientation);
    }

    public static int dfsSetGeoInfoUndefined(IntPtr pdfs)
    {
      var h = Get<Header>(pdfs);
      h.GeoType = 0;
      h.Projection = string.Empty;
      h.Lon0 = h.Lat0 = h.Orientation = 0;
      return F_NO_ERROR;
    }

    #endregion

    #region Time axis

    public static int dfsGetTimeAxisType(IntPtr pdfs) { return Get<Header>(pdfs).TimeType; }

    private static int StepCount(Header h)
    {
      if (h.TimeStepCount != null)
        return h.TimeStepCount();
      return h.NumberOfTimeSteps < 0 ? 0 : h.NumberOfTimeSteps;
    }

    public static int dfsSetNumberOfTimeSteps(IntPtr pdfs, int numberOfTimeSteps)
    {
      Get<Header>(pdfs).NumberOfTimeSteps = numberOfTimeSteps;
      return F_NO_ERROR;
    }

    public static int dfsSetTimeStartEnd(IntPtr pdfs, double startTimeOffset, double timeSpan)
    {
      var h = Get<Header>(pdfs);
      h.TStart = startTimeOffset;
      h.TSpan = timeSpan;
      return F_NO_ERROR;
    }

    public static int dfsGetEqTimeAxis(IntPtr pdfs, out int unit, ref IntPtr unitText, out double tstart, out double tstep, out int tnum, out int tindex)
    {
      var h = Get<Header>(pdfs);
      unit = h.TimeUnit;
      unitText = Str(((eumUnit)h.TimeUnit).ToString());
      tstart = h.TStart;
      tstep = h.TStep;
      tnum = StepCount(h);
      tindex = h.TIndex;
      return h.TimeType == 1 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsGetNeqTimeAxis(IntPtr pdfs, out int unit, ref IntPtr unitText, out double tstart, out double tspan, out int tnum, out int tindex)
    {
      var h = Get<Header>(pdfs);
      unit = h.TimeUnit;
      unitText = Str(((eumUnit)h.TimeUnit).ToString());
      tstart = h.TStart;
      tspan = h.TSpan;
      tnum = StepCount(h);
      tindex = h.TIndex;
      return h.TimeType == 2 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetEqTimeAxis(IntPtr pdfs, int unit, double tstart, double tstep, int tindex)
    {
      var h = Get<Header>(pdfs);
      h.TimeType = 1;
      h.TimeUnit = unit;
      h.TStart = tstart;
      h.TStep = tstep;
      h.TIndex = tindex;
      return F_NO_ERROR;
    }

    public static int dfsSetNeqTimeAxis(IntPtr pdfs, int unit, double tstart, int tindex)
    {
      var h = Get<Header>(pdfs);
      h.TimeType = 2;
      h.TimeUnit = unit;
      h.TStart = tstart;
      h.TIndex = tindex;
      return F_NO_ERROR;
    }

    public static int dfsGetEqCalendarAxis(IntPtr pdfs, ref IntPtr date, ref IntPtr time, out int unit, ref IntPtr unitText, out double tstart, out double tstep, out int tnum, out int tindex)
    {
      var h = Get<Header>(pdfs);
      date = Str(h.StartDate);
      time = Str(h.StartTime);
      unit = h.TimeUnit;
      unitText = Str(((eumUnit)h.TimeUnit).ToString());
      tstart = h.TStart;
      tstep = h.TStep;
      tnum = StepCount(h);
      tindex = h.TIndex;
      return h.TimeType == 3 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsGetNeqCalendarAxis(IntPtr pdfs, ref IntPtr date, ref IntPtr time, out int unit, ref IntPtr unitText, out double tstart, out double tspan, out int tnum, out int tindex)
    {
      var h = Get<Header>(pdfs);
      date = Str(h.StartDate);
      time = Str(h.StartTime);
      unit = h.TimeUnit;
      unitText = Str(((eumUnit)h.TimeUnit).ToString());
      tstart = h.TStart;
      tspan = h.TSpan;
      tnum = StepCount(h);
      tindex = h.TIndex;
      return h.TimeType == 4 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetEqCalendarAxis(IntPtr pdfs, string date, string time, int unit, double tstart, double tstep, int tindex)
    {
      int rc = CheckDateTime(date, time);
      if (rc != F_NO_ERROR)
        return rc;
      var h = Get<Header>(pdfs);
      h.TimeType = 3;
      h.StartDate = date;
      h.StartTime = time;
      h.TimeUnit = unit;
      h.TStart = tstart;
      h.TStep = tstep;
      h.TIndex = tindex;
      return F_NO_ERROR;
    }

    public static int dfsSetNeqCalendarAxis(IntPtr pdfs, string date, string time, int unit, double tstart, int tindex)
    {
      int rc = CheckDateTime(date, time);
      if (rc != F_NO_ERROR)
        return rc;
      var h = Get<Header>(pdfs);
      h.TimeType = 4;
      h.StartDate = date;
      h.StartTime = time;
      h.TimeUnit = unit;
      h.TStart = tstart;
      h.TIndex = tindex;
      return F_NO_ERROR;
    }

    private static int CheckDateTime(string date, string time)
    {
      if (date == null || date.Length != 10 || date[4] != '-' || date[7] != '-')
        return 2011;
      if (time == null || time.Length < 8 || time[2] != ':' || time[5] != ':')
        return 2012;
      return F_NO_ERROR;
    }

    #endregion

    #region Items

    public static IntPtr dfsItemD(IntPtr pdfs, int item_no)
    {
      var h = Get<Header>(pdfs);
      if (h == null || item_no < 1 || item_no > h.Items.Count)
        return IntPtr.Zero;
      return ItemHandle(h.Items[item_no - 1]);
    }

    public static IntPtr dfsItemS(IntPtr pvec)
    {
      var v = Get<StaticVec>(pvec);
      return v == null ? IntPtr.Zero : ItemHandle(v.Item);
    }

    public static int dfsGetNoOfItems(IntPtr pdfs) { return Get<Header>(pdfs).Items.Count; }

    public static int dfsGetItemInfo_(IntPtr item, out int item_type, ref IntPtr name, ref IntPtr unit, out int data_type)
    {
      var it = Get<Item>(item);
      item_type = it.ItemType;
      name = Str(it.Name);
      unit = Str(((eumUnit)it.Unit).ToString());
      data_type = it.DataType;
      return F_NO_ERROR;
    }

    public static int dfsSetItemInfo_(IntPtr pdfs, IntPtr item, int item_type, string name, string unit, int data_type)
    {
      var it = Get<Item>(item);
      it.ItemType = item_type;
      it.Name = name ?? string.Empty;
      eumUnit u;
      if (Enum.TryParse(unit, out u))
        it.Unit = (int)u;
      it.DataType = data_type;
      return F_NO_ERROR;
    }

    public static int dfsGetItemInfo(IntPtr item, out int item_type, ref IntPtr type_text, ref IntPtr name, out int unit, ref IntPtr unit_text, out int data_type)
    {
      var it = Get<Item>(item);
      item_type = it.ItemType;
      type_text = Str(((eumItem)it.ItemType).ToString());
      name = Str(it.Name);
      unit = it.Unit;
      unit_text = Str(((eumUnit)it.Unit).ToString());
      data_type = it.DataType;
      return F_NO_ERROR;
    }

    public static int dfsSetItemInfo(IntPtr pdfs, IntPtr item, int item_type, string name, int unit, int data_type)
    {
      var it = Get<Item>(item);
      if (it == null)
        return F_ERR_ITEMNO;
      if (SystemType(data_type) == null)
        return F_ERR_DTYPE;
      it.ItemType = item_type;
      it.Name = name ?? string.Empty;
      it.Unit = unit;
      it.DataType = data_type;
      return F_NO_ERROR;
    }

    public static int dfsUpdateItemInfo(IntPtr pdfs, IntPtr item, int item_type, string name, int unit)
    {
      var it = Get<Item>(item);
      it.ItemType = item_type;
      it.Name = name ?? string.Empty;
      it.Unit = unit;
      return F_NO_ERROR;
    }

    public static int dfsRqItemUnit_(IntPtr item, int unit)
    {
      return Get<Item>(item).Unit;
    }

    public static int dfsSetItemUnitConversion(IntPtr item, int type, int unit)
    {
      var it = Get<Item>(item);
      it.ConvType = type;
      it.ConvUnit = unit;
      return F_NO_ERROR;
    }

    public static int dfsSetItemAxisUnitConversion(IntPtr item, int type, int unit)
    {
      var it = Get<Item>(item);
      it.AxisConvType = type;
      it.AxisConvUnit = unit;
      return F_NO_ERROR;
    }

    public static int dfsGetItemUnitConversion(IntPtr item, out int type, out int unit)
    {
      var it = Get<Item>(item);
      type = it.ConvType;
      unit = it.ConvUnit;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisUnitConversion(IntPtr item, out int type, out int unit)
    {
      var it = Get<Item>(item);
      type = it.AxisConvType;
      unit = it.AxisConvUnit;
      return F_NO_ERROR;
    }

    public static int dfsGetItemValueType(IntPtr item, out int value_type)
    {
      value_type = Get<Item>(item).ValueType;
      return F_NO_ERROR;
    }

    public static int dfsSetItemValueType(IntPtr item, int value_type)
    {
      Get<Item>(item).ValueType = value_type;
      return F_NO_ERROR;
    }

    public static int dfsGetNoAssocStatic(IntPtr pdfs, int item_no)
    {
      var h = Get<Header>(pdfs);
      return item_no < 1 || item_no > h.Items.Count ? 0 : h.Items[item_no - 1].AssocStatic.Count;
    }

    public static int dfsGetAssocStatic(IntPtr pdfs, int item_no, int staSeqNo, out int staItNo)
    {
      staItNo = 0;
      var h = Get<Header>(pdfs);
      if (item_no < 1 || item_no > h.Items.Count)
        return F_ERR_ITEMNO;
      var list = h.Items[item_no - 1].AssocStatic;
      if (staSeqNo < 1 || staSeqNo > list.Count)
        return F_ERR_INDEX;
      staItNo = list[staSeqNo - 1];
      return F_NO_ERROR;
    }

    public static int dfsSetAssocStatic(IntPtr pdfs, int item_no, int staItNo)
    {
      var h = Get<Header>(pdfs);
      if (item_no < 1 || item_no > h.Items.Count)
        return F_ERR_ITEMNO;
      h.Items[item_no - 1].AssocStatic.Add(staItNo);
      return F_NO_ERROR;
    }

    public static ulong dfsGetItemElements(IntPtr item) { return (ulong)Get<Item>(item).Elements; }

    public static ulong dfsGetUsedItemElements(IntPtr item) { return (ulong)Get<Item>(item).Elements; }

    public static uint dfsGetItemXYZSize(IntPtr item) { return (uint)Get<Item>(item).Elements; }

    public static uint dfsGetItemXYSize(IntPtr item)
    {
      var it = Get<Item>(item);
      return (uint)(Math.Max(it.J, 1) * Math.Max(it.K, 1));
    }

    public static uint dfsGetItemXSize(IntPtr item) { return (uint)Math.Max(Get<Item>(item).J, 1); }

    public static uint dfsGetItemBytes(IntPtr item)
    {
      var it = Get<Item>(item);
      return (uint)(it.Elements * Marshal.SizeOf(SystemType(it.DataType) ?? typeof(float)));
    }

    public static uint dfsGetUsedItemBytes(IntPtr item) { return dfsGetItemBytes(item); }

    public static int dfsGetItemRefCoords(IntPtr item, out float x, out float y, out float z)
    {
      var it = Get<Item>(item);
      x = it.RefX; y = it.RefY; z = it.RefZ;
      return F_NO_ERROR;
    }

    public static int dfsSetItemRefCoords(IntPtr item, float x, float y, float z)
    {
      var it = Get<Item>(item);
      it.RefX = x; it.RefY = y; it.RefZ = z;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisOrientation(IntPtr item, out float alpha, out float phi, out float theta)
    {
      var it = Get<Item>(item);
      alpha = it.Alpha; phi = it.Phi; theta = it.Theta;
      return F_NO_ERROR;
    }

    public static int dfsSetItemAxisOrientation(IntPtr item, float alpha, float phi, float theta)
    {
      var it = Get<Item>(item);
      it.Alpha = alpha; it.Phi = phi; it.Theta = theta;
      return F_NO_ERROR;
    }

    public static int dfsGetItemStatsGlobal(IntPtr item, out double min, out double max, out int no_of_del_values)
    {
      // Computed from the item's values in all time steps; delete values are only counted.
      var it = Get<Item>(item);
      Header h = it.File.Header;
      int index = h.Items.IndexOf(it);
      double del = it.DataType == 1 ? h.DelFloat : it.DataType == 2 ? h.DelDouble : it.DataType == 3 ? h.DelByte : it.DataType == 4 ? h.DelInt : it.DataType == 5 ? h.DelUInt : double.NaN;
      min = double.MaxValue;
      max = double.MinValue;
      no_of_del_values = 0;
      foreach (Array[] step in it.File.Steps)
        foreach (object value in step[index])
        {
          double v = Convert.ToDouble(value);
          if (v == del)
            no_of_del_values++;
          else
          {
            min = Math.Min(min, v);
            max = Math.Max(max, v);
          }
        }
      return F_NO_ERROR;
    }

    public static int dfsGetItemStatsType(IntPtr pdfs) { return Get<Header>(pdfs).StatType; }

    public static int dfsGetItemStats(IntPtr pdfs, int item_no, int cOff, out double min, out double max, out double mean, out double st_dev, out double auto_corr, out int no_of_values, out int no_of_del_values, out int no_of_pairs)
    {
      min = max = mean = st_dev = auto_corr = 0;
      no_of_values = no_of_del_values = no_of_pairs = 0;
      return F_ERR_ITEMNO;
    }

    public static int dfsIsItemCompressed(IntPtr item, out int n_rec_size)
    {
      n_rec_size = 0;
      return 0;
    }

    public static void dfsItemEnableCompression(IntPtr pdfs)
    {
    }

    #endregion

    #region Spatial axes

    public static int dfsGetItemAxisType(IntPtr item) { return Get<Item>(item).AxisType; }

    public static int dfsGetItemDim(IntPtr item)
    {
      switch (Get<Item>(item).AxisType)
      {
        case 1: return 0;
        case 2: case 3: case 4: return 1;
        case 5: case 6: case 7: case 12: return 2;
        case 8: case 9: case 10: case 13: return 3;
        case 11: return 4;
        default: return -1;
      }
    }

    public static int dfsGetItemGeometryType(IntPtr item) { return Get<Item>(item).AxisType; }

    public static int dfsGetItemGeometryUnit(IntPtr item) { return Get<Item>(item).AxisUnit; }

    private static Item SetAxis(IntPtr item, int type, int unit, int j, int k, int l, int m)
    {
      var it = Get<Item>(item);
      it.AxisType = type;
      it.AxisUnit = unit;
      it.J = j; it.K = k; it.L = l; it.M = m;
      it.Coords = null;
      it.Xc = it.Yc = it.Zc = null;
      it.X0 = it.Y0 = it.Z0 = it.F0 = 0;
      it.Dx = it.Dy = it.Dz = it.Df = 0;
      return it;
    }

    private static float AxF(Item it, float v, bool step) { return (float)AxisValue(it, v, step); }

    public static int dfsSetItemAxisEqD0(IntPtr item, int unit)
    {
      SetAxis(item, 1, unit, 0, 0, 0, 0);
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisEqD0(IntPtr item, out int unit, ref IntPtr unitText)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      return it.AxisType == 1 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisEqD1(IntPtr item, int unit, int j, float x0, float dx)
    {
      var it = SetAxis(item, 2, unit, j, 0, 0, 0);
      it.X0 = x0; it.Dx = dx;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisEqD1(IntPtr item, out int unit, ref IntPtr unitText, out int j, out float x0, out float dx)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J;
      x0 = AxF(it, it.X0, false);
      dx = AxF(it, it.Dx, true);
      return it.AxisType == 2 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisEqD2(IntPtr item, int unit, int j, int k, float x0, float y0, float dx, float dy)
    {
      var it = SetAxis(item, 5, unit, j, k, 0, 0);
      it.X0 = x0; it.Y0 = y0; it.Dx = dx; it.Dy = dy;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisEqD2(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, out float x0, out float y0, out float dx, out float dy)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K;
      x0 = AxF(it, it.X0, false); y0 = AxF(it, it.Y0, false);
      dx = AxF(it, it.Dx, true); dy = AxF(it, it.Dy, true);
      return it.AxisType == 5 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisEqD3(IntPtr item, int unit, int j, int k, int l, float x0, float y0, float z0, float dx, float dy, float dz)
    {
      var it = SetAxis(item, 8, unit, j, k, l, 0);
      it.X0 = x0; it.Y0 = y0; it.Z0 = z0; it.Dx = dx; it.Dy = dy; it.Dz = dz;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisEqD3(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, out int l, out float x0, out float y0, out float z0, out float dx, out float dy, out float dz)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K; l = it.L;
      x0 = AxF(it, it.X0, false); y0 = AxF(it, it.Y0, false); z0 = AxF(it, it.Z0, false);
      dx = AxF(it, it.Dx, true); dy = AxF(it, it.Dy, true); dz = AxF(it, it.Dz, true);
      return it.AxisType == 8 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisEqD4(IntPtr item, int unit, int j, int k, int l, int m, float x0, float y0, float z0, float f0, float dx, float dy, float dz, float df)
    {
      var it = SetAxis(item, 11, unit, j, k, l, m);
      it.X0 = x0; it.Y0 = y0; it.Z0 = z0; it.F0 = f0; it.Dx = dx; it.Dy = dy; it.Dz = dz; it.Df = df;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisEqD4(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, out int l, out int m, out float x0, out float y0, out float z0, out float f0, out float dx, out float dy, out float dz, out float df)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K; l = it.L; m = it.M;
      x0 = AxF(it, it.X0, false); y0 = AxF(it, it.Y0, false); z0 = AxF(it, it.Z0, false); f0 = it.F0;
      dx = AxF(it, it.Dx, true); dy = AxF(it, it.Dy, true); dz = AxF(it, it.Dz, true); df = it.Df;
      return it.AxisType == 11 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisNeqD1(IntPtr item, int unit, int j, Coords[] coords, bool coords_copy)
    {
      if (coords == null || coords.Length < j)
        return F_ERR_SIZE;
      var it = SetAxis(item, 3, unit, j, 0, 0, 0);
      it.Coords = new Coords[j];
      Array.Copy(coords, it.Coords, j);
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisNeqD1(IntPtr item, out int unit, ref IntPtr unitText, out int j, ref IntPtr coords)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J;
      int size = Marshal.SizeOf(typeof(Coords));
      var values = it.Coords ?? new Coords[0];
      coords = Slot(0, size * values.Length);
      for (int i = 0; i < values.Length; i++)
      {
        var c = new Coords(AxF(it, values[i].X, false), AxF(it, values[i].Y, false), AxF(it, values[i].Z, false));
        Marshal.StructureToPtr(c, (IntPtr)((long)coords + i * size), false);
      }
      return it.AxisType == 3 ? F_NO_ERROR : F_ERR_AXIS;
    }

    private static double[] CopyOf(double[] a, int n)
    {
      if (a == null || a.Length < n)
        return null;
      var r = new double[n];
      Array.Copy(a, r, n);
      return r;
    }

    public static int dfsSetItemAxisNeqD2(IntPtr item, int unit, int j, int k, double[] xcoords, double[] ycoords, bool coords_copy)
    {
      var x = CopyOf(xcoords, j + 1);
      var y = CopyOf(ycoords, k + 1);
      if (x == null || y == null)
        return F_ERR_SIZE;
      var it = SetAxis(item, 6, unit, j, k, 0, 0);
      it.Xc = x; it.Yc = y;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisNeqD2(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, ref IntPtr x, ref IntPtr y)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K;
      x = ToSlot(0, AxisValues(it, it.Xc));
      y = ToSlot(1, AxisValues(it, it.Yc));
      return it.AxisType == 6 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisNeqD3(IntPtr item, int unit, int j, int k, int l, double[] xcoords, double[] ycoords, double[] zcoords, bool coords_copy)
    {
      var x = CopyOf(xcoords, j + 1);
      var y = CopyOf(ycoords, k + 1);
      var z = CopyOf(zcoords, l + 1);
      if (x == null || y == null || z == null)
        return F_ERR_SIZE;
      var it = SetAxis(item, 9, unit, j, k, l, 0);
      it.Xc = x; it.Yc = y; it.Zc = z;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisNeqD3(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, out int l, ref IntPtr x, ref IntPtr y, ref IntPtr z)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K; l = it.L;
      x = ToSlot(0, AxisValues(it, it.Xc));
      y = ToSlot(1, AxisValues(it, it.Yc));
      z = ToSlot(2, AxisValues(it, it.Zc));
      return it.AxisType == 9 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisCurveLinearD2(IntPtr item, int unit, int j, int k, double[] xcoords, double[] ycoords, bool coords_copy)
    {
      int n = (j + 1) * (k + 1);
      var x = CopyOf(xcoords, n);
      var y = CopyOf(ycoords, n);
      if (x == null || y == null)
        return F_ERR_SIZE;
      var it = SetAxis(item, 12, unit, j, k, 0, 0);
      it.Xc = x; it.Yc = y;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisCurveLinearD2(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, ref IntPtr x, ref IntPtr y)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K;
      x = ToSlot(0, AxisValues(it, it.Xc));
      y = ToSlot(1, AxisValues(it, it.Yc));
      return it.AxisType == 12 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisCurveLinearD3(IntPtr item, int unit, int j, int k, int l, double[] xcoords, double[] ycoords, double[] zcoords, bool coords_copy)
    {
      int n = (j + 1) * (k + 1) * (l + 1);
      var x = CopyOf(xcoords, n);
      var y = CopyOf(ycoords, n);
      var z = CopyOf(zcoords, n);
      if (x == null || y == null || z == null)
        return F_ERR_SIZE;
      var it = SetAxis(item, 13, unit, j, k, l, 0);
      it.Xc = x; it.Yc = y; it.Zc = z;
      return F_NO_ERROR;
    }

    public static int dfsGetItemAxisCurveLinearD3(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, out int l, ref IntPtr x, ref IntPtr y, ref IntPtr z)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit;
      unitText = Str(((eumUnit)it.AxisUnit).ToString());
      j = it.J; k = it.K; l = it.L;
      x = ToSlot(0, AxisValues(it, it.Xc));
      y = ToSlot(1, AxisValues(it, it.Yc));
      z = ToSlot(2, AxisValues(it, it.Zc));
      return it.AxisType == 13 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsSetItemAxisTvarD1(IntPtr item, int unit, int j) { SetAxis(item, 4, unit, j, 0, 0, 0); return F_NO_ERROR; }
    public static int dfsSetItemAxisTvarD2(IntPtr item, int unit, int j, int k) { SetAxis(item, 7, unit, j, k, 0, 0); return F_NO_ERROR; }
    public static int dfsSetItemAxisTvarD3(IntPtr item, int unit, int j, int k, int l) { SetAxis(item, 10, unit, j, k, l, 0); return F_NO_ERROR; }

    public static int dfsGetItemAxisTvarD1(IntPtr item, out int unit, ref IntPtr unitText, out int j)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit; unitText = Str(((eumUnit)it.AxisUnit).ToString()); j = it.J;
      return it.AxisType == 4 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsGetItemAxisTvarD2(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit; unitText = Str(((eumUnit)it.AxisUnit).ToString()); j = it.J; k = it.K;
      return it.AxisType == 7 ? F_NO_ERROR : F_ERR_AXIS;
    }

    public static int dfsGetItemAxisTvarD3(IntPtr item, out int unit, ref IntPtr unitText, out int j, out int k, out int l)
    {
      var it = Get<Item>(item);
      unit = it.AxisUnit; unitText = Str(((eumUnit)it.AxisUnit).ToString()); j = it.J; k = it.K; l = it.L;
      return it.AxisType == 10 ? F_NO_ERROR : F_ERR_AXIS;
    }

    #endregion

    #region Custom blocks

    private static int AddBlock(IntPtr pdfs, int data_type, string name, int n, Array data)
    {
      var h = Get<Header>(pdfs);
      if (SystemType(data_type) == null)
        return F_ERR_DTYPE;
      if (data.Length < n)
        return F_ERR_SIZE;
      Array copy = Array.CreateInstance(SystemType(data_type), n);
      Array.Copy(data, copy, n);
      var block = new CustomBlock { DataType = data_type, Name = name ?? string.Empty, Data = copy };
      if (h.Blocks.Count > 0)
        h.Blocks[h.Blocks.Count - 1].Next = block;
      h.Blocks.Add(block);
      return F_NO_ERROR;
    }

    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, IntPtr data)
    {
      if (SystemType(data_type) == null)
        return F_ERR_DTYPE;
      return AddBlock(pdfs, data_type, name, n, FromPointer(data, data_type, n));
    }

    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, float[] data) { return AddBlock(pdfs, data_type, name, n, data); }
    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, double[] data) { return AddBlock(pdfs, data_type, name, n, data); }
    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, byte[] data) { return AddBlock(pdfs, data_type, name, n, data); }
    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, int[] data) { return AddBlock(pdfs, data_type, name, n, data); }
    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, uint[] data) { return AddBlock(pdfs, data_type, name, n, data); }
    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, short[] data) { return AddBlock(pdfs, data_type, name, n, data); }
    public static int dfsAddCustomBlock(IntPtr pdfs, int data_type, string name, int n, ushort[] data) { return AddBlock(pdfs, data_type, name, n, data); }

    public static int dfsGetCustomBlockRef(IntPtr pdfs, out IntPtr pblock)
    {
      var h = Get<Header>(pdfs);
      pblock = IntPtr.Zero;
      if (h.Blocks.Count > 0)
      {
        var b = h.Blocks[0];
        if (b.Handle == IntPtr.Zero)
          b.Handle = NewHandle(b);
        pblock = b.Handle;
      }
      return F_NO_ERROR;
    }

    public static int dfsGetCustomBlock(IntPtr pblock, out int data_type, ref IntPtr name, out int n, ref IntPtr data, out IntPtr next)
    {
      var b = Get<CustomBlock>(pblock);
      data_type = b.DataType;
      name = Str(b.Name);
      n = b.Data.Length;
      data = Slot(3, Marshal.SizeOf(SystemType(b.DataType)) * n);
      ToPointer(b.Data, data);
      next = IntPtr.Zero;
      if (b.Next != null)
      {
        if (b.Next.Handle == IntPtr.Zero)
          b.Next.Handle = NewHandle(b.Next);
        next = b.Next.Handle;
      }
      return F_NO_ERROR;
    }

    #endregion

    #region Static items

    public static int dfsStaticCreate(out IntPtr pvec)
    {
      pvec = NewHandle(new StaticVec());
      return F_NO_ERROR;
    }

    public static int dfsStaticDestroy(ref IntPtr pvec)
    {
      var v = Get<StaticVec>(pvec);
      if (v != null)
        FreeHandle(ref v.Item.Handle);
      FreeHandle(ref pvec);
      return F_NO_ERROR;
    }

    public static int dfsStaticSetHeader(IntPtr pdfs, IntPtr item)
    {
      return F_NO_ERROR;
    }

    public static IntPtr dfsStaticRead(IntPtr fp, out int nerr)
    {
      var f = Get<FileData>(fp);
      nerr = F_NO_ERROR;
      if (f == null)
      {
        nerr = F_ERR_READ;
        return IntPtr.Zero;
      }
      // Past the last static item nothing is returned and no error is raised.
      if (f.StaticIndex < 0 || f.StaticIndex >= f.Statics.Count)
        return IntPtr.Zero;
      var stored = f.Statics[f.StaticIndex++];
      var v = new StaticVec { Item = stored.Item.Copy(), Data = (Array)stored.Data.Clone() };
      return NewHandle(v);
    }

    public static int dfsStaticSkip(IntPtr fp)
    {
      var f = Get<FileData>(fp);
      if (f.StaticIndex >= f.Statics.Count)
        return F_END_OF_FILE;
      f.StaticIndex++;
      return F_NO_ERROR;
    }

    private static int StaticWrite(IntPtr pvec, IntPtr fp, Array data)
    {
      var v = Get<StaticVec>(pvec);
      var f = Get<FileData>(fp);
      if (f == null || v == null)
        return F_ERR_WRITE;
      if (f.Mode == Mode.Read)
        return F_ERR_READONLY;
      int n = v.Item.Elements;
      Type t = SystemType(v.Item.DataType);
      if (t == null || data.GetType().GetElementType() != t)
        return F_ERR_DTYPE;
      if (data.Length < n)
        return F_ERR_SIZE;
      Array copy = Array.CreateInstance(t, n);
      Array.Copy(data, copy, n);
      ConvertValues(f.Header, v.Item, copy, true);
      var stored = new StaticVec { Item = v.Item.Copy(), Data = copy };
      if (f.StaticIndex >= 0 && f.StaticIndex < f.Statics.Count)
        f.Statics[f.StaticIndex] = stored;
      else
        f.Statics.Add(stored);
      f.StaticIndex = f.Statics.IndexOf(stored) + 1;
      v.Data = (Array)copy.Clone();
      return F_NO_ERROR;
    }

    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, IntPtr data)
    {
      var v = Get<StaticVec>(pvec);
      return StaticWrite(pvec, fp, FromPointer(data, v.Item.DataType, v.Item.Elements));
    }

    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, float[] data) { return StaticWrite(pvec, fp, data); }
    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, double[] data) { return StaticWrite(pvec, fp, data); }
    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, byte[] data) { return StaticWrite(pvec, fp, data); }
    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, int[] data) { return StaticWrite(pvec, fp, data); }
    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, uint[] data) { return StaticWrite(pvec, fp, data); }
    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, short[] data) { return StaticWrite(pvec, fp, data); }
    public static int dfsStaticWrite(IntPtr pvec, IntPtr fp, ushort[] data) { return StaticWrite(pvec, fp, data); }

    private static int StaticGetData(IntPtr pvec, Array data)
    {
      var v = Get<StaticVec>(pvec);
      if (v == null || v.Data == null)
        return F_ERR_READ;
      if (data.GetType().GetElementType() != v.Data.GetType().GetElementType())
        return F_ERR_DTYPE;
      if (data.Length < v.Data.Length)
        return F_ERR_SIZE;
      Array.Copy(v.Data, data, v.Data.Length);
      ConvertValues(null, v.Item, data, false);
      return F_NO_ERROR;
    }

    public static int dfsStaticGetData(IntPtr pvec, IntPtr data)
    {
      var v = Get<StaticVec>(pvec);
      if (v == null || v.Data == null)
        return F_ERR_READ;
      Array copy = (Array)v.Data.Clone();
      ConvertValues(null, v.Item, copy, false);
      ToPointer(copy, data);
      return F_NO_ERROR;
    }

    public static int dfsStaticGetData(IntPtr pvec, float[] data) { return StaticGetData(pvec, data); }
    public static int dfsStaticGetData(IntPtr pvec, double[] data) { return StaticGetData(pvec, data); }
    public static int dfsStaticGetData(IntPtr pvec, byte[] data) { return StaticGetData(pvec, data); }
    public static int dfsStaticGetData(IntPtr pvec, int[] data) { return StaticGetData(pvec, data); }
    public static int dfsStaticGetData(IntPtr pvec, uint[] data) { return StaticGetData(pvec, data); }
    public static int dfsStaticGetData(IntPtr pvec, short[] data) { return StaticGetData(pvec, data); }
    public static int dfsStaticGetData(IntPtr pvec, ushort[] data) { return StaticGetData(pvec, data); }

    #endregion

    #region Positioning

    public static int dfsFindBlockStatic(IntPtr pdfs, IntPtr fp)
    {
      Get<FileData>(fp).StaticIndex = 0;
      return F_NO_ERROR;
    }

    public static int dfsFindItemStatic(IntPtr pdfs, IntPtr fp, int item_no)
    {
      var f = Get<FileData>(fp);
      // One past the last static item is allowed, where a read returns nothing.
      if (item_no < 1 || item_no > f.Statics.Count + 1)
        return F_FAIL_ILLEGEAL_ITEM;
      f.StaticIndex = item_no - 1;
      return F_NO_ERROR;
    }

    public static int dfsFindBlockDynamic(IntPtr pdfs, IntPtr fp)
    {
      var f = Get<FileData>(fp);
      f.TimeStep = 0;
      f.ItemNo = 1;
      return F_NO_ERROR;
    }

    public static int dfsFindItemDynamic(IntPtr pdfs, IntPtr fp, int tstep_index, int item_no)
    {
      var f = Get<FileData>(fp);
      if (item_no < 1 || item_no > f.Header.Items.Count)
        return F_FAIL_ILLEGEAL_ITEM;
      // One time step past the end is allowed, where the next write appends.
      if (tstep_index < 0 || tstep_index > f.Steps.Count)
        return F_FAIL_ILLEGEAL_TSTEP;
      f.TimeStep = tstep_index;
      f.ItemNo = item_no;
      return F_NO_ERROR;
    }

    public static int dfsFindTimeStep(IntPtr pdfs, IntPtr fp, int tstep_no)
    {
      return dfsFindItemDynamic(pdfs, fp, tstep_no, 1);
    }

    private static void Advance(FileData f)
    {
      f.ItemNo++;
      if (f.ItemNo > f.Header.Items.Count)
      {
        f.ItemNo = 1;
        f.TimeStep++;
      }
    }

    public static int dfsSkipItem(IntPtr pdfs, IntPtr fp)
    {
      var f = Get<FileData>(fp);
      if (f.TimeStep >= f.Steps.Count)
        return F_END_OF_FILE;
      Advance(f);
      return F_NO_ERROR;
    }

    public static int dfsSkipTimeStep(IntPtr pdfs, IntPtr fp)
    {
      var f = Get<FileData>(fp);
      if (f.TimeStep >= f.Steps.Count)
        return F_END_OF_FILE;
      f.TimeStep++;
      f.ItemNo = 1;
      return F_NO_ERROR;
    }

    #endregion

    #region Dynamic data

    private static int ReadItem(IntPtr fp, out double time, Array data, IntPtr dataPtr)
    {
      time = 0;
      var f = Get<FileData>(fp);
      if (f == null)
        return F_ERR_READ;
      if (f.TimeStep >= f.Steps.Count)
        return F_END_OF_FILE;
      var item = f.Header.Items[f.ItemNo - 1];
      Array stored = f.Steps[f.TimeStep][f.ItemNo - 1];
      Array copy = (Array)stored.Clone();
      ConvertValues(f.Header, item, copy, false);
      if (data != null)
      {
        if (data.GetType().GetElementType() != copy.GetType().GetElementType())
          return F_ERR_DTYPE;
        if (data.Length < copy.Length)
          return F_ERR_SIZE;
        Array.Copy(copy, data, copy.Length);
      }
      else
      {
        ToPointer(copy, dataPtr);
      }
      time = f.Times[f.TimeStep];
      Advance(f);
      return F_NO_ERROR;
    }

    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, IntPtr data) { return ReadItem(fp, out time, null, data); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, float[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, double[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, byte[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, int[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, uint[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, short[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }
    public static int dfsReadItemTimeStep(IntPtr pdfs, IntPtr fp, out double time, ushort[] data) { return ReadItem(fp, out time, data, IntPtr.Zero); }

    private static int WriteItem(IntPtr fp, double time, Array data)
    {
      var f = Get<FileData>(fp);
      if (f == null)
        return F_ERR_WRITE;
      if (f.Mode == Mode.Read)
        return F_ERR_READONLY;
      var item = f.Header.Items[f.ItemNo - 1];
      Type t = SystemType(item.DataType);
      if (data.GetType().GetElementType() != t)
        return F_ERR_DTYPE;
      int n = item.Elements;
      if (data.Length < n)
        return F_ERR_SIZE;
      if (f.TimeStep > f.Steps.Count)
        return F_FAIL_ILLEGEAL_TSTEP;
      if (f.TimeStep == f.Steps.Count)
      {
        // A new time step is started by its first item.
        if (f.ItemNo != 1)
          return F_FAIL_ILLEGEAL_ITEM;
        var step = new Array[f.Header.Items.Count];
        for (int i = 0; i < step.Length; i++)
        {
          var it = f.Header.Items[i];
          step[i] = Array.CreateInstance(SystemType(it.DataType), it.Elements);
        }
        f.Steps.Add(step);
        f.Times.Add(time);
      }
      Array copy = Array.CreateInstance(t, n);
      Array.Copy(data, copy, n);
      ConvertValues(f.Header, item, copy, true);
      f.Steps[f.TimeStep][f.ItemNo - 1] = copy;
      if (f.ItemNo == 1)
        f.Times[f.TimeStep] = time;
      Advance(f);
      return F_NO_ERROR;
    }

    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, IntPtr data)
    {
      var f = Get<FileData>(fp);
      var item = f.Header.Items[f.ItemNo - 1];
      return WriteItem(fp, time, FromPointer(data, item.DataType, item.Elements));
    }

    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, float[] data) { return WriteItem(fp, time, data); }
    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, double[] data) { return WriteItem(fp, time, data); }
    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, byte[] data) { return WriteItem(fp, time, data); }
    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, int[] data) { return WriteItem(fp, time, data); }
    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, uint[] data) { return WriteItem(fp, time, data); }
    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, short[] data) { return WriteItem(fp, time, data); }
    public static int dfsWriteItemTimeStep(IntPtr pdfs, IntPtr fp, double time, ushort[] data) { return WriteItem(fp, time, data); }

    #endregion

    #region File format

    private static void WriteArray(BinaryWriter w, Array a)
    {
      w.Write(a.Length);
      int size = Marshal.SizeOf(a.GetType().GetElementType());
      var bytes = new byte[size * a.Length];
      Buffer.BlockCopy(a, 0, bytes, 0, bytes.Length);
      w.Write(bytes);
    }

    private static Array ReadArray(BinaryReader r, int dataType)
    {
      int n = r.ReadInt32();
      Type t = SystemType(dataType);
      int size = Marshal.SizeOf(t);
      var bytes = r.ReadBytes(n * size);
      if (bytes.Length != n * size)
        throw new EndOfStreamException();
      Array a = Array.CreateInstance(t, n);
      Buffer.BlockCopy(bytes, 0, a, 0, bytes.Length);
      return a;
    }

    private static void WriteDoubles(BinaryWriter w, double[] a)
    {
      if (a == null)
      {
        w.Write(-1);
        return;
      }
      w.Write(a.Length);
      foreach (var d in a)
        w.Write(d);
    }

    private static double[] ReadDoubles(BinaryReader r)
    {
      int n = r.ReadInt32();
      if (n < 0)
        return null;
      var a = new double[n];
      for (int i = 0; i < n; i++)
        a[i] = r.ReadDouble();
      return a;
    }

    private static void WriteItem(BinaryWriter w, Item it)
    {
      w.Write(it.ItemType); w.Write(it.Name); w.Write(it.Unit); w.Write(it.DataType); w.Write(it.ValueType);
      w.Write(it.AxisType); w.Write(it.AxisUnit);
      w.Write(it.J); w.Write(it.K); w.Write(it.L); w.Write(it.M);
      w.Write(it.X0); w.Write(it.Y0); w.Write(it.Z0); w.Write(it.F0);
      w.Write(it.Dx); w.Write(it.Dy); w.Write(it.Dz); w.Write(it.Df);
      WriteDoubles(w, it.Xc); WriteDoubles(w, it.Yc); WriteDoubles(w, it.Zc);
      if (it.Coords == null)
        w.Write(-1);
      else
      {
        w.Write(it.Coords.Length);
        foreach (var c in it.Coords)
        {
          w.Write(c.X); w.Write(c.Y); w.Write(c.Z);
        }
      }
      w.Write(it.RefX); w.Write(it.RefY); w.Write(it.RefZ);
      w.Write(it.Alpha); w.Write(it.Phi); w.Write(it.Theta);
      w.Write(it.ConvType); w.Write(it.ConvUnit); w.Write(it.AxisConvType); w.Write(it.AxisConvUnit);
      w.Write(it.AssocStatic.Count);
      foreach (int s in it.AssocStatic)
        w.Write(s);
    }

    private static Item ReadItem(BinaryReader r)
    {
      var it = new Item();
      it.ItemType = r.ReadInt32(); it.Name = r.ReadString(); it.Unit = r.ReadInt32(); it.DataType = r.ReadInt32(); it.ValueType = r.ReadInt32();
      it.AxisType = r.ReadInt32(); it.AxisUnit = r.ReadInt32();
      it.J = r.ReadInt32(); it.K = r.ReadInt32(); it.L = r.ReadInt32(); it.M = r.ReadInt32();
      it.X0 = r.ReadSingle(); it.Y0 = r.ReadSingle(); it.Z0 = r.ReadSingle(); it.F0 = r.ReadSingle();
      it.Dx = r.ReadSingle(); it.Dy = r.ReadSingle(); it.Dz = r.ReadSingle(); it.Df = r.ReadSingle();
      it.Xc = ReadDoubles(r); it.Yc = ReadDoubles(r); it.Zc = ReadDoubles(r);
      int nc = r.ReadInt32();
      if (nc >= 0)
      {
        it.Coords = new Coords[nc];
        for (int i = 0; i < nc; i++)
          it.Coords[i] = new Coords(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
      }
      it.RefX = r.ReadSingle(); it.RefY = r.ReadSingle(); it.RefZ = r.ReadSingle();
      it.Alpha = r.ReadSingle(); it.Phi = r.ReadSingle(); it.Theta = r.ReadSingle();
      // Unit conversions are a setting of the open file, not of the stored data.
      r.ReadInt32(); r.ReadInt32(); r.ReadInt32(); r.ReadInt32();
      int na = r.ReadInt32();
      for (int i = 0; i < na; i++)
        it.AssocStatic.Add(r.ReadInt32());
      return it;
    }

    private static void WriteFile(Stream stream, FileData f)
    {
      var h = f.Header;
      var w = new BinaryWriter(stream);
      w.Write(Magic);
      w.Write(FormatVersion);
      w.Write(h.FileType); w.Write(h.Title); w.Write(h.AppTitle); w.Write(h.AppVersion); w.Write(h.DataType); w.Write(h.StatType);
      w.Write(h.DelFloat); w.Write(h.DelDouble); w.Write(h.DelByte); w.Write(h.DelInt); w.Write(h.DelUInt);
      w.Write(h.GeoType); w.Write(h.Projection); w.Write(h.Lon0); w.Write(h.Lat0); w.Write(h.Orientation);
      // A non-equidistant axis starts at its first time and spans to its last.
      double tstart = h.TStart;
      double tspan = h.TSpan;
      if (f.Times.Count > 0 && (h.TimeType == 2 || h.TimeType == 4))
      {
        tstart = f.Times[0];
        tspan = f.Times[f.Times.Count - 1] - f.Times[0];
      }
      w.Write(h.TimeType); w.Write(h.TimeUnit); w.Write(tstart); w.Write(h.TStep);
      w.Write(tspan); w.Write(h.TIndex); w.Write(h.StartDate); w.Write(h.StartTime);
      int nk = h.XKey == null ? 0 : h.XKey.Length;
      w.Write(nk);
      for (int i = 0; i < nk; i++)
      {
        w.Write(h.XKey[i]); w.Write(h.YKey[i]); w.Write(h.ZKey[i]);
      }
      w.Write(h.NumberOfTimeSteps);
      w.Write(h.Items.Count);
      foreach (var it in h.Items)
        WriteItem(w, it);
      w.Write(h.Blocks.Count);
      foreach (var b in h.Blocks)
      {
        w.Write(b.DataType); w.Write(b.Name);
        WriteArray(w, b.Data);
      }
      w.Write(f.Statics.Count);
      foreach (var s in f.Statics)
      {
        WriteItem(w, s.Item);
        WriteArray(w, s.Data);
      }
      w.Write(f.Steps.Count);
      for (int t = 0; t < f.Steps.Count; t++)
      {
        w.Write(f.Times[t]);
        foreach (var a in f.Steps[t])
          WriteArray(w, a);
      }
      w.Flush();
    }

    private static int ReadFile(Stream stream, out FileData f)
    {
      f = null;
      var r = new BinaryReader(stream);
      try
      {
        if (stream.CanSeek && stream.Length == 0)
          return F_ERR_READ;
        if (r.ReadString() != Magic)
          return F_ERR_TAG;
        if (r.ReadInt32() != FormatVersion)
          return F_ERR_TAG;
        var h = new Header();
        h.FileType = r.ReadInt32(); h.Title = r.ReadString(); h.AppTitle = r.ReadString(); h.AppVersion = r.ReadInt32(); h.DataType = r.ReadInt32(); h.StatType = r.ReadInt32();
        h.DelFloat = r.ReadSingle(); h.DelDouble = r.ReadDouble(); h.DelByte = r.ReadByte(); h.DelInt = r.ReadInt32(); h.DelUInt = r.ReadUInt32();
        h.GeoType = r.ReadInt32(); h.Projection = r.ReadString(); h.Lon0 = r.ReadDouble(); h.Lat0 = r.ReadDouble(); h.Orientation = r.ReadDouble();
        h.TimeType = r.ReadInt32(); h.TimeUnit = r.ReadInt32(); h.TStart = r.ReadDouble(); h.TStep = r.ReadDouble();
        h.TSpan = r.ReadDouble(); h.TIndex = r.ReadInt32(); h.StartDate = r.ReadString(); h.StartTime = r.ReadString();
        int nk = r.ReadInt32();
        if (nk > 0)
        {
          h.XKey = new int[nk]; h.YKey = new int[nk]; h.ZKey = new int[nk];
          for (int i = 0; i < nk; i++)
          {
            h.XKey[i] = r.ReadInt32(); h.YKey[i] = r.ReadInt32(); h.ZKey[i] = r.ReadInt32();
          }
        }
        h.NumberOfTimeSteps = r.ReadInt32();
        int ni = r.ReadInt32();
        for (int i = 0; i < ni; i++)
          h.Items.Add(ReadItem(r));
        int nb = r.ReadInt32();
        for (int i = 0; i < nb; i++)
        {
          var b = new CustomBlock { DataType = r.ReadInt32(), Name = r.ReadString() };
          b.Data = ReadArray(r, b.DataType);
          if (h.Blocks.Count > 0)
            h.Blocks[h.Blocks.Count - 1].Next = b;
          h.Blocks.Add(b);
        }
        var data = new FileData { Header = h };
        int ns = r.ReadInt32();
        for (int i = 0; i < ns; i++)
        {
          var s = new StaticVec { Item = ReadItem(r) };
          s.Data = ReadArray(r, s.Item.DataType);
          data.Statics.Add(s);
        }
        int nt = r.ReadInt32();
        for (int t = 0; t < nt; t++)
        {
          data.Times.Add(r.ReadDouble());
          var step = new Array[ni];
          for (int i = 0; i < ni; i++)
            step[i] = ReadArray(r, h.Items[i].DataType);
          data.Steps.Add(step);
        }
        AttachHeader(data);
        f = data;
        return F_NO_ERROR;
      }
      catch (EndOfStreamException)
      {
        return F_ERR_READ;
      }
      catch (IOException)
      {
        return F_ERR_READ;
      }
    }

    #endregion
  }
}
