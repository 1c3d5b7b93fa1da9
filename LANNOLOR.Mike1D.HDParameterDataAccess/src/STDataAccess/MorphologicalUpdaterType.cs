using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.STDataAccess
{
    #region STMorphologicalUpdaterType

    /// <summary>
    ///     Defines the types of available morphological updaters.
    /// </summary>
    public enum MorphologicalUpdaterType
    {
        /// <summary>
        ///     The 1-D (Pipe/Canal) Exner morphological.
        /// </summary>
        PipeCanal = 1,

        /// <summary>
        ///     The uniform velocity-based Exner morphological.
        /// </summary>
        Uniform = 4,

        /// <summary>
        ///     The constant velocity depth.
        /// </summary>
        ProportionalToDepth = 5
    }

    #endregion
}
