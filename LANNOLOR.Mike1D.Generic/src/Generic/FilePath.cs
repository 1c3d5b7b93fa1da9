/*
 * Keeps a file path string that may be relative to the directory of another file path, resolving
 * it on demand and letting its name or extension part be replaced while the directory part is
 * kept. Constructors and the Path setter turn null into an empty string, so empty means no path.
 */
using System;
using System.Runtime.Serialization;
using SysPath = System.IO.Path;

namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Default <see cref="IFilePath"/> implementation
  /// </summary>
  [DataContract(Namespace = DataContractNamespace.Mike1D)]
  public class FilePath : IFilePath
  {
    [DataMember(Name = "Path")]
    private string _path;

    public FilePath()
    {
      _path = string.Empty;
    }

    public FilePath(string path)
    {
      _path = path ?? string.Empty;
    }

    public FilePath(string path, IFilePath baseFilePath)
      : this(path)
    {
      BaseFilePath = baseFilePath;
    }

    public string Path
    {
      get { return _path; }
      set { _path = value ?? string.Empty; }
    }

    public IFilePath BaseFilePath { get; set; }

    public bool HasPath => !string.IsNullOrEmpty(_path);

    public string FullFilePath
    {
      get
      {
        if (!HasPath)
          return string.Empty;
        // With no base set, null is passed as the base directory.
        return Util.FullPath(_path, BaseFilePath?.FullDirectoryName);
      }
    }

    public string FullDirectoryName
    {
      get
      {
        if (!HasPath)
          return string.Empty;
        // Derived from the full path, so it follows any change of the base.
        return SysPath.GetDirectoryName(FullFilePath);
      }
    }

    public string FileName
    {
      get { return SysPath.GetFileName(_path); }
      // E.g. "data\a.txt" with FileName "b.dfs0" becomes "data\b.dfs0".
      set { _path = SysPath.Combine(Directory, value); }
    }

    public string FileNameWithoutExtension
    {
      get { return SysPath.GetFileNameWithoutExtension(_path); }
      // The old extension is appended: "data\a.txt" with "c" becomes "data\c.txt".
      set { _path = SysPath.Combine(Directory, value + Extension); }
    }

    public string Extension => HasPath ? SysPath.GetExtension(_path) : string.Empty;

    public bool ExtensionIs(string extension)
    {
      return string.Equals(Extension, extension, StringComparison.OrdinalIgnoreCase);
    }

    public void MakePathFull()
    {
      _path = FullFilePath;
    }

    /// <summary>
    /// The directory part of the path as given
    /// </summary>
    private string Directory => HasPath ? (SysPath.GetDirectoryName(_path) ?? _path) : string.Empty;
  }
}
