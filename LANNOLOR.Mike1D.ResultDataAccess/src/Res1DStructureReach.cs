/*
 * A reach that differs from Res1DReach only by reporting IsStructureReach as true; all data and
 * chainage queries are inherited.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("D5444BF3-42EF-4ff0-9D92-00B170B55A59")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Res1DStructureReach:Res1DReach, IRes1DStructureReach
    {
        public override bool IsStructureReach => true;
    }
}
