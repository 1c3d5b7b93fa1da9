/*
 * Creates a MuResxBridge over the given result data whenever a bridge is requested.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// MuResxBridgeFactory.
    /// </summary>
    public class MuResxBridgeFactory : IResultBridgeFactory
    {
        public IResultBridge Create(IResultData resultData)
        {
            return new MuResxBridge(resultData);
        }
    }
}
