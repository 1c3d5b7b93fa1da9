/*
 * Res1DReachConnection links a node to a reach and tells which end of the reach touches the node.
 * The network interface view maps that end to upstream or downstream.
 */
using System.Runtime.Serialization.Formatters.Binary;
using LANNOLOR.Mike1D.Generic;


namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class Res1DReachConnection : INetworkReachConnection
    {
        /// <summary>
        /// Set only within this assembly, so outside code can read the link but not re-point it.
        /// </summary>
        public Res1DReachEnd ReachEnd { get; internal set; }
        public IRes1DReach Reach { get; internal set; }

        #region Implementation of INetworkReachConnection
        NetworkReachEnd INetworkReachConnection.ReachEnd
        {
            get
            {
                // Every value other than Start, including any added later, maps to downstream.
                switch (ReachEnd)
                {
                    case Res1DReachEnd.Start:
                        return NetworkReachEnd.eUpStream;
                    default:
                        return NetworkReachEnd.eDownStream;
                }
            }
        }
        /// <summary>
        /// Exposes the same reach object through the network interface.
        /// </summary>
        INetworkReach INetworkReachConnection.Reach => Reach;
        #endregion

    }
}
