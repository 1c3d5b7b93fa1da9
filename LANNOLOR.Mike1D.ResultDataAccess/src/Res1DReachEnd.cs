/*
 * Selects a reach end: Start equals 0, End equals 1.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public enum Res1DReachEnd
    {
        Start = 0,
        End = 1
    }
}
