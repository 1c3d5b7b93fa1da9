/*
 * Time stepping mode: Fixed is 0, Tabulated 1 and Adaptive 2, by declaration order.
 */
namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    public enum TimeSteppingType
    {
        Fixed,
        Tabulated,
        Adaptive
    }
}
