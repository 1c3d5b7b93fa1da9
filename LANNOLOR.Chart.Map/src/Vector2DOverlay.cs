namespace LANNOLOR.Chart.Map
{
    using System;

public abstract class Vector2DOverlay : VectorOverlay
{
    internal abstract unsafe CMz2DVectorOverlay* CGetVector2DOverlay();

    /// <summary>
    /// For each grid direction (J and K), draws every nth vector starting at the given first index.
    /// This call has a GC.KeepAlive after it.
    /// </summary>
    public unsafe void SetSkipFactors(int nJSkip, int nJFirst, int nKSkip, int nKFirst)
    {
        Module1.alx(this.CGetVector2DOverlay(), nJSkip, nJFirst, nKSkip, nKFirst);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The native side stores this as an int flag, 1 or 0.
    /// </summary>
    public unsafe bool EnableCartesian
    {
        get
        {
            bool result = 0 != Module1.alv(CGetVector2DOverlay());
            GC.KeepAlive(this);
            return result;
        }
        set
        {
            Module1.alu(CGetVector2DOverlay(), (value ) ? (1): (0));
            GC.KeepAlive(this);
        }
    }
}
}
