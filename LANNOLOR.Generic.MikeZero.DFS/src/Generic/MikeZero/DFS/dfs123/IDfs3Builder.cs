using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Interface for dfs3 file (file with volume geometric type) builder. Inherits all methods from IDfs123Builder.
    /// </summary>
    [Guid("038A9538-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs3Builder : IDfs123Builder
    {
        /// <summary>
        /// Gets file
        /// </summary>
        /// <returns>Dfs3file</returns>
        Dfs3File GetFile();
    }
}
