using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Hydraulic relations between resistance numbers, areas and radii.
    /// </summary>
    internal static class Hydraulics
    {
        /// <summary>
        /// Converts a Manning's n to a Manning's M (Strickler) number, M = 1/n.
        /// </summary>
        public static double Manningsn2ManningsM(double manningsN)
        {
            return 1.0 / manningsN;
        }

        /// <summary>
        /// Conveyance K of a flow area, so that Q = K * sqrt(slope):
        /// Manning M: K = M*A*R^(2/3), Manning n: K = A*R^(2/3)/n, Chezy: K = C*A*R^(1/2).
        /// </summary>
        public static double ComputeConveyance(ResistanceFormulation formulation, double resistanceFactor, double area, double radius)
        {
            switch (formulation)
            {
                case ResistanceFormulation.Manning_M:
                    return resistanceFactor * area * System.Math.Pow(radius, 2.0 / 3.0);
                case ResistanceFormulation.Manning_n:
                    return area * System.Math.Pow(radius, 2.0 / 3.0) / resistanceFactor;
                case ResistanceFormulation.Chezy:
                    return resistanceFactor * area * System.Math.Sqrt(radius);
                default:
                    throw new Mike1DException("Can not calculate conveyance for resistance formulation " + formulation);
            }
        }
    }
}
