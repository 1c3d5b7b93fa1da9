using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// MIKE ZERO file format interface service library file projection types
    /// </summary>
    /// <remarks>
    /// When working with file formats the most important enumerator types to
    /// be exposed are the format identifier enums, so as not to have to
    /// rely on o.s. dependant file extensions.
    /// </remarks>
    [Guid("038A7007-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    public enum ProjectionType
    {
        /// <summary>
        /// Projection type not defined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Normal projection type
        /// </summary>
        Projection = 1
    };
}
