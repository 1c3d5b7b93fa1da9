/*
 * Supplies the result bridge factory by wrapping result data in MuCsvBridge.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class MuCsvBridgeFactory : IResultBridgeFactory
    {
        public IResultBridge Create(IResultData resultData)
        {
            return new MuCsvBridge(resultData);
        }
    }
}
