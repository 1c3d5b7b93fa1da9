namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    #region Using Directives

    using LANNOLOR.Mike1D.Generic;

    #endregion

    /// <summary>
    /// Factory that binds the EPANET result bridge to the given result data.
    /// </summary>
    public class MuEPANET2BridgeFactory : IResultBridgeFactory
    {
        #region Public Methods

        public IResultBridge Create(IResultData resultData)
        {
            return new MuEpanetBridge(resultData);
        }

        #endregion
    }
}
