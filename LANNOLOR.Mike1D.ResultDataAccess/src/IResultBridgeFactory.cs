/*
 * Builds an IResultBridge bound to a given IResultData instance.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IResultBridgeFactory
    /// </summary>
    public interface IResultBridgeFactory
    {
        IResultBridge Create(IResultData resultData);
    }
}
