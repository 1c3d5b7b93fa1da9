/*
 * Identifies a network location on a reach by an ILocation. IsNodeBased is false and NodeId throws
 * NotSupportedException, the reverse of NetworkLocationNode.
 */
using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class NetworkLocationReach : INetworkLocation
    {
        [DataMember(Name = "Location")]
        private readonly ILocation _location;

        public NetworkLocationReach(ILocation location)
        {
            _location = location;
        }

        public bool IsNodeBased => false;

        public string NodeId
        {
            get => throw new NotSupportedException();
        }

        public ILocation Location => _location;

        public override string ToString()
        {
            // The text depends on the location's own ToString.
            return "NetworkLocationReach: " + _location;
        }
    }
}
