using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Connection to a data source: the file, the name of the bridge that reads
  /// or writes it, and bridge specific options.
  /// </summary>
  public interface IConnection
  {
    /// <summary>
    /// The file of the data source
    /// </summary>
    IFilePath FilePath { get; set; }

    /// <summary>
    /// Name of the bridge, usually the extension of the file without the dot
    /// </summary>
    string BridgeName { get; set; }

    /// <summary>
    /// Bridge specific options
    /// </summary>
    IDictionary<string, object> Options { get; }
  }
}
