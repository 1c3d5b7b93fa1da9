/*
 * Exercises the PFS parameter-file API: PFSBuilder writes a file that PFSFile reads back, loaded
 * files are edited and written again, PFSTokenReader lists raw tokens, and malformed input or
 * misplaced builder calls are expected to raise errors. Each test instance gets its own temporary
 * directory. The constructor creates it, Dispose deletes it, and WriteText puts fixture files into
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.PFS;
using Xunit;

namespace LANNOLOR.Tests
{
  public class Part012Tests : IDisposable
  {
    /// <summary>
    /// The GUID suffix gives each test instance its own directory, so files from different tests
    /// never collide.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "pfs012_" + Guid.NewGuid().ToString("N"));

    public Part012Tests()
    {
      Directory.CreateDirectory(_dir);
    }

    public void Dispose()
    {
      // The recursive delete also removes every file the test wrote into the directory.
      Directory.Delete(_dir, true);
    }

    private string WriteText(string name, string text)
    {
      string path = Path.Combine(_dir, name);
      File.WriteAllText(path, text);
      return path;
    }

    [Fact]
    public void BuildsWritesAndReadsBackEveryParameterType()
    {
      string path = Path.Combine(_dir, "built.pfs");
      var b = new PFSBuilder();
      // Four sections are opened here and below (Model, Outer and two Inner), and each has a
      // matching EndSection before Write.
      b.AddTarget("Model");
      b.AddKeyword("Values");
      b.AddInt(7);
      b.AddDouble(2.0);
      b.AddBool(true);
      b.AddString("it's, // here");
      b.AddFileName(@"data\in.txt");
      b.AddUndefinedPar();
      b.AddInt(-3);
      b.AddSection("Outer");
      b.AddKeyword("List");
      // AddClob starts a clob parameter on List, and the AddClob calls that follow append its
      // items in order.
      b.AddClob();
      b.AddClobInt(3);
      b.AddClobDouble(0.1);
      b.AddClobString("x");
      b.AddClobFilename("f.dat");
      b.AddClobBool(false);
      b.AddSection("Inner");
      b.AddKeywordValues("Pair", 1, 2.5);
      b.EndSection();
      b.AddSection("Inner");
      b.AddKeywordValues("Pair", 3);
      b.EndSection();
      b.EndSection();
      b.EndSection();
      b.Write(path);

      var file = new PFSFile(path);
      Assert.Equal(1, file.Count);
      PFSSection model = file["Model"];
      PFSKeyword values = model.GetKeyword("Values");
      Assert.Equal(7, values.Count);
      Assert.Equal(7, values[0].ToInt());
      Assert.True(values[1].IsDouble());
      Assert.Equal(2.0, values[1].ToDouble());
      Assert.True(values[2].ToBoolean());
      Assert.Equal("it's, // here", values[3].ToStringValue());
      // The backslash in the stored name comes back as the platform's directory separator.
      Assert.Equal("data" + Path.DirectorySeparatorChar + "in.txt", values[4].ToFileName());
      // ToFileNamePath resolves the relative name against the directory of the PFS file.
      Assert.Equal(Path.Combine(_dir, "data", "in.txt"), values[4].ToFileNamePath());
      Assert.True(values[5].IsUndefined());
      Assert.Equal(-3, values[6].ToInt());

      PFSSection outer = model["Outer"];
      // The lowercase "inner" still counts both Inner sections, so the lookup ignores case.
      Assert.Equal(2, outer.GetSectionsCount("inner"));
      // The indexer counts from zero and GetSection counts from one: [Inner, 0] is the first
      // section (Pair 1, 2.5), and GetSection(Inner, 2) is the second (Pair 3).
      Assert.Equal(2.5, outer["Inner", 0].GetKeyword("Pair")[1].ToDouble());
      Assert.Equal(3, outer.GetSection("Inner", 2).GetKeyword("Pair")[0].ToInt());
      Assert.Equal("Inner", file.GetSectionFromHandle("Model/Outer/Inner").Name);

      // GetKeyword counts from one here: List is Outer's only keyword.
      PFSClob clob = outer.GetKeyword(1)[0].ToClob();
      Assert.Equal(3, clob.GetInt());
      Assert.Equal(0.1, clob.GetDouble());
      Assert.Equal("x", clob.GetString());
      Assert.Equal("f.dat", clob.GetFilename());
      Assert.False(clob.GetBool());
      Assert.True(clob.IsEnd());
      // All five items have been read, so asking for another one throws.
      Assert.Throws<PFSException>(() => clob.GetInt());
      clob.Reset(true);
      Assert.Equal(3, clob.GetItem().ToInt());
      // GetItem took the 3, so the next item is the double 0.1, and reading it as a string throws.
      Assert.Throws<PFSException>(() => clob.GetString());
      file.Close();
    }

    [Fact]
    public void EditsValuesAndSectionsAndWritesAgain()
    {
      string path = WriteText("edit.pfs",
        "// run setup\n" +
        "[Setup]\n" +
        "   Title = 'first run'\n" +
        "   [Run]\n" +
        "      Steps = 10, 0.5   // count and step\n" +
        "   EndSect  // Run\n" +
        "   [Old]\n" +
        "   EndSect  // Old\n" +
        "EndSect  // Setup\n");
      var file = new PFSFile(path, true);
      PFSSection setup = file[0];
      // The 1 selects the first Run section.
      PFSSection run = setup.GetSection("Run", 1);
      PFSKeyword steps = run.GetKeyword("Steps");
      steps[0].ModifyIntParameter(20);
      // Position 3 appends after the two existing values, and it reads back at zero-based index 2.
      steps.InsertNewParameterString("added", 3);
      run.Name = "Simulation";
      setup.DeleteSection("Old", 1);
      // Version goes in as the second keyword of Setup, after Title, and gets the int 2 at
      // position 1.
      setup.InsertNewKeyword("Version", 2).InsertNewParameterInt(2, 1);

      // A parameter keeps its type, and positions must exist.
      Assert.Throws<PFSException>(() => steps[1].ModifyIntParameter(1));
      // Steps has only three values, so position 9 does not exist.
      Assert.Throws<PFSException>(() => steps.InsertNewParameterInt(1, 9));

      string output = Path.Combine(_dir, "edited.pfs");
      file.Write(output);
      file.Close();

      var again = new PFSFile(output, true);
      PFSSection target = again.GetTarget("Setup", 1);
      // Old was deleted and Run renamed, so Simulation is the only subsection left.
      Assert.Equal(1, target.GetSectionsCount());
      Assert.Null(target["Run"]);
      PFSKeyword edited = target["Simulation"].GetKeyword("Steps");
      Assert.Equal(20, edited[0].ToInt());
      Assert.Equal(0.5, edited[1].ToDouble());
      Assert.Equal("added", edited[2].ToString());
      Assert.Equal("Version", target.GetKeyword(2).Name);
      Assert.Equal(2, target.GetKeyword("Version")[0].ToInt());
      again.Close();
    }

    [Fact]
    public void ReadsTokens()
    {
      string path = WriteText("tokens.pfs",
        "[A]\n   k = 1, 2.5, 'it''s', |f.txt|, TRUE, , {4}\nEndSect  // A\n");
      var tokens = new List<string>();
      var reader = new PFSTokenReader(path);
      for (PFSToken t = reader.NextToken(); t != PFSToken.PfsEOF; t = reader.NextToken())
        tokens.Add(t + ":" + reader.GetTokenString());
      reader.Dispose();

      Assert.Equal(new[] { "Section:A", "KeyWord:k", "ParNumber:1", "ParFloat:2.5", "ParString:it's",
        "ParFilename:f.txt", "ParBoolTrue:TRUE", "ParUndefined:", "ParClob:4", "EndSection:A" }, tokens);
      // The reader was disposed above, so any further NextToken call throws with this message.
      Assert.Equal("Handle is null", Assert.Throws<PFSException>(() => reader.NextToken()).Message);
    }

    [Fact]
    public void MissingOrMalformedFilesFail()
    {
      string missing = Path.Combine(_dir, "missing.pfs");
      Assert.Throws<FileNotFoundException>(() => new PFSFile(missing));
      Assert.Throws<FileNotFoundException>(() => new PFSTokenReader(missing));

      string bad = WriteText("bad.pfs", "[A]\n   k = 1\n   k = two\nEndSect  // A\n");
      var e = Assert.Throws<PFSException>(() => new PFSFile(bad, true));
      // PFSFile wraps the parser's error code in a message that includes the file path.
      Assert.Equal("Could not load file : " + bad + " (Error parsing. (ERR_PARSE, 1003))", e.Message);

      var reader = new PFSTokenReader(bad);
      reader.NextToken();
      reader.NextToken();
      reader.NextToken();
      e = Assert.Throws<PFSException>(() => reader.NextToken());
      // In "   k = two" the value starts at character 8, after three spaces, "k", a space, "=" and
      // a space.
      Assert.Equal("PFS file format exception, error found on line 3 character 8: Invalid value 'two'", e.Message);
      reader.Close();

      // Section A is never closed, so loading must fail.
      string unclosed = WriteText("unclosed.pfs", "[A]\n   [B]\n   EndSect  // B\n");
      Assert.Throws<PFSException>(() => new PFSFile(unclosed, true));
    }

    [Fact]
    public void BuilderRejectsMisplacedItems()
    {
      var b = new PFSBuilder();
      Assert.Equal("Keyword 'k' added outside of a section",
        Assert.Throws<PFSException>(() => b.AddKeyword("k")).Message);
      b.AddTarget("T");
      // A value added before any keyword throws.
      Assert.Throws<PFSException>(() => b.AddInt(1));
      b.AddKeyword("k");
      // A clob item added before AddClob throws.
      Assert.Throws<PFSException>(() => b.AddClobInt(1));
      b.EndSection();
      // Only the target was open, so a second EndSection throws.
      Assert.Throws<PFSException>(() => b.EndSection());
    }
  }
}
