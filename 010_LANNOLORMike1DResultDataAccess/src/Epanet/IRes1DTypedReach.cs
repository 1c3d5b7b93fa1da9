namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

    /// <summary>
    /// Reach with a link type code, a diameter and a length.
    /// </summary>
    public interface IRes1DTypedReach : IRes1DReach
    {
        TypeCode TypeCode { get; }

        double Diameter { get; set; }

        double Len { get; set; }
    }

    /// <summary>
    /// Pump reach with its energy report figures.
    /// </summary>
    public interface IRes1DEnergyPump : IRes1DTypedReach
    {
        float Utilization { get; set; }

        float AverageEfficiency { get; set; }

        float AverageKwMGal { get; set; }

        float AverageKw { get; set; }

        float PeakKw { get; set; }

        float AverageCostPerDay { get; set; }
    }
}
