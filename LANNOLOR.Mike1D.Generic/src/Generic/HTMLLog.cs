using System.IO;
using System.Net;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// An item of a section of an <see cref="HTMLLog"/>
  /// </summary>
  public interface IHTMLSectionItem
  {
  }

  /// <summary>
  /// Writes a log (summary) as HTML
  /// </summary>
  public class HTMLLog
  {
    /// <summary>
    /// Write the start of an item: its name as a heading
    /// </summary>
    public void WriteItemBegin(TextWriter w, string name)
    {
      w.WriteLine("<h3>" + WebUtility.HtmlEncode(name ?? string.Empty) + "</h3>");
    }
  }
}
