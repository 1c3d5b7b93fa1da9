/*
 * Four LTS calculator kinds, numbered implicitly from zero.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// LTSCalculatorTypes
    /// </summary>
    public enum LTSCalculatorTypes
    {
        Standard,
        Total,
        AllAD,
        TotalAllAD
    }
}
