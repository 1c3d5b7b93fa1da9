/*
 * Holds the native 2D grid overlay pointer that subclasses set through SetupGrid2DOverlay. It
 * returns that pointer cast to the overlay, z overlay and map overlay types the base classes ask
 * for.
 */
namespace LANNOLOR.Chart.Map
{
  /// <summary>
  /// Base class for overlays displaying a 2D grid
  /// </summary>
  public unsafe abstract class Grid2DOverlay : MapOverlay
  {
    private CMz2DGridOverlay* _overlay;
    protected
    void SetupGrid2DOverlay(CMz2DGridOverlay* overlay)
    {
      _overlay = overlay;
    }
    internal override CMzOverlay* CGetOverlay()
    {
      return (CMzOverlay*)_overlay;
    }
    internal override CMzZOverlay* CGetZOverlay()
    {
      return (CMzZOverlay*)_overlay;
    }
    internal override CMzIMapOverlay* CGetMapOverlay()
    {
      return (CMzIMapOverlay*)_overlay;
    }
  }
}
