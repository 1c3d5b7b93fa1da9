/*
 * Builds small result files byte by byte in a fresh temporary directory and reads them back
 * through EPANetResultFile and ResxResultFile. The checks cover header counts, times and units,
 * element names and indices, values per item and period, and failure codes. The constructor writes
 * net.out before each test and Dispose deletes the whole directory. Every stored value comes from
 * NodeValue or LinkValue, so each expected number can be computed in the test instead of being
 * copied from the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LANNOLOR.EPANetResult.EpanetResultWrapper;
using Xunit;

namespace LANNOLOR.Tests
{
  /// <summary>
  /// xUnit creates a new instance for each test, so every test gets its own directory and an
  /// unchanged net.out.
  /// </summary>
  public class Part003Tests : IDisposable
  {
    private const int Magic = 516114521;
    private const int Step = 3600;
    /// <summary>
    /// The header duration is written as (Periods - 1) * Step, so the three periods are reported at
    /// 0, 3600 and 7200 seconds, and the epilog repeats the count so that no warning is raised.
    /// </summary>
    private const int Periods = 3;
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "epanet003_" + Guid.NewGuid().ToString("N"));
    private readonly string _path;

    public Part003Tests()
    {
      Directory.CreateDirectory(_dir);
      _path = Path.Combine(_dir, "net.out");
      WriteResultFile(_path);
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    // Node item k of node n at period t holds 100*k + 10*n + t; link item k holds 1000 + 100*k + t.
    private static float NodeValue(int item, int node, int period) => 100 * item + 10 * node + period;
    private static float LinkValue(int item, int period) => 1000 + 100 * item + period;

    /// <summary>
    /// Writes a zero-padded field of exactly width bytes; a string that needs more bytes than width
    /// makes GetBytes throw an ArgumentException.
    /// </summary>
    private static void WriteFixed(BinaryWriter w, string s, int width)
    {
      var bytes = new byte[width];
      Encoding.UTF8.GetBytes(s, 0, s.Length, bytes, 0);
      w.Write(bytes);
    }

    /// <summary>Two nodes (J1, R1 a reservoir), one pipe P1 from R1 to J1, no pumps, three periods.</summary>
    private static void WriteResultFile(string path)
    {
      using (var w = new BinaryWriter(File.Create(path)))
      {
        // magic, version, nodes, tanks, links, pumps, valves, quality, trace node, flow units (LPS),
        // pressure units (m), statistics flag, start, step, duration
        foreach (int v in new[] { Magic, 20012, 2, 1, 1, 0, 0, 0, 0, 5, 2, 0, 0, Step, (Periods - 1) * Step })
          w.Write(v);
        WriteFixed(w, "Small net", 80);
        WriteFixed(w, "", 80);
        WriteFixed(w, "", 80);
        WriteFixed(w, "net.inp", 260);
        WriteFixed(w, "net.rpt", 260);
        // These two 32-byte fields are left empty; the node IDs follow them, then the link IDs,
        // each in a 32-byte field.
        WriteFixed(w, "", 32);
        WriteFixed(w, "", 32);
        WriteFixed(w, "J1", 32);
        WriteFixed(w, "R1", 32);
        WriteFixed(w, "P1", 32);
        // Node numbers are 1-based on disk, and the reader gives them back 0-based: start node 2
        // (R1) becomes Index_Head 1 and end node 1 (J1) becomes Index_Tail 0.
        w.Write(2);      // start node (1-based)
        w.Write(1);      // end node
        w.Write(1);      // type: pipe
        // The 1-based tank node 2 is read back as Node_Index 1.
        w.Write(2);      // tank node
        w.Write(0f);     // tank area (reservoir)
        w.Write(12.5f);  // elevations
        w.Write(40f);
        w.Write(250f);   // length
        w.Write(0.3f);   // diameter
        w.Write(7.5f);   // peak demand cost (no pumps)
        // Each period holds 4 node items for 2 nodes and then 8 link items for the single link,
        // which is 16 floats, item by item with the elements inside each item.
        for (int t = 0; t < Periods; t++)
        {
          for (int k = 0; k < 4; k++)
            for (int n = 0; n < 2; n++)
              w.Write(NodeValue(k, n, t));
          for (int k = 0; k < 8; k++)
            w.Write(LinkValue(k, t));
        }
        foreach (float v in new[] { 0f, 0f, 0f, 0f })
          w.Write(v);
        // This period count matches the header, which is why ResultFileWarning is expected to be
        // null.
        w.Write(Periods);
        w.Write(0);
        w.Write(Magic);
      }
    }

    /// <summary>
    /// Callers own the returned open file and close it in a finally block.
    /// </summary>
    private EPANetResultFile OpenAndReadHeader()
    {
      var file = new EPANetResultFile(_path);
      file.OpenFile();
      Assert.Equal(EPANetError.F_NO_ERROR, file.ReadResultFileHeader());
      return file;
    }

    [Fact]
    public void ReadsHeaderCountsAndTimes()
    {
      var file = OpenAndReadHeader();
      try
      {
        Assert.True(file.IsOpen());
        Assert.Equal(2, file.NoOfNodes);
        Assert.Equal(1, file.NoOfLinks);
        // The item count of 12 equals the 4 node items plus the 8 link items written for each
        // period.
        Assert.Equal(12, file.ItemNo);
        Assert.Equal(Periods, file.NoOfTimeSteps);
        Assert.Equal(Step, file.TimeStep);
        Assert.Equal(0, file.StartTime);
        Assert.Equal(2 * Step, file.Duration);
        Assert.Null(file.ResultFileWarning);
        Assert.Equal("l/s", EpanetResultFileWrapper.UnitConvertion(QuantityUnitsOption.FlowQuantityUnits, file.Flow_Units_Option));
        Assert.Equal("m", EpanetResultFileWrapper.UnitConvertion(QuantityUnitsOption.PressureQuantityUnits, file.Pressure_Units_Option));
        Assert.Equal(7.5f, file.PeakDemandCost);
        Assert.Empty(file.PumpsStatistic);
      }
      finally
      {
        file.CloseFile();
      }
      // CloseFile resets the handle to zero, so IsOpen reports false afterwards.
      Assert.False(file.IsOpen());
    }

    [Fact]
    public void ReadsNodeAndLinkIds()
    {
      var file = OpenAndReadHeader();
      try
      {
        Assert.Equal(new[] { "J1", "R1" }, file.NodeItems.ConvertAll(n => n.ID_String));
        Assert.Equal(40f, file.NodeItems[1].Elevation);
        LinkItem link = Assert.Single(file.LinkItems);
        Assert.Equal("P1", link.ID_String);
        Assert.Equal(1, link.Index_Head);
        Assert.Equal(0, link.Index_Tail);
        Assert.Equal((int)TypeCodeOfEachLink.Pipe, link.Type_Code);
        Assert.Equal(250f, link.Length);
        Assert.Equal(1, Assert.Single(file.TankItems).Node_Index);
      }
      finally
      {
        file.CloseFile();
      }
    }

    [Fact]
    public void ReadsItemValuesPerTimeStep()
    {
      var file = OpenAndReadHeader();
      try
      {
        // The pressure item is node item k = 2, so period 1 gives 201 for J1 and 211 for R1.
        Assert.Equal(new[] { NodeValue(2, 0, 1), NodeValue(2, 1, 1) }, file.ReadItemTimestepData((int)ItemType.NodePressure, 1));
        Assert.Equal(new[] { LinkValue(1, 2) }, file.ReadItemTimestepData((int)ItemType.LinkVelocity, 2));

        // ReadItemData returns every period in sequence, so the head of node n at period t sits at
        // t * 2 + n, six values in all.
        float[] heads = file.ReadItemData((int)ItemType.NodeHead);
        Assert.Equal(2 * Periods, heads.Length);
        for (int t = 0; t < Periods; t++)
          for (int n = 0; n < 2; n++)
            Assert.Equal(NodeValue(1, n, t), heads[t * 2 + n]);
      }
      finally
      {
        file.CloseFile();
      }
    }

    [Fact]
    public void ReadsResxJunctionsTanksAndItemValues()
    {
      // One tank and two junctions, two periods; item k (from 1) of element e at period t holds 100*k + 10*e + t.
      const int resxMagic = 516110002;
      string path = Path.Combine(_dir, "net.rsx");
      using (var w = new BinaryWriter(File.Create(path)))
      {
        // magic, version, tanks, junctions, flow units, volume units, start, step, duration
        foreach (int v in new[] { resxMagic, 1, 1, 2, 5, 0, 0, 600, 600 })
          w.Write(v);
        // Names are 41 bytes wide, with the tank first; the reader puts T1 in TankItems and J1 and
        // J2 in NodeItems.
        foreach (string name in new[] { "T1", "J1", "J2" })
          WriteFixed(w, name, 41);
        w.Write(2);
        // Items 1 and 2 hold one value per period and items 3 and 4 hold two, so
        // ReadItemTimestepData(4, 1) gives 401 and 411, and ReadItemTimestepData(2, 0) gives 200.
        for (int t = 0; t < 2; t++)
          foreach (int k in new[] { 1, 2, 3, 4 })
            for (int e = 0; e < (k <= 2 ? 1 : 2); e++)
              w.Write(100f * k + 10 * e + t);
        w.Write(resxMagic);
      }

      var file = new ResxResultFile(path);
      file.OpenFile();
      try
      {
        file.ReadResultFileHeader();
        Assert.Equal(new[] { "J1", "J2" }, file.NodeItems.ConvertAll(n => n.ID_String));
        Assert.Equal("T1", Assert.Single(file.TankItems).ID_String);
        Assert.Equal(4, file.ItemNo);
        Assert.Equal(2, file.NoOfTimeSteps);
        Assert.Null(file.ResultFileWarning);
        Assert.Equal(ResxItemType.PDDDemandDelivered, file.ResultItemNoType[4]);
        Assert.Equal(new[] { 401f, 411f }, file.ReadItemTimestepData(4, 1));
        Assert.Equal(new[] { 200f }, file.ReadItemTimestepData(2, 0));
      }
      finally
      {
        file.CloseFile();
      }
    }

    [Fact]
    public void FailedHeaderReadGivesItsErrorCode()
    {
      // A damaged tank count (-100) makes a 116 byte .out file pass the open size check, but the
      // header read then runs past its end.
      string damaged = Path.Combine(_dir, "damaged.out");
      using (var w = new BinaryWriter(File.Create(damaged)))
      {
        foreach (int v in new[] { Magic, 20012, 0, -100, 0, 0 })
          w.Write(v);
        // Six integers (24 bytes), 80 zero bytes and three integers (12 bytes) make up the 116
        // bytes.
        w.Write(new byte[116 - 24 - 12]);
        foreach (int v in new[] { 0, 0, Magic })
          w.Write(v);
      }
      var file = new EPANetResultFile(damaged);
      file.OpenFile();
      try
      {
        // A failed header read leaves NodeItems as an empty list, not null.
        Assert.Equal(EPANetError.F_ERR_READ, file.ReadResultFileHeader());
        Assert.Empty(file.NodeItems);
      }
      finally
      {
        file.CloseFile();
      }

      // A .rsx file holding only its two magic numbers opens but has no header to read.
      string rsx = Path.Combine(_dir, "short.rsx");
      File.WriteAllBytes(rsx, BitConverter.GetBytes(516110002).Concat(BitConverter.GetBytes(516110002)).ToArray());
      var resx = new ResxResultFile(rsx);
      resx.OpenFile();
      try
      {
        // ReadResultFileHeader returns nothing here, so the zero counts are the only sign that the
        // header read failed.
        resx.ReadResultFileHeader();
        Assert.Equal(0, resx.ItemNo);
        Assert.Equal(0, resx.NoOfTimeSteps);
      }
      finally
      {
        resx.CloseFile();
      }
    }

    [Fact]
    public void OpeningMissingFileFails()
    {
      string missing = Path.Combine(_dir, "missing.out");
      // OpenFile checks File.Exists before the native call and throws FileNotFoundException;
      // calling the wrapper directly gives F_ERR_OPEN instead, with the path at the end of the
      // message.
      Assert.Throws<FileNotFoundException>(() => new EPANetResultFile(missing).OpenFile());

      var ex = Assert.Throws<EPANetResultFileException>(() => EpanetResultFileWrapper.EpanetResultFileOpen(missing, out IntPtr handle));
      Assert.Equal(EPANetError.F_ERR_OPEN, ex.Error);
      Assert.EndsWith(missing, ex.Message);
    }
  }
}
