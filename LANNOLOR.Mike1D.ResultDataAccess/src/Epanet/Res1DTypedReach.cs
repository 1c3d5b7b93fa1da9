/*
 * Reach that keeps the type code given at construction, plus a diameter and a length; it counts as
 * a structure reach unless that code is Pipe or CVPipe.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    using TypeCode = LANNOLOR.Mike1D.Generic.TypeCode;

    public class Res1DTypedReach : Res1DReach, IRes1DTypedReach
    {
        public Res1DTypedReach(TypeCode tc)
        {
            this.TypeCode = tc;
        }

        public TypeCode TypeCode { get; private set; }

        public double Diameter { get; set; }

        public double Len { get; set; }

        public override bool IsStructureReach
        {
            get
            {
                return this.TypeCode != TypeCode.Pipe && this.TypeCode != TypeCode.CVPipe;
            }
        }
    }
}
