using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.EcoLabDataAccess
{
    /// <summary>
    /// A constant forcing value for the EcoLab model, given either globally or on the network.
    /// </summary>
    public interface IEcoLabConstantForcingBase
    {
        #region Public Properties

        /// <summary>
        /// Identifier on the EcoLab side, separate from BuildInId.
        /// </summary>
        int EcoLabId { get; set; }

        bool UserSpecified { get; set; }

        int BuildInId { get; set; }

        string Description { get; set; }

        /// <summary>
        ///     True if set at River Network. False if set for whole model.
        /// </summary>
        bool IsGlobal { get; set; }

        NetworkDataDouble Values { get; }

        #endregion
    }
}
