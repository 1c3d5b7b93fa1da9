/*
 * Data-contract settings for starting from a saved state: the connection to the state file and the
 * state data types to exclude, which start empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class StatestartInfo
  {
    #region constructors

    public StatestartInfo(IFilePath filename)
    {
      Exclude = new HashSet<StateDataType>();
      Connection = Generic.Connection.Create(filename);
    }
    #endregion

    [DataMember(Name="Connection")]
    public IConnection Connection { get; set; }
    /// <summary>
    /// Null when no connection is set.
    /// </summary>
    public IFilePath FileName => Connection?.FilePath;

    [DataMember(Name = "Exclude")]
    public HashSet<StateDataType> Exclude { get; private set; }
  }
}
