/*
 * Identifies a network location by node id alone. IsNodeBased is true and Location throws
 * NotSupportedException, so callers check IsNodeBased before choosing between NodeId and Location.
 */
using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class NetworkLocationNode : INetworkLocation
    {
        [DataMember(Name = "NodeId")]
        private readonly string _nodeId;

        public NetworkLocationNode(string nodeId)
        {
            _nodeId = nodeId;
        }

        public bool IsNodeBased => true;

        public string NodeId => _nodeId;

        public ILocation Location
        {
            get => throw new NotSupportedException();
        }

        public override string ToString()
        {
            return "NetworkLocationNode: " + _nodeId;
        }
    }
}
