/*
 * Minimal structure record of a type string and an id, both plain auto properties with no checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("5A4A14A8-7749-49EC-9341-E43985D487C7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Res1DStructure: IRes1DStructure
    {
        #region IRes1DStructure Members

        public string Type { get; set; }
        public string Id { get; set; }

        #endregion
    }
}
