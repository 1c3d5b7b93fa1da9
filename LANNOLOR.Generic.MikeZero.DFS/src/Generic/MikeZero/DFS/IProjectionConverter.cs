/*
 * Declares a single conversion from a projection string to a GIS string.
 */
namespace LANNOLOR.Generic.MikeZero.DFS
{
    public interface IProjectionConverter
    {
        string ConvertToGis(string sLANNOLORProjection);
    }
}
