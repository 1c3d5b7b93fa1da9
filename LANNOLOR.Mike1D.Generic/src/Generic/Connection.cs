using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Default <see cref="IConnection"/> implementation
  /// </summary>
  [DataContract(Namespace = DataContractNamespace.Mike1D)]
  public class Connection : IConnection
  {
    [DataMember(Name = "FilePath")]
    private IFilePath _filePath = new FilePath();

    [DataMember(Name = "BridgeName")]
    private string _bridgeName;

    private Dictionary<string, object> _options;

    public IFilePath FilePath
    {
      get { return _filePath; }
      set { _filePath = value; }
    }

    public string BridgeName
    {
      get { return _bridgeName; }
      set { _bridgeName = value; }
    }

    public IDictionary<string, object> Options => _options ?? (_options = new Dictionary<string, object>());

    /// <summary>
    /// Create a connection to the file, with the extension of the file (without the dot) as bridge name.
    /// </summary>
    public static Connection Create(string filePath)
    {
      return Create(new FilePath(filePath));
    }

    /// <summary>
    /// Create a connection to the file, with the extension of the file (without the dot) as bridge name.
    /// </summary>
    public static Connection Create(IFilePath filePath)
    {
      var connection = new Connection();
      connection.FilePath = filePath;
      connection.BridgeName = filePath.Extension.TrimStart('.');
      return connection;
    }
  }
}
