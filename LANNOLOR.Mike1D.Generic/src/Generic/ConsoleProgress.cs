using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Shows progress on one console line: the header, the percentage and a message.
  /// The line is rewritten only when the whole percentage changes.
  /// </summary>
  public class ConsoleProgress
  {
    private int _lastPercent = -1;
    private int _lastLength;

    /// <summary>
    /// Text in front of the percentage
    /// </summary>
    public string Header { get; set; } = string.Empty;

    /// <summary>
    /// Show the progress <paramref name="fraction"/> (0 to 1) and the message, if the percentage changed.
    /// </summary>
    public void CheckProgress(double fraction, string message)
    {
      int percent = (int)(Math.Max(0, Math.Min(1, fraction)) * 100);
      if (percent == _lastPercent)
        return;
      _lastPercent = percent;
      string line = Header + percent + "%" + (string.IsNullOrEmpty(message) ? "" : " " + message);
      Console.Write("\r" + line.PadRight(_lastLength));
      _lastLength = line.Length;
    }

    /// <summary>
    /// Clear the progress line
    /// </summary>
    public void ClearLine()
    {
      Console.Write("\r" + new string(' ', _lastLength) + "\r");
      _lastLength = 0;
      _lastPercent = -1;
    }
  }

  /// <summary>
  /// String helpers
  /// </summary>
  public static class StringUtil
  {
    /// <summary>
    /// The string cut to at most <paramref name="maxLength"/> characters, see <see cref="Util.Truncate"/>
    /// </summary>
    public static string Truncate(string value, int maxLength)
    {
      return value.Truncate(maxLength);
    }

    /// <summary>
    /// Split a list with quoted elements, see <see cref="StringAlgorithms.SplitQuoted"/>
    /// </summary>
    public static string[] SplitQuoted(string str, char separator, char quote, StringSplitOptions options)
    {
      return StringAlgorithms.SplitQuoted(str, separator, quote, options);
    }
  }

  /// <summary>
  /// Helpers on dictionaries
  /// </summary>
  public static class DictionaryExtensions
  {
    /// <summary>
    /// Add <paramref name="value"/> to the list of <paramref name="key"/>, creating the list if needed
    /// </summary>
    public static void AddToList<TKey, TValue>(this IDictionary<TKey, System.Collections.Generic.List<TValue>> dictionary, TKey key, TValue value)
    {
      System.Collections.Generic.List<TValue> list;
      if (!dictionary.TryGetValue(key, out list))
      {
        list = new System.Collections.Generic.List<TValue>();
        dictionary.Add(key, list);
      }
      list.Add(value);
    }

    /// <summary>
    /// The option value of <paramref name="key"/> as <typeparamref name="T"/>, or <paramref name="defaultValue"/>
    /// if there is no such option.
    /// </summary>
    public static T TryGetValue<T>(this IDictionary<string, object> options, string key, T defaultValue)
    {
      object value;
      if (options != null && options.TryGetValue(key, out value) && value != null)
        return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
      return defaultValue;
    }
  }
}
