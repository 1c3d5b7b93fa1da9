/*
 * Node solver choice, numbered from 1: LinkedMatrixSolver is 1 and PardisoSolver is 2.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public enum NodeSolverType
    {
        [EnumMember]
        LinkedMatrixSolver = 1,
        [EnumMember]
        PardisoSolver
    }
}
