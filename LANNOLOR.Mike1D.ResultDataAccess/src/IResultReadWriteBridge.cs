using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Bridge that can both read and write its storage
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultReadWriteBridge : IResultReadBridge, IResultWriteBridge
    {
    }
}
