using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS.dfsu
{
    /// <summary>
    /// An enumeration of the different dfsu file types supported.
    /// </summary>
    [Guid("038A7600-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    public enum DfsuFileType
    {
        /// <summary>
        /// 2D Dfsu file type.
        /// </summary>
        Dfsu2D = 0,

        /// <summary>
        /// Vertical column (z) dfsu file type.
        /// </summary>
        DfsuVerticalColumn = 1,

        /// <summary>
        /// Vertical profile (sigma) dfsu file type.
        /// </summary>
        DfsuVerticalProfileSigma = 2,

        /// <summary>
        /// Vertical profile (sigma-z) dfsu file type.
        /// </summary>
        DfsuVerticalProfileSigmaZ = 3,

        /// <summary>
        /// 3D dfsu file type sigma (layers follow bathymetry).
        /// </summary>
        Dfsu3DSigma = 4,

        /// <summary>
        /// 3D dfsu file type sigma-z.
        /// </summary>
        Dfsu3DSigmaZ = 5
    }
}
