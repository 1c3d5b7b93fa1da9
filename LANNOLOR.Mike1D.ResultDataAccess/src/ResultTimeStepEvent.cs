using System.Diagnostics.CodeAnalysis;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Update set event
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate void ResultTimeStepEvent(IResultData sender, int timestepIndex);
}
