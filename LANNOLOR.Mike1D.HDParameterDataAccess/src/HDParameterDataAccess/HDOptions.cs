/*
 * Solver option flags for an HD run; XSProcessedDerivatives and
 * RoutingUseResistanceElevationMethod default to true when constructed, and every other option
 * starts at false or zero.
 */
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class HDOptions
    {
        [DataMember(Name = "XSProcessedDerivatives")] public bool XSProcessedDerivatives = true;
        /// <summary>
        /// The data contract serializer does not run constructors or field initializers, so a
        /// deserialized instance gets these two true values only from the stored data.
        /// </summary>
        public HDOptions()
        {
            RoutingUseResistanceElevationMethod = true;
        }

        [DataMember(Name = "ApplyNodeMassCorrection")]
        public bool ApplyNodeMassCorrection { get; set; }

        [DataMember(Name = "MUMassBalance")] public bool MUMassBalance;
        [DataMember(Name = "MUNaturalCriticalDepth")] public bool MUNaturalCriticalDepth;
        [DataMember(Name = "MUWlBoundaryTime")] public bool MUWlBoundaryTime;

        [DataMember(Name = "MUStructureLagFactor")]
        public double MUStructureLagFactor;

        [DataMember(Name = "RoutingUseResistanceElevationMethod")]
        public bool RoutingUseResistanceElevationMethod { get; set; }
    }
}
