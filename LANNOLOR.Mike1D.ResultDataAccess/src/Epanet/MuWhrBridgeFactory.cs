/*
 * Factory that returns a new MuWhrBridge built over the result data it is given.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class MuWhrBridgeFactory : IResultBridgeFactory
    {
        public IResultBridge Create(IResultData resultData)
        {
            return new MuWhrBridge(resultData);
        }
    }
}
