namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Read bridge of a water distribution result file.
    /// </summary>
    public interface IEpanetResultReadBridge : IResultReadBridge
    {
    }
}
