/*
 * Writes small result files in several layouts into a per-test temp folder, loads each through
 * ResultData with a Connection built from the path, and checks times, network structure and values
 * per time step. The layouts are EPANET binary output with its input file, PDD CSV, water hammer,
 * resx and msxr. Values are written from formulas, so each assertion can recompute what a node,
 * link, grid point or species should hold at a given step. xUnit creates a new instance for each
 * test, so the constructor makes a fresh GUID-named folder and Dispose deletes it recursively.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.ResultDataAccess.Epanet;
using Xunit;

namespace LANNOLOR.Tests
{
  public class Part010EpanetTests : IDisposable
  {
    /// <summary>
    /// This magic number opens the EPANET output and msxr files written here, and also closes them
    /// when the run is complete.
    /// </summary>
    private const int Magic = 516114521;
    private const int Step = 3600;
    /// <summary>
    /// Each file holds three periods, so with a step of 3600 s the duration written is (3 − 1) ×
    /// 3600 = 7200 s.
    /// </summary>
    private const int Periods = 3;
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "epanet010_" + Guid.NewGuid().ToString("N"));

    public Part010EpanetTests()
    {
      Directory.CreateDirectory(_dir);
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    // Node item k of node n at period t holds 100*k + 10*n + t; link item k of link l holds 1000 + 100*k + 10*l + t.
    private static float NodeValue(int item, int node, int period) => 100 * item + 10 * node + period;
    /// <summary>
    /// For example, link item 0 of link 1 at period 2 is 1000 + 0 + 10 + 2 = 1012, and node item 2
    /// of node 1 at period t is 210 + t; the 1000 offset keeps link values apart from node values.
    /// </summary>
    private static float LinkValue(int item, int link, int period) => 1000 + 100 * item + 10 * link + period;

    /// <summary>
    /// Copies the UTF-8 bytes of s into a zero-filled buffer of exactly width bytes, padding
    /// shorter IDs with zeros. s.Length is passed as a character count, which matches the byte
    /// count only because the IDs here are ASCII.
    /// </summary>
    private static void WriteFixed(BinaryWriter w, string s, int width)
    {
      var bytes = new byte[width];
      Encoding.UTF8.GetBytes(s, 0, s.Length, bytes, 0);
      w.Write(bytes);
    }

    /// <summary>
    /// Nodes J1, J2 and tank T1; pipe P1 from T1 to J1 and pipe P2 from J1 to J2; flow in l/s,
    /// pressure in m. With complete false the closing magic number is missing (run not finished).
    /// </summary>
    private string WriteEpanetFiles(bool complete = true)
    {
      string outPath = Path.Combine(_dir, "net.out");
      // From the input file, the loader takes the 6:00 AM start clock time, the node coordinates
      // and the vertex of P2, all of which the tests assert.
      File.WriteAllText(Path.Combine(_dir, "net.inp"),
        "[TITLE]\nSmall net\n[JUNCTIONS]\nJ1 10\nJ2 12\n[TANKS]\nT1 30 5 0 10 20 0\n" +
        "[PIPES]\nP1 T1 J1 100 200 100\nP2 J1 J2 150 200 100\n" +
        "[TIMES]\nDURATION 2:00\nSTART CLOCKTIME 6:00 AM\n" +
        "[COORDINATES]\nJ1 100.5 200\nJ2 300 200\nT1 0 200\n[VERTICES]\nP2 200 250\n[END]\n");
      string[] nodes = { "J1", "J2", "T1" };
      string[] links = { "P1", "P2" };
      using (var w = new BinaryWriter(File.Create(outPath)))
      {
        // magic, version, nodes, tanks, links, pumps, valves, quality, trace node, flow units (LPS),
        // pressure units (m), statistics flag, start, step, duration
        foreach (int v in new[] { Magic, 20012, 3, 1, 2, 0, 0, 0, 0, 5, 2, 0, 0, Step, (Periods - 1) * Step })
          w.Write(v);
        WriteFixed(w, "Small net", 80);
        WriteFixed(w, "", 80);
        WriteFixed(w, "", 80);
        WriteFixed(w, "net.inp", 260);
        WriteFixed(w, "net.rpt", 260);
        WriteFixed(w, "", 32);
        WriteFixed(w, "", 32);
        // IDs are written nodes first, then links, so J1, J2 and T1 become nodes 0, 1 and 2.
        foreach (var id in nodes.Concat(links))
          WriteFixed(w, id, 32);
        // The start nodes are 3 and 1 and the end nodes are 1 and 2, counted from 1 in the file.
        // After loading they are 0-based, so P1 starts at 2 (T1) and P2 runs from 0 to 1.
        foreach (int v in new[] { 3, 1, /* ends */ 1, 2, /* types: pipes */ 1, 1, /* tank node */ 3 })
          w.Write(v);
        w.Write(50f);                                   // tank area
        foreach (float v in new[] { 10f, 12f, 30f, 100f, 150f, 200f, 200f })
          w.Write(v);                                   // elevations, lengths, diameters
        w.Write(0f);                                    // peak demand cost (no pumps)
        // Each period holds four items for each of the three nodes, then eight items for each of
        // the two links, in item-major order. Pressure is read from node item 2 and flow from link
        // item 0.
        for (int t = 0; t < Periods; t++)
        {
          for (int k = 0; k < 4; k++)
            for (int n = 0; n < nodes.Length; n++)
              w.Write(NodeValue(k, n, t));
          for (int k = 0; k < 8; k++)
            for (int l = 0; l < links.Length; l++)
              w.Write(LinkValue(k, l, t));
        }
        // The closing block is four zero floats, the period count and a zero, followed by the
        // magic number, or 0 for an unfinished run.
        foreach (float v in new[] { 0f, 0f, 0f, 0f })
          w.Write(v);
        w.Write(Periods);
        w.Write(0);
        w.Write(complete ? Magic : 0);
      }
      return outPath;
    }

    /// <summary>
    /// Water hammer result (links with end nodes): pipe P1 of length 100 from tank N1 to junction
    /// N2, grid points at 0, 0.5 and 1 of its length; 3 steps of 0.5 s. Grid point g at step t holds
    /// head 10*g + t, pressure 20*g + t, flow 30*g + t, velocity 40*g + t.
    /// </summary>
    private string WriteWaterHammerFile()
    {
      string path = Path.Combine(_dir, "hammer.whr");
      using (var w = new BinaryWriter(File.Create(path)))
      {
        w.Write(20210317);                            // magic number
        w.Write((short)1);
        w.Write((short)0);
        w.Write(new byte[72]);
        // These are three grid points, three steps, two nodes and one link, followed by a step of
        // 0.5 s.
        foreach (int v in new[] { 3, 3, 2, 1 })        // grid points, steps, nodes, links
          w.Write(v);
        w.Write(0.5f);
        WriteFixed(w, "P1", 44);
        w.Write(1);                                     // pipe
        w.Write(100f);
        w.Write(0);
        w.Write(2);
        WriteFixed(w, "N1", 44);
        WriteFixed(w, "N2", 44);
        // Chainages are stored as fractions of the link length, and loading turns them into 0, 50
        // and 100 for length 100.
        foreach (float chainage in new[] { 0f, 0.5f, 1f })
        {
          WriteFixed(w, "P1", 44);
          w.Write(chainage);
        }
        WriteFixed(w, "N1", 44);
        w.Write(21);                                    // tank
        w.Write(0);
        WriteFixed(w, "N2", 44);
        w.Write(1);                                     // junction
        w.Write(2);
        // For each step and grid point, four floats follow in the order head, pressure, flow and
        // velocity.
        for (int t = 0; t < 3; t++)
          for (int g = 0; g < 3; g++)
            foreach (float v in new[] { 10f * g + t, 20f * g + t, 30f * g + t, 40f * g + t })
              w.Write(v);
      }
      return path;
    }

    private static ResultData Load(string path)
    {
      var data = new ResultData();
      data.Connection = Connection.Create(path);
      data.Load(new Diagnostics("load"));
      return data;
    }

    private static IDataItem Item(IRes1DDataSet dataSet, string quantityId)
    {
      // First throws if the data set has no item with that quantity ID.
      return dataSet.DataItems.First(d => d.Quantity.Id == quantityId);
    }

    [Fact]
    public void EpanetResultLoadsNodePressureAndLinkFlowPerTimeStep()
    {
      var data = Load(WriteEpanetFiles());

      Assert.Equal(Periods, data.TimesList.Count);
      // The start clock time comes from the input file.
      Assert.Equal(DateTime.Today.AddHours(6), data.TimesList[0]);
      Assert.Equal(DateTime.Today.AddHours(7), data.TimesList[1]);

      var j2 = data.Nodes.First(n => n.Id == "J2");
      var p2 = data.Reaches.First(r => r.Id == "P2");
      for (int t = 0; t < Periods; t++)
      {
        // J2 is node 1, so its pressure at period t is node item 2: 200 + 10 + t.
        Assert.Equal(NodeValue(2, 1, t), Item(j2, "Pressure").TimeData.GetValue(t, 0));
        // P2 is link 1, so its flow at period t is link item 0: 1000 + 10 + t.
        Assert.Equal(LinkValue(0, 1, t), Item(p2, "Flow").TimeData.GetValue(t, 0));
      }

      // Link ends, tank type, coordinates and vertices from the files.
      Assert.Equal(0, p2.StartNodeIndex);
      Assert.Equal(1, p2.EndNodeIndex);
      Assert.Equal(2, data.Reaches.First(r => r.Id == "P1").StartNodeIndex);
      var t1 = Assert.IsType<EpanetNode>(data.Nodes.First(n => n.Id == "T1"));
      Assert.Equal(NodeType.Tank, t1.Type);
      Assert.Equal(NodeType.Junction, ((EpanetNode)data.Nodes[0]).Type);
      Assert.Equal(100.5, data.Nodes[0].XCoordinate);
      // The digi points run from start node J1 (100.5), through the vertex (200), to end node J2
      // (300).
      Assert.Equal(new[] { 100.5, 200, 300 }, p2.DigiPoints.Select(c => c.X).ToArray());
    }

    [Fact]
    public void EpanetResultOfUnfinishedRunIsRefused()
    {
      // Without the closing magic number, loading throws, and the error code names the magic
      // number check.
      var ex = Assert.Throws<EpanetResultFileException>(() => Load(WriteEpanetFiles(complete: false)));
      Assert.Equal(EpanetError.FErrMagicnum, ex.Error);
    }

    [Fact]
    public void CsvPddResultLoadsTotalDemandsPerTimeStep()
    {
      string path = Path.Combine(_dir, "pdd.csv");
      // Row times are seconds, placed on today's date.
      File.WriteAllText(path,
        "UNITS-LPS\n[PDD]\nTime,Nodes,Requested,Delivered,Percentage\n" +
        "0,2,10.5,9.5,90.5\n3600,2,12,11,91.5\n[END]\n");

      var data = Load(path);

      Assert.Equal(new[] { DateTime.Today, DateTime.Today.AddHours(1) }, data.TimesList.ToArray());
      var delivered = data.GlobalData.DataItems.First(d => d.Quantity.Id == "Total Demand Delivered");
      Assert.Equal(9.5f, delivered.TimeData.GetValue(0, 0));
      Assert.Equal(11f, delivered.TimeData.GetValue(1, 0));
    }

    [Fact]
    public void CsvPddRowWithEmptyFieldKeepsLaterValuesInTheirColumns()
    {
      string path = Path.Combine(_dir, "pdd.csv");
      // The first row has an empty Nodes field and the second a trailing comma; Delivered must
      // still be read from its own column.
      File.WriteAllText(path,
        "UNITS-LPS\n[PDD]\nTime,Nodes,Requested,Delivered,Percentage\n" +
        "0,,10.5,9.5,90.5\n3600,2,12,11,91.5,\n[END]\n");

      var data = Load(path);

      Assert.Equal(2, data.TimesList.Count);
      var delivered = data.GlobalData.DataItems.First(d => d.Quantity.Id == "Total Demand Delivered");
      Assert.Equal(9.5f, delivered.TimeData.GetValue(0, 0));
      Assert.Equal(11f, delivered.TimeData.GetValue(1, 0));
    }

    [Fact]
    public void CsvPddTimesStartAtTheFirstRowTime()
    {
      string path = Path.Combine(_dir, "pdd.csv");
      File.WriteAllText(path,
        "UNITS-LPS\n[PDD]\nTime,Nodes,Requested,Delivered,Percentage\n" +
        "3600,2,10.5,9.5,90.5\n7200,2,12,11,91.5\n[END]\n");

      var data = Load(path);

      // Times start at the first row's 3600 s, that is 01:00, not at midnight, and EndTime equals
      // the last time.
      Assert.Equal(new[] { DateTime.Today.AddHours(1), DateTime.Today.AddHours(2) }, data.TimesList.ToArray());
      Assert.Equal(data.EndTime, data.TimesList.Last());
    }

    [Fact]
    public void CsvResultWithoutKnownSectionIsRefused()
    {
      string path = Path.Combine(_dir, "other.csv");
      File.WriteAllText(path, "UNITS-LPS\n[SOMETHING]\nA,B\n1,2\n[END]\n");

      // A CSV with no recognised section is refused with NotSupportedException.
      Assert.Throws<NotSupportedException>(() => Load(path));
    }

    [Fact]
    public void WaterHammerResultLoadsNodeHeadAndReachFlowPerTimeStep()
    {
      var data = Load(WriteWaterHammerFile());

      Assert.Equal(3, data.TimesList.Count);
      Assert.Equal(TimeSpan.FromSeconds(0.5), data.TimesList[1] - data.TimesList[0]);

      var n2 = data.Nodes.First(n => n.Id == "N2");
      Assert.Equal(NodeType.Tank, ((EpanetNode)data.Nodes.First(n => n.Id == "N1")).Type);
      var p1 = data.Reaches.First(r => r.Id == "P1");
      // Each chainage is the stored fraction times the length of 100.
      Assert.Equal(new[] { 0.0, 50, 100 }, Enumerable.Range(0, p1.GridPoints.Count).Select(i => p1.GridPoints[i].Chainage).ToArray());
      Assert.Equal(0, p1.StartNodeIndex);
      Assert.Equal(1, p1.EndNodeIndex);
      for (int t = 0; t < 3; t++)
      {
        // Node N2 sits on grid point 2.
        Assert.Equal(20f + t, Item(n2, "Water hammer Head").TimeData.GetValue(t, 0));
        // Flow at grid point g is 30g + t, which gives t, 30 + t and 60 + t along the reach.
        Assert.Equal(new[] { 0f + t, 30f + t, 60f + t }, Item(p1, "Water hammer Flow").TimeData.GetValues(t));
      }
    }

    [Fact]
    public void WaterHammerResultWithLoadStepKeepsEachStepsValues()
    {
      var data = new ResultData { Connection = Connection.Create(WriteWaterHammerFile()) };
      // LoadStep 2 keeps steps 0 and 2 of the three, so the second loaded time holds the step-2
      // values 2, 32 and 62.
      data.Parameters.Filter = new Filter { LoadStep = 2 };
      data.Load(new Diagnostics("load"));

      Assert.Equal(2, data.TimesList.Count);
      var p1 = data.Reaches.First(r => r.Id == "P1");
      Assert.Equal(new[] { 0f, 30f, 60f }, Item(p1, "Water hammer Flow").TimeData.GetValues(0));
      Assert.Equal(new[] { 2f, 32f, 62f }, Item(p1, "Water hammer Flow").TimeData.GetValues(1));
    }

    [Fact]
    public void ResToTxtWritesTheWaterHammerResult()
    {
      string input = WriteWaterHammerFile();
      string output = Path.Combine(_dir, "hammer.txt");

      // The command-line entry point runs in-process with the -resToTxt switch, the input path and
      // the output path.
      LANNOLOR.Mike1D.Application.Program.Main(new[] { "-resToTxt", input, output });

      string text = File.ReadAllText(output);
      Assert.StartsWith("Times:3", text);
      Assert.Contains("Water hammer Flow", text);
      Assert.Contains("P1", text);
    }

    [Fact]
    public void ResxResultWithZeroStoredStepCountLoadsValuesPerTimeStep()
    {
      // Tank T1, junction J1 and pump PU1; the engine left the step count at 0, so the count comes
      // from duration and step. Item k (from 1) at period t holds 100*k + t.
      const int resxMagic = 516110003;
      string path = Path.Combine(_dir, "net.rsx");
      using (var w = new BinaryWriter(File.Create(path)))
      {
        // magic, version, tanks, junctions, pumps, flow units, volume units, start, step, duration
        foreach (int v in new[] { resxMagic, 1, 1, 1, 1, 5, 0, 0, 600, 600 })
          w.Write(v);
        foreach (string name in new[] { "T1", "J1", "PU1" })
          WriteFixed(w, name, 41);
        // This is the stored step count, left at 0.
        w.Write(0);
        // Each period holds seven values, where item k is 100k + t; J1's delivered PDD demand is
        // item 4, so it reads 400 + t.
        for (int t = 0; t < 2; t++)
          for (int k = 1; k <= 7; k++)
            w.Write(100f * k + t);
        w.Write(1);                                     // epilog: one value
        w.Write(5f);
        w.Write(resxMagic);
      }

      var data = Load(path);

      Assert.Equal(2, data.TimesList.Count);
      var j1 = data.Nodes.First(n => n.Id == "J1");
      Assert.Equal(400f, Item(j1, "PDD Demand Delivered").TimeData.GetValue(0, 0));
      Assert.Equal(401f, Item(j1, "PDD Demand Delivered").TimeData.GetValue(1, 0));
    }

    [Fact]
    public void MsxrResultLoadsSpeciesValuesPerNodeAndLink()
    {
      string path = Path.Combine(_dir, "wq.msxr");
      using (var w = new BinaryWriter(File.Create(path)))
      {
        // The msxr header gives two nodes, one link, two species and the step length.
        foreach (int v in new[] { Magic, 1, 2, 1, 2, Step })   // magic, version, nodes, links, species, step
          w.Write(v);
        // Each ID is written as its length followed by its bytes, in the order nodes, link, then
        // species.
        foreach (var id in new[] { "J1", "J2", "P1", "CL", "CL2" })
        {
          w.Write(id.Length);
          w.Write(Encoding.UTF8.GetBytes(id));
        }
        WriteFixed(w, "MG", 16);
        WriteFixed(w, "MG", 16);
        // Each period holds every species at both nodes, then every species at the single link.
        for (int t = 0; t < Periods; t++)
        {
          for (int k = 0; k < 2; k++)
            for (int n = 0; n < 2; n++)
              w.Write(NodeValue(k, n, t));
          for (int k = 0; k < 2; k++)
            w.Write(LinkValue(k, 0, t));
        }
        foreach (int v in new[] { 0, Periods, 0, Magic })      // start, periods, unused, magic
          w.Write(v);
      }

      var data = Load(path);

      Assert.Equal(Periods, data.TimesList.Count);
      for (int t = 0; t < Periods; t++)
      {
        // J2 is node 1 and CL2 is species 1, so the node reads 100 + 10 + t and link P1 reads 1000
        // + 100 + t.
        Assert.Equal(NodeValue(1, 1, t), Item(data.Nodes[1], "Water quality of CL2").TimeData.GetValue(t, 0));
        Assert.Equal(LinkValue(1, 0, t), Item(data.Reaches[0], "Water quality of CL2").TimeData.GetValue(t, 0));
      }
    }
  }
}
