using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.STDataAccess {
    /// <summary>
    /// The weir formulation to use for headloss calculation excluding loss coefficients.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum STWeirFormulation {
        /// <summary>
        /// Fixed weir formulation given by a constant discharge coefficient.
        /// </summary>
        [EnumMember] Constant = 0,
        
        /// <summary>
        /// Discharge depended weir formulation given by Villemonte as default or alternatively by a linear function.
        /// </summary>
        [EnumMember] DischargeDependent = 1,
    }
}
