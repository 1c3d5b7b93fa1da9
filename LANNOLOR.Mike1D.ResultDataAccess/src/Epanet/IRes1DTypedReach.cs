namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Reach with a link type code, a diameter and a length.
    /// </summary>
    public interface IRes1DTypedReach : IRes1DReach
    {
    }

    /// <summary>
    /// Pump reach with its energy report figures.
    /// </summary>
    public interface IRes1DEnergyPump : IRes1DTypedReach
    {
    }
}
