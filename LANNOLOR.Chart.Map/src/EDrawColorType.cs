/*
 * Names the ways a drawing can combine colors: copy, copy with transparency, or blend.
 */
namespace LANNOLOR.Chart.Map
{
    public enum EDrawColorType
    {
        CopyColors = 0,
        CopyColorsWithTransparancy = 1,
        blendColors = 2
    }
}
