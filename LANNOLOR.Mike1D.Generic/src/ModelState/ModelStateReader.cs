/*
 * Reads a model state file as a sequence of named objects and typed values on top of the XML block
 * reader. A read mode decides what happens when the file and the expected layout differ: Exact
 * requires every expected object in order, OldFile lets a missing object be reported as absent,
 * and NewFile skips objects the caller does not ask for. A one-token pushback lets a probe look at
 * the next token without consuming it. The extension methods pair a start-object lookup with a
 * typed value read, and they report a miss through a sentinel or by not calling the callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
  public class ModelStateReader
  {
    #region Constructor

    private readonly StatestartInfo _statestartInfo;
    private readonly IDiagnostics _diagnostics;

    public ModelStateReader(StatestartInfo statestartInfo, IDiagnostics diagnostics)
    {
      _statestartInfo = statestartInfo;
      _diagnostics = diagnostics;
    }

    public ModelStateReader(IDiagnostics diagnostics)
    {
      _diagnostics = diagnostics;
    }

    #endregion

    private BlockReaderXml _reader;

    public string TokenName { get; private set; }
    public StateToken TokenType { get; private set; }

    public IList<StateNode> Nodes;
    public IList<StateReach> Reaches;

    private StateReadMode _readMode;
    public StateReadMode ReadMode
    {
      get { return _readMode; }
      set { _readMode = value; }
    }

    /// <summary>
    /// When set, the next Read returns at once and leaves TokenType and TokenName as they are, so
    /// the token seen by a failed probe is offered again.
    /// </summary>
    private bool _nextTokenReuse;

    public StatestartInfo Info
    {
      get { return _statestartInfo; }
    }

    public bool HasLineInfo => _reader.HasLineInfo;

    public int LineNumber => _reader.LineNumber;

    public int LinePosition => _reader.LinePosition;

    public IDiagnostics Diagnostics => _diagnostics;

    public string AppendLineInfo(string str)
    {
      if (! HasLineInfo)
      {
        return str;
      }

      str += $" (Line: {{{LineNumber},{LinePosition}}})";
      return str;
    }

    /// <summary>
    /// Keys compare case-insensitively, so "Tolerance" and "tolerance" are the same option.
    /// </summary>
    private readonly Dictionary<string, object> _options = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, object> Options => _options;

    public void Open(string filePath)
    {
      _reader = new BlockReaderXml(filePath);
    }

    public void Open(Stream stream)
    {
      _reader = new BlockReaderXml(stream);
    }

    public void Close()
    {
      _reader.Close();
    }
    #region ////////////////////////////////////////////////////////////

    #region generic reading methods

    public void Read()
    {
      if (_nextTokenReuse)
      {
        _nextTokenReuse = false;
        return;
      }

      // Only Read copies the block reader's token; the typed reads advance the block reader
      // without updating TokenType or TokenName here.
      _reader.Read();
      TokenType = _reader.TokenType;
      TokenName = _reader.TokenName;
    }

    public void ReadEndObject()
    {
      Read(StateToken.ObjectEnd);
    }

    public void Read(StateToken tokenType)
    {
      Read();

      if (TokenType == tokenType)
      {
        return;
      }

      // Exact and OldFile both throw on any other token here; only ReadStartObject treats OldFile
      // differently.
      if (_readMode == StateReadMode.Exact || _readMode == StateReadMode.OldFile)
      {
        throw new Exception($"State mismatch: Expected {tokenType}");
      }
      else if (_readMode == StateReadMode.NewFile)
      {
        // NewFile skips whole unrequested objects until the wanted token appears; any other
        // non-Object token, including end of file, throws.
        while (TokenType != tokenType)
        {
          if (TokenType == StateToken.FileEnd)
            throw new Exception("State mismatch: Found end-of-state while searching for token: " + tokenType);
          else if (TokenType != StateToken.Object)
            throw new Exception("State mismatch: Found end-of-state while searching for token: " + tokenType);
          Skip();
          Read();
        }
      }
      else
      {
        throw new Exception("Unknown readmode");
      }
    }

    public bool TryRead(StateToken tokenType)
    {
      Read();

      if (TokenType == tokenType)
      {
        return true;
      }

      // On a miss the token is pushed back, so the next read sees it again.
      _nextTokenReuse = true;
      return false;
    }

    public bool ReadStartObject(string tokenName)
    {

      Read();


      if (TokenType != StateToken.Object)
        throw new Exception("State mismatch: Could not find state token: " + tokenName);

      if (TokenName == tokenName)
        return true;

      if (_readMode == StateReadMode.Exact)
      {
        throw new Exception($"Expected {tokenName} ({StateToken.Object})");
      }
      else if (_readMode == StateReadMode.OldFile)
      {
        // The element is pushed back unread, so the caller keeps its default and a later
        // ReadStartObject for another name can match it.
        _nextTokenReuse = true;
        return false;
      }
      else if (_readMode == StateReadMode.NewFile)
      {
        // Siblings with other names are skipped along with their subtrees: looking for "B" with
        // "A" next, A is skipped, B is read and true is returned.
        while (TokenType == StateToken.Object && TokenName != tokenName)
        {
          if (TokenType == StateToken.FileEnd)
            throw new Exception("State mismatch: Found end-of-state while searching for token: " + tokenName);
          Skip();
          Read();
        }
        if (TokenType == StateToken.Object && TokenName != tokenName)
        {
          throw new Exception("State mismatch: Could not find state token: " + tokenName);
        }
        // The matching token is consumed, not pushed back.
        _nextTokenReuse = false;
        return true;
      }
      else
      {
        throw new Exception("Unknown readmode");
      }
    }

    /// <summary>
    /// Works the same in every read mode: anything other than an element with this name is pushed
    /// back and false is returned.
    /// </summary>
    public bool TryReadStartObject(string tokenName)
    {
      Read();
      if (TokenType != StateToken.Object)
      {
        _nextTokenReuse = true;
        return false;
      }

      if (TokenName == tokenName)
      {
        _nextTokenReuse = false;
        return true;
      }

      _nextTokenReuse = true;
      return false;
    }

    #endregion

    #region read methods, which reads the associated type - NOT START WITH TOKEN IF any

    /// <summary>
    /// Each typed read consumes the value and the closing tag of the element whose start was just
    /// read, so no ReadEndObject follows a leaf.
    /// </summary>
    public string ReadString()
    {
      return _reader.ReadString();
    }

    public bool ReadBoolean()
    {
      return _reader.ReadBoolean();
    }

    public int ReadInt()
    {
      return _reader.ReadInt();
    }

    public double ReadDouble()
    {
      return _reader.ReadDouble();
    }

    public DateTime ReadDateTime()
    {
      return _reader.ReadDateTime();
    }

    public TimeSpan ReadTimeSpan()
    {
      return _reader.ReadTimeSpan();
    }

    public IList<string> ReadStrings()
    {
      return _reader.ReadStrings();
    }

    public bool[] ReadBooleans()
    {
      return _reader.ReadBooleans();
    }

    public int[] ReadInts()
    {
      return _reader.ReadInts();
    }

    public double[] ReadDoubles()
    {
      return _reader.ReadDoubles();
    }

    public DateTime[] ReadDateTimes()
    {
      return _reader.ReadDateTimes();
    }

    #endregion

    public void Skip()
    {
      _reader.Skip();
      TokenType = StateToken.Undefined;
      TokenName = null;
      // A pending pushback is dropped, so the next Read advances the block reader again.
      _nextTokenReuse = false;
    }

    #endregion
  }

  public static class ModelStateExtensions
  {
    public static bool ReadBoolean(this ModelStateReader reader, string parameterName)
    {
      // Returns false both when the stored value is false and when, in OldFile mode, the object is
      // missing.
      return reader.ReadStartObject(parameterName) && reader.ReadBoolean();
    }

    public static void ReadBoolean(this ModelStateReader reader, string parameterName, Action<bool> action)
    {
      // The callback runs only when the object is found, so in OldFile mode a missing object
      // leaves the caller's current value untouched.
      if (reader.ReadStartObject(parameterName))
      {
        action(reader.ReadBoolean());
      }
    }

    public static string ReadString(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadString();
      }
      else
      {
        return null;
      }
    }

    public static bool[] ReadBooleans(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadBooleans();
      }
      else
      {
        return null;
      }
    }

    public static int ReadInt(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadInt();
      }
      else
      {
        // int.MinValue marks a missing object in OldFile mode; it cannot be told apart from a
        // stored int.MinValue.
        return int.MinValue;
      }
    }

    public static void ReadInt(this ModelStateReader reader, string parameterName, Action<int> action)
    {
      if (reader.ReadStartObject(parameterName))
      {
        action(reader.ReadInt());
      }
    }

    public static double ReadDouble(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadDouble();
      }
      else
      {
        return double.MinValue;
      }
    }

    public static void ReadDouble(this ModelStateReader reader, string parameterName, Action<double> action)
    {
      if (reader.ReadStartObject(parameterName))
      {
        action(reader.ReadDouble());
      }
    }
    // same as above but looks for optional tokens
    public static void TryReadDouble(this ModelStateReader reader, string parameterName, Action<double> action)
    {
      // TryReadStartObject does not depend on the read mode, so in every mode a missing optional
      // value is left for the next read.
      if (reader.TryReadStartObject(parameterName))
      {
        action(reader.ReadDouble());
      }
    }

    public static double[] ReadDoubles(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadDoubles();
      }
      else
      {
        return null;
      }
    }

    public static DateTime ReadDateTime(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadDateTime();
      }
      else
      {
        return DateTime.MinValue;
      }
    }

    public static void ReadDateTime(this ModelStateReader reader, string parameterName, Action<DateTime> action)
    {
      if (reader.ReadStartObject(parameterName))
      {
        action(reader.ReadDateTime());
      }
    }

    public static DateTime[] ReadDateTimes(this ModelStateReader reader, string parameterName)
    {
      if (reader.ReadStartObject(parameterName))
      {
        return reader.ReadDateTimes();
      }
      else
      {
        return null;
      }
    }

    public static void Warning(this ModelStateReader reader, string warning)
    {
      // The reader's current line and position are appended to the warning text when available.
      reader.Diagnostics.Warning(new DiagnosticItem(reader.AppendLineInfo(warning)));
    }
  }

}
