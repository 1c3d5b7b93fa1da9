/*
 * Factory that returns a new MuWhrxBridge reading into the result data it is given.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class MuWhrxBridgeFactory : IResultBridgeFactory
    {
        public IResultBridge Create(IResultData resultData)
        {
            return new MuWhrxBridge(resultData);
        }
    }
}
