using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Interface for Dfs2 (Area geographic type) builder. Inherit all methods from IDfs123Builder.
    /// </summary>
    [Guid("038A9537-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs2Builder : IDfs123Builder
    {
        /// <summary>
        /// Gets file
        /// </summary>
        /// <returns>Dfs2file</returns>
        Dfs2File GetFile();
    }
}
