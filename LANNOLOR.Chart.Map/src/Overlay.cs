namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Base class for all overlay graphic objects
    /// </summary>
    public abstract class Overlay
    {
        /// <summary>
        /// Each concrete overlay hands back its own native object through this pointer, so that the
        /// chart can draw its overlays in z-order.
        /// </summary>
        internal abstract unsafe CMzOverlay* CGetOverlay();

        /// <summary>
        /// Overlay constructor
        /// </summary>
        public Overlay()
        {
        }
    }
}
