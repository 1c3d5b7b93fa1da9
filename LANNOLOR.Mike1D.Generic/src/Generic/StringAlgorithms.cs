using System;
using System.Collections.Generic;
using System.Text;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// String algorithms: edit distance, and joining and splitting of quoted lists
  /// </summary>
  public static class StringAlgorithms
  {
    /// <summary>
    /// The Levenshtein (edit) distance between two strings: the least number of single
    /// character insertions, deletions and substitutions that changes one into the other.
    /// </summary>
    public static int LevenshteinDistance(string s, string t)
    {
      int n = s.Length;
      int m = t.Length;
      if (n == 0)
        return m;
      if (m == 0)
        return n;

      var previous = new int[m + 1];
      var current = new int[m + 1];
      for (int j = 0; j <= m; j++)
        previous[j] = j;

      for (int i = 1; i <= n; i++)
      {
        current[0] = i;
        for (int j = 1; j <= m; j++)
        {
          int cost = s[i - 1] == t[j - 1] ? 0 : 1;
          current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
        }
        var tmp = previous;
        previous = current;
        current = tmp;
      }
      return previous[m];
    }

    /// <summary>
    /// Append the values to <paramref name="sb"/>, separated by <paramref name="separator"/>.
    /// A value containing the separator or the quote character is put in quotes, with quote
    /// characters in it doubled.
    /// </summary>
    public static void JoinQuoted(StringBuilder sb, char separator, char quote, IEnumerable<string> values)
    {
      bool first = true;
      foreach (string value in values)
      {
        if (!first)
          sb.Append(separator);
        first = false;
        if (value.IndexOf(separator) >= 0 || value.IndexOf(quote) >= 0)
        {
          sb.Append(quote);
          sb.Append(value.Replace(quote.ToString(), new string(quote, 2)));
          sb.Append(quote);
        }
        else
          sb.Append(value);
      }
    }

    /// <summary>
    /// Split a string written by <see cref="JoinQuoted"/>: separators inside quotes do not split,
    /// and doubled quote characters inside quotes are one quote character. An empty string gives
    /// an empty list.
    /// </summary>
    public static string[] SplitQuoted(string str, char separator, char quote, StringSplitOptions options)
    {
      var result = new List<string>();
      if (string.IsNullOrEmpty(str))
        return result.ToArray();

      var current = new StringBuilder();
      bool inQuotes = false;
      for (int i = 0; i < str.Length; i++)
      {
        char c = str[i];
        if (inQuotes)
        {
          if (c == quote)
          {
            if (i + 1 < str.Length && str[i + 1] == quote)
            {
              current.Append(quote);
              i++;
            }
            else
              inQuotes = false;
          }
          else
            current.Append(c);
        }
        else if (c == quote)
          inQuotes = true;
        else if (c == separator)
        {
          Add(result, current, options);
          current.Clear();
        }
        else
          current.Append(c);
      }
      Add(result, current, options);
      return result.ToArray();
    }

    private static void Add(List<string> result, StringBuilder current, StringSplitOptions options)
    {
      if (current.Length == 0 && options == StringSplitOptions.RemoveEmptyEntries)
        return;
      result.Add(current.ToString());
    }
  }
}
