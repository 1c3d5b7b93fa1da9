using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// IResultBridgeFactoryTypeChecker
    /// </summary>
    public interface IResultBridgeFactoryTypeChecker : IResultBridgeFactory
    {
        /// <summary>
        /// Determines whether the specified connection is supported.
        /// </summary>
        bool IsSupported(IConnection connection);
    }
}
