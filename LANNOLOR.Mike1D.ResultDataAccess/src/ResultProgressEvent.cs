/*
 * Progress callback carrying the sender, the header or data phase, a progress value and messages.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public delegate void ResultProgressEvent(IResultData sender, ResultProgressType progressType, double progress, string msgs);
}
