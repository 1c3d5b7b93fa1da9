namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Kind of a water distribution node.
    /// </summary>
    public enum NodeType
    {
        Junction,
        Tank,
        AirChamber,
    }

    /// <summary>
    /// Result node of a water distribution network.
    /// </summary>
    public interface IEpanetNode : IRes1DNode
    {
        NodeType Type { get; set; }
    }

    /// <summary>
    /// Result node of a water distribution network, with its kind and elevation.
    /// </summary>
    public class EpanetNode : Res1DNode, IEpanetNode
    {
        public NodeType Type { get; set; }

        public double Elevation { get; set; }
    }
}
