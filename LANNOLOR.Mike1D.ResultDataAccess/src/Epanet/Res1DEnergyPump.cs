/*
 * Reach record for a pump, holding energy figures (utilization, efficiency, power, cost per day)
 * as plain settable values; unlike Res1DTypedReach, it counts as a structure reach whatever its
 * type code.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

    public class Res1DEnergyPump : Res1DTypedReach, IRes1DEnergyPump
    {
        public Res1DEnergyPump(TypeCode tc) : base(tc)
        { }

        public float Utilization { get; set; }

        public float AverageEfficiency { get; set; }

        public float AverageKwMGal { get; set; }

        public float AverageKw { get; set; }

        public float PeakKw { get; set; }

        public float AverageCostPerDay { get; set; }

        public override bool IsStructureReach => true;
    }
}
