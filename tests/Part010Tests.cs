/*
 * Integration tests for result data: CreateResult builds a small network in memory (two nodes, one
 * reach with two water-level points and one discharge point, one catchment, three steps ten
 * minutes apart), whose values are a base plus the step index so expected numbers follow by hand.
 * Tests save it, stream it or read it back through loaders, search, query and interpolation
 * helpers, unit converters, diff and a command-line entry point run by Convert, which captures
 * console output. Other tests write files in further result layouts byte by byte with the Real48
 * and Block helpers, then check the text the converter prints. Each test instance gets its own
 * temp directory, made in the constructor and deleted by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.ResultDataAccess;
using Xunit;

namespace LANNOLOR.Tests
{
  public class Part010Tests : IDisposable
  {
    /// <summary>
    /// Per-instance folder; xUnit makes a new instance for each test, so tests never share files.
    /// </summary>
    private readonly string _dir;

    public Part010Tests()
    {
      _dir = Path.Combine(Path.GetTempPath(), "part010_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_dir);
    }

    public void Dispose()
    {
      // Deletion is best effort; only IOException, such as a file still held open, is swallowed.
      try { Directory.Delete(_dir, true); } catch (IOException) { }
    }

    private string PathOf(string name) => Path.Combine(_dir, name);

    private static readonly DateTime Start = new DateTime(2020, 1, 1, 12, 0, 0);

    // Water level at N1, N2; reach R1 with water level at chainage 0 and 100, discharge at 50;
    // runoff of catchment C1. Value = base + time step index.
    private static ResultData CreateResult(string file)
    {
      // The connection gives the file path that Save writes to and Load reads from.
      var rd = new ResultData { Connection = Connection.Create(file), StartTime = Start };
      // Own quantity instances: Quantity.Create(predefined) hands out shared ones, which a unit
      // conversion would change for every later result.
      var wl = Quantity.Create(PredefinedQuantity.WaterLevel, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter);
      var q = Quantity.Create(PredefinedQuantity.Discharge, LANNOLOR.Generic.MikeZero.eumUnit.eumUm3PerSec);
      var runoff = Quantity.Create(PredefinedQuantity.CatchmentDischarge, LANNOLOR.Generic.MikeZero.eumUnit.eumUm3PerSec);

      for (int i = 0; i < 2; i++)
      {
        // N1 sits at x 0 and N2 at x 100, matching the reach ends.
        var node = new Res1DManhole { Id = "N" + (i + 1), XCoordinate = 100 * i, YCoordinate = 0, BottomLevel = 1, GroundLevel = 5 };
        node.DataItems.Add(new DataItem(false) { Quantity = wl, ItemTypeGroup = ItemTypeGroup.NodeItem, NumberWithinGroup = i, TimeData = new TimeDataValue() });
        rd.Nodes.Add(node);
      }

      // The reach runs from node index 0 to node index 1.
      var reach = new Res1DReach { Id = "R1", Name = "R1", StartNodeIndex = 0, EndNodeIndex = 1 };
      // Digitised points carry a level in Z and chainage 0 and 100 in M.
      reach.DigiPoints = CoordinateList.Create(CoordinateType.XYZM);
      reach.DigiPoints.Add(Coordinate.CreateXYZM(0, 0, 1, 0));
      reach.DigiPoints.Add(Coordinate.CreateXYZM(100, 0, 0.5, 100));
      // Water-level points at chainage 0 and 100, and a discharge point at 50 between them.
      reach.GridPoints.Add(new Res1DHGridPoint { Chainage = 0, X = 0, Y = 0, Z = 1 });
      reach.GridPoints.Add(new Res1DQGridPoint { Chainage = 50, X = 50, Y = 0, Z = 0.75 });
      reach.GridPoints.Add(new Res1DHGridPoint { Chainage = 100, X = 100, Y = 0, Z = 0.5 });
      // IndexList maps the two water-level values to grid points 0 and 2, and the discharge value
      // below to grid point 1.
      reach.DataItems.Add(new DataItem(true) { Quantity = wl, ItemTypeGroup = ItemTypeGroup.ReachItem, IndexList = new[] { 0, 2 }, TimeData = new TimeDataVectorTS(2) });
      reach.DataItems.Add(new DataItem(true) { Quantity = q, ItemTypeGroup = ItemTypeGroup.ReachItem, IndexList = new[] { 1 }, TimeData = new TimeDataVectorTS(1) });
      rd.Reaches.Add(reach);

      var catchment = new Res1DCatchment { Id = "C1", CatchmentName = "C1", Area = 1000 };
      catchment.DataItems.Add(new DataItem(false) { Quantity = runoff, ItemTypeGroup = ItemTypeGroup.CatchmentItem, TimeData = new TimeDataValue() });
      rd.Catchments.Add(catchment);

      // Steps fall at 12:00, 12:10 and 12:20; for example N1 holds 2.5, 3.5 and 4.5, and the reach
      // rows hold the N1 and N2 values at its two ends.
      for (int t = 0; t < 3; t++)
      {
        rd.TimesList.Add(Start.AddMinutes(10 * t));
        rd.Nodes[0].DataItems[0].TimeData.Add(2.5f + t);
        rd.Nodes[1].DataItems[0].TimeData.Add(1.25f + t);
        reach.DataItems[0].TimeData.Add(new[] { 2.5f + t, 1.25f + t });
        reach.DataItems[1].TimeData.Add(new[] { 0.5f + t });
        catchment.DataItems[0].TimeData.Add(0.125f + t);
      }
      // Called once all data is in place, before the result is returned.
      rd.GenerateDerivedProperties();
      return rd;
    }

    /// <summary>
    /// Redirects Console.Out to a string while Main runs and restores it in finally, so an
    /// exception from Main still leaves the real console for later tests; the exception itself
    /// propagates to the caller.
    /// </summary>
    private static string Convert(params string[] args)
    {
      var writer = new StringWriter();
      var old = Console.Out;
      Console.SetOut(writer);
      try { LANNOLOR.Mike1D.Application.Program.Main(args); }
      finally { Console.SetOut(old); }
      return writer.ToString();
    }

    [Fact]
    public void Res1dWrittenByTheProjectConvertsToTextWithEveryValue()
    {
      var res = PathOf("net.res1d");
      CreateResult(res).Save();
      var txt = PathOf("net.txt");
      Convert("-resToTxt", res, txt);
      var text = File.ReadAllText(txt);

      // The last of the three times, 12:20, must appear in ISO form.
      Assert.Contains("Times:3", text);
      Assert.Contains("2020-01-01T12:20:00", text);
      Assert.Contains("Node:N1\n[2.5,3.5,4.5]".Replace("\n", Environment.NewLine), text);
      Assert.Contains("Node:N2\n[1.25,2.25,3.25]".Replace("\n", Environment.NewLine), text);
      // The reach header lists the chainages of its water-level points, 0 and 100, and the next
      // two asserts pick its first and last rows.
      Assert.Contains("Reach:R1-1:0,100", text);
      Assert.Contains("[2.5,1.25],", text);
      Assert.Contains("[4.5,3.25]", text);
      // The discharge point gets its own header at chainage 50.
      Assert.Contains("Reach:R1-1:50", text);
      Assert.Contains("Catchment:C1,C1\n[0.125,1.125,2.125]".Replace("\n", Environment.NewLine), text);
    }

    [Fact]
    public void UnitOptionsConvertAndProgressIsReported()
    {
      var res = PathOf("units.res1d");
      CreateResult(res).Save();

      // Values already in metres come out unchanged under the SI option.
      Convert("-resToTxt", res, PathOf("si.txt"), "-si");
      var si = File.ReadAllText(PathOf("si.txt"));
      Assert.Contains("Quantity:WaterLevel,Water level,Water Level,m", si);
      Assert.Contains("[2.5,3.5,4.5]", si);

      var console = Convert("-resToTxt", res, PathOf("us.txt"), "-us", "-progress");
      var us = File.ReadAllText(PathOf("us.txt"));
      Assert.Contains("Quantity:WaterLevel,Water level,Water Level,ft", us);
      // Under the US option water level is in feet: 2.5 m / 0.3048 is about 8.2021 ft.
      Assert.Contains("8.2021", us);
      // The progress option writes to the console, which Convert captured.
      Assert.Contains("Reading File: ", console);

      // A file stored in feet comes out in the UBG unit provider's units (meter for water level).
      var feet = CreateResult(PathOf("feet.res1d"));
      new ResultDataUnitConverter(feet, UserUnitDefaults.GetUSUnitProvider()).Convert();
      feet.Save();
      Convert("-resToTxt", PathOf("feet.res1d"), PathOf("ubg.txt"), "-ubg");
      var ubg = File.ReadAllText(PathOf("ubg.txt"));
      Assert.Contains("Quantity:WaterLevel,Water level,Water Level,m", ubg);
      Assert.Contains("[2.5,3.5,4.5]", ubg);
    }

    [Fact]
    public void TooFewArgumentsPrintUsageAndMissingInputThrows()
    {
      // One file argument, or none at all, prints usage instead of throwing.
      Assert.Contains("Usage:", Convert("-resToTxt", PathOf("only.res1d")));
      Assert.Contains("-resToTxt <in-resfile> <out-txt-file>", Convert());
      var missing = PathOf("missing.res1d");
      // The exception message must name the missing path exactly, and no output file may be left
      // behind.
      var e = Assert.Throws<FileNotFoundException>(() => Convert("-resToTxt", missing, PathOf("x.txt")));
      Assert.Equal("Could not find file: " + missing, e.Message);
      Assert.False(File.Exists(PathOf("x.txt")));
    }

    [Fact]
    public void DelimitedTableKeepsColumnsAfterMissingValues()
    {
      var rd = CreateResult(PathOf("table.txt"));
      rd.ResultSpecs = new ResultSpecification();
      // Only water level is listed as a dynamic item, with 3 decimals, a column width of 12 and
      // semicolon delimiter.
      rd.Connection.Options["AsciiOptions"] = new AsciiBridge.Data
      {
        ColumnWidth = 12, Delimiter = ";", DynamicItems = new[] { PredefinedQuantity.WaterLevel },
        StaticItems = new AsciiBridge.StaticItemTypes[0], NumberDecimals = new[] { 3 }, UserDefinedNames = new string[1]
      };
      new Ascii2Bridge(rd).Save();
      // Discharge (only at the Q point) and catchment runoff have no value on these rows: "-" keeps its delimiter.
      Assert.Contains("R1;     100.000;       3.250;           -;           -;", File.ReadAllText(PathOf("table.txt")));
    }

    private static ResultData Load(string file)
    {
      // Loads with default parameters from the path given.
      var rd = new ResultData { Connection = Connection.Create(file) };
      rd.Load(new Diagnostics("test"));
      return rd;
    }

    [Fact]
    public void StreamBridgeWritesAndReadsBack()
    {
      // Everything is written to the memory stream instead of a file.
      var stream = new MemoryStream();
      var rd = CreateResult(PathOf("unused.res1d"));
      new Res1DStreamBridge(rd, stream).Save();

      var back = new ResultData();
      // Reading uses a fresh stream over the written bytes, and the result at the connection path
      // must never appear on disk.
      back.Bridge = new Res1DStreamBridge(back, new MemoryStream(stream.ToArray()));
      back.Load(new Diagnostics("test"));
      Assert.Equal(3, back.NumberOfTimeSteps);
      // The discharge item holds 0.5, 1.5, 2.5, that is 0.5 plus the step index.
      Assert.Equal(new[] { 0.5f, 1.5f, 2.5f }, back.Reaches[0].DataItems[1].CreateTimeSeriesData(0));
      Assert.False(File.Exists(PathOf("unused.res1d")));
    }

    [Fact]
    public void StreamBridgeKeepsCrossSectionIds()
    {
      var stream = new MemoryStream();
      var rd = CreateResult(PathOf("unused.res1d"));
      ((Res1DHGridPoint)rd.Reaches[0].GridPoints[0]).CrossSection = new Res1DRectangularCrossSection(2, 3) { ID = "Rect1" };
      ((Res1DHGridPoint)rd.Reaches[0].GridPoints[2]).CrossSection = new Res1DCircularCrossSection { ID = "Circ1", Diameter = 1 };
      // The two grid points get cross sections of different types, which must come back with their
      // type, ID and size.
      new Res1DStreamBridge(rd, stream).Save();

      var back = new ResultData();
      back.Bridge = new Res1DStreamBridge(back, new MemoryStream(stream.ToArray()));
      back.Load(new Diagnostics("test"));
      var rect = Assert.IsType<Res1DRectangularCrossSection>(((IRes1DHGridPoint)back.Reaches[0].GridPoints[0]).CrossSection);
      Assert.Equal("Rect1", rect.ID);
      // The test expects Width 3 for the rectangle made with (2, 3).
      Assert.Equal(3, rect.Width);
      Assert.Equal("Circ1", ((IRes1DHGridPoint)back.Reaches[0].GridPoints[2]).CrossSection.ID);
    }

    [Fact]
    public void AppendBridgeAddsTimeStepsToAnExistingFile()
    {
      var res = PathOf("append.res1d");
      CreateResult(res).Save();

      // Same network written to the same path, with its times shifted to 12:30, 12:40 and 12:50.
      var more = CreateResult(res);
      more.StartTime = Start.AddMinutes(30);
      for (int t = 0; t < 3; t++) more.TimesList[t] = Start.AddMinutes(30 + 10 * t);
      // Append mode adds these steps after the existing ones instead of replacing the file.
      more.ResultSpecs = new ResultSpecification { Mode = ResultSpecification.FileMode.Append };
      more.Save();

      var back = Load(res);
      Assert.Equal(6, back.NumberOfTimeSteps);
      Assert.Equal(Start.AddMinutes(50), back.TimesList[5]);
      // Both halves hold the same values because both results came from CreateResult.
      Assert.Equal(new[] { 2.5f, 3.5f, 4.5f, 2.5f, 3.5f, 4.5f }, back.Nodes[0].DataItems[0].CreateTimeSeriesData(0));
    }

    [Fact]
    public void SearchQueryAndTimeInterpolation()
    {
      var res = PathOf("q.res1d");
      CreateResult(res).Save();
      var rd = Load(res);

      var search = new ResultDataSearch(rd);
      // Node and catchment lookup ignores case; unknown ids give null.
      Assert.Equal("N2", search.FindNode("n2").Id);
      Assert.Null(search.FindNode("N3"));
      Assert.Equal("C1", search.FindCatchment("c1").Id);
      // Chainage 60 lies on R1's 0 to 100 range, while 150 lies outside it.
      Assert.Same(rd.Reaches[0], search.FindReach("R1", 60));
      Assert.Null(search.FindReach("R1", 150));

      var query = new ResultDataQuery(rd);
      Assert.Equal(new[] { 1.25f, 2.25f, 3.25f }, query.GetNodeValues("N2", "WaterLevel"));
      // Chainage 90 gives the series of the water-level point at 100, whose values equal N2's.
      Assert.Equal(new[] { 1.25f, 2.25f, 3.25f }, query.GetReachValues("R1", 90, "WaterLevel"));
      // At 5 minutes, halfway between 1.25 and 2.25, the interpolated value is 1.75.
      Assert.Equal(1.75f, query.GetReachValue("R1", 100, "WaterLevel", Start.AddMinutes(5)), 4);
      // N1 has no discharge item, so the query returns null rather than an empty array.
      Assert.Null(query.GetNodeValues("N1", "Discharge"));

      var interpolator = new ResultDataTimeInterpolator(rd);
      interpolator.SetTime(Start.AddMinutes(15));
      // At 15 minutes N1 lies halfway between 3.5 and 4.5, giving 4.0.
      Assert.Equal(4.0, interpolator.GetProxy(rd.Nodes[0]).ValueGetter(0)(), 6);
      var values = new DataItemValueTimeInterpolator(interpolator, (IReadOnlyList<double>)rd.Catchments[0].DataItems[0].TimeData);
      // Halfway between the first two catchment values 0.125 and 1.125 is 0.625.
      Assert.Equal(0.625, values.GetValue(Start.AddMinutes(5)), 6);
    }

    [Fact]
    public void RemovedTimeStepLeavesEveryOtherStep()
    {
      var rd = CreateResult(PathOf("rm.res1d"));
      // Removing the first step drops it from every item, leaving steps 1 and 2.
      rd.RemoveTimestep(0);
      Assert.Equal(2, rd.NumberOfTimeSteps);
      Assert.Equal(new[] { 3.5f, 4.5f }, rd.Nodes[0].DataItems[0].CreateTimeSeriesData(0));
      Assert.Equal(new[] { 2.25f, 3.25f }, rd.Nodes[1].DataItems[0].CreateTimeSeriesData(0));
      Assert.Equal(new[] { 1.125f, 2.125f }, rd.Catchments[0].DataItems[0].CreateTimeSeriesData(0));
    }

    [Fact]
    public void NetworkDataOfOneTimeStepGivesNodeValue()
    {
      var rd = CreateResult(PathOf("one.res1d"));
      // Removing the later index first keeps index 1 valid; only the Start step remains, and
      // EndTime is set to match it.
      rd.RemoveTimestep(2);
      rd.RemoveTimestep(1);
      rd.EndTime = Start;
      // Network data for the remaining step must give N2 its stored 1.25.
      var data = Res1DNetworkDataTimeSetWrapper.Create(rd).NetworkData(Start, rd.Nodes[1].DataItems[0].Quantity);
      Assert.True(data.GetValue("N2", out double value));
      Assert.Equal(1.25, value, 6);
    }

    [Fact]
    public void DiffFindsChangedValuesOnly()
    {
      var a = PathOf("a.res1d");
      var b = PathOf("b.res1d");
      var c = PathOf("c.res1d");
      CreateResult(a).Save();
      CreateResult(b).Save();
      var changed = CreateResult(c);
      // N2's last step changes from 3.25 to 9, so the diff against a must be 5.75.
      changed.Nodes[1].DataItems[0].TimeData.SetValue(2, 0, 9f);
      changed.Save();

      var same = new ResultDataDiff();
      same.ResRef = same.LoadFile(Connection.Create(a));
      same.ResCheck = same.LoadFile(Connection.Create(b));
      same.CheckAll();
      // Two files saved from identical data compare without failure.
      Assert.False(same.Failed);

      var diff = new ResultDataDiff();
      diff.ResRef = diff.LoadFile(Connection.Create(a));
      diff.ResCheck = diff.LoadFile(Connection.Create(c));
      diff.CheckAll();
      Assert.True(diff.Failed);
      Assert.Equal(9 - 3.25, diff.OverAllDiff.MaxDiff, 4);
    }

    [Fact]
    public void UnitConverterChangesValuesAndUnit()
    {
      var rd = CreateResult(PathOf("u.res1d"));
      // The conversion changes values and units in place.
      new ResultDataUnitConverter(rd, UserUnitDefaults.GetUSUnitProvider()).Convert();
      var item = rd.Nodes[0].DataItems[0];
      Assert.Equal(LANNOLOR.Generic.MikeZero.eumUnit.eumUfeet, item.Quantity.EumQuantity.Unit);
      // 2.5 m becomes 2.5 / 0.3048, about 8.202 ft.
      Assert.Equal(2.5 / 0.3048, item.TimeData.GetValue(0, 0), 3);
      // N2 shares N1's quantity, whose unit is already feet when N2 comes up.
      Assert.Equal(1.25 / 0.3048, rd.Nodes[1].DataItems[0].TimeData.GetValue(0, 0), 3);
    }

    [Fact]
    public void LoadWithoutConversionKeepsStoredValues()
    {
      // The saved file holds feet values.
      var feet = CreateResult(PathOf("feet.res1d"));
      new ResultDataUnitConverter(feet, UserUnitDefaults.GetUSUnitProvider()).Convert();
      feet.Save();
      var rd = new ResultData { Connection = Connection.Create(PathOf("feet.res1d")) };
      // NoConversion keeps the stored feet values as read.
      rd.Parameters.UnitSystem = UnitSystem.NoConversion;
      rd.Load(new Diagnostics("test"));
      Assert.Equal(1.25 / 0.3048, rd.Nodes[1].DataItems[0].TimeData.GetValue(0, 0), 3);
    }

    // Writers of the flat block result layout read by M11FfBlockReader: 122 byte blocks of a type
    // byte and 121 bytes; numbers as 6 byte reals.
    private static byte[] Real48(double v)
    {
      // Encodes v as a 6 byte real: byte 0 is the exponent plus 129, the 39-bit fraction of a
      // mantissa with an implied leading 1 follows little endian, and the top bit of byte 5 is the
      // sign. Zero stays all zero bytes. For 2.5: e = 1, m = 1.25, bits = 0.25 * 2^39 = 2^37, so
      // byte 0 is 130 and byte 5 is 0x20.
      var b = new byte[6];
      if (v == 0) return b;
      int e = (int)System.Math.Floor(System.Math.Log(System.Math.Abs(v), 2));
      double m = System.Math.Abs(v) / System.Math.Pow(2, e);
      // Rounding in the logarithm can leave m at 2, so it is halved and the exponent raised to
      // keep m in [1, 2).
      if (m >= 2) { m /= 2; e++; }
      long bits = (long)System.Math.Round((m - 1) * System.Math.Pow(2, 39));
      b[0] = (byte)(e + 129);
      for (int i = 1; i < 5; i++) b[i] = (byte)(bits >> (8 * (i - 1)));
      b[5] = (byte)(((bits >> 32) & 0x7F) | (v < 0 ? 0x80 : 0));
      return b;
    }

    /// <summary>
    /// Writes one 122 byte block: the type byte, the payload, then zeros up to 121 bytes; the
    /// assert fails any payload that would overflow.
    /// </summary>
    private static void Block(BinaryWriter w, int type, Action<BinaryWriter> payload)
    {
      var ms = new MemoryStream();
      payload(new BinaryWriter(ms));
      Assert.True(ms.Length <= 121);
      w.Write((byte)type);
      w.Write(ms.ToArray());
      w.Write(new byte[121 - ms.Length]);
    }

    private static void Text(BinaryWriter w, string s, int width)
    {
      // A length byte, then the ASCII text zero-padded to the fixed width; text longer than the
      // width throws in CopyTo.
      w.Write((byte)s.Length);
      var bytes = new byte[width];
      System.Text.Encoding.ASCII.GetBytes(s).CopyTo(bytes, 0);
      w.Write(bytes);
    }

    private static void Date(BinaryWriter w, DateTime d)
    {
      // Six 16-bit fields from year to second, then two empty texts, 33 bytes in all.
      foreach (var v in new[] { d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second }) w.Write((short)v);
      Text(w, "", 11);
      Text(w, "", 8);
    }

    private static void Reals(BinaryWriter w, params double[] values)
    {
      foreach (var v in values) w.Write(Real48(v));
    }

    /// <summary>
    /// Type 2 block holding the start date twice, then the step count and span as reals.
    /// </summary>
    private static void TimeBlock(BinaryWriter w, int steps, double span)
    {
      Block(w, 2, b => { b.Write((short)1); Date(b, Start); Date(b, Start); b.Write((short)0); b.Write(new byte[10]); Reals(b, steps, span, 0, 0, 0); });
    }

    private static void ItemBlock(BinaryWriter w, int recType, string text)
    {
      // Type 0 block describing one item by record type and an 80 character text.
      Block(w, 0, b => { b.Write((short)recType); Text(b, text, 80); b.Write((short)1); for (int i = 0; i < 4; i++) Text(b, "", 8); });
    }

    private static void ChannelBlock(BinaryWriter w, int recType, string name, short divInt1, double[] divReal, params string[] texts)
    {
      // Type 1 payload fills exactly 121 bytes; each text given is then written as its own
      // following type 8 block.
      Block(w, 1, b =>
      {
        b.Write((short)recType); b.Write((short)0); Text(b, name, 40); Reals(b, 0, 0, 0, 0);
        b.Write((short)texts.Length); b.Write((short)0); b.Write(divInt1); b.Write(new byte[6]);
        Reals(b, divReal); b.Write((byte)0); b.Write((byte)0); b.Write(0L);
      });
      foreach (var t in texts) Block(w, 8, b => Text(b, t, 120));
    }

    private static void DataBlock(BinaryWriter w, params double[] values)
    {
      // Row padded to 20 reals, 120 bytes; the tests place the time first, then one value per
      // channel in channel order.
      var all = new double[20];
      values.CopyTo(all, 0);
      Block(w, 10, b => Reals(b, all));
    }

    [Fact]
    public void CatchmentAndNetworkBlockFilesConvert()
    {
      var crf = PathOf("c.crf");
      using (var w = new BinaryWriter(File.Create(crf)))
      {
        TimeBlock(w, 3, 20);
        ItemBlock(w, 2, "Time");
        ItemBlock(w, 200, "Runoff");
        ChannelBlock(w, 2, "Time", 0, new double[] { 60, 0, 0, 0, 0 });
        ChannelBlock(w, 200, "C1", 0, new double[5]);
        // Rows at times 0, 10 and 20 carry runoff 0.125 plus the step index, expected back at
        // 12:00, 12:10 and 12:20.
        for (int t = 0; t < 3; t++) DataBlock(w, 10 * t, 0.125 + t);
      }
      Convert("-resToTxt", crf, PathOf("crf.txt"));
      var text = File.ReadAllText(PathOf("crf.txt"));
      Assert.Contains("[2020-01-01T12:00:00,2020-01-01T12:10:00,2020-01-01T12:20:00]", text);
      Assert.Contains("Catchment:C1,\n[0.125,1.125,2.125]".Replace("\n", Environment.NewLine), text);

      var prf = PathOf("n.PRF");
      using (var w = new BinaryWriter(File.Create(prf)))
      {
        TimeBlock(w, 2, 10);
        ItemBlock(w, 2, "Time");
        ItemBlock(w, 101, "Node level");
        ItemBlock(w, 100, "Pipe level");
        ItemBlock(w, 200, "Pipe discharge");
        ChannelBlock(w, 2, "Time", 0, new double[] { 60, 0, 0, 0, 0 });
        ChannelBlock(w, 101, "N1", 0, new double[5]);
        ChannelBlock(w, 101, "N2", 0, new double[5]);
        // Reach points carry their chainage as the first real and the reach and end node names as
        // trailing text blocks.
        ChannelBlock(w, 100, "R1 0", 0, new double[] { 0, 1, 1, 0, 0 }, "R1", "N1", "N2");
        ChannelBlock(w, 200, "R1 50", 0, new double[] { 50, 1, 0.75, 0, 0 }, "R1", "N1", "N2");
        ChannelBlock(w, 100, "R1 100", 0, new double[] { 100, 1, 0.5, 0, 0 }, "R1", "N1", "N2");
        // Values follow the channel order: time, N1, N2, then the reach points at 0, 50 and 100.
        for (int t = 0; t < 2; t++) DataBlock(w, 10 * t, 2.5 + t, 1.25 + t, 2.5 + t, 0.5 + t, 1.25 + t);
      }
      Convert("-resToTxt", prf, PathOf("prf.txt"));
      text = File.ReadAllText(PathOf("prf.txt"));
      Assert.Contains("Times:2", text);
      Assert.Contains("Node:N2\n[1.25,2.25]".Replace("\n", Environment.NewLine), text);
      Assert.Contains("Reach:R11:0,100\n[\n[2.5,1.25],\n[3.5,2.25]\n]".Replace("\n", Environment.NewLine), text);
      Assert.Contains("Reach:R11:50\n[0.5,1.5]".Replace("\n", Environment.NewLine), text);
    }

    [Fact]
    public void Res11CatchmentResultConverts()
    {
      // A res11 file without branches holds catchment items named "quantity, catchment".
      var res11 = PathOf("rr.res11");
      var factory = new DfsFactory();
      var builder = DfsBuilder.Create("RR", "Test", 1);
      builder.SetDataType(0);
      builder.SetGeographicalProjection(factory.CreateProjectionUndefined());
      builder.SetTemporalAxis(factory.CreateTemporalNonEqCalendarAxis(eumUnit.eumUsec, Start));
      var item = builder.CreateDynamicItemBuilder();
      item.Set("Runoff, C1", new eumQuantity(eumItem.eumIDischarge, eumUnit.eumUm3PerSec), DfsSimpleType.Float);
      item.SetValueType(DataValueType.Instantaneous);
      item.SetAxis(factory.CreateAxisEqD0());
      builder.AddDynamicItem(item.GetDynamicItemInfo());
      builder.CreateFile(res11);
      // Version, number of branches and number of global data types
      foreach (var v in new[] { 25, 0, 0 }) builder.AddStaticItem("Static", new[] { v });
      var file = builder.GetFile();
      // Steps at 0, 600 and 1200 s, expected back as 12:00, 12:10 and 12:20.
      for (int t = 0; t < 3; t++) file.WriteItemTimeStepNext(600.0 * t, new[] { 0.125f + t });
      file.Close();

      Convert("-resToTxt", res11, PathOf("res11.txt"));
      var text = File.ReadAllText(PathOf("res11.txt"));
      Assert.Contains("[2020-01-01T12:00:00,2020-01-01T12:10:00,2020-01-01T12:20:00]", text);
      Assert.Contains("Catchment:C1,\n[0.125,1.125,2.125]".Replace("\n", Environment.NewLine), text);
    }

    // One water level item at 0, 10 and 20 minutes; value = 2.5 + time step index.
    private string WriteDfs0(string name)
    {
      var path = PathOf(name);
      var factory = new DfsFactory();
      var builder = DfsBuilder.Create("T", "Test", 1);
      builder.SetDataType(0);
      builder.SetGeographicalProjection(factory.CreateProjectionUndefined());
      // Non-equidistant axis, so each step's time in seconds is given when it is written.
      builder.SetTemporalAxis(factory.CreateTemporalNonEqCalendarAxis(eumUnit.eumUsec, Start));
      var item = builder.CreateDynamicItemBuilder();
      item.Set("Level", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), DfsSimpleType.Float);
      item.SetValueType(DataValueType.Instantaneous);
      item.SetAxis(factory.CreateAxisEqD0());
      builder.AddDynamicItem(item.GetDynamicItemInfo());
      builder.CreateFile(path);
      var file = builder.GetFile();
      for (int t = 0; t < 3; t++) file.WriteItemTimeStepNext(600.0 * t, new[] { 2.5f + t });
      file.Close();
      return path;
    }

    [Fact]
    public void Dfs0ReadLazilyGivesTheFirstStepItsValue()
    {
      var rd = new ResultData { Connection = Connection.Create(WriteDfs0("lazy.dfs0")) };
      // The lazy reader option; the test checks that the first step keeps its value.
      rd.Connection.Options["Reader"] = "lazy";
      rd.Load(new Diagnostics("test"));
      Assert.Equal(new[] { 2.5f, 3.5f, 4.5f }, rd.GlobalData.DataItems[0].CreateTimeSeriesData(0));
    }

    [Fact]
    public void StormwaterResultAndInterfaceFilesConvert()
    {
      var outFile = PathOf("s.out");
      using (var w = new BinaryWriter(File.Create(outFile)))
      {
        // The same constant opens and closes the file.
        const int magic = 516114522;
        foreach (var v in new[] { magic, 51000, 3, 1, 1, 1, 0 }) w.Write(v);
        int idsOffset = (int)w.BaseStream.Position;
        // The three ids follow the header as length-prefixed ASCII.
        foreach (var id in new[] { "S1", "J1", "L1" }) { w.Write(id.Length); w.Write(System.Text.Encoding.ASCII.GetBytes(id)); }
        int propsOffset = (int)w.BaseStream.Position;
        w.Write(1); w.Write(1); w.Write(1000f);
        w.Write(3); w.Write(0); w.Write(2); w.Write(3); w.Write(1f); w.Write(0f); w.Write(5f);
        w.Write(5); for (int i = 0; i < 5; i++) w.Write(i); for (int i = 0; i < 5; i++) w.Write(1f);
        // These counts, 8, 6, 5 and 15, match the number of floats written per group in each step
        // below.
        foreach (var n in new[] { 8, 6, 5, 15 }) { w.Write(n); for (int i = 0; i < n; i++) w.Write(i); }
        w.Write(Start.ToOADate()); w.Write(600);
        int resultsOffset = (int)w.BaseStream.Position;
        for (int t = 0; t < 2; t++)
        {
          // Each step starts with its time as an OLE date, the first at 12:10.
          w.Write(Start.AddMinutes(10 * (t + 1)).ToOADate());
          // One slot per group is non-zero; the test expects them back as S1 runoff, J1 level and
          // L1 value.
          for (int i = 0; i < 8; i++) w.Write(i == 4 ? 0.125f + t : 0f);
          for (int i = 0; i < 6; i++) w.Write(i == 1 ? 2.5f + t : 0f);
          for (int i = 0; i < 5; i++) w.Write(i == 0 ? 0.5f + t : 0f);
          for (int i = 0; i < 15; i++) w.Write(0f);
        }
        // The trailer gives the three section offsets recorded above, the step count 2, a zero and
        // the closing constant.
        foreach (var v in new[] { idsOffset, propsOffset, resultsOffset, 2, 0, magic }) w.Write(v);
      }
      Convert("-resToTxt", outFile, PathOf("out.txt"));
      var text = File.ReadAllText(PathOf("out.txt"));
      Assert.Contains("[2020-01-01T12:10:00,2020-01-01T12:20:00]", text);
      Assert.Contains("Node:J1\n[2.5,3.5]".Replace("\n", Environment.NewLine), text);
      Assert.Contains("Reach:L1:0\n[0.5,1.5]".Replace("\n", Environment.NewLine), text);
      Assert.Contains("Catchment:S1,S1\n[0.125,1.125]".Replace("\n", Environment.NewLine), text);

      var txt = PathOf("i.txt");
      // Interface text with one constituent and two nodes over two times; the test expects each
      // node back as a catchment.
      File.WriteAllLines(txt, new[]
      {
        "SWMM5 Interface File", "test", "600 - Reporting Time Step (sec)",
        "1 - Number of Constituents as listed below:", "FLOW CMS",
        "2 - Number of Nodes as listed below:", "J1", "J2",
        "Node Year Mon Day Hr Min Sec FLOW",
        "J1 2020 01 01 12 00 00 0.5", "J2 2020 01 01 12 00 00 1.5",
        "J1 2020 01 01 12 10 00 0.75", "J2 2020 01 01 12 10 00 1.75",
      });
      Convert("-resToTxt", txt, PathOf("int.txt"));
      text = File.ReadAllText(PathOf("int.txt"));
      Assert.Contains("Times:2", text);
      Assert.Contains("Catchment:J2,J2\n[1.5,1.75]".Replace("\n", Environment.NewLine), text);

      File.WriteAllText(PathOf("other.txt"), "some text");
      // A text file in no known layout must make the converter throw.
      Assert.Throws<Mike1DException>(() => Convert("-resToTxt", PathOf("other.txt"), PathOf("o.txt")));
    }

    [Fact]
    public void XmlResultWritesAndReadsBack()
    {
      var xml = new ResultDataXmlBridge { FilePath = new FilePath(PathOf("net.res1d.xml")) };
      // The result is written straight from memory, without being saved first.
      xml.Write(CreateResult(PathOf("net.res1d")));
      Assert.Contains("<Times", File.ReadAllText(PathOf("net.res1d.xml")));

      var back = xml.Read();
      Assert.Equal(3, back.NumberOfTimeSteps);
      Assert.Equal(Start.AddMinutes(20), back.TimesList[2]);
    }

    [Fact]
    public void CatchmentSeriesExportsToTimeSeries()
    {
      var rd = CreateResult(PathOf("ts.res1d"));
      // The catchment id is matched ignoring case, and the item is named quantity, then id.
      var ts = Res1DToTimeSeries.CreateTsCollection(rd, "c1", "CatchmentDischarge", new Diagnostics("test"), null);
      Assert.Equal("CatchmentDischarge, C1", ts.GetItem(0).Name);
      Assert.Equal(new[] { 0.125, 1.125, 2.125 }, ts.GetItem(0).Data.Data.ToArray());
      Assert.Throws<Mike1DException>(() => Res1DToTimeSeries.CreateTsCollection(rd, "C9", "CatchmentDischarge", new Diagnostics("test"), null));
    }

    [Fact]
    public void FilteredLoadGivesEachIncludedNodeItsOwnValues()
    {
      var res = PathOf("filter.res1d");
      CreateResult(res).Save();
      var rd = new ResultData { Connection = Connection.Create(res) };
      // Setting reaches and catchments to null leaves them unfiltered, so only the node list
      // restricts loading.
      var names = new DataItemFilterName(rd) { Reaches = null, Catchments = null };
      names.Nodes.Add("N2");
      rd.Parameters.Filter = new Filter();
      rd.Parameters.Filter.AddDataItemFilter(names);
      rd.Load(new Diagnostics("test"));

      // N1 is not listed and loads no items, while N2, the reach and the catchment keep all their
      // values.
      Assert.Empty(rd.Nodes[0].DataItems);
      Assert.Equal(new[] { 1.25f, 2.25f, 3.25f }, rd.Nodes[1].DataItems[0].CreateTimeSeriesData(0));
      Assert.Equal(new[] { 0.5f, 1.5f, 2.5f }, rd.Reaches[0].DataItems[1].CreateTimeSeriesData(0));
      Assert.Equal(new[] { 0.125f, 1.125f, 2.125f }, rd.Catchments[0].DataItems[0].CreateTimeSeriesData(0));
    }

    [Fact]
    public void LazyLoadWithSmallBufferGivesEveryValue()
    {
      var res = PathOf("lazy.res1d");
      CreateResult(res).Save();
      var rd = new ResultData { Connection = Connection.Create(res) };
      rd.Connection.Options["Reader"] = "lazy";
      // The buffer of 2 is smaller than the three stored steps, yet every value must still be
      // read.
      rd.Connection.Options["LazyBufferSize"] = 2;
      rd.Load(new Diagnostics("test"));
      Assert.Equal(new[] { 1.25f, 2.25f, 3.25f }, rd.Nodes[1].DataItems[0].CreateTimeSeriesData(0));
    }
  }
}
