/*
 * Writes a model state file through the XML block writer, inside one root object that Open starts
 * and Close ends. Objects and values can be marked optional. An optional object is held on a stack
 * with its optional values and is written out only when something non-optional is written inside
 * it, so an optional section that receives nothing required is dropped when it ends. Every
 * non-optional write first flushes the pending sections, outermost first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
  public class ModelStateWriter
  {
    #region constructors

    public ModelStateWriter(DateTime stateTime)
    {
      _stateTime = stateTime;
    }
    #endregion

    /// <summary>
    /// A pending optional section: its name and the optional values given to it, in order; Values
    /// stays null until the first value arrives.
    /// </summary>
    private class OptionalObject
    {
      public readonly string Name;
      public List<KeyValuePair<string, object>> Values;

      public OptionalObject(string sectionName)
      {
        Name = sectionName;
      }

      public void AddValue(string name, object value)
      {
        if (Values == null)
        {
          Values = new List<KeyValuePair<string, object>>();
        }
        Values.Add(new KeyValuePair<string, object>(name, value));
      }
    }
    private BlockWriterXml _writer;
    private readonly DateTime _stateTime;
    private readonly Stack<OptionalObject> _optionalObjects = new Stack<OptionalObject>();
    public DateTime StateTime => _stateTime;

    private readonly Dictionary<string, object> _options = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, object> Options => _options;

    public void Open(string filePath)
    {
      _writer = new BlockWriterXml(filePath, null);
      // Every state file starts with the same root element, which Close ends.
      WriteStartObject("Mike1DState");
    }

    public void Open(Stream stream)
    {
      _writer = new BlockWriterXml(stream, null);
      WriteStartObject("Mike1DState");
    }

    public void Close()
    {
      WriteEndObject();
      _writer.Close();
    }

    public void WriteStartObject(string objectName)
    {
      // Pending optional sections are written before this object, so it nests inside them.
      WriteOptionalObjects();
      _writer.WriteStartObject(objectName);
    }
    
    public void WriteStartObject(string objectName, bool optional)
    {
      if (optional)
      {
        _optionalObjects.Push(new OptionalObject(objectName));
      }
      else
      {
        WriteStartObject(objectName);
      }
    }

    public void WriteEndObject()
    {
      // Ending a section that is still pending discards it and its buffered values without writing
      // anything.
      if (_optionalObjects.Count > 0)
      {
        _optionalObjects.Pop();
      }
      else
      {
        _writer.WriteEndObject();
      }
    }

    public void WriteValue(string parameterName, object value, bool optional = false)
    {
      // Dispatches on the exact runtime type to the typed overloads, then on the collection
      // interfaces, and throws ArgumentException for any other type. GetType is called on the
      // value, so it must not be null here.
      Type valueType = value.GetType();
      if (valueType == typeof(string))
      {
        WriteValue(parameterName, (string) value, optional);
      }
      else if (valueType == typeof(double))
      {
        WriteValue(parameterName, (double) value, optional);
      }
      else if (valueType == typeof(int))
      {
        WriteValue(parameterName, (int) value, optional);
      }
      else if (valueType == typeof(bool))
      {
        WriteValue(parameterName, (bool) value, optional);
      }
      else if (valueType == typeof(DateTime))
      {
        WriteValue(parameterName, (DateTime) value, optional);
      }
      else if (valueType == typeof(TimeSpan))
      {
        WriteValue(parameterName, (TimeSpan) value, optional);
      }
      else if (value is IEnumerable<string>)
      {
        WriteValue(parameterName, (IEnumerable<string>) value, optional);
      }
      else if (value is IEnumerable<int>)
      {
        WriteValue(parameterName, (IEnumerable<int>) value, optional);
      }
      else if (value is IEnumerable<double>)
      {
        WriteValue(parameterName, (IEnumerable<double>)value, optional);
      }
      else if (value is IEnumerable<DateTime>)
      {
        WriteValue(parameterName, (IEnumerable<DateTime>)value, optional);
      }
      else
      {
        throw new ArgumentException("Value argument type is not supported", "value");
      }
    }

    public void WriteValue(string parameterName, string value, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, value, optional))
      {
        _writer.WriteValue(parameterName, value);
      }
    }

    public void WriteValue(string parameterName, int value, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, value, optional))
      {
        _writer.WriteValue(parameterName, value);
      }
    }

    public void WriteValue(string parameterName, bool value, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, value, optional))
      {
        _writer.WriteValue(parameterName, value);
      }
    }
   
    public void WriteValue(string parameterName, double value, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, value, optional))
      {
        _writer.WriteValue(parameterName, value);
      }
    }

    public void WriteValue(string parameterName, DateTime value, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, value, optional))
      {
        _writer.WriteValue(parameterName, value);
      }
    }

    public void WriteValue(string parameterName, TimeSpan value, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, value, optional))
      {
        _writer.WriteValue(parameterName, value);
      }
    }

    public void WriteValue(string parameterName, IEnumerable<string> values, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, values, optional))
      {
        _writer.WriteValue(parameterName, values);
      }
    }

    public void WriteValue(string parameterName, IEnumerable<int> values, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, values, optional))
      {
        _writer.WriteValue(parameterName, values);
      }
    }

    public void WriteValue(string parameterName, IEnumerable<double> values, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, values, optional))
      {
        _writer.WriteValue(parameterName, values);
      }
    }

    /// <summary>
    /// Like the double-collection WriteValue, but never optional and passed to the block writer's
    /// WriteDataValue.
    /// </summary>
    public void WriteDataValue(string parameterName, IEnumerable<double> values)
    {
      if (!HandleOptionalParameter(parameterName, values, false))
      {
        _writer.WriteDataValue(parameterName, values);
      }
    }

    public void WriteValue(string parameterName, IEnumerable<DateTime> values, bool optional = false)
    {
      if (!HandleOptionalParameter(parameterName, values, optional))
      {
        _writer.WriteValue(parameterName, values);
      }
    }

    protected bool HandleOptionalParameter(string parameterName, object value, bool optional)
    {
      // A required value flushes the pending sections first and is then written by the caller.
      if (!optional)
      {
        WriteOptionalObjects();
        return false;
      }

      // An optional value inside a pending section is buffered there instead of being written now.
      if (_optionalObjects.Count > 0)
      {
        _optionalObjects.Peek().AddValue(parameterName, value);
        return true;
      }

      // An optional value with no pending section is written at once.
      return false;
    }

    protected void WriteOptionalObjects()
    {
      while (_optionalObjects.Count > 0)
      {
        // Sections are popped innermost first, but WriteStartObject flushes the rest before
        // writing this name, so the recursion writes outer sections first. With A pending under B,
        // the output is A, A's values, then B and B's values.
        OptionalObject optionalObject = _optionalObjects.Pop();
        WriteStartObject(optionalObject.Name);
        if (optionalObject.Values != null)
        {
          foreach (KeyValuePair<string, object> kvp in optionalObject.Values)
          {
            // A buffered null cannot go through the object overload, which calls GetType, so it is
            // written as a null string.
            if (kvp.Value == null)
            {
              WriteValue(kvp.Key, (string)null, false);
            }
            else
            {
              // Buffered values are written as required, so they appear as soon as their section
              // does.
              WriteValue(kvp.Key, kvp.Value, false);
            }
          }
        }
      }
    }
  }
}
