using System;
using System.Collections.Generic;
using System.Globalization;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// A single diagnostics message: an error, warning or information.
  /// </summary>
  public interface IDiagnosticItem
  {
    /// <summary>
    /// The message text of the item
    /// </summary>
    string Message { get; }
  }

  /// <summary>
  /// Collection of errors, warnings and information, with child diagnostics
  /// for sub-parts of the data being validated or loaded.
  /// </summary>
  public interface IDiagnostics
  {
    /// <summary>
    /// Errors in this diagnostics (not including children)
    /// </summary>
    IList<IDiagnosticItem> Errors { get; }

    /// <summary>
    /// Warnings in this diagnostics (not including children)
    /// </summary>
    IList<IDiagnosticItem> Warnings { get; }

    /// <summary>
    /// Information items in this diagnostics (not including children)
    /// </summary>
    IList<IDiagnosticItem> Infos { get; }

    /// <summary>
    /// Child diagnostics
    /// </summary>
    IList<IDiagnostics> Children { get; }

    /// <summary>
    /// Number of errors in this and all child diagnostics
    /// </summary>
    int ErrorCountRecursive { get; }

    /// <summary>
    /// Number of errors and warnings in this and all child diagnostics
    /// </summary>
    int IssueCountRecursive { get; }

    /// <summary>
    /// Add an error
    /// </summary>
    void Error(IDiagnosticItem item);

    /// <summary>
    /// Add an error from a resource id and its values
    /// </summary>
    void Error(string id, params object[] values);

    /// <summary>
    /// Add a warning
    /// </summary>
    void Warning(IDiagnosticItem item);

    /// <summary>
    /// Add a warning from a resource id and its values
    /// </summary>
    void Warning(string id, params object[] values);

    /// <summary>
    /// Add an information item from a resource id (or plain text) and its values
    /// </summary>
    void Info(string id, params object[] values);

    /// <summary>
    /// Add an error and stop by throwing a <see cref="Mike1DException"/> with the message of the item.
    /// </summary>
    void RuntimeError(IDiagnosticItem item);

    /// <summary>
    /// Add an error from a resource id and its values and stop by throwing a <see cref="Mike1DException"/>.
    /// </summary>
    void RuntimeError(string id, params object[] values);

    /// <summary>
    /// Add an error caused by an exception and stop by throwing a <see cref="Mike1DException"/> holding that exception.
    /// </summary>
    void RuntimeError(IDiagnosticItem item, Exception exception);

    /// <summary>
    /// Add a child diagnostics
    /// </summary>
    void AddChild(IDiagnostics child);
  }

  /// <summary>
  /// Default <see cref="IDiagnostics"/> implementation
  /// </summary>
  public class Diagnostics : IDiagnostics
  {
    private readonly List<IDiagnosticItem> _errors = new List<IDiagnosticItem>();
    private readonly List<IDiagnosticItem> _warnings = new List<IDiagnosticItem>();
    private readonly List<IDiagnosticItem> _infos = new List<IDiagnosticItem>();
    private readonly List<IDiagnostics> _children = new List<IDiagnostics>();

    public Diagnostics()
    {
    }

    /// <summary>
    /// Diagnostics with a plain text description
    /// </summary>
    public Diagnostics(string sourceDescription)
    {
      SourceDescription = new DiagnosticItem(sourceDescription);
    }

    /// <summary>
    /// Diagnostics with a description
    /// </summary>
    public Diagnostics(IDiagnosticItem sourceDescription)
    {
      SourceDescription = sourceDescription;
    }

    /// <summary>
    /// Description of what these diagnostics are about
    /// </summary>
    public IDiagnosticItem SourceDescription { get; set; }

    /// <summary>
    /// Short name of these diagnostics
    /// </summary>
    public string Name { get; set; }

    public IList<IDiagnosticItem> Errors => _errors;

    public IList<IDiagnosticItem> Warnings => _warnings;

    public IList<IDiagnosticItem> Infos => _infos;

    public IList<IDiagnostics> Children => _children;

    public int ErrorCountRecursive
    {
      get
      {
        int count = _errors.Count;
        foreach (IDiagnostics child in _children)
          count += child.ErrorCountRecursive;
        return count;
      }
    }

    public int IssueCountRecursive
    {
      get
      {
        int count = _errors.Count + _warnings.Count;
        foreach (IDiagnostics child in _children)
          count += child.IssueCountRecursive;
        return count;
      }
    }

    public void Error(IDiagnosticItem item)
    {
      _errors.Add(item);
    }

    public void Error(string id, params object[] values)
    {
      Error(new DiagnosticItemID(id, values));
    }

    public void Warning(IDiagnosticItem item)
    {
      _warnings.Add(item);
    }

    public void Warning(string id, params object[] values)
    {
      Warning(new DiagnosticItemID(id, values));
    }

    public void Info(IDiagnosticItem item)
    {
      _infos.Add(item);
    }

    public void Info(string id, params object[] values)
    {
      Info(new DiagnosticItemID(id, values));
    }

    public void RuntimeError(IDiagnosticItem item)
    {
      Error(item);
      DiagnosticItem diagnosticItem = item as DiagnosticItem;
      if (diagnosticItem != null && diagnosticItem.Exception != null)
        throw new Mike1DException(item.Message, diagnosticItem.Exception);
      throw new Mike1DException(item.Message);
    }

    public void RuntimeError(string id, params object[] values)
    {
      RuntimeError(new DiagnosticItemID(id, values));
    }

    public void RuntimeError(IDiagnosticItem item, Exception exception)
    {
      Error(item);
      throw new Mike1DException(item.Message, exception);
    }

    /// <summary>
    /// Add all items and children of <paramref name="other"/> to this diagnostics.
    /// </summary>
    public void Append(IDiagnostics other)
    {
      if (other == null)
        return;
      _errors.AddRange(other.Errors);
      _warnings.AddRange(other.Warnings);
      _infos.AddRange(other.Infos);
      _children.AddRange(other.Children);
    }

    public void AddChild(IDiagnostics child)
    {
      _children.Add(child);
    }
  }

  /// <summary>
  /// Diagnostics item with a plain message text
  /// </summary>
  public class DiagnosticItem : IDiagnosticItem
  {
    private readonly string _message;

    public DiagnosticItem(string message)
    {
      _message = message;
    }

    public DiagnosticItem(string message, Exception exception)
    {
      _message = message;
      Exception = exception;
    }

    /// <summary>
    /// Exception that caused this item, or null
    /// </summary>
    public Exception Exception { get; }

    public string Message
    {
      get
      {
        if (Exception != null)
          return _message + ": " + Exception.Message;
        return _message;
      }
    }
  }

  /// <summary>
  /// Diagnostics item identified by the id of a resource string in <see cref="LANNOLOR_Mike1D_Generic"/>.
  /// The resource string holds composite format items, {0}, {1}, ..., that are replaced
  /// by the values. An id that is not a resource key is used as the text itself.
  /// </summary>
  public class DiagnosticItemID : IDiagnosticItem
  {
    private readonly object[] _values;

    public DiagnosticItemID(string id, params object[] values)
    {
      ID = id;
      _values = values ?? new object[0];
    }

    public DiagnosticItemID(string id, IList<DiagnosticsValue> values)
    {
      ID = id;
      _values = new object[values.Count];
      for (int i = 0; i < values.Count; i++)
        _values[i] = values[i];
    }

    /// <summary>
    /// Resource id of the message
    /// </summary>
    public string ID { get; }

    public string Message
    {
      get
      {
        string text = LANNOLOR_Mike1D_Generic.ResourceManager.GetString(ID, LANNOLOR_Mike1D_Generic.Culture);
        if (text == null)
          text = ID;
        if (_values.Length == 0)
          return text;

        var strings = new object[_values.Length];
        for (int i = 0; i < _values.Length; i++)
          strings[i] = ValueToString(_values[i]);
        return string.Format(CultureInfo.InvariantCulture, text, strings);
      }
    }

    private static string ValueToString(object value)
    {
      if (value == null)
        return string.Empty;
      if (value is double)
        return ((double)value).ToString(CultureInfo.InvariantCulture);
      return value.ToString();
    }
  }
}
