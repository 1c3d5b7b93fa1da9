using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.ResultDataAccess;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Specifies when data is generated.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("4E67EBB1-56E5-4c4b-B736-D2EB196617B9")]    
    [ComVisible(true)]
    public enum DirectionTypes
    {
        /// <summary>
        /// Data generated in positive direction
        /// </summary>
        [EnumMember]Positive = 0,
        /// <summary>
        /// Data generated in negative direction
        /// </summary>
        [EnumMember]Negative = -1
    }
}
