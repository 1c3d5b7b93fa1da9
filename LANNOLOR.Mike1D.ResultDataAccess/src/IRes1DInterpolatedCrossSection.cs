using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Cross section interpolated between neighbouring cross sections
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DInterpolatedCrossSection : IRes1DCrossSection
    {
    }
}
