namespace LANNOLOR.Mike1D.Generic
{
   /// <summary>
   /// Network node, known by its ID.
   /// </summary>
   public interface INetworkNode
   {
      string ID { get; }

      /// <summary>
      /// The reaches connected to the node
      /// </summary>
      System.Collections.Generic.IReadOnlyList<INetworkReachConnection> Reaches { get; }
   }
}
