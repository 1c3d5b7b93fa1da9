/*
 * Unit tests for several library areas: least-squares and descent solvers, native linear algebra,
 * ini-file parsing, time-series axes and file loading, network data lookup, a priority queue, XML
 * model-state round trips, user units, coordinate transforms and licence checks. Each test builds
 * its own input, often a file from TempFile, calls the library and asserts exact values or values
 * to a stated number of decimals. Tests share no instance state, and the temp files they create
 * are left in the temp folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BraleNex.Numerics;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.Generic.TimeSeries;
using LANNOLOR.Mike1D.ModelState;
using Xunit;
using LM2D = LANNOLOR.Mike1D.Generic.MathAlgorithms.LevenbergMarquardt2D;

namespace LANNOLOR.Tests
{
  public class Part008Tests
  {
    /// <summary>
    /// Returns a unique path in the temp folder, with a GUID formatted as 32 hex digits so names
    /// never collide between tests. The file is written only when content is given, so a null
    /// content yields a path to a file that does not exist yet, which the error-path tests rely on.
    /// </summary>
    private static string TempFile(string extension, string content = null)
    {
      string path = Path.Combine(Path.GetTempPath(), "p008_" + Guid.NewGuid().ToString("N") + extension);
      if (content != null)
        File.WriteAllText(path, content);
      return path;
    }

    // ---------------------------------------------------------------- numerics

    [Fact]
    public void LevenbergMarquardtFitsExponentialCurve()
    {
      // Data from y = 2 exp(-0.5 t), fit y = a exp(b t) starting at a=1, b=0
      double[] t = { 0, 1, 2, 3, 4, 5 };
      // The data is computed from the model itself, so an exact fit with zero residual exists at a
      // = 2, b = -0.5.
      double[] y = new double[t.Length];
      for (int i = 0; i < t.Length; i++) y[i] = 2 * System.Math.Exp(-0.5 * t[i]);

      // The callback fills the residual vector f, one entry per sample (6 here), as model minus
      // data for the 2 parameters in x.
      var lm = new LevenbergMarquardt(2, t.Length, (x, f) =>
      {
        for (int i = 0; i < t.Length; i++) f[i] = x[0] * System.Math.Exp(x[1] * t[i]) - y[i];
      });
      var p = new double[] { 1, 0 };
      // Solve updates p in place, so the fitted parameters are read back from the same array.
      lm.Solve(p);

      Assert.Equal(2.0, p[0], 4);
      Assert.Equal(-0.5, p[1], 4);
    }

    [Fact]
    public void SteepestDescentMinimisesQuadratic()
    {
      // The quadratic is zero only at (1, -2), with curvature 2 in x[0] and 4 in x[1]; the asserts
      // check that point to one decimal place.
      var sd = new SteepestDescent(x => (x[0] - 1) * (x[0] - 1) + 2 * (x[1] + 2) * (x[1] + 2));
      var p = new double[] { 4, 3 };
      sd.Search(p);

      Assert.Equal(1.0, p[0], 1);
      Assert.Equal(-2.0, p[1], 1);
    }

    /// <summary>
    /// Minimal value holder that the line search writes each function evaluation into through the
    /// callback.
    /// </summary>
    private class PointValue : IFunctionValue
    {
      public double Value { get; set; }
    }

    [Fact]
    public void LineSearchMinimumMatchesReturnedStep()
    {
      // f(0)=1, f(1)=2.5: the step is halved to 0.5 (f=0.5); the fitted vertex at 0.35 (f=0.65) is worse
      var search = new LineSearch<PointValue>((x, v) => v.Value = System.Math.Max(1 - x[0], 4 * x[0] - 1.5));
      // The returned step and the stored Minimum must describe the same point: at x = 0.5 both
      // lines of the max give 0.5, so a Minimum left at the rejected vertex would hold 0.65
      // instead.
      Assert.Equal(0.5, search.Search(new[] { 0.0 }, new[] { 1.0 }, 1.0));
      Assert.Equal(0.5, search.Minimum.Value, 10);
    }

    [Fact]
    public void LevenbergMarquardt2DReturnsBestPointReached()
    {
      // Rosenbrock residuals; |f|^2 is 24.2 at the start (-1.2, 1)
      LM2D.Function f = (x, r) => { r[0] = 10 * (x[1] - x[0] * x[0]); r[1] = 1 - x[0]; };
      // Start value worked out: x0 squared is 1.44, so r0 = 10 * (1 - 1.44) = -4.4 and r1 = 2.2,
      // giving 19.36 + 4.84 = 24.2.
      var p = new double[] { -1.2, 1 };
      // With only two iterations Solve reports no convergence, yet p is still updated through ref;
      // the residual recomputed below must be smaller than at the start.
      Assert.False(new LM2D(f) { MaxIter = 2 }.Solve(ref p));
      var res = new double[2];
      f(p, res);
      Assert.True(res[0] * res[0] + res[1] * res[1] < 24.2);

      // Started on the root, J'f = 0 stops at once and the root is kept
      var q = new double[] { 1, 1 };
      // At (1, 1) both residuals are zero, so the solver must leave the point exactly as given.
      new LM2D(f).Solve(ref q);
      Assert.Equal(new[] { 1.0, 1.0 }, q);
    }

    [Fact]
    public void BlasSolvesAndFactorsThroughNativeLibrary()
    {
      // Column-major 2x2 [[4,1],[1,3]]
      var a = new double[] { 4, 1, 1, 3 };
      // Solving 4x + y = 1 and x + 3y = 2 by determinant 11 gives x = 1/11 and y = 7/11.
      var b = new double[] { 1, 2 };
      // The matrix is cloned because dgesv overwrites it with its LU factors; b is overwritten
      // with the solution, the pivot array has one entry per row, and return code 0 means success.
      Assert.Equal(0, BLAS.dgesv(2, 1, (double[])a.Clone(), 2, new int[2], b, 2));
      Assert.Equal(1.0 / 11, b[0], 10);
      Assert.Equal(7.0 / 11, b[1], 10);

      // y = A' x uses the transpose letter marshalled to the native side
      var nonSym = new double[] { 1, 3, 2, 4 }; // [[1,2],[3,4]]
      // The matrix is not symmetric, so the two modes give different answers: A'(1,1) = (4, 6),
      // while A(1,1) would be (3, 7).
      var y = new double[2];
      BLAS.dgemv(BlasTranspose.Transpose, 2, 2, 1.0, nonSym, 2, new double[] { 1, 1 }, 1, 0.0, y, 1);
      Assert.Equal(new[] { 4.0, 6.0 }, y);

      // Cholesky of a non positive definite matrix reports the failing column
      Assert.Equal(2, BLAS.dpotrf(BlasUplo.Upper, 2, new double[] { 1, 2, 2, 1 }, 2));
    }

    // ---------------------------------------------------------------- ini file

    [Fact]
    public void IniFileReadsKeysOfSections()
    {
      // Section and key names are looked up in a different case below ("general", "dt"), "Name =
      // Model A" has spaces around the equals sign, and "on" must read as true.
      string path = TempFile(".ini", "[General]\nName = Model A\nSteps=12\nDt=0.5\nEnabled=on\n[Other]\nX=1\n");
      var ini = new IniFile(path);
      IniFileSection section = ini.GetSection("general");

      Assert.Equal("Model A", section.GetString("Name", null));
      Assert.Equal(12, section.GetInteger("Steps", 0));
      Assert.Equal(0.5, section.GetDouble("dt", 0));
      Assert.True(section.GetBoolean("Enabled", false));
      // An absent key returns the given default rather than throwing.
      Assert.Equal(7, section.GetInteger("Missing", 7));
    }

    [Fact]
    public void IniFileValueWithBracketKeepsSection()
    {
      // The value holds "[1]"; the test expects the parser not to treat it as a section header, so
      // Steps must still belong to General.
      string path = TempFile(".ini", "[General]\nPath=C:\\data[1]\\a.txt\nSteps=12\n[Other]\nX=1\n");
      IniFileSection section = new IniFile(path).GetSection("General");

      Assert.Equal("C:\\data[1]\\a.txt", section.GetString("Path", null));
      Assert.Equal(12, section.GetInteger("Steps", 0));
    }

    [Fact]
    public void IniFileErrorPaths()
    {
      // No content means no file is written, so the constructor is handed a path that does not
      // exist and must throw.
      Assert.Throws<Mike1DException>(() => new IniFile(TempFile(".ini")));

      var ini = new IniFile(TempFile(".ini", "[A]\nk=v\n"));
      // GetSection throws for an absent section, whereas GetIniFileSection below reports a warning
      // instead.
      Assert.Throws<Mike1DException>(() => ini.GetSection("B"));

      // A missing section gives a warning with the given message id and an empty section
      var diagnostics = new Diagnostics();
      IniFileSection section = IniFileSection.GetIniFileSection(ini, "B", diagnostics, "GE_ERR_NonMonotonicDataInXYTable");
      Assert.Single(diagnostics.Warnings);
      // The empty section returned for a missing name answers every lookup with the default.
      Assert.Equal("x", section.GetString("k", "x"));
    }

    // ---------------------------------------------------------------- time series

    [Fact]
    public void EquidistantAndNonEquidistantTimeSeriesGiveValuesBack()
    {
      var start = new DateTime(2020, 1, 1);
      // Three steps one hour apart, holding 0, 10 and 40 at 0 h, 1 h and 2 h.
      ITsTime eq = TsFactory.CreateEqCalendarAxis(start, 3600, 3);
      TsItemDataDouble eqData = TsFactory.CreateItemData(TsItemValueType.Instantaneous, eq, new double[] { 0, 10, 40 });
      // Halfway through the first hour the linear value is (0 + 10) / 2 = 5; at 90 minutes it is
      // halfway from 10 to 40, that is 25.
      Assert.Equal(5, eqData.GetValue(start.AddMinutes(30)), 10);
      Assert.Equal(25, eqData.GetValue(start.AddMinutes(90)), 10);
      // Five hours lies past the last step, and the test expects the last value 40 rather than an
      // extrapolation.
      Assert.Equal(40, eqData.GetValue(start.AddHours(5)), 10);

      TsTime neq = TsFactory.CreateNonEqCalendarAxis(new[] { start, start.AddHours(1), start.AddHours(4) });
      // Backward step: a time between two steps takes the value of the later one, so 2 h, between
      // 1 h and 4 h, gives 3, while exactly 1 h gives that step's own 2.
      TsItemDataDouble neqData = TsFactory.CreateItemData(TsItemValueType.BackwardStep, neq, new double[] { 1, 2, 3 });
      Assert.Equal(3, neqData.GetValue(start.AddHours(2)));
      Assert.Equal(2, neqData.GetValue(start.AddHours(1)));
      // 1 hour of 2 and 3 hours of 3 (per second)
      Assert.Equal((2 * 3600 + 3 * 3 * 3600) / 4.0 / 3600, neqData.GetMeanValue(start, start.AddHours(4)), 10);
    }

    // A dfs0 file with one water level item in the given unit, a value a minute
    private string WriteDfs0(eumUnit unit, params float[] values)
    {
      string path = TempFile(".dfs0");
      var factory = new DfsFactory();
      DfsBuilder builder = DfsBuilder.Create("Series", "Part008", 1);
      // The item is a float water level in the given unit, and each value of the params array
      // becomes one time step.
      builder.SetDataType(1);
      builder.SetGeographicalProjection(factory.CreateProjectionUndefined());
      // Equidistant calendar axis in seconds, starting at midnight with steps of 60 s.
      builder.SetTemporalAxis(factory.CreateTemporalEqCalendarAxis(eumUnit.eumUsec, new DateTime(2020, 1, 1), 0, 60));
      var item = builder.CreateDynamicItemBuilder();
      item.Set("Level", new eumQuantity(eumItem.eumIWaterLevel, unit), DfsSimpleType.Float);
      item.SetValueType(DataValueType.Instantaneous);
      item.SetAxis(factory.CreateAxisEqD0());
      builder.AddDynamicItem(item.GetDynamicItemInfo());
      // CreateFile must come after all items are added; GetFile then hands back the open file to
      // which the steps are appended.
      builder.CreateFile(path);
      DfsFile file = builder.GetFile();
      foreach (float v in values)
        file.WriteItemTimeStepNext(0, new[] { v });
      // Closing finishes the file so it can be read back by the time-series loader.
      file.Close();
      return path;
    }

    [Fact]
    public void TimeSeriesReadThroughDfs0File()
    {
      // Steps fall at 0, 60 and 120 s; the tiny third value is the one the test expects to be
      // treated as missing.
      string path = WriteDfs0(eumUnit.eumUmeter, 1f, 3f, -1e-35f);

      var buffer = new TsBuffer();
      var diagnostics = new Diagnostics();
      // Registering only records the file; values are read when LoadAll runs.
      TsCollection tsc = buffer.RegisterTS(new FilePath(path), 0, diagnostics);
      buffer.LoadAll(diagnostics);

      TsItem tsItem = tsc.GetItem(0);
      Assert.Equal("Level", tsItem.Name);
      // At 30 s, halfway between 1 and 3, instantaneous values interpolate to 2.
      Assert.Equal(2.0, tsItem.Data.GetValue(new DateTime(2020, 1, 1, 0, 0, 30)), 6);
      // The delete value in the last step is replaced by zero, with a warning
      Assert.Equal(0.0, tsItem.Data[2]);
      Assert.Single(diagnostics.Warnings);

      // The unnamed temp path has no file behind it, so registration reports exactly one error;
      // the earlier warning does not count in ErrorCountRecursive.
      buffer.RegisterTS(new FilePath(TempFile(".dfs0")), diagnostics);
      Assert.Equal(1, diagnostics.ErrorCountRecursive);
    }

    [Fact]
    public void TimeSeriesInFeetRegisteredWithConvertToSIGivesMetres()
    {
      string path = WriteDfs0(eumUnit.eumUfeet, 10f, 20f);

      var buffer = new TsBuffer();
      var diagnostics = new Diagnostics();
      // The extra true argument asks for conversion to SI units on load.
      TsCollection tsc = buffer.RegisterTS(new FilePath(path), 0, true, diagnostics);
      buffer.LoadAll(diagnostics);

      TsItem tsItem = tsc.GetItem(0);
      Assert.Equal(eumUnit.eumUmeter, tsItem.EumQuantity.Unit);
      // Worked numbers: 10 ft times 0.3048 is 3.048 m, and 20 ft gives 6.096 m.
      Assert.Equal(3.048, tsItem.Data[0], 6);
      Assert.Equal(6.096, tsItem.Data[1], 6);
    }

    // ---------------------------------------------------------------- network data

    [Fact]
    public void NetworkDataInterpolatesOnReach()
    {
      var data = NetworkDataInterp<double>.CreateDouble();
      // Lookups within 1 chainage unit outside the outermost points still take the nearest value;
      // farther out they fail.
      data.ExtrapolationDistance = 1;
      Assert.True(data.AddValue(new Location("R1", 100), 1.0));
      Assert.True(data.AddValue(new Location("R1", 200), 3.0));
      // A second value at an existing chainage is rejected, and the stored 3.0 stays, as the
      // midpoint value 2.0 below confirms.
      Assert.False(data.AddValue(new Location("R1", 200), 4.0));
      // A reach-wide value answers any chainage on R2, and a node value is stored by node id.
      data.AddGlobalReachValue("R2", 7.0);
      data.AddValue("N1", 9.0);

      double v;
      Assert.True(data.GetValue(new Location("R1", 150), out v));
      Assert.Equal(2.0, v, 10);
      // 99.5 is 0.5 before the first point, within the distance of 1, so it gets that point's
      // value; 250 is 50 past the last and fails.
      Assert.True(data.GetValue(new Location("R1", 99.5), out v));
      Assert.Equal(1.0, v);
      Assert.False(data.GetValue(new Location("R1", 250), out v));
      Assert.True(data.GetValue(new Location("R2", 5), out v));
      Assert.Equal(7.0, v);
      Assert.True(data.GetValue("N1", out v));
      Assert.Equal(9.0, v);

      // The global value answers lookups on reaches that have no data at all.
      data.GlobalValue = -1;
      Assert.True(data.GetValue(new Location("R9", 0), out v));
      Assert.Equal(-1, v);
    }

    [Fact]
    public void NetworkDataSpansAndNonInterpolatedValues()
    {
      var data = new NetworkDataDouble();
      // Spans may not overlap, so 40 to 60 is refused because it shares 40 to 50 with the first
      // span.
      Assert.True(data.AddValue(new LocationSpan("R1", 0, 50), 1.0));
      Assert.False(data.AddValue(new LocationSpan("R1", 40, 60), 2.0));
      Assert.True(data.AddValue(new Location("R1", 100), 5.0));

      double v;
      Assert.True(data.GetValue(new Location("R1", 30), out v));
      Assert.Equal(1.0, v);
      // Not interpolating: between span end and point there is no value
      Assert.False(data.GetValue(new Location("R1", 75), out v));

      // Once R1 has a reach-wide value, adding a point value on R1 is refused.
      data.AddGlobalReachValue("R1", 3.0);
      Assert.False(data.AddValue(new Location("R1", 10), 1.0));
    }

    [Fact]
    public void PriorityQueueDeleteKeepsHeapOrder()
    {
      // Dequeue gives the highest priority first, and Enqueue returns a node handle that Delete
      // uses later.
      var queue = new PriorityQueue<int, int>();
      var nodes = new Dictionary<int, PriorityQueue<int, int>.Node>();
      // Key and priority are equal; inserting in this order leaves the heap array as 20, 10, 12,
      // 6, 4, 2, 11, so 6 sits under 10 and 11 is the tail.
      foreach (int key in new[] { 20, 10, 12, 6, 4, 2, 11 })
        nodes[key] = queue.Enqueue(key, key);
      // The tail node 11 is moved under 10 and must rise above it
      nodes[6].Delete();

      var order = new List<int>();
      while (queue.Count > 0)
        order.Add(queue.Dequeue());
      // 6 is gone and the rest come out in strictly falling order, which holds only if 11 was
      // sifted up after the delete.
      Assert.Equal(new[] { 20, 12, 11, 10, 4, 2 }, order);
    }

    // ---------------------------------------------------------------- model state

    [Fact]
    public void ModelStateWrittenToXmlReadsBack()
    {
      string path = TempFile(".xml");
      var time = new DateTime(2021, 5, 6, 7, 8, 9);
      // The writer takes a time, and the reader below expects a root object named Mike1DState that
      // the writer adds itself.
      var writer = new ModelStateWriter(time);
      writer.Open(path);
      writer.WriteStartObject("Reach");
      // The separator and quote characters in these strings check that list and string values
      // escape them on write and restore them on read.
      writer.WriteValue("Name", "R;1");
      writer.WriteValue("Count", 3);
      writer.WriteValue("Levels", new double[] { 1.5, -2.25 });
      writer.WriteValue("Ids", new[] { "a;b", "c\"d", "e" });
      writer.WriteValue("Time", time);
      writer.WriteEndObject();
      writer.Close();

      var reader = new ModelStateReader(new Diagnostics());
      reader.Open(path);
      Assert.True(reader.ReadStartObject("Mike1DState"));
      Assert.True(reader.ReadStartObject("Reach"));
      Assert.Equal("R;1", reader.ReadString("Name"));
      Assert.Equal(3, reader.ReadInt("Count"));
      Assert.Equal(new[] { 1.5, -2.25 }, reader.ReadDoubles("Levels"));
      // String lists are read by opening them as an object and then calling ReadStrings without a
      // name, unlike ReadDoubles, which takes the name.
      Assert.True(reader.ReadStartObject("Ids"));
      Assert.Equal(new[] { "a;b", "c\"d", "e" }, reader.ReadStrings());
      // The time has whole seconds only, so an exact match is expected.
      Assert.Equal(time, reader.ReadDateTime("Time"));
      reader.Close();
    }

    [Fact]
    public void ModelStateEmptyContentReadsBack()
    {
      string path = TempFile(".xml");
      var writer = new ModelStateWriter(DateTime.Now);
      writer.Open(path);
      writer.WriteStartObject("Gate");
      writer.WriteEndObject();
      // Written after Gate has ended, these values sit at root level beside it.
      writer.WriteValue("A", 1);
      writer.WriteValue("Ints", new int[0]);
      writer.WriteValue("Doubles", new double[0]);
      writer.WriteValue("Times", new DateTime[0]);
      writer.WriteValue("Empty", "");
      writer.WriteValue("Blank", "  ");
      writer.WriteValue("Name", "R1");
      writer.Close();

      var reader = new ModelStateReader(new Diagnostics());
      reader.Open(path);
      Assert.True(reader.ReadStartObject("Mike1DState"));
      // An object with no content ends before the next one
      Assert.True(reader.ReadStartObject("Gate"));
      reader.ReadEndObject();
      Assert.Equal(1, reader.ReadInt("A"));
      // Like string lists, integer lists are opened as an object before ReadInts.
      Assert.True(reader.ReadStartObject("Ints"));
      Assert.Empty(reader.ReadInts());
      Assert.Empty(reader.ReadDoubles("Doubles"));
      Assert.Empty(reader.ReadDateTimes("Times"));
      // Empty and all-blank strings must come back exactly, whitespace included.
      Assert.Equal("", reader.ReadString("Empty"));
      Assert.Equal("  ", reader.ReadString("Blank"));
      Assert.Equal("R1", reader.ReadString("Name"));
      // This closes the root object opened first.
      reader.ReadEndObject();
      reader.Close();

      // The writer has no boolean list, but the reader takes one written the same way
      var blockReader = new BlockReaderXml(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Flags>{}</Flags>")));
      // Read positions the reader on the element before the list is parsed.
      blockReader.Read();
      Assert.Empty(blockReader.ReadBooleans());
    }

    [Fact]
    public void ModelStateOptionalTimeListIsWrittenWithItsSection()
    {
      string path = TempFile(".xml");
      var times = new[] { new DateTime(2021, 5, 6), new DateTime(2021, 5, 7) };
      var writer = new ModelStateWriter(times[0]);
      writer.Open(path);
      // The true flags mark the object and the list as optional; the test expects both still to be
      // written and read back in order.
      writer.WriteStartObject("Gate", true);
      writer.WriteValue("Times", times, true);
      writer.WriteValue("Count", 2);
      writer.WriteEndObject();
      writer.Close();

      var reader = new ModelStateReader(new Diagnostics());
      reader.Open(path);
      Assert.True(reader.ReadStartObject("Mike1DState"));
      Assert.True(reader.ReadStartObject("Gate"));
      Assert.Equal(times, reader.ReadDateTimes("Times"));
      Assert.Equal(2, reader.ReadInt("Count"));
      reader.Close();
    }

    [Fact]
    public void ModelStateReaderExactModeRejectsUnexpectedObject()
    {
      string path = TempFile(".xml");
      var writer = new ModelStateWriter(DateTime.Now);
      writer.Open(path);
      writer.WriteValue("A", 1);
      writer.Close();

      var reader = new ModelStateReader(new Diagnostics());
      reader.Open(path);
      reader.ReadStartObject("Mike1DState");
      // Assert.Throws demands exactly Exception, not a subclass; the next object in the file is A,
      // so asking for B must fail.
      Assert.Throws<Exception>(() => reader.ReadStartObject("B"));
      reader.Close();
    }

    [Fact]
    public void ModelStateFileReadsTwiceInOneProcess()
    {
      string path = TempFile(".xml");
      var writer = new ModelStateWriter(DateTime.Now);
      writer.Open(path);
      writer.WriteValue("A", 1);
      writer.Close();

      // Reading the same file twice checks that Close releases it so a second reader can open it.
      for (int i = 0; i < 2; i++)
      {
        var reader = new ModelStateReader(new Diagnostics());
        reader.Open(path);
        Assert.True(reader.ReadStartObject("Mike1DState"));
        Assert.Equal(1, reader.ReadInt("A"));
        reader.Close();
      }
    }

    // ---------------------------------------------------------------- units

    [Fact]
    public void UserUnitProviderConvertsToUserUnit()
    {
      var provider = new UserUnitProvider();
      // This entry applies to water level whatever the item name.
      provider.Add(eumItem.eumIWaterLevel, eumUnit.eumUfeet);
      // A leading star gives an EndsWith pattern, a trailing star a StartsWith pattern
      provider.Add("*Flow", eumItem.eumIDischarge, eumUnit.eumUliterPerSec);
      provider.Add("Pipe*", eumItem.eumIWaterLevel, eumUnit.eumUmillimeter);

      Assert.Equal(eumUnit.eumUfeet, provider.GetUserUnit(eumItem.eumIWaterLevel));
      // 10 m divided by 0.3048 m per foot is about 32.8084 ft.
      Assert.Equal(10 / 0.3048, provider.ValueInUserUnit(eumItem.eumIWaterLevel, 10), 6);
      // "PipeFlow" ends with "Flow" and "PipeLevel" starts with "Pipe", so each picks its
      // pattern's unit.
      Assert.Equal(eumUnit.eumUliterPerSec, provider.GetUserUnit("PipeFlow", eumItem.eumIDischarge));
      Assert.Equal(eumUnit.eumUmillimeter, provider.GetUserUnit("PipeLevel", eumItem.eumIWaterLevel));
      // No user unit: value passes unchanged
      Assert.Equal(2.5, provider.ValueInUserUnit(eumItem.eumIDischarge, 2.5));
    }

    // ---------------------------------------------------------------- spatial

    [Fact]
    public void CoordinatesTransformToLocalSystemAndBack()
    {
      var origin = Coordinate.CreateXY(10, 20);
      // The local origin is (10, 20); the point (10, 25) lies 5 along the axis and 0 across it,
      // and converting back must restore it.
      var axis = new Vector(0, 1); // local x along global y
      Coordinate local = CoordinateTransform.ConvertToLocalSystem(origin, axis, Coordinate.CreateXY(10, 25));
      Assert.Equal(5, local.X, 10);
      Assert.Equal(0, local.Y, 10);
      Coordinate back = CoordinateTransform.ConvertFromLocalSystem(origin, axis, local);
      Assert.Equal(10, back.X, 10);
      Assert.Equal(25, back.Y, 10);

      // Maps segment (0,0)-(1,0) onto (1,1)-(1,3): rotation by 90 degrees, scale 2
      AffineTransform t = AffineTransform.VectorToVectorTransform(Coordinate.CreateXY(0, 0), Coordinate.CreateXY(1, 0),
        Coordinate.CreateXY(1, 1), Coordinate.CreateXY(1, 3));
      // The segment midpoint (0.5, 0) must map onto the target midpoint (1, 2).
      Coordinate c = t.Transform(Coordinate.CreateXY(0.5, 0));
      Assert.Equal(1, c.X, 10);
      Assert.Equal(2, c.Y, 10);
    }

    // ---------------------------------------------------------------- licence

    [Fact]
    public void LicenceRequestIsRefusedWithMessage()
    {
      var checker = new LicenseChecker();
      checker.SelectLicense("M11HD");
      // A non-zero code means refusal, and the code is turned into a diagnostic whose message is
      // checked verbatim.
      int rc = checker.RequestLicense(0);
      Assert.NotEqual(0, rc);
      IDiagnosticItem item = checker.GetLicenseErrorDiagnosticsItem(rc);
      Assert.Equal("The license has no access to the requested module.", item.Message);

      // A checker with no selected licence returns -1, and selecting an unknown name throws.
      Assert.Equal(-1, new LicenseChecker().RequestLicense(0));
      Assert.Throws<Mike1DException>(() => checker.SelectLicense("Other"));
    }

    [Fact]
    public void LicenceReleaseReturnsAndRequestsStayRefused()
    {
      var checker = new LicenseChecker();
      checker.SelectLicense("M11HD");
      // Releasing does not change later answers: the same code 79 comes back before and after.
      Assert.Equal(79, checker.RequestLicense(0));
      checker.ReleaseLicense();
      Assert.Equal(79, checker.RequestLicense(0));
    }
  }
}
