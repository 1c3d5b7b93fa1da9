/*
 * Five LTS result kinds, numbered implicitly from zero in declared order.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// LTSResultType
    /// </summary>
    public enum LTSResultTypes
    {
        Max,
        Duration,
        Integrated,
        IntegratedAnnual,
        IntegratedMonthly
    }
}
