namespace LANNOLOR.Mike1D.Generic
{
  /// <summary>
  /// Path to a file. The path may be relative; it is then relative to the
  /// directory of <see cref="BaseFilePath"/>, or to the current directory when no base is set.
  /// </summary>
  public interface IFilePath
  {
    /// <summary>
    /// The path as given, absolute or relative
    /// </summary>
    string Path { get; set; }

    /// <summary>
    /// File that a relative <see cref="Path"/> is relative to (its directory), may be null
    /// </summary>
    IFilePath BaseFilePath { get; set; }

    /// <summary>
    /// True if a path is set
    /// </summary>
    bool HasPath { get; }

    /// <summary>
    /// The absolute path of the file
    /// </summary>
    string FullFilePath { get; }

    /// <summary>
    /// The absolute path of the directory of the file
    /// </summary>
    string FullDirectoryName { get; }

    /// <summary>
    /// The file name with extension. Setting it replaces the file name and keeps the directory.
    /// </summary>
    string FileName { get; set; }

    /// <summary>
    /// The file name without extension. Setting it replaces the name and keeps directory and extension.
    /// </summary>
    string FileNameWithoutExtension { get; set; }

    /// <summary>
    /// The extension of the file, including the leading dot
    /// </summary>
    string Extension { get; }

    /// <summary>
    /// True if the extension equals <paramref name="extension"/>, ignoring case
    /// </summary>
    bool ExtensionIs(string extension);

    /// <summary>
    /// Replaces <see cref="Path"/> by <see cref="FullFilePath"/>
    /// </summary>
    void MakePathFull();
  }
}
