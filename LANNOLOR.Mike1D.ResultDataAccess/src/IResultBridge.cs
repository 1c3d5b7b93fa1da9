using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result data connection
    /// </summary>
    [ComVisible(true)]
    [Guid("499337AF-FF10-4a01-8172-EA50399EAF4F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultBridge
    {        
        /// <summary>
        /// Finished.
        /// </summary>
        void Finish();
    }
}
