using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for a simulation cross section
    /// </summary>
    [ComVisible(true)]
    [Guid("BB647CC4-340D-4c39-AAA3-7F2601F917D9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DCrossSection : INetworkCrossSection
    {
        /// <summary>
        /// Gets/Sets the ID of this simulation cross section
        /// </summary>
        string ID { get; set; }
    }
}
