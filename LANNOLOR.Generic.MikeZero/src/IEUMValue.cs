using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero {
    /// <summary>
    /// COM visible interface of EUMValue.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEUMValue {
    }
}
