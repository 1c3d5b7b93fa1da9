namespace LANNOLOR.Mike1D.Generic
{
   /// <summary>
   /// Network Catchment interface.
   /// </summary>
   public interface INetworkCatchment
   {
      /// <summary>
      /// The ID.
      /// </summary>
      string ID { get; }

      /// <summary>
      /// Catchment Name.
      /// </summary>
      string CatchmentName { get; }
   }
}
