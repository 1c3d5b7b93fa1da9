/*
 * Declares how dfs files are opened, grouped by file kind: dfs1, dfs2, dfs3, dfsu and generic.
 * Each kind has three open modes (plain open, edit and append), and each mode comes in two forms,
 * with and without an IDfsParameters argument. Mesh files are read through a separate single
 * method. CreateDefaultParameters supplies the parameters object that the parameter-taking
 * overloads accept.
 */
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    [Guid("038A9300-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    // The interface defines the internal dfs factory methods that can be called
    // in order to create new dfs file objects
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsFileFactory
    {
        DFS.dfs123.IDfs1File Dfs1FileOpen(string filename);
        DFS.dfs123.IDfs1File Dfs1FileOpenEdit(string filename);
        DFS.dfs123.IDfs1File Dfs1FileOpenAppend(string filename);
        /// <summary>
        /// IDfsParameters carries UBG conversion, time modification, the data converter list and
        /// the plugin switch, all settable, so a caller can take CreateDefaultParameters, adjust it
        /// and pass it here.
        /// </summary>
        DFS.dfs123.IDfs1File Dfs1FileOpen(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs1File Dfs1FileOpenEdit(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs1File Dfs1FileOpenAppend(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs2File Dfs2FileOpen(string filename);
        DFS.dfs123.IDfs2File Dfs2FileOpenEdit(string filename);
        DFS.dfs123.IDfs2File Dfs2FileOpenAppend(string filename);
        DFS.dfs123.IDfs2File Dfs2FileOpen(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs2File Dfs2FileOpenEdit(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs2File Dfs2FileOpenAppend(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs3File Dfs3FileOpen(string filename);
        DFS.dfs123.IDfs3File Dfs3FileOpenEdit(string filename);
        DFS.dfs123.IDfs3File Dfs3FileOpenAppend(string filename);
        DFS.dfs123.IDfs3File Dfs3FileOpen(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs3File Dfs3FileOpenEdit(string filename, IDfsParameters parameters);
        DFS.dfs123.IDfs3File Dfs3FileOpenAppend(string filename, IDfsParameters parameters);
        /// <summary>
        /// Dfsu opens return the dfsu-specific IDfsuFile rather than a dfs123 interface.
        /// </summary>
        DFS.dfsu.IDfsuFile DfsuFileOpen(string filename);
        DFS.dfsu.IDfsuFile DfsuFileOpenEdit(string filename);
        DFS.dfsu.IDfsuFile DfsuFileOpenAppend(string filename);
        DFS.dfsu.IDfsuFile DfsuFileOpen(string filename, IDfsParameters parameters);
        DFS.dfsu.IDfsuFile DfsuFileOpenEdit(string filename, IDfsParameters parameters);
        DFS.dfsu.IDfsuFile DfsuFileOpenAppend(string filename, IDfsParameters parameters);
        IDfsFile DfsGenericOpen(string filename);
        /// <summary>
        /// The builder's example opens a newly created file with this method before writing time
        /// steps through WriteItemTimeStepNext.
        /// </summary>
        IDfsFile DfsGenericOpenEdit(string filename);
        IDfsFile DfsGenericOpenAppend(string filename);
        IDfsFile DfsGenericOpen(string filename, IDfsParameters parameters);
        IDfsFile DfsGenericOpenEdit(string filename, IDfsParameters parameters);
        IDfsFile DfsGenericOpenAppend(string filename, IDfsParameters parameters);
        /// <summary>
        /// Returns the concrete MeshFile class, not an interface, and has no parameters overload.
        /// </summary>
        DFS.mesh.MeshFile MeshFileRead(string filename);

        /// <summary>
        /// Creates default parameters object
        /// </summary>
        /// <returns>Default parameters object</returns>
        IDfsParameters CreateDefaultParameters();
    }
}
