/*
 * Builds a MuSwmmBridge for the given result data through the IResultBridgeFactory interface.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Swmm
{
    public class MuSWMM5BridgeFactory : IResultBridgeFactory
    {
        public IResultBridge Create(IResultData resultData)
        {
            // The cast throws InvalidCastException unless resultData is a ResultData, while null
            // passes through.
            return new MuSwmmBridge((ResultData)resultData);
        }
    }
}
