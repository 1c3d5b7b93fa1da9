/*
 * Phase reported through ResultProgressEvent: header or data.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public enum ResultProgressType
    {
        Header,
        Data
    }
}
