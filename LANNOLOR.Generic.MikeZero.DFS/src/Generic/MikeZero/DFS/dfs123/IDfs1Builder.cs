using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Dfs1 (Line geographic type) builder interface. Inherits all methods from IDfs123Builder.
    /// </summary>
    [Guid("038A9536-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs1Builder : IDfs123Builder
    {
        /// <summary>
        /// Gets file
        /// </summary>
        /// <returns>Dfs1file</returns>
        Dfs1File GetFile();
    }
}
