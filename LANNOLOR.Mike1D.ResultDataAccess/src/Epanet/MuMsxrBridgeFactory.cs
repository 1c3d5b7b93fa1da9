/*
 * Creates a MuMsxrBridge over the given result data whenever a bridge is requested.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// MuMsxrBridgeFactory.
    /// </summary>
    public class MuMsxrBridgeFactory : IResultBridgeFactory
    {
        public IResultBridge Create(IResultData resultData)
        {
            return new MuMsxrBridge(resultData);
        }
    }
}
